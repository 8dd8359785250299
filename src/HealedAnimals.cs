/*
 * Achievement met when the healed count stored for one animal type reaches numHealed. Loca ids
 * join the upper-cased type and the milestone, so Lion at milestone 2 gives AC_HEALED_LION_2.
 */
using System;

[Serializable]
public class HealedAnimals : Achievement
{
	int numHealed;
	AnimalType animalType;

	public HealedAnimals(AnimalType _animalType, int _numHealed, int _reward, int _milestone, string _iconClassName)
	{
		animalType = _animalType;
		numHealed = _numHealed;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;

		string loca = _animalType.ToString().ToUpper();
		nameLocaId = "AC_HEALED_" + loca + "_" + milestone;
		descriptionLocaId = "ACD_HEALED_" + loca + "_" + milestone;
		iconClassName = _iconClassName;
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		int count = saveData.achievementData.numHealedAnimals[(int) animalType];
		
		return count >= numHealed;
	}
}
