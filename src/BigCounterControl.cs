/*
 * Star counter of the level-finish screen: stars for the level's score (a third, two thirds and all
 * of Score.Limit), which ProgressManager puts on the level when it is won; a lost level sets it
 * to 0 stars.
 */
using UnityEngine;

public class BigCounterControl : MonoBehaviour
{
    public int starsCount;

    void Start()
    {
        EventManager.onPointsUpdated += OnPointsUpdated;
    }

    void OnDestroy()
    {
        EventManager.onPointsUpdated -= OnPointsUpdated;
    }

    void OnPointsUpdated(int points)
    {
        int limit = ProgressManager.Instance.LevelDataXML.Score.Limit;
        starsCount = points >= limit ? 3 : points >= limit * 0.666f ? 2 : points >= limit * 0.333f ? 1 : 0;
    }
}
