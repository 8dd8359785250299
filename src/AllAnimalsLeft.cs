/*
 * Passes once the animal factory reports the day completed, or from day two onward whatever the
 * factory says.
 */
using UnityEngine;

public class AllAnimalsLeft : QuestCondition
{
	public override bool IsFulfilled()
	{
        AnimalFactory factory = Managers.animalFactory;
        bool conditionInFirstDay = (factory != null && Managers.animalFactory.IsDayCompleted());

        return conditionInFirstDay || Game.GetSaveData().day > 1;
	}
}
