using UnityEngine;

public class FloorPurchased : QuestCondition
{
    public bool inverse;
    bool purchased;

    public static void OnPurchased()
    {
        // Every instance is set, whatever its inverse; with none there is nothing to set.
        foreach (var q in FindObjectsOfType<FloorPurchased>())
            q.purchased = true;
    }

    public override bool IsFulfilled()
    {
        return purchased != inverse;
    }
}
