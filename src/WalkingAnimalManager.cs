/*
 * Keeps track of the walking animals in the scene and of the one the player has selected. It
 * builds new animals from the collected queue or from save data. A new animal gets a one-entry
 * path at the entrance spawn waypoint and a route to the entrance wait waypoint. It is
 * instantiated only if Door.IsAnimalVisible allows it. Changing the selection refreshes every
 * seat. KillAnimal also drops the save entry, while RemoveAnimal only drops the scene object.
 * SpawnAnimalsFromSaveGame calls Init, which creates the parent container, so it must run before
 * other spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class WalkingAnimalManager : MonoBehaviour {
	
	private Transform animalContainer;
	public List<WalkingAnimal> animals = new List<WalkingAnimal>();
	private WalkingAnimal activeAnimal;
	
	public int spawnPosId = 2; //id on entrance, where animal spawns
	public int entrancePosId = 3; //id on entrance, where animal waits
	public int exitPosId = 4; //id on entrance, where animal leaves
	
	public void OnEnable() {
		// Registers itself so other classes can reach it through Managers.walkingAnimalManager.
		Managers.walkingAnimalManager = this;
	}
	
	private void Init() {
		// Every spawned animal is parented under this container, which sits under the floor
		// manager.
		animalContainer = new GameObject("_animals").transform;
		animalContainer.parent = Managers.floorManager.transform;
	}
	
	public void AddAnimalFromQueue() {
		// Only one animal may wait at the entrance at a time.
		if(IsAnimalWaiting()) {
			Debug.LogError("there is already another animal waiting at the entrance");
			return;
		}
		
		SaveData savegameData = Game.GetSaveData();
		// Takes the first queued animal, so collectedAnimals must not be empty.
		AnimalData animal = savegameData.collectedAnimals[0];
		
		// The array is rebuilt without its first entry.
		List<AnimalData> tmp = new List<AnimalData>(savegameData.collectedAnimals);
		tmp.RemoveAt(0);
		savegameData.collectedAnimals = tmp.ToArray();
		
		InstantiateAnimal(animal);
	}
	
	public bool IsAnimalWaiting() {
		AnimalData[] allAnimals = Game.GetSaveData().animalData;
		for(int i=0; i<allAnimals.Length; i++) {
			if(allAnimals[i].illnessData.state==TreatmentState.Waiting) {
				return true;
			}
		}
		return false;
	}
	
	public void InstantiateAnimal(AnimalData _animalData) {
		
		SaveData savegameData = Game.GetSaveData();
		// Saved even when it ends up not being spawned visibly.
		savegameData.AddAnimal(_animalData);
		
		/**************************************************/
		//create path from spawnpos -> entrancepos
		
		Floor entranceFloor = Managers.floorManager.FindFloor(FloorType.Entrance);
		
		// The path is built before spawning because Init reads it right away.
		_animalData.waypointData = new WPData[1];
		_animalData.waypointData[0] = new WPData(entranceFloor.floorData.id, spawnPosId);
		GoToEntranceFloorWP(_animalData, entrancePosId);
		
		/**************************************************/
		
		WalkingAnimal wa = SpawnAnimal(_animalData);
		// Null when the animal is hidden or its model is missing; the elevator sound plays only
		// for a spawned animal.
		if(wa!=null) {
			SoundPlayer.Instance.Play(ESound.Elevator_aufzug1, wa.transform.position);
		}
	}
	
	private WalkingAnimal SpawnAnimal(AnimalData _animalData) {
		if(!Door.IsAnimalVisible(_animalData)) {
			Debug.Log("not spawning invisible animal: "+_animalData.name);
			return null;
		}
		
		//Create animal from own prefab container
		GameObject model = GetModel(_animalData.animalType);
		if(model==null) {
			Debug.LogError("FATAL ERROR: prefab not found for animaltype: "+_animalData.animalType);
			return null;
		}
		// Must be parented and given its data before Init, which reads animalData.
		GameObject tmp = Instantiate(model) as GameObject;
		WalkingAnimal wa = tmp.GetComponent<WalkingAnimal>();
		wa.transform.parent = animalContainer;
		
		//set freshly generated(!) storage animal when the animal is created
		wa.animalData = _animalData;
		animals.Add(wa);
		wa.Init();
		
		return wa;
	}
	
	private GameObject GetModel(AnimalType _animalType) {
		// The resource name is the animal type's enum name under animalsSideView.
		GameObject model = Resources.Load("animalsSideView/"+_animalType) as GameObject;
		
		if(model==null) {
			Debug.LogError("animal model not found: "+_animalType);
		}
		
		return model;
	}
	
	
	//also used for testing (DebugUILevel)
	public void SpawnAnimalsFromSaveGame() {
		Debug.Log("loading animals from savegame...");
		
		Init(); //create containers...
		
		// Loops over a copy of the saved array.
		List<AnimalData> myAnimals = new List<AnimalData>(Game.GetSaveData().animalData);
		for(int i=0; i<myAnimals.Count; i++) {
			AnimalData ad = myAnimals[i];
			Debug.Log("spawning savegame animal with id: "+ad.id+" ("+ad.animalType+")");
			SpawnAnimal(ad);
		}
	}
	
	public void KillAnimal(WalkingAnimal _animal) {
		if(_animal==null) {
			Debug.LogError("cannot remove animal that is null!");
			return;
		}
		Game.GetSaveData().RemoveAnimal(_animal.animalData);
		
		RemoveAnimal(_animal);
	}
	

	public void RemoveAnimal(WalkingAnimal _animal) {
		Debug.Log("removing walking animal from list: "+_animal);
		
		// Clears the selection first, so no reference to the destroyed object remains.
		if(activeAnimal==_animal) {
			SetActiveAnimal(null);
		}
		
		animals.Remove(_animal);
		Destroy(_animal.gameObject);
	}
	
	public WalkingAnimal GetAnimal(int _id) {
		for(int i=0; i<animals.Count; i++) {
			if(animals[i].animalData.id==_id) {
				return animals[i];
			}
		}
		return null;
	}
	
	public void SetActiveAnimal(WalkingAnimal _animal) {
		// Hides the bubble of the previously selected animal.
		if(activeAnimal!=null && activeAnimal!=_animal) {
			activeAnimal.GetComponent<AnimalBubble>().enabled = false;
		}
		
		if(_animal==null) {
			Debug.Log("deselect animal and stop camera follow");
			Managers.floorManager.ScrollTo(null);
			activeAnimal = null;
			Seat.UpdateAll();
		}
		else {
			//if new animal and old animal are both the active animal, change camera target
			//but if this is a new animal (i.e.: animal is walking towards active room), do not move camera towards him
			if(_animal==activeAnimal) {
				Managers.floorManager.ScrollTo(_animal.transform);
			}
			_animal.GetComponent<AnimalBubble>().enabled = true;
			activeAnimal = _animal;
			Seat.UpdateAll();
		}
	}
	
	public WalkingAnimal GetActiveAnimal() {
		return activeAnimal;
	}
	
	public void GoToEntranceFloorWP(AnimalData _ad, int _wpId) {
		Floor entrance = Managers.floorManager.FindFloor(FloorType.Entrance); //find entranceFloor data
		Waypoint wp = Managers.waypointManager.GetWaypoint(entrance.floorData.id, _wpId); //find waypoint associated with wpId and floorId
		
		Managers.waypointManager.FindPath(_ad, wp);
		
		// Unlike SetActiveAnimal(null), this clears the field without resetting the camera, hiding
		// the bubble or refreshing seats.
		if(activeAnimal!=null && activeAnimal.animalData.id==_ad.id) {
			activeAnimal = null;
		}
		
		// Heading to the entrance always drops the animal's room link.
		_ad.roomData = null;
	}
}
