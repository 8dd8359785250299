using UnityEngine;

/// <summary>
/// Base of every level. Each level scene's root object holds one; LevelLoader unloads the level by
/// destroying that root object.
/// </summary>
public class Level : MonoBehaviour {

	protected virtual void Awake() {
		Debug.Log("level loaded: "+name);
		LevelLoader.current = this;
	}

	protected virtual void Start() {
	}

	protected virtual void OnDestroy() {
		// A newer level may already have registered itself.
		if(LevelLoader.current == this) {
			LevelLoader.current = null;
		}
	}
}
