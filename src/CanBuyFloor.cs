/*
 * Looks up the price entry for a floor type and animal type, and passes when both money and XP
 * level meet it.
 */
using UnityEngine;

public class CanBuyFloor : QuestCondition
{
	public FloorType floor;
    public AnimalType animalType;

	public override bool IsFulfilled()
	{
	    SaveData data = Game.GetSaveData();
	    Game instance = Game.GetInstance();
        HospitalMovie.FloorPrice floorPrice = null;

        // Takes the first entry that matches both keys; if none matches, the condition fails.
        for (int i = 0; i < instance.floorPrices.Length; i++)
	    {
            if (instance.floorPrices[i].floorType == floor && instance.floorPrices[i].animalType == animalType)
	        {
                floorPrice = instance.floorPrices[i];
                break;
	        }
	    }

		if (floorPrice == null)
		{
			return false;
		}

        return data.money >= floorPrice.money && Game.GetLevelByXp(data.xp) >= floorPrice.level;
	}
}
