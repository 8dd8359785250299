/*
 * Scaleform level base that can draw a manual save button in side-view levels when auto save is
 * off.
 */
using UnityEngine;

public class DebugUILevel : ScaleformLevel
{
	public bool debugButtons;
	public Texture2D camIcon;

	/// <summary>
	/// Any code can set end; LateUpdate clears it before calling OnLeaveLevel, so each request
	/// leaves once.
	/// </summary>
	public static bool end = false;

	protected virtual void OnGUI()
	{	
		if (!debugButtons)
			return;

		if (this as SideViewLevel != null && !Game.GetInstance().autoSave)
		{
			int w = 200;
			Rect saveRect = new Rect(Screen.width - 10 - w, 250, w, 100);
			
			if (GUI.Button(saveRect, "save game"))
			{
				Game.saveThisFrame = true;
			}
		}
	}

	void LateUpdate()
	{
		if (end)
		{
			end = false;
			OnLeaveLevel();
		}
	}
}
