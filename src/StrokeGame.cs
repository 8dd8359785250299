/*
 * A touch minigame that RoomView adds as a component. Finger callbacks, driven by UpdateFingers in
 * Update, turn input into a progress value according to strokeGameType. ApplyProgress pushes
 * progress to HospitalMovie, ends the game at 1 and starts or stops the stroke sound. The Stroke
 * coroutine waits for the game to end and then for the static outAniComplete flag, which this
 * class only resets. Then it records the achievement, shows the deferred item feedback and has the
 * room destroy this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StrokeGame : FingerHelper
{
	/// <summary>
	/// Upper bound for the stroke sound's volume.
	/// </summary>
	private const float maxVol = 0.9f;
	
	
	public TreatmentData treatmentData;
	
	/// <summary>
	/// Accumulated finger movement in screen fractions, compared with treatmentData.strokeDistance.
	/// </summary>
	private float strokeDistance = 0;
	private float maxStroke = 0;
	private float progress = 0;
	
	private AnimalData animalData;

	private Vector2 fingerDownPos;
	/// <summary>
	/// Number of DrawLine segments completed so far.
	/// </summary>
	private int currentTap;
	
	private bool soundStarted;
	private AudioSource loopedSound;
	 
	/// <summary>
	/// Cleared at the start of each Update, so only a move callback during that frame sets it.
	/// </summary>
	private bool fingerMovedThisFrame;

	private bool gameActive = true;
	/// <summary>
	/// Static, so other code can see whether any stroke game is running; gameActive belongs to this
	/// instance only.
	/// </summary>
	public static bool isGameActive = false;
	
	public static bool outAniComplete;
	public static bool complete;
	
	/// <summary>
	/// Has to be called right after AddComponent: it starts the coroutine and plays the start
	/// sound.
	/// </summary>
	public void Init(TreatmentData _td, AnimalData _animalData)
	{
		isGameActive = true;
		
		treatmentData = _td;
		animalData = _animalData;

		StartCoroutine (Stroke ());

		SoundPlayer.Instance.Play (ESound.Streichelneues);
	}

	private IEnumerator Stroke ()
	{
		outAniComplete = false;
		
		RoomView room = LevelLoader.GetLevel() as RoomView;
		
		// show the icon handle
		HospitalMovie.GetInstance().ShowStrokeGameAni(treatmentData.strokeGameAni, animalData.animalType);

		// Polls about once per frame until ApplyProgress clears gameActive.
		while (gameActive)
		{
			yield return new WaitForSeconds(0.0001f);
		}

		Debug.Log("out ani should play now");
		
		while (!outAniComplete)
		{
			yield return new WaitForSeconds(0.0001f);
		}
		
		var index = (int) treatmentData.strokeGameAni;
		Game.GetSaveData().achievementData.strokeGamesCompleted[index]++;
		
		Debug.Log("stroke game ended! showing the item feedback which was skipped before, when the minigame started");
		room.ShowFeedbackCorrectItem();
		
		isGameActive = false;

		// destroy the script
		room.EndStrokeGame();
	}

	/// <summary>
	/// Fades the looped sound at 4 × 0.9 = 3.6 per second, up while a finger moves and down
	/// otherwise. Going from 0 to full takes 0.25 seconds.
	/// </summary>
	void Update()
	{
		fingerMovedThisFrame = false;
		
		UpdateFingers();

		if (loopedSound == null)
		{
			return;
		}
		
		if (fingerMovedThisFrame)
		{
			loopedSound.volume += Time.deltaTime * 4 * maxVol;
		}
		else if (!fingerMovedThisFrame)
		{
			loopedSound.volume -= Time.deltaTime * 4 * maxVol;
		}
		
		loopedSound.volume = Mathf.Clamp(loopedSound.volume, 0, maxVol);
	}

	protected override void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		// Start point for the DrawLine direction.
		fingerDownPos = _fingerPos;
		
		// fix a crash because 0 is an invalid value (instantly reached)
		progress += 0.00001f;
		ApplyProgress();
	}

	/// <summary>
	/// For every type except DrawLine, a release outside the viewport rect does nothing. Tap types
	/// add 1/tapCount per release: with tapCount 4, each release adds 0.25 and four reach 1.
	/// DrawLine counts a segment only once progress has reached the next segment's share.
	/// </summary>
	protected override void OnFingerUp(int _fingerIndex, Vector2 _fingerPos)
	{
		// ignore swap -> start minigame in other rect
		if (treatmentData.strokeGameType != StrokeGameType.DrawLine)
		{
			if (!IsInRect(_fingerPos))
			{
				Debug.Log("ignored finger up (outside the allowed rect)");
				return;
			}
		}
		
		switch (treatmentData.strokeGameType)
		{
			case StrokeGameType.Tap:
			case StrokeGameType.TapAndHold:
				
				progress += 1f / treatmentData.tapCount;

				Debug.Log("tap progress: " + progress);

				break;

			case StrokeGameType.DrawLine:

				float nextTap = (float)(currentTap + 1) / treatmentData.tapCount;

				if (progress >= nextTap && currentTap < treatmentData.tapCount)
				{
					currentTap++;

					Debug.LogWarning("current tap for DrawLine=" + currentTap);
				}
				else
				{
					Debug.LogWarning("the last DrawLine is not completed yet: " + progress);
				}
				
				break;
		}

		ApplyProgress();
	}

	protected override void OnFingerMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		fingerMovedThisFrame = true;

		// normalize
		_delta.x /= Screen.width;
		_delta.y /= Screen.height;

		float magnitude = _delta.magnitude;
		strokeDistance += magnitude;

		switch (treatmentData.strokeGameType)
		{
			// A move outside the rect is subtracted again, so only strokes inside count.
			case StrokeGameType.StrokeArea:
				
				// ignore outside of rect region

				if (!IsInRect(_fingerPos))
				{
					Debug.Log("outside rect, ignoring movement");
					strokeDistance -= magnitude;
				}
				else
				{
					progress = (strokeDistance / treatmentData.strokeDistance);
				}

				break;
			
			case StrokeGameType.DrawLine:
				Vector2 dir = _fingerPos - fingerDownPos;
				float angle = Vector2.Angle (Vector2.up, dir);

				float forwardAngle = treatmentData.strokeAngle;
				float diffAngleMax = 30f;
				// A move exactly at strokeAngle keeps factor 1. One off by 15 degrees keeps 0.5,
				// and one off by 30 or more keeps 0.
				float diffAngle = Mathf.Abs ((angle - forwardAngle) / diffAngleMax);
				diffAngle = Mathf.Clamp01 (1 - diffAngle);
				// the move counts only by that factor, so a stroke off the angle advances less
				strokeDistance -= magnitude * (1 - diffAngle);

				float _nextTap = (float)(currentTap + 1) / treatmentData.tapCount;
				float maxStrokeDistance = treatmentData.strokeDistance * _nextTap;
				// Caps the distance at the current segment: with tapCount 3 and no segment done,
				// progress stops at 1/3 until a release counts the segment.
				strokeDistance = Mathf.Min (strokeDistance, maxStrokeDistance);

				progress = (strokeDistance / treatmentData.strokeDistance);
				Debug.LogWarning (progress + " / " + _nextTap);

				break;
		}
		
		ApplyProgress();
	}

	/// <summary>
	/// Shows progress and ends the game at 1. The stroke sound starts once, when progress first
	/// passes 0.01: a clip whose name ends in _L loops through an added AudioSource, and any other
	/// clip plays once at the camera. At 0.999 the looping source is stopped and removed, and
	/// Update then skips the fade.
	/// </summary>
	void ApplyProgress()
	{
		HospitalMovie.GetInstance().SetStrokeProgress(progress);

		if (gameActive && progress >= 1)
		{
			Debug.LogWarning("finished stroke game");
			gameActive = false;
		}

		if (!soundStarted && progress > 0.01f)
		{
			soundStarted = true;

			if (treatmentData.strokeGameSound != null)
			{
				string name = treatmentData.strokeGameSound.name; 

				string last = name.Substring (name.Length - 2);

				if (last == "_L")
				{
					Debug.Log ("looped sound: " + name);
					loopedSound = gameObject.AddComponent<AudioSource> ();

					loopedSound.clip = treatmentData.strokeGameSound;
					loopedSound.loop = true;
					loopedSound.Play ();

					loopedSound.volume = maxVol;	
				}
				else
				{
					Debug.Log ("play once: " + name);
					AudioSource.PlayClipAtPoint (treatmentData.strokeGameSound, Camera.main.transform.position, maxVol);
				}
			}
		}

		if (progress >= 0.999f && loopedSound != null)
		{
			loopedSound.Stop ();
			
			UnityEngine.Object.Destroy (loopedSound);
		}
	}

	/// <summary>
	/// Converts a pixel position to viewport fractions with y flipped, so the rect uses a top-left
	/// origin: (960, 270) on 1920×1080 becomes (0.5, 0.75).
	/// </summary>
	private bool IsInRect(Vector2 _pos)
	{
		Vector2 v = _pos;
		v.x /= Screen.width;
		v.y /= Screen.height;
		v.y = 1 - v.y;

		return treatmentData.viewportRect.Contains(v);
	}
}
