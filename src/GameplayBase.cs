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
}
