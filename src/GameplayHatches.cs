/*
 * Hatches mode: keeps Level.isNoEmptyHatch up to date.
 */
using System.Collections;

public class GameplayHatches : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
