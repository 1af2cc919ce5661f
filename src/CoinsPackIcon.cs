/* Names one local coin-pack icon; CoinsPackControl picks it by the pack's Image name. */
using UnityEngine;
using System;

[Serializable]
public class CoinsPackIcon
{
    public string name;

    public Sprite icon;

}
