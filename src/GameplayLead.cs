/*
 * Lead mode: the key is led to the keyhole; Board.isNearKeyHole counts the keys next to a keyhole,
 * won when it reaches countKeyHole.
 */
using System.Collections;

public class GameplayLead : GameplayBase
{
    // Not in the treasure hunt, whose crystals take the places of the key and the keyhole.
    public override void CheckMatchesMethod(bool idle)
    {
        if (level.IsEpicMode)
        {
            return;
        }
        int near = 0;
        foreach (ItemBase item in level.levelBoard.board)
        {
            if (item != null && item.Type == en_ItemsTypes.Key && item.CheckNeighbours(item).Exists(n => n != null && n.Type == en_ItemsTypes.KeyHole))
            {
                near++;
            }
        }
        level.levelBoard.isNearKeyHole = near;
    }

    public override bool CheckWin()
    {
        return level.levelBoard.isNearKeyHole >= level.levelBoard.countKeyHole;
    }
}
