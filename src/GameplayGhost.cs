/*
 * Ghost mode: the ghosts fall with the pieces; one that stands on a ghost catcher or moves out at
 * the bottom of the board is caught
 * (taken off as a match); Level.ghostsCollected once Board.GhostDestroyed reaches CountGhost, the
 * ghosts of the level's board.
 */
using UnityEngine;

public class GameplayGhost : GameplayBase
{
    public override void Init(Level level)
    {
        base.Init(level);
        foreach (string token in level.levelBoard.LevelData)
        {
            if (token == "j")
            {
                level.levelBoard.CountGhost++;
            }
        }
    }

    // Only on a settled board: after the last refill of a move, not on the swap itself.
    public override void CheckMatchesMethod(bool idle)
    {
        Board board = level.levelBoard;
        if (idle || board.IsMatch || level.gameplay.Selected != null)
        {
            return;
        }
        board.Ghosts.Clear();
        foreach (ItemBase item in board.board)
        {
            if (item == null || item.Type != en_ItemsTypes.Obstacle)
            {
                continue;
            }
            board.Ghosts.Add(item);
            ItemBase below = item.Y > 0 ? board.board[item.X, item.Y - 1] : null;
            if (below == null || below.Type == en_ItemsTypes.GhostCatcher || below.name.Contains("Block") || below.name.Contains("Slide"))
            {
                level.Matches.Add(item);
                board.Ghosts.Remove(item);
                board.GhostDestroyed++;
                level.gameplay.effectsManager.EffectInstanceDestroy("xGhostFear", item.transform.position, 1f);
            }
        }
        board.IsMatch = level.Matches.Count > 0;
        level.ghostsCollected = board.GhostDestroyed >= board.CountGhost;
    }

    public override bool CheckWin()
    {
        return level.ghostsCollected;
    }
}
