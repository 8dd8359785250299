using UnityEngine;


//------------------------------------------------------------------------------------
// Component that helps to identify the camera that belongs to a certain type.
//
// On awake destroys its camera component, so that there cannot be two active cameras
// in the scene at the same time.
//------------------------------------------------------------------------------------
public class CameraPos : MonoBehaviour 
{
	/// <summary>
	/// Identifies which camera setup this position stands for.
	/// </summary>
	public CameraType cameraType;
	
	void Awake() 
	{
		// Removes the camera component so this object keeps only its transform and type.
		Destroy(camera);
	}
}
