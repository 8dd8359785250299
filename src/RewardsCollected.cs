/*
 * Passes once both money and XP in the save data are non-zero.
 */
using UnityEngine;

public class RewardsCollected : QuestCondition
{
    public override bool IsFulfilled()
    {
        SaveData data = Game.GetSaveData();
        return(data != null && data.money != 0 && data.xp != 0);
    }
}
