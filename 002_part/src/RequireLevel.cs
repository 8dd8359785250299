using UnityEngine;

public class RequireLevel : QuestCondition
{
    public int level;
    public bool requireExactLevel;

    public override bool IsFulfilled()
    {
        int xp = Game.GetSaveData().xp;
        // Passes at this level or any higher one; requireExactLevel is not read.
        return Game.GetLevelByXp(xp) >= level;
    }
}
