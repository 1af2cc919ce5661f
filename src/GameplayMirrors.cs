/*
 * Mirrors mode: sets Board.mirrorsDone once the light beam reaches the mirror end.
 */
using System.Collections;

public class GameplayMirrors : GameplayBase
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
