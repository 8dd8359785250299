using UnityEngine;

public class SideViewLevel : DebugUILevel {
	public GameObject lights; //drawn by another unity editor scene (buildings.unity)
	
	/// <summary>
	/// Lights must be destroyed before base.Start, because the in-game UI toggles the lights.
	/// Floors must exist before animals spawn, and animals before seats are coloured.
	/// </summary>
	protected override void Start () {
		//setup scene
		Destroy(lights);
		lights = null;
	
		//do base.Start() after destroying lights
		//because ingameui enables/disables groundplane and lights!
		base.Start();
		
		//load floors and elevators
		Managers.floorManager.InitFloors();
		
		//add animal(s) to container
		Managers.walkingAnimalManager.SpawnAnimalsFromSaveGame();
		
		//update seat colors
		Seat.UpdateAll();
	}
}
