/*
 * Latches true once OnCorrectItemDropped marks the instance FindObjectOfType returns, and nothing
 * resets it.
 */
using UnityEngine;

public class DropItemCorrectly : QuestCondition
{
    bool droppedCorrectly;

    public static void OnCorrectItemDropped()
    {
        var q = FindObjectOfType<DropItemCorrectly>();
        q.droppedCorrectly = true;
    }

    public override bool IsFulfilled()
    {
        return droppedCorrectly;
    }
}
