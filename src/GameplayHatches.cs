/*
 * Hatches mode: a piece of a goal's kind that lies on a hatch when the board comes to rest falls
 * through it and counts
 * toward the goal; keeps Level.isNoEmptyHatch (no hatch waits for a piece) up to date.
 */
using System.Collections;
using System.Collections.Generic;

public class GameplayHatches : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        // Once the goals are met (the treasure hunt is due) no piece falls through.
        if (!idle || level.GoalsWin.Count == 0)
        {
            return;
        }
        Board board = level.levelBoard;
        List<ItemBase> fallen = new List<ItemBase>();
        foreach (ItemBase hatch in board.Hatches)
        {
            ItemBase item = hatch != null ? board.board[hatch.X, hatch.Y] : null;
            if (item != null && item.CompareTag("Match") && level.Goals.Contains((int)item.Type))
            {
                fallen.Add(item);
            }
        }
        level.isNoEmptyHatch = fallen.Count == 0;
        if (!level.isNoEmptyHatch)
        {
            level.StartCoroutine(FallThrough(fallen));
        }
    }

    // The pieces leave the board as matched ones do, the board refills, and the level then looks for new matches.
    IEnumerator FallThrough(List<ItemBase> fallen)
    {
        level.blockInput = true;
        yield return level.StartCoroutine(level.gameplay.RemoveMatches(fallen, 1f, true));
        yield return level.StartCoroutine(level.gameplay.FillEmpty(level.levelBoard.board));
        level.isNoEmptyHatch = true;
        level.MadeMove = true;
        level.blockInput = false;
    }
}
