/*
 * Checks whether the first saved animal's path ends at a door on the floor type its current
 * treatment step requires.
 */
using UnityEngine;

public class SentToCorrectDoor : QuestCondition
{
    /// <summary>
    /// Holds the last path end already logged, so the log line appears once per new target.
    /// </summary>
    WPData lastTarget;

    public override bool IsFulfilled()
    {
        WalkingAnimalManager walkingAnimalManager = Managers.walkingAnimalManager;

        if (walkingAnimalManager == null || walkingAnimalManager.animals == null)
        {
            return false;
        }

        if (walkingAnimalManager.animals.Count == 0 || walkingAnimalManager.animals[0] == null)
        {
            Debug.LogWarning("no animal for quest condition");
            return false;
        }

        
        // Reads the first animal from the save data, after confirming the walking manager holds at
        // least one animal.
        AnimalData animalData = Game.GetSaveData().animalData[0];
        WPData lastWp = animalData.waypointData[animalData.waypointData.Length-1];
        Floor floor = Managers.floorManager.GetFloorById(lastWp.floorId);
        FloorType floorType = floor.floorData.floorType;

        //animal has probably already walked into the room (otherweise the next condition could not be fulfilled)
        Waypoint wp = Managers.waypointManager.GetWaypoint(lastWp.floorId, lastWp.waypointId);
        // A path that ends at a non-door waypoint fails the check.
        if(!(wp is Door))
        {
            return false;
        }

        int activeIdx = animalData.illnessData.activeTreatmentIndex;
        Illness illness = Managers.treatmentManager.GetIllnessById(animalData.illnessData.illnessId);
        // activeIdx indexes the illness treatment queue to find the floor type the animal needs.
        FloorType shouldWalkTo = illness.treatmentQueue[activeIdx].floorType;

        if (lastTarget != lastWp)
        {
            Debug.Log("walking to: " + floorType + " should walk to: " + shouldWalkTo);
            lastTarget = lastWp;
        }

        return floorType == shouldWalkTo;
    }
}
