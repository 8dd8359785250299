/*
 * Latches true once OnMinigameCompleted marks the instance FindObjectOfType returns, and nothing
 * resets it.
 */
using UnityEngine;

public class MinigameCompleted : QuestCondition
{
    bool completed;

    public static void OnMinigameCompleted()
    {
        var q = FindObjectOfType<MinigameCompleted>();
        q.completed = true;
    }

    public override bool IsFulfilled()
    {
        return completed;
    }
}
