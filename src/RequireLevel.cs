using UnityEngine;

public class RequireLevel : QuestCondition
{
    public int level;
    public bool requireExactLevel;

    public override bool IsFulfilled()
    {
        int xp = Game.GetSaveData().xp;
        // Passes at this level or any higher one; with requireExactLevel only at this level.
        return requireExactLevel ? Game.GetLevelByXp(xp) == level : Game.GetLevelByXp(xp) >= level;
    }
}
