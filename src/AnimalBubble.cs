/*
 * Draws a speech bubble next to an animal with OnGUI, holding the icon of the floor where its
 * current treatment step takes place. Update watches the illness's active treatment index and
 * reloads the icon when the index changes. It then projects a named child anchor to screen space
 * and caches that position and a scale. OnGUI draws from those cached values and mirrors the
 * bubble while a walking animal looks left.
 */
using UnityEngine;

public class AnimalBubble : MonoBehaviour
{
	public Texture2D bubbleTex;

	public string bubbleAnchorName;
	public Vector3 anchorOffset;
	
	public float size = 1f;

	private Texture2D roomTex;
	private Animal animal;
	private Vector3 screenPos;
	private float scale;
	private bool moveLeft;
	private Transform bubbleAnchor;
	/// <summary>
	/// Starts at -1, so the first Update loads an icon for any non-negative index.
	/// </summary>
	private int currentIndex = -1;

	void Start()
	{
		animal = GetComponent<Animal>();
		
		Transform[] t = GetComponentsInChildren<Transform>();
		for (int i = 0; i < t.Length; i++)
		{
			if (t[i].gameObject.name == bubbleAnchorName)
			{
				bubbleAnchor = t[i];
				return;
			}
		}

		Debug.LogError("bubble anchor not found: " + bubbleAnchorName);
	}

	void OnEnable()
	{
		if (animal != null)
		{
			// On the first enable Start has not run yet and animal is null. Later enables refresh
			// the position before the next OnGUI draws.
			Update();
		}
	}

	void Update()
	{
		int newIndex = animal.animalData.illnessData.activeTreatmentIndex;
		if (newIndex != currentIndex || animal.animalData.illnessData.state == TreatmentState.Failed)
		{
			currentIndex = newIndex;
			SetIcons();
		}

		if (animal is WalkingAnimal)
		{
			moveLeft = (animal as WalkingAnimal).IsLookingLeft();
		}
		
		screenPos = Camera.main.WorldToScreenPoint(bubbleAnchor.position + anchorOffset);
		
		// Sized against an 800-pixel-high screen. A height of 1600 with size 1 gives scale 2, so a
		// left-looking animal shifts the bubble 192 pixels left.
		scale = Screen.height / 800f;
		scale *= size;

		if (moveLeft)
		{
			screenPos.x -= 96 * scale;
		}
	}

	void SetIcons()
	{
		Illness i = Managers.treatmentManager.GetIllnessById (animal.animalData.illnessData.illnessId);

		if (currentIndex >= 0 && currentIndex < i.treatmentQueue.Length)
		{
			FloorType _floorType = i.treatmentQueue[currentIndex].floorType;
			roomTex = Resources.Load("icons/floor_"+_floorType.ToString().ToLower()) as Texture2D;
			if (roomTex == null)
			{
				Debug.LogError("room texture not found for floor "+_floorType);
			}
		}
		else
		{
			roomTex = null;	
		}
	}

	void OnGUI()
	{
		Rect r = GetRect(128, moveLeft);
		GUI.DrawTexture(r, bubbleTex);

		if (roomTex != null)
		{
			r = GetRect(64, moveLeft);
			r.y -= 50 * scale;

			if (moveLeft)
			{
				r.width = Mathf.Abs(r.width);
				r.x -= r.width;
			}
	
			GUI.DrawTexture(r, roomTex);
		}
	}

	private Rect GetRect(int _texSize, bool _flipped)
	{
		float height = _texSize * scale;	
		float width = height * (_flipped ? -1 : 1);

		// Turns screen y, which grows upward, into GUI y, which grows downward, and puts the
		// rect's bottom edge at the anchor. A negative width draws the texture mirrored.
		Rect rect = new Rect(screenPos.x - width / 2f, Screen.height - (screenPos.y + height), width, height);
		return rect;
	}
}
