using UnityEngine;

/// <summary>
/// Turns the pointer (mouse button 0) into finger calls for subclasses, which call UpdateFingers
/// from their Update. Only finger 0 exists.
/// </summary>
public class FingerHelper : MonoBehaviour {

	private bool fingerDown;
	private Vector2 lastPos;

	protected void UpdateFingers() {
		Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if(Input.GetMouseButtonDown(0)) {
			fingerDown = true;
			lastPos = pos;
			OnFingerDown(0, pos);
		}
		else if(fingerDown && Input.GetMouseButton(0) && pos != lastPos) {
			OnFingerMove(0, pos, pos - lastPos);
			lastPos = pos;
		}
		if(Input.GetMouseButtonUp(0)) {
			fingerDown = false;
			OnFingerUp(0, pos);
		}
	}

	protected virtual void OnFingerDown(int _fingerIndex, Vector2 _fingerPos) {
	}

	/// <summary>
	/// Called only in frames where the held pointer moved; _delta is the move since the last call.
	/// </summary>
	protected virtual void OnFingerMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta) {
	}

	protected virtual void OnFingerUp(int _fingerIndex, Vector2 _fingerPos) {
	}
}
