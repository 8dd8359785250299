/*
 * Moves one animal along the waypoint list stored in its animalData and reacts to its treatment
 * state when it reaches the end. Progress is kept in animalData (startWPId plus a 0–1 wpProgress
 * along the current segment), so a reloaded animal resumes mid-segment. Each frame Update advances
 * progress. When a segment finishes, the start index moves one step and start/target/nextTarget
 * are looked up again. At the path end, OnPathEndReached acts on the state and usually sets a new
 * path or a new state. Init must run first because every other method uses the components and
 * marks it caches.
 */
using UnityEngine;

[RequireComponent(typeof(WalkingAnimationHelper))]
public class WalkingAnimal : Animal {	
	
	/// <summary>
	/// Static, so it switches clicking and moving on or off for every animal at once.
	/// </summary>
	public static bool interactionEnabled = true;
	/// <summary>
	/// Distance per second; doubled on segments that end at an ElevatorOut waypoint.
	/// </summary>
	public float moveSpeed = 1f;
	
	public Transform shadow; //a plane, scaled and moved to match model
	public string shadowBoneName;
	private Transform shadowBone;
	
	/// <summary>
	/// Serves both as the select sound volume and as a scale on the click collider size.
	/// </summary>
	const float selectVolume = 0.8f;
	const float elevatorSpeed = 2f;
	public AudioClip selectSound;
	public AudioClip walkLoop;
	
	/// <summary>
	/// -1 means not looked up yet; GetAnimalLayer fills it once.
	/// </summary>
	private static int animalLayer = -1;
	
	public GameObject waitingMark;
	public GameObject wrongFloorMark;
	/// <summary>
	/// Set in OnPathEndReached and applied to the mark object in Update.
	/// </summary>
	private bool showWrongFloorMark = false;
	
	/// <summary>
	/// The waypoints at startWPId and one and two steps ahead, filled by UpdateTargets.
	/// </summary>
	private Waypoint start = null;
	private Waypoint target = null;
	private Waypoint nextTarget = null;
	
	/// <summary>
	/// While false, the entrance wait timer never counts down.
	/// </summary>
	private static bool leaveIfWaitingForTooLong = false;
	
	private Transform model;
	private WalkingAnimationHelper animHelper;
	private BoxCollider clickCollider;
	private SkinnedMeshRenderer skin;
	private AudioSource walkSound;
	private bool updateDisabled = false;
	
	/*****************************************************/
	
	//init
	
	public void Init() {	
		//find model (needed for setting rotation!)
		model = GetComponentInChildren<Animation>().transform;
		
		//init model rotation
		model.Rotate(0, 90, 0);
		
		//set name
		gameObject.name = animalData.name;
		
		//disable bubble on start
		GetComponent<AnimalBubble>().enabled = false;
		
		//get animation helper
		animHelper = GetComponent<WalkingAnimationHelper>();
		
		//get click collider
		clickCollider = GetComponentInChildren<BoxCollider>();
		
		//get skin for collider calculations
		skin = model.GetComponentInChildren<SkinnedMeshRenderer>();
		
		//set initial layer
		GetAnimalLayer(); //init static layer variable
		// Puts every transform under the model on the animal layer, including the root model
		// transform.
		Transform[] childrenTransforms = model.GetComponentsInChildren<Transform>();
		for(int i=0; i<childrenTransforms.Length; i++) {
			childrenTransforms[i].gameObject.layer = animalLayer;
		}
		
		//setup waitingMark (caching needed, because true instantiating the prefab caused failed animals to show icon, too)
		wrongFloorMark = Instantiate(wrongFloorMark) as GameObject;
		// The field now holds a fresh copy instead of the prefab. It sits at the animal's origin
		// and stays hidden until showWrongFloorMark turns it on.
		wrongFloorMark.transform.parent = transform;
		wrongFloorMark.transform.localPosition = Vector3.zero;
		wrongFloorMark.SetActive(false);
		
		// Left active here; Update switches it off unless the animal is Waiting.
		waitingMark = Instantiate(waitingMark) as GameObject;
		waitingMark.transform.parent = transform;
		waitingMark.transform.localPosition = Vector3.zero;
		
		//load bone, find it in children recursively
		shadowBone = Utils.FindTransformInChildren(model, shadowBoneName);
		if(shadowBone==null) {
			Debug.LogError("bone for shadow not found: "+shadowBoneName);
		}
		
		// Must come before MoveTowardsTarget, which reads start and target to place the animal at
		// its saved progress.
		UpdateTargets();
		
		MoveTowardsTarget();
		
		// A saved progress below 1 means the animal was mid-segment, so the walk animation is
		// resumed.
		if(animalData.wpProgress<1) {
			Debug.Log("init animal in walking state");
			animHelper.SetState(WalkingAnimationHelper.AnimalState.Walking, start.transform, target.transform);
		}
		
		// The loop keeps playing; UpdateWalkSound only toggles the component on and off.
		walkSound = gameObject.AddComponent<AudioSource>();
		walkSound.clip = walkLoop;
		walkSound.Play();
		walkSound.loop = true;
	}
	
	/*****************************************************/
	
	private void UpdateWalkSound() {
		// Sound is on only while strictly between two waypoints, not at 0 or 1.
		if(animalData.wpProgress>0 && animalData.wpProgress<1) {
			if(!walkSound.enabled) {
				Debug.Log("walksound ON");
				walkSound.enabled = true;
			}
		}
		else {
			if(walkSound.enabled) {
				Debug.Log("walksound OFF");
				walkSound.enabled = false;
			}
		}
	}
	
	
	public void OnUserClick() {
		if(!interactionEnabled) {
			Debug.LogWarning("cannot click animal when interactionEnabled==false");
			return;
		}
		
		TreatmentState state = animalData.illnessData.state;
		// This relies on the enum order: Healed and the states after it are finished, and Failed is
		// also checked by name.
		if(state==TreatmentState.Failed || state>=TreatmentState.Healed) {  //Healed | Completed | Failed | RewardDropped
			Debug.LogWarning("cannot click animal with failed or healed/completed treatment!");
			return;
		}
		
		// Selecting the animal also refreshes every seat through the manager.
		Managers.walkingAnimalManager.SetActiveAnimal(this);
		AudioSource.PlayClipAtPoint(selectSound, transform.position, selectVolume);
		
		WalkingAnimalSelected.OnAnimalClicked();
	}
	
	/*****************************************************/
	
	private void Update () {
		//play walk sound if moving
		UpdateWalkSound();
		
		// Walk sound is updated before this guard, so it still switches off while the animal is
		// disabled.
		if(!interactionEnabled || updateDisabled) return;
		
		if(animalData.waypointData==null || animalData.waypointData.Length==0) {
			return;
		}
		
		if(animHelper.IsMoveAllowed()) {
			MoveTowardsTarget();
		}
		
		// A change of the mark also refreshes the target seat, so its state follows the mark.
		if(wrongFloorMark.activeInHierarchy!=showWrongFloorMark) {
			wrongFloorMark.SetActive(showWrongFloorMark);
			
			//update target seat state! otherwise the seat can still be selected...
			if(target is Seat) (target as Seat).UpdateState();
		}
		
		bool shouldShowWaitingMark = animalData.illnessData.state==TreatmentState.Waiting;
		if(shouldShowWaitingMark!=waitingMark.activeInHierarchy) {
			waitingMark.SetActive(shouldShowWaitingMark);
		}
	}
	
	/*****************************************************/
	
	//update shadow and click collider!
	private void LateUpdate () {
		// The shadow follows the bone horizontally and stays just above the model's base height.
		shadow.position = new Vector3(shadowBone.position.x, model.position.y+0.01f, shadowBone.position.z);
		shadow.rotation = model.rotation;
		
		// The box follows the skinned mesh bounds, divided by modelScale and shrunk by
		// selectVolume.
		clickCollider.size = skin.bounds.size / modelScale * selectVolume;
		Vector3 localCenterPos = clickCollider.transform.InverseTransformPoint(skin.bounds.center);
		// With the centre at half the height, the box spans from local y 0 up to its full height.
		localCenterPos.y = clickCollider.size.y/2;
		clickCollider.center = localCenterPos;
	}
	
	/*****************************************************/
	
	public void SetStuffEnabled(bool _enabled) {
		clickCollider.enabled = _enabled;
		shadow.gameObject.SetActive(_enabled);
		if(!_enabled) {
			waitingMark.gameObject.SetActive(false);
			wrongFloorMark.gameObject.SetActive(false);
			showWrongFloorMark = false;
		}
		
		// Update stops moving the animal while disabled, though LateUpdate still runs.
		updateDisabled = !_enabled;
	}
	
	/*****************************************************/
	
	private void MoveTowardsTarget() {
		// When both ends are the same waypoint, the animal snaps there and counts as arrived.
		if(start==target) {
			animalData.wpProgress = 1;
			transform.position = target.transform.position;
			
		}
		else if(animHelper.IsMoveAllowed()) {
			//move towards current waypoint
			float speed = target.waypointType==WaypointType.ElevatorOut ? moveSpeed*2 : moveSpeed;
			Vector3 wpDistance = target.transform.position - start.transform.position;
			// Progress is a fraction of the segment: with distance 4, speed 1 and a 0.02 s frame
			// it grows by 0.005.
			animalData.wpProgress += speed * Time.deltaTime / wpDistance.magnitude;
			// Clamping lets the exact comparison with 1 below succeed.
			animalData.wpProgress = Mathf.Clamp01(animalData.wpProgress);
			transform.position = start.transform.position + (animalData.wpProgress * wpDistance);
			
			UpdateLookAt();
		}
		
		//reached end?
		if(animalData.wpProgress==1) {
			//find next waypoint, will jump up to next floor, restart walk animation and new colliders!!!
			if(animalData.startWPId<animalData.waypointData.Length-1) {
				// Steps one waypoint forward and restarts the segment at progress 0.
				animalData.startWPId = WaypointManager.GetFutureWpId(animalData,1);
				animalData.wpProgress = 0;
				
				UpdateTargets();
				
				showWrongFloorMark = false;
				
				// Segments toward ElevatorOut get no walking animation.
				if(target.waypointType!=WaypointType.ElevatorOut) {
					animHelper.SetState(WalkingAnimationHelper.AnimalState.Walking, start.transform, target.transform);
				}
			}
			else {
				// Progress stays at 1, so this runs again every frame until the state or path
				// changes.
				OnPathEndReached();
			}
		}
	}
	
	/*****************************************************/
	
	private void OnPathEndReached() {
		WalkingAnimalManager manager = Managers.walkingAnimalManager;
		
		//get animation state and do animAction
		switch(animalData.illnessData.state) {
			case TreatmentState.Waiting:
				// With the flag off nothing is subtracted, so an animal fails here only if
				// entranceWaitTime is already below 0.
				float waitTimePassed = leaveIfWaitingForTooLong ? Time.deltaTime : 0.0f;
				float newWaitTime = animalData.illnessData.entranceWaitTime - waitTimePassed;
				
				if(newWaitTime<0) {
					Debug.LogWarning("failed animal will leave the hospital");
					manager.GoToEntranceFloorWP(animalData, manager.exitPosId);
					animalData.illnessData.state = TreatmentState.Failed;
					newWaitTime = 0;
				}
				else {
					animHelper.SetState(WalkingAnimationHelper.AnimalState.Idle, null, null);
				}
				
				animalData.illnessData.entranceWaitTime = newWaitTime;
				
				break;
			
			case TreatmentState.InProgress:
				// The last path entry is where the animal now stands.
				WPData lastWPData = animalData.waypointData[animalData.waypointData.Length-1];
				
				Waypoint lastWP = Managers.waypointManager.GetWaypoint(lastWPData.floorId, lastWPData.waypointId);
				Treatment t = Managers.treatmentManager.GetCurrentTreatment(animalData);
				FloorData fd = lastWP.GetFloor().floorData;
				
				// Right floor means the floor type matches the current treatment and the animal
				// type matches or the floor accepts All.
				bool correctFloor = t.floorType==fd.floorType && (animalData.animalType==fd.animalType || fd.animalType==AnimalType.All);
				
				if(lastWP is Door) { //reached a door
					Debug.Log("reached correct floor for next treatment");
					if(correctFloor) {
						// Only leaves the walking list and the scene; the save entry stays, and
						// the return skips the mark update.
						manager.RemoveAnimal(this);
						return;
					}
					else {
						Debug.LogWarning("wrong door, going to exit pos");
						// A wrong door sends the animal on to the door's exit waypoint.
						Managers.waypointManager.FindPath(animalData, (lastWP as Door).exit);
					}
				}
				else if(lastWP is Seat) {
					if((lastWP as Seat).isDoorWaitingPos) {
						animHelper.SetState(WalkingAnimationHelper.AnimalState.SittingOnGround, null, null);
					}
					else {
						animHelper.SetState(WalkingAnimationHelper.AnimalState.SittingOnChair, null, null);
					}
				}
				
				// The mark appears only on a wrong floor, never at doors or on WaitRoom floors.
				if(!correctFloor && !(lastWP is Door) && fd.floorType!=FloorType.WaitRoom) {
					showWrongFloorMark = true;
				}
				else {
					showWrongFloorMark = false;
				}
				break;
			
			//sit on ground
			case TreatmentState.LeftRoom:
				animHelper.SetState(WalkingAnimationHelper.AnimalState.SittingOnGround, null, null);
				break;
			
			case TreatmentState.Healed:
				Debug.Log("healed animal will now go back to the entrance: "+animalData.id);
				// The exit chain runs Healed → Completed, which walks to exitPosId; then
				// RewardDropped, which walks to spawnPosId; then removal.
				manager.GoToEntranceFloorWP(animalData, manager.exitPosId);
				animalData.illnessData.state = TreatmentState.Completed;
				break;
			
			case TreatmentState.Completed:
				Debug.Log("completed animal is now dropping the reward coins");
				Illness illness = Managers.treatmentManager.GetIllnessById(animalData.illnessData.illnessId);
				Game.AddClickableCoins(illness.moneyReward, illness.xpReward);
				animalData.illnessData.state = TreatmentState.RewardDropped;
				
				manager.GoToEntranceFloorWP(animalData, manager.spawnPosId);
				break;
			
			case TreatmentState.Failed:
			case TreatmentState.RewardDropped:
				Debug.LogWarning("animal treatment ended, and the animal will now be removed");
				// Stops Update before the object is removed from the save and destroyed.
				enabled = false;
				manager.KillAnimal(this);
				return;
			
			default:
				Debug.LogError("unhandled treatment state");
				break;
		}
	}
	
	private void UpdateLookAt() {
		//look at target
		if(target.waypointType==WaypointType.ElevatorIn) {
			model.LookAt(target.transform);
			Debug.DrawLine(transform.position, target.transform.position, Color.magenta, 0.2f);
		}
		//look away from elevator (instant, no dampend turn)
		else if(target.waypointType==WaypointType.ElevatorOut) {
			// Set at once, with no gradual turn.
			model.rotation = Quaternion.Euler(0,-90,0);
		}
		//look at target in the middle of distance cur->next
		else {
			// The look point moves from target toward nextTarget as progress goes from 0 to 1.
			Vector3 wp = Vector3.Lerp(target.transform.position, nextTarget.transform.position, animalData.wpProgress);
			model.LookAt(wp);
			Debug.DrawLine(transform.position, wp, Color.white, 0.2f);
		}
	}
	
	private void UpdateTargets() {
		int startId = animalData.startWPId;
		int targetId = WaypointManager.GetFutureWpId(animalData, 1);
		int nextTargetId = WaypointManager.GetFutureWpId(animalData, 2);
		
		WaypointManager wpManager = Managers.waypointManager;
		
		start = wpManager.GetWaypointForAnimal(animalData, startId);
		target = wpManager.GetWaypointForAnimal(animalData, targetId);
		nextTarget = wpManager.GetWaypointForAnimal(animalData, nextTargetId);
	}
	
	
	public bool IsLookingLeft() {
		float y = model.transform.rotation.eulerAngles.y;
		// For example, a model turned to -90 reads as 270 degrees and counts as left.
		return y>181 || y<0;
	}
	
	public static int GetAnimalLayer() {
		if(animalLayer==-1) {
			animalLayer = LayerMask.NameToLayer("Animal");
		}
		return animalLayer;
	}
	
	/// <summary>
	/// Reflects the last path-end check, not the mark's current visibility.
	/// </summary>
	public bool IsInWrongFloor() {
		return showWrongFloorMark;
	}
}
