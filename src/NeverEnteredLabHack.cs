 /*
  * Passes while the laboratory hint is still enabled and some animal's current treatment step
  * sends it to the laboratory floor.
  */
 using UnityEngine;

public class NeverEnteredLabHack : QuestCondition
{
    public override bool IsFulfilled()
    {
        if(Game.GetSaveData ().disableLaboratoryHint)
        {
            return false;
        }

        AnimalData [] animalData = Game.GetSaveData().animalData;
        foreach(var animal in animalData)
        {
            int activeTreatmentIndex = animal.illnessData.activeTreatmentIndex;
            Illness illness = Managers.treatmentManager.GetIllnessById(animal.illnessData.illnessId);

            // An index past the end of the treatment queue means no step remains, so that animal
            // is skipped.
            if(activeTreatmentIndex >= illness.treatmentQueue.Length)
            {
                continue;
            }

            FloorType shouldWalkTo = illness.treatmentQueue[activeTreatmentIndex].floorType;
            Debug.Log("shouldWalkTo: " + shouldWalkTo);

            if (shouldWalkTo == FloorType.Laboratory)
            {
                return true;
            }
        }

        return false;
    }
}
