/*
 * Checks every frame and creates the HospitalMovie whenever hm is null, including after DestroySwf
 * clears it.
 */
using UnityEngine;

public class SWFLoader : MonoBehaviour {
	public HospitalMovie hm;
	
	void Update () {
		if (hm == null) {
			Debug.LogWarning("init swf");
			hm = new HospitalMovie();
			if (hm == null) {
				Debug.LogError("swf not inited");
				return;
			}
			Debug.Log("created swf with movie id: "+hm.MovieID);
		}
	}
}
