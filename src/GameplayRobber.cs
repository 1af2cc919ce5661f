/*
 * Robber mode: every piece collected toward the goals hits the robber, whose strength left is
 * reported through
 * EventManager.OnUpdateGoalRobber; sets Level.robberKilled once the goals are met.
 */
public class GameplayRobber : GameplayBase
{
    public override void CheckMatchesMethod(bool idle)
    {
        bool killed = true;
        for (int i = 0; i < level.Goals.Count; i++)
        {
            int left = UnityEngine.Mathf.Max(level.GoalsWin[i] - level.gameplay.GoalsAmount[i], 0);
            EventManager.Instance.OnUpdateGoalRobber((en_ItemsTypes)level.Goals[i], left);
            killed &= left == 0;
        }
        level.robberKilled = killed;
    }

    public override bool CheckWin()
    {
        return level.robberKilled;
    }
}
