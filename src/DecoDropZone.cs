using System.Linq;
using UnityEngine;

public class DecoDropZone : MonoBehaviour
{
	public int index;
	public GameObject model;

	public GameObject highlightModel;
	public GameObject deleteButton;

	private Floor floor;

	private Collider coll;

	private void OnEnable()
	{
		if (floor == null)
		{
			floor = (Floor) Utils.FindComponentInParents(transform, typeof(Floor));
		}

		if (coll == null)
		{
			coll = GetComponentInChildren<Collider>();
		}

		UpdateVisibility();
	}

	private void OnDisable()
	{
		highlightModel.SetActive(false);
		deleteButton.SetActive(false);
		// While disabled, the zone neither takes drops nor shows its highlight or delete button.
		coll.enabled = false;
	}

	/// <summary>
	/// Updates the visibility of deletion button.
	/// Is called after deo was dropped or deleted from the dropzone
	/// </summary>
	public void UpdateVisibility()
	{
		highlightModel.SetActive(true);
		// The delete button shows only when a model is placed here.
		deleteButton.SetActive(model != null);
		coll.enabled = true;
	}

	public Floor GetFloor()
	{
		return floor;
	}

}
