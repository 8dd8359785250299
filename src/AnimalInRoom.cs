/*
 * Passes when the save data holds more animals than are walking; for example, 3 saved and 2
 * walking passes.
 */
using UnityEngine;

public class AnimalInRoom : SentToCorrectDoor
{
	public override bool IsFulfilled()
	{
        var numWalking = Managers.walkingAnimalManager.animals.Count;
        var numTotal = Game.GetSaveData().animalData.Length;
        return numTotal > numWalking;
	}
}
