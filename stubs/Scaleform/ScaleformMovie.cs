// Stands in for the Scaleform plug-in's ScaleformMovie, the Flash overlay (HUD and popups). The SWF
// is missing, so its start is played here: a few frames after the movie is made it registers itself
// (OnRegisterSWFCallback) and calls the game's SetArrayReferences with new arrays, as the movie
// would. What the game sends to Flash is kept in sentToFlash. The game reaches
// ScaleformMovie without a using, so it is in the global namespace; Value is in Scaleform.
using System.Collections.Generic;
using System.Reflection;
using Scaleform;
using UnityEngine;

public class ScaleformMovie {
	public static Dictionary<string, string> strings = new Dictionary<string, string>();
	private static long nextMovieId = 1;

	public long MovieID { get; private set; }
	public Value movie;
	/// <summary>Every SendToFlash call: method name and arguments, in order.</summary>
	public List<KeyValuePair<string, object[]>> sentToFlash = new List<KeyValuePair<string, object[]>>();
	private ScaleformStart start;

	public ScaleformMovie(string _swfName) {
		MovieID = nextMovieId++;
		GameObject go = new GameObject("scaleform start " + _swfName);
		go.hideFlags = HideFlags.HideAndDontSave;
		start = go.AddComponent<ScaleformStart>();
		start.movie = this;
	}

	public virtual void OnRegisterSWFCallback(Value _movieRef) {
		movie = _movieRef;
	}

	public Value CreateObject(string _className) {
		return new Value();
	}

	public void SendToFlash(string _method, params object[] _args) {
		sentToFlash.Add(new KeyValuePair<string, object[]>(_method, _args));
	}

	/// <summary>
	/// The HUD is not drawn, so the pointer is never over it.
	/// </summary>
	public bool GetUiHit() {
		return false;
	}

	public void Destroy() {
		movie = null;
		if(start != null) {
			start.movie = null;
			Object.Destroy(start.gameObject);
			start = null;
		}
	}

	/// <summary>
	/// The SWF's start: register, then call the movie class's SetArrayReferences by name with
	/// a new array for each parameter.
	/// </summary>
	internal void PlayStart() {
		start = null;
		OnRegisterSWFCallback(new Value());
		MethodInfo method = GetType().GetMethod("SetArrayReferences");
		if(method == null) return;
		object[] args = new object[method.GetParameters().Length];
		for(int i = 0; i < args.Length; i++) {
			args[i] = new Value();
		}
		method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
}

/// <summary>
/// Counts frames on a hidden object and plays the movie's start once.
/// </summary>
public class ScaleformStart : MonoBehaviour {
	public const int startFrames = 3;
	public ScaleformMovie movie;
	private int frames;

	void Update() {
		if(movie == null || ++frames < startFrames) return;
		ScaleformMovie m = movie;
		movie = null;
		Object.Destroy(gameObject);
		m.PlayStart();
	}
}
