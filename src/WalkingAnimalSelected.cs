/*
 * Latches true once OnAnimalClicked marks the instance FindObjectOfType returns, and nothing
 * resets it.
 */
using UnityEngine;

public class WalkingAnimalSelected : QuestCondition
{
    bool completed;

    public static void OnAnimalClicked()
    {
        var q = FindObjectOfType<WalkingAnimalSelected>();
        q.completed = true;
    }

    public override bool IsFulfilled()
    {
        return completed;
    }
}
