/*
 * Item variant requiring an Animation component; ScaleDown tweens its scale to zero over half of
 * ItemSpeed.
 */
using UnityEngine;

using Holoville.HOTween;
[RequireComponent(typeof(Animation))]
class ItemNew : ItemBase
{
    public override void ScaleDown()
    {
        
        TweenParms parms = new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Id("Scale Down");
        HOTween.To(transform, m_Gameplay.ItemSpeed/2, parms);
    }
}
