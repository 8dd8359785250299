using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen to black over fadeTime seconds by drawing a black overlay in OnGUI.
/// </summary>
public class Fade : MonoBehaviour {

	public float fadeTime = 1f;

	public float alpha;

	public void FadeToBlack() {
		Debug.Log("fade to black");
		StartCoroutine(FadeOut());
	}

	private IEnumerator FadeOut() {
		while(alpha < 1) {
			alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);
			yield return null;
		}
	}

	void OnGUI() {
		if(alpha > 0) {
			Color color = GUI.color;
			GUI.color = new Color(0, 0, 0, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
			GUI.color = color;
		}
	}
}
