/*
 * Shows one of four models on a waypoint where an animal can be sent, and moves the selected
 * animal there when the seat is clicked. OnUserClick checks the selection, switches a waiting or
 * wandering animal into treatment and asks the waypoint manager for a new path. It then refreshes
 * this seat and every seat on the floor where the old path ended. UpdateState chooses the state in
 * priority order: blocked first, then the walk-here hint, then default. SetState swaps the visible
 * model.
 */
using UnityEngine;

public class Seat : Waypoint {
	protected enum SeatState { Default, Blocked, BlockedActive, WalkHereHint }
	
	/// <summary>
	/// Also read on sibling Door objects inside UpdateState, so a door's current state decides
	/// whether plain seats may show the hint.
	/// </summary>
	private SeatState state;
	
	/// <summary>
	/// Read by WalkingAnimal at the path end to choose sitting on the ground instead of on a chair.
	/// </summary>
	public bool isDoorWaitingPos = false;
	
	public GameObject modelDefault;
	public GameObject modelBlocked;
	public GameObject modelBlockedActive;
	public GameObject modelWalkHereHint; //arrow
	
	public void OnUserClick() {
		WalkingAnimal animal = Managers.walkingAnimalManager.GetActiveAnimal();
		
		if(animal==null) {
			Debug.LogWarning("no animal selected!");
			return;
		}
		
		// Only Default and WalkHereHint seats accept the animal.
		if(state==SeatState.Blocked || state==SeatState.BlockedActive) {
			Debug.LogWarning("this seat is not free");
			return;
		}
		
		AnimalData animalData = animal.animalData;
		IllnessData illnessData = animalData.illnessData;
		
		// Waiting and LeftRoom both become InProgress; LeftRoom also drops the room link. Every
		// other state is kept as it is.
		if(illnessData.state==TreatmentState.Waiting) {
			Debug.Log("start animal treatment and stop waiting");
			illnessData.state = TreatmentState.InProgress;
		}
		else if(illnessData.state==TreatmentState.LeftRoom) {
			animalData.roomData = null;
			illnessData.state = TreatmentState.InProgress;
		}
		
		// Taken before FindPath replaces the path, so this is the seat being left, whose floor
		// must be refreshed to unblock it.
		Waypoint lastSeat = Managers.waypointManager.GetWaypointForAnimal(animalData, animalData.waypointData.Length-1);
		Floor seatFloor = lastSeat.GetFloor();
		
		Managers.waypointManager.FindPath(animalData, this);
		
		// Refreshed on its own because the new seat may be on a different floor from the old one.
		UpdateState();
		
		Waypoint wp;
		for(int i=0; i<seatFloor.waypoints.Length; i++) {
			wp = seatFloor.waypoints[i];
			if(wp is Seat) (wp as Seat).UpdateState();
		}
	}
	
	public void UpdateState() {
		AnimalData[] allAnimals = Game.GetSaveData().animalData;
		int floorId = GetFloor().floorData.id;
		
		WalkingAnimal activeAnimal = Managers.walkingAnimalManager.GetActiveAnimal();
		
		//set blocked
		for(int i=0; i<allAnimals.Length; i++) {
			AnimalData ad = allAnimals[i];
			WPData lastWpData = ad.waypointData[ad.waypointData.Length-1];
			
			// A door also counts as taken when an animal's path ends at the door's exit waypoint.
			bool isPathToDoor = this is Door && lastWpData.waypointId==(this as Door).exit.id;
			
			//if animal is not on this floor, ignore
			if(lastWpData.floorId!=floorId) continue;
			
			//if animal has this as end waypoint or entire path leads to a door
			if(lastWpData.waypointId==id || isPathToDoor) {
				//set blocked or blockedActive
				bool hasTarget = activeAnimal!=null && activeAnimal.animalData.startWPId<activeAnimal.animalData.waypointData.Length-1;
				// BlockedActive needs three things: this animal is the selected one, it still has
				// waypoints ahead (for example startWPId 2 on a five-entry path), and the block
				// does not come from a path to a door.
				bool isBusy = activeAnimal!=null && activeAnimal.animalData.id==ad.id;
				SetState(isBusy && hasTarget && !isPathToDoor ? SeatState.BlockedActive : SeatState.Blocked);
				return;
			}
		}
		
		//set walkHereHint
		if(activeAnimal!=null) {
			// The treatment at activeTreatmentIndex decides which floor type the selected animal
			// needs next.
			Illness illness = Managers.treatmentManager.GetIllnessById(activeAnimal.animalData.illnessData.illnessId);
			int treatmentIndex = activeAnimal.animalData.illnessData.activeTreatmentIndex;
			FloorType requiredFloor = illness.treatmentQueue[treatmentIndex].floorType;
			
			if(requiredFloor==GetFloor().floorData.floorType) {
				// On Examination and Stationary floors the animal type must match as well, or the
				// seat stays Default.
				if(requiredFloor==FloorType.Examination || requiredFloor==FloorType.Stationary) {
					if(activeAnimal.animalData.animalType!=GetFloor().floorData.animalType) {
						SetState(SeatState.Default);
						return;
					}
				}
				
				//if doors of this floor are marked, then do not mark any seats
				bool doorFree = true;
				if(!(this is Door)) {
					// The result depends on whether the sibling doors were already updated in the
					// current pass.
					Door[] allDoors = transform.parent.GetComponentsInChildren<Door>();
					for(int i=0; i<allDoors.Length; i++) {
						if(allDoors[i].state==SeatState.WalkHereHint) {
							doorFree = false;
							break;
						}
					}
				}
				
				if(doorFree) {
					Debug.Log("show arrow on seat: "+this+" floorType="+requiredFloor);
					SetState(SeatState.WalkHereHint);
					return;
				}
			}
		}
		
		SetState(SeatState.Default);
	}
	
	/// <summary>
	/// Door objects are Seats too, so they are refreshed here along with the plain seats. The
	/// elapsed time is logged in milliseconds.
	/// </summary>
	public static void UpdateAll() {
		float oldTime = Time.realtimeSinceStartup;
		Seat[] allSeats = (Seat[]) FindObjectsOfType(typeof(Seat));
		for(int i=0; i<allSeats.Length; i++) {
			allSeats[i].UpdateState();
		}
		Debug.Log("seat update: "+((Time.realtimeSinceStartup-oldTime)*1000)+"ms");
	}
	
	private void SetState(SeatState _state) {
		// Without these three models only the state is stored and nothing visible changes.
		// modelDefault is optional in both paths.
		if(modelBlocked==null || modelBlockedActive==null || modelWalkHereHint==null) {
			state = _state;
			return;
		}
		
		//hide all
		modelBlocked.SetActive(false);
		modelBlockedActive.SetActive(false);
		modelWalkHereHint.SetActive(false);
		if(modelDefault!=null) modelDefault.SetActive(false);
		
		//show selected one
		switch(_state) {
			case SeatState.Blocked:
				modelBlocked.SetActive(true);
				break;
			case SeatState.BlockedActive:
				modelBlockedActive.SetActive(true);
				break;
			case SeatState.WalkHereHint:
				modelWalkHereHint.SetActive(true);
				break;
			// Any unknown value falls through to the Default model.
			default:
			case SeatState.Default:
				if(modelDefault!=null) modelDefault.SetActive(true);
				break;
		}
		
		//save _state
		state = _state;
	}
}
