/*
 * Passes when the saved tutorial quest id and the day both fall in their inclusive ranges. By
 * default that is quests 0 to 10 on any day from 0.
 */
using UnityEngine;

public class RequireQuestRange : QuestCondition
{
    public int showFromQuestId;
    public int startDay;

    public int showUntilQuestId = 10;
    public int endDay = int.MaxValue;

    public override bool IsFulfilled()
    {
        int questId = Game.GetSaveData().tutorialQuestId;
        int day = Game.GetSaveData().day;

        bool isQuestConditionMet = (questId >= showFromQuestId && questId <= showUntilQuestId);
        bool isDayConditionMet = (day >= startDay && day <= endDay);

        return isQuestConditionMet && isDayConditionMet;
    }
}
