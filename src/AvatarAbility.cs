/*
 * Abilities an avatar can grant, with fixed numbers; values 50–56 match the special pieces in
 * en_ItemsTypes value for value.
 */
using UnityEngine;

[System.Serializable]
public enum AvatarAbility
{
	None = 0,
	MaxLives = 10,
	ExtraMoves = 11,
	TreasureHuntTime = 12,
	BombTime = 13,
	GoldMultiplier = 14,
	PointsMultiplier = 15,
	ExcavationSpecialChance = 16,
	SpecialHorizontal = 50,
	SpecialVertical = 51,
	SpecialCross = 52,
	SpecialGiant = 53,
	SpecialJoker = 54,
	SpecialColor = 55,
	SpecialShuffle = 56
}
