/*
 * Passes while the floor or the deco popup hint is still enabled, depending on which single flag
 * is set.
 */
using UnityEngine;

public class ButtonClickedHack : QuestCondition
{
    public bool checkFloor;
    public bool checkDeco;

    public override bool IsFulfilled()
    {
        SaveData data = Game.GetSaveData();
        // Setting both flags or neither logs an error and fails.
        if (checkFloor && !checkDeco)
        {
            return !data.disableFloorPopupHint;
        }
        else if (checkDeco && !checkFloor)
        {
            return !data.disableDecoPopupHint;
        }

        Debug.LogError("either deco or floor can be checked");
        return false;
    }
}
