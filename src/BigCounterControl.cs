/*
 * Star counter of the level-finish screen; a lost level sets it to 0 stars.
 */
using UnityEngine;

public class BigCounterControl : MonoBehaviour
{
    public int starsCount;
}
