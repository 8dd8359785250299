using UnityEngine;

/// <summary>
/// Passes while the loaded level is exactly a SideViewLevel; subclasses of it do not count.
/// </summary>
public class LoadSideView : QuestCondition
{
    public override bool IsFulfilled()
    {
        Level currentLevel = LevelLoader.GetLevel();
        return (currentLevel != null && currentLevel.GetType() == typeof(SideViewLevel));
    }
}
