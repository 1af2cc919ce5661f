/*
 * Digger mode: matches break the ground that the level lays on the board next to them, as in the
 * Mine mode, counting toward the
 * ground goals; no mine rises from below.
 */
public class GameplayDigger : GameplayMine
{
    public override void CheckMatchesMethod(bool idle)
    {
        if (!idle && level.levelBoard.IsMatch)
        {
            Dig();
        }
    }
}
