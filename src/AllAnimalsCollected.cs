/*
 * Quest condition that passes when the world map queue is empty and at least one animal was
 * collected. With inverse set, it passes in the opposite case.
 */
using UnityEngine;

public class AllAnimalsCollected : QuestCondition
{
    public bool inverse;

    public override bool IsFulfilled()
    {
        if (inverse) return !AllCollected();

        return AllCollected();
    }

    bool AllCollected()
    {
        SaveData data = Game.GetSaveData();
        if (data == null || data.worldMapQueue == null || data.collectedAnimals == null)
        {
            return false;
        }

        // Missing save data or a missing array also reads as not collected.
        return (data.worldMapQueue.Length == 0 && data.collectedAnimals.Length > 0);
    }
}
