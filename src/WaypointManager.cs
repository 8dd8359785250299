using System.Collections.Generic;
using UnityEngine;

public class WaypointManager : MonoBehaviour
{
    public WaypointManager()
    {
    }

    private void OnEnable()
    {
        Managers.waypointManager = this;
    }

    /// <summary>
    /// Returns null and logs when the floor or index does not exist instead of throwing.
    /// </summary>
    public Waypoint GetWaypoint(int _floorId, int _waypointId)
    {
        try
        {
            Floor floor = Managers.floorManager.GetFloorById(_floorId);
            return floor.waypoints[_waypointId];
        }
        catch (System.Exception e)
        {
            Debug.LogError("waypoint not found for floorId=" + _floorId + " waypointId=" + _waypointId + "  Exception:" + e.StackTrace);
        }

        return null;
    }

    public Waypoint GetWaypointForAnimal(AnimalData _animalData, int _index)
    {
        // Only the upper bound is checked; a negative index is not caught here.
        int maxIndex = _animalData.waypointData.Length - 1;
        if (_index > maxIndex)
        {
            Debug.Log("waypointData index out of bounds: " + _index);
            return null;
        }
        WPData wp = _animalData.waypointData[_index];
        return GetWaypoint(wp.floorId, wp.waypointId);
    }

    //offset=2 => wird zum zweiten wert in queue
    public static int GetFutureWpId(AnimalData _animalData, int _offset)
    {
        // Clamps into the path, so asking past the end returns the last waypoint. For example,
        // startWPId 3 with offset 2 on a 4-entry path gives 3.
        return Mathf.Clamp(_animalData.startWPId + _offset, 0, _animalData.waypointData.Length - 1);
    }

    /// <summary>
    /// Replaces the animal's path with: current waypoint, next waypoint, elevator entrance (0) and
    /// exit (1) if floors differ, then the target; the animal restarts at index 0.
    /// </summary>
    public void FindPath(AnimalData _animalData, Waypoint _target)
    {
        if (_animalData.illnessData.state == TreatmentState.Failed)
        {
            Debug.LogWarning("failed animals are not allowed to find a path (they only walk out and die)");
            return;
        }

        List<WPData> path = new List<WPData>();
        WPData currentWP = _animalData.waypointData[_animalData.startWPId];
        // The path starts from the upcoming waypoint so an animal already moving finishes its
        // current segment first.
        WPData targetWP = _animalData.waypointData[GetFutureWpId(_animalData, 1)];
        path.Add(currentWP);
        path.Add(targetWP);

        int animalTargetFloorId = _target.GetFloor().floorData.id;
        // The floor is taken from the next waypoint, since that is where the animal will be when
        // the new route begins.
        int currentFloorId = targetWP.floorId;

        //if target floor id is not current floor => use elevator to get to correct floor
        if (animalTargetFloorId != currentFloorId)
        {
            //travel to elevator
            //then travel to correct floor
            Debug.Log("using elevator");

            path.Add(new WPData(currentFloorId, 0)); //add entrance elevatorWp id=0
            path.Add(new WPData(animalTargetFloorId, 1)); //add exit elevatorWp id=1
        }

        path.Add(new WPData(animalTargetFloorId, _target.id));

        _animalData.waypointData = path.ToArray();
        _animalData.startWPId = 0; //the animal starts from start
    }

    /// <summary>
    /// returns NULL (if someone is going thru door) or animaldata
    /// </summary>
    public AnimalData GetAnimalOnWaypoint(int _floorId, int _wpId)
    {
        // Only animals standing on the last waypoint of their path count as occupying it.
        AnimalData[] animals = Game.GetSaveData().animalData;

        foreach (AnimalData anim in animals)
        {
            //if the animal is just on the last waypoint (at the door)
            if (anim.startWPId == anim.waypointData.Length-1)
            {
                WPData currentWP = anim.waypointData[anim.startWPId];
                if (currentWP.floorId == _floorId && currentWP.waypointId == _wpId)
                {
                    return anim;
                }
            }
        }

        return null;
    }
}
