/*
 * Bonus carried by a piece in Excavation mode: what the player gets (coins, lives or a tool) and
 * how much; shown only when it holds one.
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

    static readonly BonusType[] Tools = { BonusType.Spyglass, BonusType.Whip, BonusType.Shovel, BonusType.MagicScroll, BonusType.Dynamite, BonusType.Compass };

    public BonusType bonusType;
    public int amount;

    public void SetBonus(BonusType bonusType, int amount)
    {
        this.bonusType = bonusType;
        this.amount = amount;
        gameObject.SetActive(amount > 0);
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ExcavationBonus/" + bonusType);
    }

    // One piece in max holds a bonus: mostly coins, more the deeper its row (level), else a life or a tool.
    public void Init(int level, int max)
    {
        if (Random.Range(0, max) != 0)
        {
            SetBonus(BonusType.Coin, 0);
            return;
        }
        int kind = Random.Range(0, 10);
        if (kind < 6)
        {
            SetBonus(BonusType.Coin, 5 * (1 + level / 5));
        }
        else if (kind < 8)
        {
            SetBonus(BonusType.Life, 1);
        }
        else
        {
            SetBonus(Tools[Random.Range(0, Tools.Length)], 1);
        }
    }
}
