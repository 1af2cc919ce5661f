/*
 * Ghost mode: sets Level.ghostsCollected once the ghosts are caught.
 */
using System.Collections;

public class GameplayGhost : GameplayBase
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
