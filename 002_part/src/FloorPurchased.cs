using UnityEngine;

public class FloorPurchased : QuestCondition
{
    public bool inverse;
    bool purchased;

    public static void OnPurchased()
    {
        // Only one instance is set; others with different inverse keep false.
        var q = FindObjectOfType<FloorPurchased>();
        q.purchased = true;
    }

    public override bool IsFulfilled()
    {
        return purchased != inverse;
    }
}
