/*
 * A gold-buying button of the shop window, listed by WindowShop.
 */
using UnityEngine;

public class ButtonBuyGold : MonoBehaviour
{
}
