/*
 * Runs a treatment room. Start places the camera, spawns the model for the static animalData and
 * begins the item sequence of the current treatment. numCorrectlyDroppedItems indexes that
 * treatment's itemData and selects the camera, active hitbox and animations. Each correct drop
 * moves it forward; after the last item the camera returns to its default pose and the treatment
 * manager completes the treatment. An item with a stroke game adds a StrokeGame component, which
 * later calls ShowFeedbackCorrectItem and EndStrokeGame itself. Blend plays animation sequences
 * and then settles into an idle.
 */
using UnityEngine;
using System.Collections;

public class RoomView : DebugUILevel
{
	private const float cameraMoveTime = 1.5f;
	private const float blendTime = 0.5f;
	
	public bool stationary;
	
	public Transform animalContainer;
	
	/// <summary>
	/// Read in Start; null there leaves the room without an animal, and the treatment methods rely
	/// on one.
	/// </summary>
	public static AnimalData animalData = null;
	
	/// <summary>
	/// Replaces leaves, meat and straw items in stationary rooms through GetItemString.
	/// </summary>
	public TreatmentItem foodItemType;
	
	private TreatmentAnimal animal;
	/// <summary>
	/// Start pose of the running camera move. At Start, LerpCamPos with 1 reaches the target
	/// exactly, so the zero value does no harm.
	/// </summary>
	private Vector3 camStartPos = Vector3.zero;
	private Quaternion camStartRot = Quaternion.identity;
	/// <summary>
	/// Index into the current treatment's itemData of the item expected next.
	/// </summary>
	private int numCorrectlyDroppedItems;
	
	private Collider currentHitbox;
	
	/// <summary>
	/// Non-null while a stroke game runs, which keeps a second one from starting.
	/// </summary>
	private StrokeGame strokeGame;
	
	public Animation foodAnim;
	public Animation waterAnim;

	public bool laboratoryQuestHack;
		
	protected override void Start()
	{
		// Sets the save flag before base.Start runs.
		if (laboratoryQuestHack)
		{
			Debug.LogWarning("entered the laboratory (disableLaboratoryHint is now true)");
			Game.GetSaveData().disableLaboratoryHint = true;
		}
		
		base.Start();
		
		CameraPos startPos = GetCameraPos(stationary ? CameraType.DefaultStationary : CameraType.Default);
		// A lerp of 1 snaps the camera straight to the start pose, with no animation.
		LerpCamPos(startPos, 1);
		
		if (animalData == null)
		{	
			Debug.LogWarning("this room is empty");
			// Returns before spawning, so animal stays null.
			return;
		}
		
		Debug.Log("showing animal with id:" + animalData.id + " of type:" + animalData.animalType);
		SpawnAnimal(animalData);
		
		StartTreatmentInFlash();
	}
	
	/// <summary>
	/// Resets the sequence to item 0: moves the camera to that item's pose, plays its idle, shows
	/// the treatment inventory if a HospitalMovie exists, and activates its hitbox. The current
	/// treatment needs at least one item.
	/// </summary>
	public void StartTreatmentInFlash()
	{
		numCorrectlyDroppedItems = 0;
		ChangeCamera(0);

		Treatment currentTreatment = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);

		// set initial behavior
		var initialIdle = currentTreatment.itemData[0].idle;
		Debug.Log("ani play: " + initialIdle);
		animal.GetAnim().Play(initialIdle);

		Debug.Log("StartTreatmentMinigame: show treatment inventory");
		if(HospitalMovie.GetInstance() != null)
		{
			HospitalMovie.GetInstance().ShowTreatmentItems(animal.animalData);
		}
		
		ChangeCurrentHitbox();
	}
	
	private CameraPos GetCameraPos(CameraType _type)
	{
		// Passing true includes inactive children. The first match wins, and null comes back with
		// an error if none match.
		CameraPos[] _camPosList = GetComponentsInChildren<CameraPos>(true);
		for (int i = 0; i < _camPosList.Length; i++)
		{
			if (_camPosList[i].cameraType == _type) return _camPosList[i];
		}
		
		Debug.LogError("camera pos not found: "+_type);
		return null;
	}

	/// <summary>
	/// _lerp 0 gives the stored start pose and 1 gives the target; 0.5 lands halfway in both
	/// position and rotation.
	/// </summary>
	private void LerpCamPos(CameraPos _cam, float _lerp)
	{
		Transform cam = Camera.main.transform;
		cam.position = Vector3.Lerp(camStartPos, _cam.transform.position, _lerp);
		cam.rotation = Quaternion.Lerp(camStartRot, _cam.transform.rotation, _lerp);
	}

	private IEnumerator AnimateCameraPos(CameraType _type)
	{
		Debug.Log("set camera: " + _type);
		
		float lerp = 0;
		
		CameraPos cam = GetCameraPos(_type);
		// Starts from wherever the camera is now, so a move that interrupts another carries on
		// smoothly.
		camStartPos = Camera.main.transform.position;
		camStartRot = Camera.main.transform.rotation;

		while (lerp < 1)
		{
			// deltaTime is scaled, so the move pauses while the game is paused; with timeScale 1
			// it takes cameraMoveTime, i.e. 1.5 seconds.
			lerp += Time.deltaTime / cameraMoveTime;
			LerpCamPos(cam, lerp);
			// This very short wait ends after about one frame, so the loop advances once per
			// frame.
			yield return new WaitForSeconds(0.0001f);
		}
		
		// Vector3.Lerp clamps values above 1, but this final call makes sure the camera sits
		// exactly on the target.
		LerpCamPos(cam, 1);
	}

	private void SpawnAnimal(AnimalData _animalData)
	{
		// Loads the prefab from Resources under animalsRoomView, named after the animal type.
		GameObject _prefab = GetModel(_animalData.animalType);
		if (_prefab == null)
		{
			Debug.LogError("FATAL ERROR: prefab not found for animaltype: " + _animalData.animalType);
			return;
		}

		GameObject go = Instantiate(_prefab) as GameObject;
		animal = go.GetComponent<TreatmentAnimal>();

		// Parents the animal under animalContainer at its local origin and rotation.
		animal.transform.parent = animalContainer;
		animal.transform.localPosition = Vector3.zero;
		animal.transform.localRotation = Quaternion.identity;

		animal.animalData = _animalData;
	}

	private GameObject GetModel(AnimalType _animalType)
	{
		GameObject prefab = Resources.Load("animalsRoomView/" + _animalType) as GameObject;
		Debug.Log("animal model: " + prefab);

		if (prefab == null)
		{
			Debug.LogError("animal model not found: " + _animalType);
		}
		return prefab;
	}

	public bool HitTestAnimal(float _x, float _y)
	{
		// Raycasts at the screen point. A hit on any collider in the animal's list counts as a
		// drop on the animal.
		Collider collUnderPoint = ClickRayCast.GetColliderUnderPoint(_x, _y);
		var colliders = animal.GetColliders();
		for (var i = 0; i < colliders.Length; i++)
		{
			if (colliders[i] == collUnderPoint)
			{
				Debug.Log("item dropped on collider: " + collUnderPoint);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Plays the wrong-item clip of the expected item and blends back to its idle. The counter does
	/// not change, so the same item is still expected.
	/// </summary>
	public void ShowFeedbackWrongItem()
	{
		Debug.Log("wrong item dropped: play wrong item animation on animal");

		Treatment currentTreatment = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);
		var td = currentTreatment.itemData[numCorrectlyDroppedItems];

		string[] _anis = new string[] { td.wrong };
		// Stops every coroutine on this object, so that two blends do not fight over the animation;
		// a running camera move starts again toward the current item's camera.
		StopAllCoroutines();
		StartCoroutine(Blend(_anis, td.idle));
		ChangeCamera(numCorrectlyDroppedItems);

		// play a killer sound
		SoundPlayer.Instance.Play(ESound.dope_out_negative);
	}
	
	public void OnCorrectItemDropped()
	{
		Debug.Log("correct item: (play positive ani) ");

		DropItemCorrectly.OnCorrectItemDropped();

		// prüfen obs eine stroke geste gibt

		Treatment currentTreatment = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);
		if (currentTreatment == null)
		{
			Debug.LogError("unexpected: treatment is null");

			// direct feedback
			ShowFeedbackCorrectItem();
			return;
		}

		var td = currentTreatment.itemData[numCorrectlyDroppedItems];

		// start stroke game...
		if (strokeGame == null && td.strokeGameType != StrokeGameType.NONE)
		{
			Debug.Log("starting stroke game before showing item feedback");

			strokeGame = gameObject.AddComponent<StrokeGame>();
			strokeGame.Init(td, animal.animalData);

			return;
		}

		// direct feedback
		ShowFeedbackCorrectItem();
	}

	/// <summary>
	/// Grants 1 XP, the second AddRewards argument, and then decides whether the animal is now
	/// healed. That needs both the last treatment in the illness queue and the last item of this
	/// treatment. For example, with 3 items and the counter at 2, finalItem is true; if
	/// activeTreatmentIndex is also the queue's last index, the heal path runs.
	/// </summary>
	public void ShowFeedbackCorrectItem()
	{
		Debug.Log("ShowFeedbackCorrectItem");
			
		Treatment currentTreatment = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);
		var td = currentTreatment.itemData[numCorrectlyDroppedItems];
		
		Game.AddRewards (0, 1, animalContainer.position, true);

		Illness currentIllness = Managers.treatmentManager.GetIllnessById(animal.animalData.illnessData.illnessId);

		// hat die behandlung nach dem aktuellen item

		var lastTreatmentIndex = currentIllness.treatmentQueue.Length -1;
		bool finalTreatment = animal.animalData.illnessData.activeTreatmentIndex == lastTreatmentIndex;

		// hat der letzte treatment

		int lastItemIndex = currentTreatment.itemData.Length - 1;
		Debug.Log("item status: " + lastItemIndex + " / " + numCorrectlyDroppedItems);

		bool finalItem = lastItemIndex == numCorrectlyDroppedItems;

		var animIsNowHealed = finalTreatment && finalItem;
		if (animIsNowHealed)
		{
			// emmit particles
			animal.EmitParticles();

			// play animations
			
			if (currentTreatment.completedAni != string.Empty)
			{
				Debug.LogWarning("completedAni: " + currentTreatment.completedAni);
				StopAllCoroutines();
				
				string[] _anis = new string[]{td.correct, currentTreatment.completedAni};
				StopAllCoroutines();
				StartCoroutine(Blend(_anis, currentTreatment.idleEnd));
			}
			else
			{
				Debug.LogError("no complete ani available in: " + currentTreatment);
			}
			
			SoundPlayer.Instance.Play (ESound.FinalRelease);
		}
		else
		{			
			Debug.LogWarning("animal is not healed yet");
			StopAllCoroutines();

			// play the rest with the next treatment
			int nTreatment = Mathf.Min(numCorrectlyDroppedItems + 1, currentTreatment.itemData.Length - 1);
			TreatmentData t = currentTreatment.itemData[nTreatment];

			// je nachdem ob der letzte item ist...
			var _blendIdle = finalItem ? currentTreatment.idleEnd : t.idle;

			string[] _anis = new string[]{td.correct};
			StartCoroutine(Blend(_anis, _blendIdle));

			// Called with the counter plus one before the increment. After the last item
			// ChangeCamera's bounds check skips the move.
			ChangeCamera(numCorrectlyDroppedItems + 1);
			numCorrectlyDroppedItems++;
		}

		// out of the treatment item minigame
		if (finalItem)
		{
			Debug.Log("last item -> back to default camera");
			StopCoroutine("AnimateCameraPos");
			StartCoroutine(AnimateCameraPos(stationary ? CameraType.DefaultStationary : CameraType.Default));
			
			// hide hitbox
			if(currentHitbox != null)
			{
				currentHitbox.gameObject.SetActive(false);
			}
			
			
			Managers.treatmentManager.CompleteTreatment(animal.animalData);
		}
		else
		{
			ChangeCurrentHitbox();
		}

		// specific sounds
		switch (td.item)
		{
			case TreatmentItem.item_leaves:
			case TreatmentItem.item_meat:
			case TreatmentItem.item_straw:
				SoundPlayer.Instance.Play(ESound.VoodooFoodFruit);
				
				
				if(foodAnim != null)
				{
					foodAnim.Play();
				}
				break;

			case TreatmentItem.item_water:
				SoundPlayer.Instance.Play(ESound.VoodooWater);
				
				if(waterAnim != null)
				{
					waterAnim.Play();
				}				
				break;
		}

		// managing the achievements
		if (animIsNowHealed)
		{
			var animalType = animal.animalData.animalType;
			// Indexed by the animal type's integer value.
			Game.GetSaveData().achievementData.numHealedAnimals[(int) animalType]++;
		}
		else if (finalItem && td.strokeGameAni != StrokeGameAni.NONE)
		{
			// Indexed by the stroke game's integer value. This counts only when the final item
			// does not also heal the animal.
			var index = (int) td.strokeGameAni;
			Game.GetSaveData().achievementData.strokeGamesCompleted[index]++;
		}
	}


	public string GetItemString(TreatmentItem _item)
	{
		// In stationary rooms the three food items all report foodItemType's name; otherwise the
		// item's own enum name is returned.
		if (stationary)
		{
			switch (_item)
			{
				case TreatmentItem.item_leaves:
				case TreatmentItem.item_meat:
				case TreatmentItem.item_straw:
					
					Debug.LogWarning("override food item type: " + _item + " -> " + foodItemType);
					return foodItemType+"";
			}	
		}
		
		return _item+"";
	}

	public void EndStrokeGame()
	{
		Debug.Log("destroy stroke game");
		
		// Clearing the field lets a later item start its own stroke game.
		Destroy(strokeGame);
		strokeGame = null;

		MinigameCompleted.OnMinigameCompleted ();
	}

	/// <summary>
	/// Deactivates the previous hitbox and activates the collider named by the expected item. Once
	/// the counter runs past the last item, no hitbox is left active.
	/// </summary>
	private void ChangeCurrentHitbox()
	{
		// deactivate previous
		if (currentHitbox != null)
		{
			currentHitbox.gameObject.SetActive(false);
		}

		// activate new hitbox
		Treatment t = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);
		if (numCorrectlyDroppedItems < t.itemData.Length)
		{
			TreatmentData td = t.itemData[numCorrectlyDroppedItems];
			currentHitbox = animal.GetCollider (td.colliderName);
			if (currentHitbox != null)
			{
				currentHitbox.gameObject.SetActive (true);
			}
			else
			{
				Debug.LogError ("collider is null: " + td.colliderName);
			}
		}
	}
	
	/// <summary>
	/// Cross-fades over 0.5 seconds into each clip and waits its length minus 0.5, so the next fade
	/// starts as the clip ends. A 2-second clip waits 1.5 seconds. An empty name or a missing clip
	/// leaves the time at 0. The sequence ends with a fade into _idle.
	/// </summary>
	private IEnumerator Blend(string[] _anis, string _idle)
	{
		Animation anim = animal.GetAnim();

		for (int i = 0; i < _anis.Length; i++)
		{
			float time = 0;
			string ani = _anis[i];

			if (!string.IsNullOrEmpty(ani))
			{
				Debug.Log(Time.realtimeSinceStartup + "->blend: " + ani);
				anim.CrossFade(ani, 0.5f);
				
				if (anim[ani] != null)
				{
					time = anim[ani].length;
				}
				else
				{
					Debug.LogError("anim " + ani + " not found in " + anim);
				}
			}

			yield return new WaitForSeconds(time-0.5f);
		}

		// return to idle after blending
		if (!string.IsNullOrEmpty(_idle))
		{
			Debug.Log(Time.realtimeSinceStartup + "->idle: " + _idle);
			anim.CrossFade(_idle, 0.5f);
		}
	}

	/// <summary>
	/// Changes the camera.
	/// </summary>
	/// <param name="_index">
	/// the index of the animation queue: e.g.: 0 for the initial state
	/// </param>
	private void ChangeCamera(int _index)
	{

			StopCoroutine("AnimateCameraPos");
	
			Treatment t = Managers.treatmentManager.GetCurrentTreatment(animal.animalData);
			if (_index < t.itemData.Length)
			{
				TreatmentData td = t.itemData[_index];
				StartCoroutine(AnimateCameraPos(td.camera));
			}	
	}
}
