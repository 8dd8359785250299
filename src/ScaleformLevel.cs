using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this is the base for all UnityLevel implementations that work together with scaleform (that is all main levels with views)
public class ScaleformLevel : Level {
	
	public LevelType levelType;

	protected override void Start () {
		base.Start ();
		// Without a Pro license, the level never notifies the overlay.
		if(!Application.HasProLicense()) {//prevents starting up the application
			return;
		}
		
		if(HospitalMovie.IsSwfReady()) {
			OnSwfReady();
		}
		else {
			StartCoroutine(WaitForSwf());
		}
	}
	
	/// <summary>
	/// Polls every 10 ms until the movie has registered its arrays, then notifies it exactly once.
	/// </summary>
	private IEnumerator WaitForSwf() {
		while(true) {
			yield return new WaitForSeconds(.01f);
			if(HospitalMovie.IsSwfReady()) {
				Debug.Log("swf is now loaded!");
				OnSwfReady();
				break;
			}
			else {
				Debug.Log("still waiting for swf...");
			}
		}
	}
	
	protected virtual void OnSwfReady() {
		HospitalMovie.GetInstance().OnLevelLoaded(levelType);
	}
	
	protected void OnLeaveLevel() {
		// Room and world map go back to the side view of the active continent, for example
		// "sideview_africa". The side view goes to the world map.
		if(this is RoomView || this is WorldMap) {
			Debug.Log("leaving examination room...");
			string continent = Game.activeContinent.ToString().ToLower();
			Game.ChangeLevel(Game.levelSideView+continent);
		}
		else if(this is SideViewLevel) {
			Debug.Log("go back to start screen");
			Game.ChangeLevel(Game.levelWorldMap);
		}
	}
}
