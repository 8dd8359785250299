/*
 * Achievement met when completions summed over several stroke games reach count. IsFulfilled reads
 * strokeGamesCompleted at each listed game's enum index, so the xray list adds seven counters; 10
 * plus 20 across two of them meets 30.
 */
using System;

[Serializable]
public class MinigameCount : Achievement
{
	int count;
	StrokeGameAni[] gameTypes;

	public MinigameCount(int _count, int _reward, int _milestone, string _iconClassName, StrokeGameAni[] _gameTypes, string _locaType)
	{
		count = _count;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;
		gameTypes = _gameTypes;

		nameLocaId = "AC_MINIGAME_" + _locaType;
		descriptionLocaId = "ACD_MINIGAME_" + _locaType;
		iconClassName = _iconClassName;
	}

	public override bool IsFulfilled()
	{
		int sum = 0;
		
		int[] gamesCompleted = Game.GetSaveData().achievementData.strokeGamesCompleted;
		for (int i = 0; i < gameTypes.Length; i++)
		{
			sum += gamesCompleted[(int) gameTypes[i]];
		}

		UnityEngine.Debug.Log("minigame check for " + nameLocaId + ": " + sum + "/" + count);

		return sum >= count;
	}
}
