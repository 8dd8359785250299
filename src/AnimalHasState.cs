using UnityEngine;

public class AnimalHasState : QuestCondition
{
    public TreatmentState[] states;

    public override bool IsFulfilled()
    {
        // True as soon as any animal has any one of the listed states.
        var animalDataes = Game.GetSaveData().animalData;

        if(animalDataes == null || animalDataes.Length == 0)
        {
            return false;
        }
            
        for(int l = 0; l < animalDataes.Length; l++)
        {
            for(int i = 0; i < states.Length; i++)
            {
                if (states[i] == animalDataes[l].illnessData.state)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
