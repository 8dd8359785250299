/*
 * Serializable records stored inside SaveData. They describe a floor, an animal with its
 * waypoints, illness progress and assigned room, and small waypoint and room references. The room
 * and floor ids in RoomData default to -1.
 */
using System;
using UnityEngine;




[System.Serializable]
public class FloorData
{
    public int id;
    public FloorType floorType;
    public AnimalType animalType;
    public bool constructionSite;
    /// <summary>
    /// Every floor starts with two decoration slots.
    /// </summary>
    public DecoItem[] deco = new DecoItem[2];

    public override string ToString()
    {
        return string.Format("[FloorData id=" + id + " floorType=" + floorType + " animalType=" + animalType + "]");
    }
}




[System.Serializable]
public class RoomData
{
    public FloorType floorType;
    public int roomId = -1;
    public int floorId = -1;
}




[System.Serializable]
public class AnimalData 
{
    public string name;
    public int id;
    public AnimalType animalType;
    public WPData[] waypointData;
    public float wpProgress;
    public int startWPId;
    public IllnessData illnessData;

    public RoomData roomData;
}




[System.Serializable]
public class WPData 
{
    public int floorId;
    public int waypointId;
    
    public WPData()
    {
        
    }
    
    public WPData(int _floorId, int _waypointId)
    {
        floorId = _floorId;
        waypointId = _waypointId;
    }
}




[System.Serializable]
public class IllnessData 
{
    public int illnessId;
    /// <summary>
    /// Index into the illness's treatmentQueue. GetCurrentTreatment returns null when this is -1 or
    /// at or past the queue length.
    /// </summary>
    public int activeTreatmentIndex;
    
    public float entranceWaitTime;
    
    public TreatmentState state;
}
