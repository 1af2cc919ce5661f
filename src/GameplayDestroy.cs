/*
 * Sigil mode: sets Level.sigilsDone once the sigils are destroyed.
 */
using System.Collections;

public class GameplayDestroy : GameplayBase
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
