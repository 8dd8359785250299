/*
 * Condition whose result is simply the fulfilled field, set by hand.
 */
using UnityEngine;

public class ConditionDebug : QuestCondition
{
    public bool fulfilled;

    public override bool IsFulfilled()
    {
        return fulfilled;
    }
}
