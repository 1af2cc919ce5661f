/*
 * Serializable pair of a count text box and an icon sprite.
 */
using System;

using UnityEngine;

[Serializable]
public class OfferElement
{
    public CatlikeCoding.TextBox.TextBox countTextBox;
    public SpriteRenderer icon;
}
