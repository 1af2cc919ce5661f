/*
 * Game modes, generator time bases, publishers and custom metric ids, each with fixed numbers.
 */
using UnityEngine;

public enum en_GameModes
{
	Collect = 0,
	SpiderWeb = 1,
	Sigil = 2,
	Torches = 3,
	Bombs = 4,
	Lead = 5,
	Robber = 6,
	Hatches = 7,
	Balance = 8,
	DropDown = 9,
	Mirrors = 10,
	Ghost = 11,
	Digger = 12,
	Shooter = 13,
	Mine = 14,
	Excavation = 15,
	Mixed = 16
}

[System.Serializable]
public enum en_AnimalsGeneratorTimeBase
{
	Moves,
	Coins
}

[System.Serializable]
[System.Flags]
public enum en_Publisher
{
	/// <summary>
	/// Each value is a power of two, so publishers combine as flags, e.g. LORLEZA|P3A = 10; no name
	/// holds 0.
	/// </summary>
	Unknown = 1,
	LORLEZA = 2,
	FGL = 4,
	P3A = 8
}

public enum en_CustomMetrics
{
	Moves_Used = 6,
	Time_Used = 7,
	Score = 8
}
