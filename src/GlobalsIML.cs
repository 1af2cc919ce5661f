/*
 * Value lists shared across the game: reward and transaction kinds, board item types, tools,
 * alignment, level results and orientation. Several lists share numbers with other lists, so these
 * values must stay fixed.
 */
using UnityEngine;

public enum RewardType
{
	None,
	Achievement,
	Tool,
	Gold,
	Bundle,
	Life,
	Avatar,
	INVALID
}

public enum TransactionType
{
	START,
    TOOL,
    LIFE,
    MOVES,
    AVATAR,
    GOLD,
    TH,
    GIFT,
    DS,
    NEW_YEAR_LEVEL,
    DEV_COINS,
    FB_SHARING,
    FBGOLD,
    ONTOOLXXX,
    SPECIAL_OFFER_XXX,
    SPECIAL_OFFER_BY_GOLD_XXX,
	XXX_PURCHASED,
	XXX_CONSUMED
}

public enum en_VerticalAlign
{
	Top,
	Middle,
	Bottom
}

public enum en_ItemsTypes
{
	Key = 0,
	KeyHole = 1,
	Spiderweb = 2,
	Empty = 3,
	Block = 4,
	Slide = 5,
	Torch = 6,
	Bomb = 7,
	Sigil = 8,
	Log = 9,
	Hatch = 10,
	Crate = 11,
	Spider = 12,
	Obstacle = 13,
	Mirror = 14,
	MirrorStart = 15,
	MirrorEnd = 16,
	GhostCatcher = 17,
	Rock = 18,
	Dune = 19,
	Ruins = 20,
	Grass = 21,
	Gem = 22,
	Tree = 23,
	Placeholder = 24,
	LogEmpty = 25,
	Crystal_1 = 26,
	Crystal_2 = 27,
	Crystal_3 = 28,
	Crystal_4 = 29,
	Crystal_5 = 30,
	BottleSmall = 31,
	BottleBig = 32,

	/// <summary>
	/// These values equal AvatarAbility's special values, so a cast turns an ability straight into
	/// its piece.
	/// </summary>
	SpecialHorizontal = 50,
	SpecialVertical = 51,
	SpecialCross = 52,
	SpecialGiant = 53,
	SpecialJoker = 54,
	SpecialColor = 55,
	SpecialShuffle = 56,

	Ground_1 = 110,
	Ground_2 = 111,
	Ground_3 = 112,
	Silver = 113,
	Gold = 114,
	Ground_4 = 115,

	/// <summary>
	/// Coin is listed last, but its value, 100, falls below the ground values 110–115.
	/// </summary>
	Coin = 100
}

public enum en_HorizontalAlign
{
	Left,
	Middle,
	Right
}

public enum en_LevelResult
{
	Won,
	Lost,
	Left,
	Reshuffled
}

public enum en_Orientation
{
	Vertical,
	Horizontal
}

public enum en_ToolsTypes
{
	/// <summary>
	/// CurrencyType copies these values, so changing one also renumbers a currency; no tool has the
	/// value 6.
	/// </summary>
	Spyglass = 1,
	Whip = 2,
	Shovel = 3,
	MagicScroll = 4,
	Dynamite = 5,
	Compass = 7
}
