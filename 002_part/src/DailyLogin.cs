using UnityEngine;
using System;

/// <summary>
/// Tracks distinct UTC login days and checks for a run of consecutive days.
/// </summary>
[Serializable]
public class DailyLogin : Achievement
{
	int numDaysInARow;

	public DailyLogin(int _numDaysInARow, int _reward, int _milestone, string _iconClassName)
	{
		numDaysInARow = _numDaysInARow;
		reward = _reward;
		milestone = _milestone;
		iconClassName = _iconClassName;

		nameLocaId = "AC_LOGIN_" + _milestone;
		descriptionLocaId = "ACD_LOGIN_" + _milestone;
		iconClassName = _iconClassName;
	}

	public static void OnLogin()
	{
		Debug.Log("DailyLogin.OnLogin");

		DateTime dt = DateTime.UtcNow;
		// Packs the date as yyyymmdd, for example 2024-03-07 becomes 20240307.
		int earlierIntDay = (dt.Year * 10000) + (dt.Month * 100) + dt.Day;
		
		int[] earlierDays = Game.GetSaveData().achievementData.datesLoggedIn;

		// check whether user has already logged in today
		for (int i = 0; i < earlierDays.Length; i++)
		{
			if (earlierDays[i] == earlierIntDay)
			{
				Debug.Log("already logged in on date=" + earlierIntDay + " before...");
				return;
			}
		}

		// expand array, add new day value
		int[] newEarlierDays = new int[earlierDays.Length + 1];
		for (int i = 0; i < earlierDays.Length; i++)
		{
			newEarlierDays[i] = earlierDays[i];
		}
		newEarlierDays[newEarlierDays.Length - 1] = earlierIntDay;
		
		Game.GetSaveData().achievementData.datesLoggedIn = newEarlierDays;
		Debug.Log("added login date=" + earlierIntDay);
		
		int money = Game.GetSaveData().money;
		FlurryHandler.LogEvent("Coins_login", "Coins", money.ToString());
    }

	public override bool IsFulfilled()
	{
		int[] earlierDays = Game.GetSaveData().achievementData.datesLoggedIn;
		if (earlierDays.Length < numDaysInARow)
			return false;

		int longestStreak = 0;
		int curStreak = 0;

		// Neighbouring entries one apart count as a consecutive day, so the month end (20240131 to
		// 20240201) breaks a run. curStreak counts the steps between days, so three days in a row
		// give 2.
		for (int i = 1; i < earlierDays.Length; i++)
		{
			if (earlierDays[i - 1] == earlierDays[i] - 1)
			{
				// last day has been earlier day
				curStreak++;
				continue;
			}
			
			// last day not earlier day, make checks and reset curstreak
			longestStreak = Mathf.Max(longestStreak, curStreak);
			curStreak = 0;
		}

		longestStreak = Mathf.Max(longestStreak, curStreak);
		
		UnityEngine.Debug.Log("floor check for " + nameLocaId + ": " + longestStreak + "/" + numDaysInARow);
		return longestStreak >= numDaysInARow;
	}
}
