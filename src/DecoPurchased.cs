/*
 * Passes when any floor has a non-zero deco item in its left or right slot. With invert set, it
 * passes when no floor has one.
 */
using UnityEngine;

public class DecoPurchased : QuestCondition
{
    public bool invert;

    public override bool IsFulfilled()
    {
        if (invert)
        {
            return !HasPurchasedDeco();
        }

        return HasPurchasedDeco();
    }

    /// <summary>
    /// Floors with a null deco array are skipped, and a DecoItem of 0 counts as an empty slot.
    /// </summary>
    bool HasPurchasedDeco()
    {
        FloorData[] floors = Game.GetSaveData().floors;

        for (int i = 0; i < floors.Length; i++)
        {
            DecoItem[] deco = floors[i].deco;
            if (deco == null)
            {
                continue;
            }

            if (deco[0] != 0 || deco[1] != 0) //0 left, 1 right
            {
                return true;
            }
        }

        return false;
    }
}
