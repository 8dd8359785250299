/*
 * Filters click raycasts. Clicks are dropped while the news is visible, or when GetUiHit is true
 * for an object not tagged ignore_swf. A click on nothing deselects the active walking animal.
 */
using UnityEngine;

public class ScaleformClickRayCast : ClickRayCast {

	protected override void OnObjectActivated(GameObject _obj) {
		if(NewsWrapperScaleform.newsVisible) {
			Debug.Log("blocked click raycast by news");
			return;
		}
		
		if(HospitalMovie.GetInstance() == null) {
			base.OnObjectActivated(_obj);
			return;
		}
		// Objects tagged ignore_swf get the click even when the UI was hit.
		bool affectsFlash = _obj.tag != "ignore_swf";
		
		if(affectsFlash && HospitalMovie.GetInstance().GetUiHit()) {
			Debug.Log("blocked click raycast by scaleform");
		}
		else {
			base.OnObjectActivated(_obj);
		}
	}
	
	protected override void OnNothingClicked() {
		if(Managers.walkingAnimalManager != null) {
			Debug.Log("clicked on nothing, deselecting animal");
			Managers.walkingAnimalManager.SetActiveAnimal(null);
		}
		else {
			Debug.Log("clicked on nothing");
		}
	}

}
