/*
 * Spawns queued patients in the hospital side view and creates animal records for them. Update
 * runs only while a SideViewLevel is loaded. It advances a play timer kept in the save and takes
 * one animal from the collected queue each time animalSpawnDelaySeconds have passed.
 * CreateRandomAnimal picks a random treatable illness, and AddAnimal turns it into AnimalData with
 * the next id from the save.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AnimalFactory : MonoBehaviour
{
	public void OnEnable()
	{
		Managers.animalFactory = this;
	}

	void Update()
	{
		if (!(LevelLoader.GetLevel() is SideViewLevel))
			return;

		SaveData saveData = Game.GetSaveData();
		
		saveData.sideViewTime += Time.deltaTime;

		// is waiting animal?
		if (saveData.collectedAnimals.Length > 0 && saveData.sideViewTime - saveData.lastAddedTime >= Game.GetInstance().animalSpawnDelaySeconds)
		{
			// The timer restarts even when the entrance is blocked, so a blocked spawn waits a
			// full delay again; with a 10 s delay and lastAddedTime 20, the next try is at 30.
			saveData.lastAddedTime = saveData.sideViewTime;

			if (Managers.walkingAnimalManager.IsAnimalWaiting())
			{
				Debug.LogWarning("cannot add a new animal because the entrance is blocked (now you must wait again...)");
				return;
			}

			// add animal from waiting queue
			Debug.Log("adding a new animal from the queue...");
			Managers.walkingAnimalManager.AddAnimalFromQueue();
			return;
		}
	}

	public static AnimalData CreateRandomAnimal()
	{
		float startT = Time.realtimeSinceStartup;
		TreatmentManager treatmentManager = Managers.treatmentManager;

		List<SupportedIllness> supportedIllnesses = treatmentManager.GetSupportedIllnesses(false);
		Debug.LogWarning("supported illnesses: " + Utils.ListToString(supportedIllnesses));

		if (supportedIllnesses.Count == 0)
		{
			Debug.LogWarning("cannot add more animals... no illness can be served atm");
			return null;
		}

		// Range with int bounds excludes the maximum, so every index from 0 to Count - 1 is
		// equally likely.
		int chosenI = UnityEngine.Random.Range(0, supportedIllnesses.Count);
		SupportedIllness chosen = supportedIllnesses[chosenI];
		Debug.Log("chosen illness: " + chosenI + " of " + supportedIllnesses.Count + "  (" + chosen.illness.locaId + ")");
		
		AnimalData data = AddAnimal(chosen);
		Debug.Log("time for animal creation: " + ((Time.realtimeSinceStartup - startT) * 1000) + "ms");

		return data;
	}

	public static AnimalData AddAnimal(SupportedIllness _chosen)
	{
		IllnessData illnessData = new IllnessData();
		illnessData.illnessId = _chosen.illness.id;

		AnimalData data = new AnimalData();
		data.illnessData = illnessData;
		data.animalType = _chosen.animalType;

		data.illnessData.entranceWaitTime = _chosen.illness.maxWaitTime;

		SaveData saveData = Game.GetSaveData();
		// Ids come from maxAnimalId, which is then raised, so each created animal gets a new,
		// increasing id; only this counter in the save changes here.
		data.id = saveData.maxAnimalId;
		data.name = data.animalType + "_id:" + data.id + "_ill:" + data.illnessData.illnessId;

		saveData.maxAnimalId++;

		return data;
	}

	public bool IsDayCompleted()
	{
		SaveData saveData = Game.GetSaveData();

		if (saveData.animalData.Length == 0 && saveData.collectedAnimals.Length == 0)
			return true;

		return false;
	}

	public AnimalData GetAnimalDataById(int _animalId)
	{
		SaveData saveData = Game.GetSaveData();
		for (int i = 0; i < saveData.animalData.Length; i++)
		{
			if (saveData.animalData[i].id == _animalId)
			{
				return saveData.animalData[i];
			}
		}

		Debug.LogError("animaldata not found with id=" + _animalId);
		return null;
	}
}
