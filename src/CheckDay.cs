/*
 * Passes from day minDay onward, inclusive, and the default is day 1.
 */
using UnityEngine;

public class CheckDay : QuestCondition
{
    public int minDay = 1;

    public override bool IsFulfilled()
    {
        return Game.GetSaveData().day >= minDay;
    }
}
