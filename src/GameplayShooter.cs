/*
 * Shooter mode: the bottles (Board.Bottles) stand over the board's cells; a match shoots up its
 * column, a row or column cleared by a
 * tool shoots along it; a small bottle breaks at one hit, a big one at two, counting toward the
 * bottle goals; sets Level.bottlesDestroyed.
 */
public class GameplayShooter : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        if (idle || !level.levelBoard.IsMatch)
        {
            return;
        }
        foreach (ItemBase bottle in level.levelBoard.Bottles.ToArray())
        {
            if (level.Matches.Exists(item => item != null && item.X == bottle.X && item.Y < bottle.Y))
            {
                Hit(bottle);
            }
        }
    }

    // A bottle stands one row above the cell it was placed on.
    public void CheckMatchesMethod(int lineIndex, bool isColumn)
    {
        foreach (ItemBase bottle in level.levelBoard.Bottles.ToArray())
        {
            if (isColumn ? bottle.X == lineIndex : bottle.Y - 1 == lineIndex)
            {
                Hit(bottle);
            }
        }
    }

    void Hit(ItemBase bottle)
    {
        bottle.DamageCount++;
        if (bottle.DamageCount < (bottle.Type == en_ItemsTypes.BottleBig ? 2 : 1))
        {
            return;
        }
        level.levelBoard.Bottles.Remove(bottle);
        Collect(bottle);
        level.gameplay.RemoveItem(bottle, true);
        level.bottlesDestroyed = level.levelBoard.Bottles.Count == 0;
    }
}
