/*
 * Bombs mode: sets Level.bombsDone once the bombs are cleared.
 */
using System.Collections;

public class GameplayBombs : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public override bool CheckWin()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
