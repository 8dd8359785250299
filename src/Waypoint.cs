using UnityEngine;

/// <summary>
/// waypoint to allow animals to enter a room (or go through a door).
/// a waypoint should be placed infront of a room
/// </summary>
public class Waypoint : MonoBehaviour
{
    public WaypointType waypointType;
    public int id; // id als Waypoint des entsprechenden Flures
    private Floor floor;

    protected void OnEnable()
    {
        // The floor is looked up on every enable, so a waypoint moved under another floor picks up
        // the new one.
        floor = (Floor)Utils.FindComponentInParents(transform, typeof(Floor));
    }

    public Floor GetFloor()
    {
        return floor;
    }
}
