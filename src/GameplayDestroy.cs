/*
 * Sigil mode: each match next to a sigil damages it, and the third hit breaks it; sets
 * Level.sigilsDone once the sigils are broken.
 */
using System.Collections;

public class GameplayDestroy : GameplayBase
{
    const int SigilHits = 3;

    // After each step of a move (and after a tool, whose hits Tools counts): broken sigils go with the matches.
    public override void CheckMatchesMethod(bool idle)
    {
        RemoveBroken(level.levelBoard.Sigils, SigilHits);
        level.sigilsDone = level.levelBoard.Sigils.TrueForAll(sigil => sigil == null);
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        foreach (ItemBase sigil in NextToMatches(level.levelBoard.Sigils, level.Matches))
        {
            sigil.DamageCount++;
        }
        RemoveBroken(level.levelBoard.Sigils, SigilHits);
        yield break;
    }

    public override bool CheckWin()
    {
        return level.sigilsDone;
    }
}
