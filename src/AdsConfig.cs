/*
 * Ad providers, platforms and ad placements.
 */
using MiniJSON;

[System.Flags]
public enum en_AdProviderType
{
	/// <summary>
	/// Each value is a power of two, so providers combine as flags, e.g. AdMob|Vungle = 9.
	/// </summary>
	AdMob = 1,
	UnityAds = 2,
	Adsorb = 4,
	Vungle = 8
}

public enum en_Platform
{
	ANDROID,
	IOS,
	AMAZON
}

public enum en_AdPlacementType
{
	Bootscreen = 0,
	LoadingScreen = 1,
	ShopGold = 2,
	ShopTool = 3,
	Every10Games = 4,
	ShopLife = 5,
	ShopMove = 6,
	WorldMap = 7,
	DoubleScore = 8,
	none = 9
}
