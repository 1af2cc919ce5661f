/*
 * Excavation mode: the ground rows below the board (Board.mine) rise one row at a time; dug-out pieces give the bonuses paid when the level ends.
 */
using System.Collections;
using System.Collections.Generic;

public class GameplayExcavation : GameplayBase
{
    public class Bonus
    {
        public ExcavationBonus.BonusType bonusType;
        public int amount;
    }

    public List<Bonus> bonuses = new List<Bonus>();
    public bool allowCountDown = true;
    public int destroyedRows;

    public override void CheckMatchesMethod(bool idle)
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public void CreateMine()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }

    public void AddRow()
    {
        throw new System.NotImplementedException("[5 game-modes]");
    }
}
