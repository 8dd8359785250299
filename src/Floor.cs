using UnityEngine;

/// <summary>
/// A building floor; waypoints are indexed by their own id.
/// </summary>
public class Floor:MonoBehaviour{

    public Waypoint[] waypoints;   //make sure waypoints[0] is always the door entry
    public FloorData floorData = new FloorData();

    protected void Awake () {

        //init waypoints array
        Waypoint[] w = this.gameObject.GetComponentsInChildren<Waypoint>(true);
        waypoints = new Waypoint[w.Length];

        for(int i=0; i<w.Length; i++){
            Waypoint wp = w[i];
            // Ids must be unique and 0..count-1, else a slot stays empty or the index overflows.
            waypoints[wp.id] = wp;
        }
    }



}
