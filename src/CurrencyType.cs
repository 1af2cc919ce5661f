/*
 * Tool currencies copy the en_ToolsTypes numbers; Life, Gold and Move take 8–10, above Compass at
 * 7.
 */
using UnityEngine;

// Type of Currencies
[System.Serializable]
public enum CurrencyType
{
	Spyglass = en_ToolsTypes.Spyglass,
	Whip = en_ToolsTypes.Whip,
	Shovel = en_ToolsTypes.Shovel,
	MagicScroll = en_ToolsTypes.MagicScroll,
	Dynamite = en_ToolsTypes.Dynamite,
	Compass = en_ToolsTypes.Compass,
	Life = 8,
	Gold = 9,
	Move = 10
}
