/*
 * Torches mode: a match next to a torch lights it (as does a tool's hit); sets Level.torchesDone
 * once every torch is lit.
 */
using System.Collections;

public class GameplayTorches : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        int lit = level.levelBoard.Torches.FindAll(torch => torch != null && torch.DamageCount > 0).Count;
        CountGoal(en_ItemsTypes.Torch, lit);
        level.torchesDone = lit == level.levelBoard.Torches.Count;
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        foreach (ItemBase torch in NextToMatches(level.levelBoard.Torches, level.Matches))
        {
            if (torch.DamageCount == 0)
            {
                torch.DamageCount = 1;
            }
        }
        yield break;
    }

    public override bool CheckWin()
    {
        return level.torchesDone;
    }
}
