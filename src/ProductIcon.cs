/*
 * Serializable pairing of a product name with its icon sprite.
 */
using UnityEngine;
using System;

[Serializable]
public class ProductIcon
{
    public string name;

    public Sprite icon;

}
