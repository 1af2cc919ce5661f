/*
 * The prize icon's count label.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class PrizeIconScript : MonoBehaviour
{
    public TextBox countText;
}
