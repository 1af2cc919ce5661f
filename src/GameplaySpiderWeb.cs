/*
 * SpiderWeb mode: a piece caught in a web (Board.SpiderWebs) is held in place until a match takes
 * it; the match breaks the web, which counts toward the web goal, and frees the piece (kept when it
 * becomes a special).
 */
public class GameplaySpiderWeb : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        Board board = level.levelBoard;
        if (idle || !board.IsMatch || level.IsEpicMode)
        {
            return;
        }
        foreach (ItemBase item in level.Matches)
        {
            ItemBase web = item != null ? board.SpiderWebs[item.X, item.Y] : null;
            if (web != null)
            {
                board.SpiderWebs[item.X, item.Y] = null;
                item.ForceNotSlidable = false;
                board.SpiderWebsDestroyed++;
                Collect(web);
                level.gameplay.effectsManager.EffectInstanceDestroy("xSpiderWeb", web.transform.position, 1f);
                level.gameplay.RemoveItem(web, false);
            }
        }
    }
}
