using UnityEngine;
using System.Reflection;

/// <summary>
/// A tap (pointer down and up again without moving more than maxTapMove pixels) raycasts from the
/// main camera. A hit goes to OnObjectActivated, no hit to OnNothingClicked.
/// </summary>
public class ClickRayCast : MonoBehaviour {

	public float maxTapMove = 10f;

	private static RaycastHit hitInfo;
	private bool pointerDown;
	private Vector2 downPos;

	void Update() {
		Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if(Input.GetMouseButtonDown(0)) {
			pointerDown = true;
			downPos = pos;
		}
		if(Input.GetMouseButtonUp(0) && pointerDown) {
			pointerDown = false;
			if((pos - downPos).magnitude > maxTapMove) {
				return; //a drag, not a tap
			}
			GameObject obj = GetObjectUnderPoint(pos.x, pos.y);
			if(obj != null) {
				OnObjectActivated(obj);
			}
			else {
				OnNothingClicked();
			}
		}
	}

	/// <summary>
	/// Sends OnUserClick to the hit object, or else to its nearest parent that has a script with
	/// that method.
	/// </summary>
	protected virtual void OnObjectActivated(GameObject _obj) {
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		for(Transform t = _obj.transform; t != null; t = t.parent) {
			foreach(MonoBehaviour mb in t.GetComponents<MonoBehaviour>()) {
				if(mb.GetType().GetMethod("OnUserClick", flags) != null) {
					Debug.Log("clicked: "+t.name);
					t.gameObject.SendMessage("OnUserClick");
					return;
				}
			}
		}
		Debug.Log("clicked object has no OnUserClick: "+_obj.name);
	}

	protected virtual void OnNothingClicked() {
	}

	/// <summary>
	/// Screen coordinates with the origin at the bottom left. The hit is kept for GetHitInfo.
	/// </summary>
	public static GameObject GetObjectUnderPoint(float _x, float _y) {
		Collider coll = GetColliderUnderPoint(_x, _y);
		return coll != null ? coll.gameObject : null;
	}

	/// <summary>
	/// A hit farther away than the main camera's cull distance for its layer (where one is set)
	/// does not count; the ray then goes on through that layer.
	/// </summary>
	public static Collider GetColliderUnderPoint(float _x, float _y) {
		hitInfo = new RaycastHit();
		Camera cam = Camera.main;
		if(cam == null) {
			return null;
		}
		Ray ray = cam.ScreenPointToRay(new Vector3(_x, _y, 0));
		float[] cullDistances = cam.layerCullDistances;
		int layerMask = ~0;
		RaycastHit hit;
		while(Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask)) {
			int layer = hit.collider.gameObject.layer;
			float cull = cullDistances[layer];
			if(cull <= 0 || hit.distance <= cull) {
				hitInfo = hit;
				return hit.collider;
			}
			layerMask &= ~(1 << layer);
		}
		return null;
	}

	public static RaycastHit GetHitInfo() {
		return hitInfo;
	}
}
