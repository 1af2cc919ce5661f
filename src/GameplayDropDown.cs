/*
 * DropDown mode: the logs fall with the pieces; a log that reaches the bottom is taken off as a
 * match (counting toward the log goal)
 * and, while Board.cherrySpawned is below cherryCount, the refill brings a new one
 * (Board.InstantiateCherry).
 */

public class GameplayDropDown : GameplayBase
{
    // Only on a settled board: after the last refill of a move, not on the swap itself.
    public override void CheckMatchesMethod(bool idle)
    {
        Board board = level.levelBoard;
        if (idle || board.IsMatch || level.gameplay.Selected != null)
        {
            return;
        }
        foreach (ItemBase item in board.board)
        {
            if (item != null && item.Type == en_ItemsTypes.Log && (item.Y == 0 || board.board[item.X, item.Y - 1].Type == en_ItemsTypes.Block))
            {
                level.Matches.Add(item);
                board.InstantiateCherry = board.cherrySpawned < board.cherryCount;
            }
        }
        board.IsMatch = level.Matches.Count > 0;
    }
}
