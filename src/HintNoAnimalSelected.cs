/// <summary>
/// Passes when the walking animal manager exists and has no active animal.
/// </summary>
public class HintNoAnimalSelected : QuestCondition
{
    public override bool IsFulfilled()
    {
        if (Managers.walkingAnimalManager == null)
        {
            return false;
        }

        return Managers.walkingAnimalManager.GetActiveAnimal() == null;
    }
}
