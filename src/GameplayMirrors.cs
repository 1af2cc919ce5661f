/*
 * Mirrors mode: a match next to a mirror turns it a quarter; the beam from the mirror start goes on
 * through the mirrors
 * (ItemBase) and Board.mirrorsDone is set once it lights every mirror end.
 */
using System.Collections;
using System.Collections.Generic;

public class GameplayMirrors : GameplayBase
{
    // Not in the treasure hunt, whose crystals take the mirrors' places.
    public override void CheckMatchesMethod(bool idle)
    {
        if (idle && !level.IsEpicMode)
        {
            List<ItemBase> ends = level.levelBoard.Mirrors.FindAll(mirror => mirror != null && mirror.Type == en_ItemsTypes.MirrorEnd);
            int lit = ends.FindAll(end => end.HasLight).Count;
            CountGoal(en_ItemsTypes.MirrorEnd, lit);
            level.levelBoard.mirrorsDone = ends.Count > 0 && lit == ends.Count;
        }
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        foreach (ItemBase mirror in NextToMatches(level.levelBoard.Mirrors, level.Matches))
        {
            if (mirror.Type == en_ItemsTypes.Mirror)
            {
                mirror.Angle = (mirror.Angle + 90) % 360;
                mirror.Refresh();
                level.levelBoard.MirrorsRotated++;
            }
        }
        yield break;
    }

    public override bool CheckWin()
    {
        return level.levelBoard.mirrorsDone;
    }
}
