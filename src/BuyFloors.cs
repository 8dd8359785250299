/*
 * Achievement met when the number of floors in the save, minus three, reaches numFloors; loca ids
 * end with that number.
 */
using System;

[Serializable]
public class BuyFloors : Achievement
{
	int numFloors;

	public BuyFloors(int _numFloors, int _reward, int _milestone, string _iconClassName)
	{
		numFloors = _numFloors;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;

		nameLocaId = "AC_FLOORS_" + _numFloors;
		descriptionLocaId = "ACD_FLOORS_" + _numFloors;
		iconClassName = _iconClassName;
	}

	public override bool IsFulfilled()
	{
		// Example: 13 saved floors give 10, which meets a target of 10.
		int floors = Game.GetSaveData().floors.Length - 3;

		UnityEngine.Debug.Log("floor check for " + nameLocaId + ": " + floors + "/" + numFloors);

		return floors >= numFloors;
	}
}
