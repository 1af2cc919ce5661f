/*
 * Mine mode: raises the ground rows of Board.mine (Level.moveMineUp).
 */
using System.Collections;

public class GameplayMine : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
