/*
 * Base of the game-mode rules: Level keeps one per mode of the level; plain modes (Collect,
 * Balance, Mixed) use it as is.
 */
using System.Collections;
using System.Collections.Generic;

public class GameplayBase
{
    protected Level level;

    public virtual void Init(Level level)
    {
        this.level = level;
    }

    public virtual void CheckMatchesMethod(bool idle)
    {
    }

    public virtual IEnumerator CheckMatchesCoroutine()
    {
        yield break;
    }

    public virtual bool CheckWin()
    {
        return false;
    }

    // The pieces of the list still on the board that stand next to a matched piece.
    protected static List<ItemBase> NextToMatches(List<ItemBase> items, List<ItemBase> matches)
    {
        return items.FindAll(item => item != null && matches.Exists(match => match != null && match.CompareTag("Match")
            && System.Math.Abs(match.X - item.X) + System.Math.Abs(match.Y - item.Y) == 1));
    }

    // Pieces of the list that have taken the given hits (from matches or tools) join the pieces that the level removes.
    protected void RemoveBroken(List<ItemBase> items, int hits)
    {
        foreach (ItemBase item in items)
        {
            if (item != null && item.DamageCount >= hits && !level.Matches.Contains(item))
            {
                level.Matches.Add(item);
                level.levelBoard.IsMatch = true;
            }
        }
    }

    // Sets the goal of the given piece to the amount, and tells the goal panel.
    protected void CountGoal(en_ItemsTypes type, int amount)
    {
        for (int i = 0; i < level.Goals.Count; i++)
        {
            if (level.Goals[i] == (int)type && level.gameplay.GoalsAmount[i] != amount)
            {
                level.gameplay.GoalsAmount[i] = amount;
                EventManager.Instance.OnUpdateGoal(type, amount);
            }
        }
    }

    // A piece that a mode takes off the board counts toward the goals of its type and scores as a matched piece.
    protected void Collect(ItemBase item)
    {
        Gameplay gameplay = level.gameplay;
        gameplay.CountTowardGoals(item);
        gameplay.CurrentScore += level.ScoreInc;
        EventManager.Instance.OnPointsUpdated(gameplay.CurrentScore);
    }
}
