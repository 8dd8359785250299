using UnityEngine;

/// <summary>
/// Keeps one level loaded on top of the first scene, whose objects (Game, managers, SWFLoader,
/// store) stay for the whole run.
/// </summary>
public static class LevelLoader {

	internal static Level current;

	/// <summary>
	/// Destroys the current level's root object and loads the named scene additively.
	/// </summary>
	public static void LoadLevel(string _levelName) {
		if(current != null) {
			Debug.Log("unloading level: "+current.name);
			Object.Destroy(current.transform.root.gameObject);
			current = null;
		}
		Debug.Log("loading level: "+_levelName);
		Application.LoadLevelAdditive(_levelName);
	}

	/// <summary>
	/// Returns null while no level is loaded, e.g. between LoadLevel and the new level's Awake.
	/// </summary>
	public static Level GetLevel() {
		return current;
	}
}
