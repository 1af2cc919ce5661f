/*
 * Excavation mode: the ground rows below the board (Board.mine) rise one row every LevelInfo.Time
 * seconds of play; matches break
 * the ground next to them and collect the bonuses it holds, which are paid when the ground reaches
 * the top.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayExcavation : GameplayMine
{
    public class Bonus
    {
        public ExcavationBonus.BonusType bonusType;
        public int amount;
    }

    // Rows kept ready below the board; the new-year ground collections, harder ones deeper; one piece in BonusChance holds a bonus.
    const int MineRows = 3;
    const int Collections = 3;
    const int CollectionSize = 1;
    const int RowsPerCollection = 5;
    const int BonusChance = 4;
    const float DefaultTime = 10f;

    public List<Bonus> bonuses = new List<Bonus>();
    public bool allowCountDown = true;
    public int destroyedRows;

    private float countDown;
    private int rows;
    private int dug;

    float RiseTime
    {
        get
        {
            int time = ProgressManager.Instance.LevelDataXML.LevelInfo.Time;
            return time > 0 ? time : DefaultTime;
        }
    }

    public override void Init(Level level)
    {
        base.Init(level);
        this.countDown = this.RiseTime;
    }

    // Idle frames count down to the next rise; a resolve step digs.
    public override void CheckMatchesMethod(bool idle)
    {
        if (!idle)
        {
            if (level.levelBoard.IsMatch)
            {
                Dig();
            }
            return;
        }
        if (!allowCountDown || level.IsEpicMode)
        {
            return;
        }
        countDown -= Time.deltaTime;
        if (countDown <= 0f)
        {
            countDown = this.RiseTime;
            level.MoveMineUpExcavation();
        }
    }

    public void CreateMine()
    {
        Board board = level.levelBoard;
        foreach (ItemBase ground in board.Ground)
        {
            ground.InitExcavationBonus(0, BonusChance);
        }
        board.mine = new ItemBase[Board.Column, MineRows];
        for (int y = MineRows - 1; y >= 0; y--)
        {
            rows++;
            for (int x = 0; x < Board.Column; x++)
            {
                board.mine[x, y] = NewGround(x, y - MineRows);
            }
        }
    }

    // After a rise the bottom row of the mine is new ground.
    public void AddRow()
    {
        rows++;
        for (int x = 0; x < Board.Column; x++)
        {
            level.levelBoard.mine[x, 0] = NewGround(x, -MineRows);
        }
    }

    ItemBase NewGround(int x, int y)
    {
        int collection = Mathf.Min(1 + (rows - 1) / RowsPerCollection, Collections);
        ItemBase ground = level.levelBoard.InstantiateRandomGround(collection, CollectionSize, Vector3.zero);
        ground.transform.localPosition = new Vector3(x, y, -1);
        ground.SetMaterial(level.materials[x]);
        ground.InitExcavationBonus(rows, BonusChance);
        return ground;
    }

    protected override void Break(ItemBase ground)
    {
        ExcavationBonus bonus = ground.excavationBonus;
        if (bonus != null && bonus.amount > 0)
        {
            bonuses.Add(new Bonus { bonusType = bonus.bonusType, amount = bonus.amount });
            string effect = bonus.bonusType == ExcavationBonus.BonusType.Coin ? "ExcavationBonus1" : "ExcavationBonus2";
            level.gameplay.effectsManager.EffectInstanceDestroy(effect, ground.transform.position, 1f);
        }
        destroyedRows = ++dug / Board.Column;
        base.Break(ground);
    }
}
