/*
 * Robber mode: sets Level.robberKilled once the robber is caught.
 */
using System.Collections;

public class GameplayRobber : GameplayBase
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
