/*
 * Passes when any saved animal's illness state matches any entry in states. With no animals it
 * fails.
 */
using UnityEngine;

public class AnimalHasState : QuestCondition
{
    public TreatmentState[] states;

    public override bool IsFulfilled()
    {
        var animals = Game.GetSaveData().animalData;

        if(animals == null || animals.Length == 0)
        {
            return false;
        }
            
        // The nested scan returns on the first match, and an empty states array never matches.
        for(int l = 0; l < animals.Length; l++)
        {
            for(int i = 0; i < states.Length; i++)
            {
                if (states[i] == animals[l].illnessData.state)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
