using UnityEngine;
using System.Collections;

/// <summary>
/// A looping music or atmo track on this object's AudioSource. It plays from the start at volume 0;
/// FadeIn and FadeOut move the volume over fadeTime seconds.
/// </summary>
public class MusicTheme : MonoBehaviour {

	public float fadeTime = 1f;
	public float maxVolume = 1f;

	private AudioSource source;

	void Awake() {
		source = GetComponent<AudioSource>();
		if(source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.loop = true;
		source.volume = 0;
		if(!source.isPlaying) {
			source.Play();
		}
	}

	public void FadeIn() {
		StopAllCoroutines();
		StartCoroutine(FadeTo(maxVolume));
	}

	public void FadeOut() {
		StopAllCoroutines();
		StartCoroutine(FadeTo(0));
	}

	private IEnumerator FadeTo(float _volume) {
		float startVolume = source.volume;
		for(float t = 0; t < fadeTime; t += Time.deltaTime) {
			source.volume = Mathf.Lerp(startVolume, _volume, t / fadeTime);
			yield return null;
		}
		source.volume = _volume;
	}
}
