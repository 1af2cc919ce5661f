/*
 * Bonus carried by a piece in Excavation mode: what the player gets (coins, lives or a tool) and how much.
 */
using UnityEngine;

public class ExcavationBonus : MonoBehaviour
{
    // Tools keep the en_ToolsTypes numbers (callers index tools by them); Life and Coin follow CurrencyType.
    public enum BonusType
    {
        Spyglass = en_ToolsTypes.Spyglass,
        Whip = en_ToolsTypes.Whip,
        Shovel = en_ToolsTypes.Shovel,
        MagicScroll = en_ToolsTypes.MagicScroll,
        Dynamite = en_ToolsTypes.Dynamite,
        Compass = en_ToolsTypes.Compass,
        Life = 8,
        Coin = 9
    }

    public BonusType bonusType;
    public int amount;

    public void SetBonus(BonusType bonusType, int amount)
    {
        this.bonusType = bonusType;
        this.amount = amount;
    }

    public void Init(int level, int max)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
