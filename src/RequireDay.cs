/*
 * Passes when the day lies in dayRange, with x as the first and y as the last day, both inclusive.
 */
using UnityEngine;

public class RequireDay : QuestCondition
{
    public Vector2 dayRange = new Vector2(1, 2);

    public override bool IsFulfilled()
    {
        int day = Game.GetSaveData().day;
        return (day >= dayRange.x && day <= dayRange.y);
    }
}
