/*
 * Passes when the walking animal manager exists and its animals list holds at least one animal.
 */
using UnityEngine;

public class WalkingAnimalsSpawned : QuestCondition
{
    public override bool IsFulfilled()
    {
        WalkingAnimalManager walkingAnimalManager = Managers.walkingAnimalManager;
        return (walkingAnimalManager != null && walkingAnimalManager.animals != null && walkingAnimalManager.animals.Count > 0);
    }
}
