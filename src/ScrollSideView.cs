/*
 * Passes once the floor manager reports a total scroll distance of at least scrollDistance, which
 * defaults to 0.5.
 */
using UnityEngine;

public class ScrollSideView : QuestCondition
{
    public float scrollDistance = 0.5f;

	public override bool IsFulfilled()
	{
		if (Managers.floorManager == null)
		{
			return false;
		}

        var distance = Managers.floorManager.GetTotalScrollDistance();
        return distance >= scrollDistance;
	}
}
