/*
 * Base of the game-mode rules: Level keeps one per mode of the level; plain modes (Collect, SpiderWeb, Balance, Digger, Mixed) use it as is.
 */
using System.Collections;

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

    // A piece that a mode takes off the board counts toward the goals of its type and scores as a matched piece.
    protected void Collect(ItemBase item)
    {
        Gameplay gameplay = level.gameplay;
        for (int i = 0; i < level.Goals.Count; i++)
        {
            if (level.Goals[i] == (int)item.Type)
            {
                gameplay.GoalsAmount[i]++;
                EventManager.Instance.OnUpdateGoal(item.Type, gameplay.GoalsAmount[i]);
            }
        }
        gameplay.CurrentScore += level.ScoreInc;
        EventManager.Instance.OnPointsUpdated(gameplay.CurrentScore);
    }
}
