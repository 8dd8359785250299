using UnityEngine;

/// <summary>
/// Plays the clip set for an ESound: clips is indexed by the ESound value. A sound without a clip
/// is only logged.
/// </summary>
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;

	public AudioClip[] clips = new AudioClip[0];

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Plays at the main camera, or at this object when there is none.
	/// </summary>
	public void Play(ESound _sound) {
		Play(_sound, Camera.main != null ? Camera.main.transform.position : transform.position);
	}

	public void Play(ESound _sound, Vector3 _pos) {
		int index = (int)_sound;
		if(index >= clips.Length || clips[index] == null) {
			Debug.Log("no clip for sound: "+_sound);
			return;
		}
		AudioSource.PlayClipAtPoint(clips[index], _pos, 1f);
	}
}
