/*
 * Passes when the player has enough money and a high enough level, taken from XP, to buy the
 * chosen deco item.
 */
using UnityEngine;

public class CanBuyDeco : QuestCondition
{
    public DecoItem decoItem;

    public override bool IsFulfilled()
    {
        SaveData data = Game.GetSaveData();
        DecoData decoData = Managers.decoManager.GetDecoData(decoItem);
        int decoPrice = decoData.price;

        return data.money >= decoPrice && Game.GetLevelByXp(data.xp) >= decoData.requiredLevel;
    }
}
