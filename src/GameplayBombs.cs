/*
 * Bombs mode: the bombs count down the level's Time in seconds while the level is played; a match
 * next to a bomb (or a
 * tool's hit) defuses it, and Level.bombsDone is set once the bombs are cleared. A bomb reaching
 * zero loses the level.
 */
using System.Collections;
using UnityEngine;

public class GameplayBombs : GameplayBase
{
    const int BombHits = 1;

    private float timeLeft;

    public override void Init(Level level)
    {
        base.Init(level);
        timeLeft = ProgressManager.Instance.LevelDataXML.LevelInfo.Time;
        // On the Gameplay component: the level stops its own coroutines when it waits for a window. With no Time the bombs wait.
        if (timeLeft > 0f)
        {
            level.gameplay.StartCoroutine(CountDown());
        }
    }

    // Counts while the level is played with no window open; shows the seconds left on each bomb.
    IEnumerator CountDown()
    {
        while (timeLeft > 0f)
        {
            yield return null;
            if (level.bombsDone || level.IsEpicMode)
            {
                yield break;
            }
            if (level.currentState != Level.State.isPlaying || !GUIShadowWindow.IsHide || (level.tutorial != null && level.tutorial.isPlaying))
            {
                continue;
            }
            timeLeft -= Time.deltaTime;
            foreach (ItemBase bomb in level.levelBoard.Bombs)
            {
                TextMesh counter = bomb != null ? bomb.GetComponentInChildren<TextMesh>() : null;
                if (counter != null)
                {
                    counter.text = System.Math.Ceiling(Mathf.Max(timeLeft, 0f)).ToString();
                }
            }
        }
        level.LevelLost();
    }

    public override void CheckMatchesMethod(bool idle)
    {
        RemoveBroken(level.levelBoard.Bombs, BombHits);
        level.bombsDone = level.levelBoard.Bombs.TrueForAll(bomb => bomb == null);
    }

    public override IEnumerator CheckMatchesCoroutine()
    {
        foreach (ItemBase bomb in NextToMatches(level.levelBoard.Bombs, level.Matches))
        {
            if (bomb.DamageCount < BombHits)
            {
                bomb.DamageCount++;
                level.levelBoard.BombsDestroyed++;
            }
        }
        RemoveBroken(level.levelBoard.Bombs, BombHits);
        yield break;
    }

    public override bool CheckWin()
    {
        return level.bombsDone;
    }
}
