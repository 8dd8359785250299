/*
 * Passes when queued plus collected world map animals equal numAnimals exactly; for example, 1
 * queued and 1 collected meets the default of 2.
 */
using UnityEngine;

public class RequireNumAnimalsOnWorldMap : QuestCondition
{
    public int numAnimals = 2;

	public override bool IsFulfilled()
	{
	    SaveData data = Game.GetSaveData();

        if (data == null || data.worldMapQueue == null || data.collectedAnimals == null)
	    {
	        return false;
	    }

	    int numAnimalsOnMap = data.worldMapQueue.Length + data.collectedAnimals.Length;
		return numAnimalsOnMap == numAnimals;
	}
}
