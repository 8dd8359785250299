/*
 * Achievement met when enough decoration slots across all floors in the save hold counted items.
 * Each floor contributes its two deco slots. CheckDeco counts any slot that is not NONE when no
 * item list is given, and otherwise only slots holding a listed item.
 */
using System;

[Serializable]
public class BuyDeco : Achievement
{
	int numDeco;
	DecoItem[] countedItems;

	public BuyDeco(int _numDeco, int _reward, int _milestone, string _iconClassName)
	{
		numDeco = _numDeco;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;

		nameLocaId = "AC_DECO_" + _numDeco;
		descriptionLocaId = "ACD_DECO_" + _numDeco;
		iconClassName = _iconClassName;
	}

	/// <summary>
	/// Loca ids use the type label here instead of the number, for example AC_DECO_MASKS.
	/// </summary>
	public BuyDeco(int _numDeco, int _reward, int _milestone, string _iconClassName, DecoItem[] _countedItems, string _locaDecoType)
	{
		numDeco = _numDeco;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;
		countedItems = _countedItems;
		
		nameLocaId = "AC_DECO_" + _locaDecoType;
		descriptionLocaId = "ACD_DECO_" + _locaDecoType;
		iconClassName = _iconClassName;
	}

	public override bool IsFulfilled()
	{
		int count = 0;

		// Example: three floors with masks in both slots and a masks list give 6, which meets a
		// target of 5.
		FloorData[] floorData = Game.GetSaveData().floors;
		for (int i = 0; i < floorData.Length; i++)
		{
			if (CheckDeco(floorData[i].deco[0]))
				count++;

			if (CheckDeco(floorData[i].deco[1]))
				count++;
		}

		UnityEngine.Debug.Log("deco check for " + nameLocaId + ": " + count + "/" + numDeco);

		return count >= numDeco;
	}

	bool CheckDeco(DecoItem _item)
	{
		if (countedItems == null || countedItems.Length == 0)
			return _item != DecoItem.NONE;

		for (int i = 0; i < countedItems.Length; i++)
		{
			if (countedItems[i] == _item)
				return true;
		}

		return false;
	}
}
