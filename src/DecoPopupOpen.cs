/*
 * Passes while deco edit mode is active, or while it is inactive when invert is set.
 */
using UnityEngine;

public class DecoPopupOpen : QuestCondition
{
    public bool invert;

	public override bool IsFulfilled()
	{
		return DecoManager.IsEditModeActive() != invert;
	}
}
