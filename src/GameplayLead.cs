/*
 * Lead mode: the key is led to the keyhole (Board.isNearKeyHole against countKeyHole).
 */
using System.Collections;

public class GameplayLead : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public override bool CheckWin()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
