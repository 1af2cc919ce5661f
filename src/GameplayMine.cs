/*
 * Mine mode: matches break the ground next to them; once the ground is dug down to the bottom rows,
 * the board rises one row
 * (Level.moveMineUp) and the next row of Board.mine comes in from below.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayMine : GameplayBase
{
    // Rows of the board above which no ground is left before the mine rises.
    const int DugRows = 2;

    private int rowsLeft = -1;

    public override void CheckMatchesMethod(bool idle)
    {
        if (idle)
        {
            return;
        }
        if (level.levelBoard.IsMatch)
        {
            Dig();
        }
        else if (level.gameplay.Selected == null)
        {
            Rise();
        }
    }

    // Each ground piece next to a matched piece takes one hit.
    protected void Dig()
    {
        List<ItemBase> hit = new List<ItemBase>();
        foreach (ItemBase item in level.Matches)
        {
            if (item == null)
            {
                continue;
            }
            foreach (ItemBase near in item.CheckNeighbours(item))
            {
                if (near != null && Level.CheckIsGround(near.Type) && !hit.Contains(near))
                {
                    hit.Add(near);
                }
            }
        }
        foreach (ItemBase ground in hit)
        {
            ground.DamageCount++;
            if (ground.DamageCount >= Strength(ground.Type))
            {
                Break(ground);
            }
        }
    }

    static int Strength(en_ItemsTypes type)
    {
        switch (type)
        {
            case en_ItemsTypes.Ground_2:
                return 2;
            case en_ItemsTypes.Ground_3:
                return 3;
            case en_ItemsTypes.Ground_4:
                return 4;
            default:
                return 1;
        }
    }

    // The broken piece leaves a hole that the refill after the matches fills.
    protected virtual void Break(ItemBase ground)
    {
        Board board = level.levelBoard;
        board.board[ground.X, ground.Y] = null;
        board.Ground.Remove(ground);
        Collect(ground);
        level.gameplay.RemoveItem(ground, true);
    }

    void Rise()
    {
        Board board = level.levelBoard;
        if (rowsLeft < 0)
        {
            rowsLeft = board.mine.GetLength(1);
        }
        if (rowsLeft == 0 || level.IsEpicMode)
        {
            return;
        }
        for (int y = DugRows; y < Board.Row; y++)
        {
            for (int x = 0; x < Board.Column; x++)
            {
                if (Level.CheckIsGround(board.board[x, y].Type))
                {
                    return;
                }
            }
        }
        rowsLeft--;
        level.moveMineUp = true;
    }
}
