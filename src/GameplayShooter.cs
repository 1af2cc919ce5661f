/*
 * Shooter mode: the bottles (Board.Bottles) are shot by matches and by whole rows or columns cleared by tools; sets Level.bottlesDestroyed.
 */

public class GameplayShooter : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public void CheckMatchesMethod(int lineIndex, bool isColumn)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
