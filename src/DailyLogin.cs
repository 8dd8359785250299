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
		int todayIntDay = (dt.Year * 10000) + (dt.Month * 100) + dt.Day;
		
		int[] earlierDays = Game.GetSaveData().achievementData.datesLoggedIn;

		// check whether user has already logged in today
		for (int i = 0; i < earlierDays.Length; i++)
		{
			if (earlierDays[i] == todayIntDay)
			{
				Debug.Log("already logged in on date=" + todayIntDay + " before...");
				return;
			}
		}

		// expand array, add new day value
		int[] newEarlierDays = new int[earlierDays.Length + 1];
		for (int i = 0; i < earlierDays.Length; i++)
		{
			newEarlierDays[i] = earlierDays[i];
		}
		newEarlierDays[newEarlierDays.Length - 1] = todayIntDay;
		
		Game.GetSaveData().achievementData.datesLoggedIn = newEarlierDays;
		Debug.Log("added login date=" + todayIntDay);
		
		int money = Game.GetSaveData().money;
		FlurryHandler.LogEvent("Coins_login", "Coins", money.ToString());
    }

	public override bool IsFulfilled()
	{
		int[] earlierDays = Game.GetSaveData().achievementData.datesLoggedIn;
		if (earlierDays.Length < numDaysInARow)
			return false;

		int longestStreak = 0;
		int curStreak = 1;

		// Neighbouring entries one calendar day apart count as consecutive days, also across a month
		// or year end (20240131 to 20240201). curStreak counts the days, so three days in a row give 3.
		for (int i = 1; i < earlierDays.Length; i++)
		{
			if (ToDate(earlierDays[i - 1]).AddDays(1) == ToDate(earlierDays[i]))
			{
				// last day has been earlier day
				curStreak++;
				continue;
			}
			
			// last day not earlier day, make checks and reset curstreak
			longestStreak = Mathf.Max(longestStreak, curStreak);
			curStreak = 1;
		}

		longestStreak = Mathf.Max(longestStreak, curStreak);
		
		UnityEngine.Debug.Log("floor check for " + nameLocaId + ": " + longestStreak + "/" + numDaysInARow);
		return longestStreak >= numDaysInARow;
	}

	static DateTime ToDate(int _day)
	{
		return new DateTime(_day / 10000, _day / 100 % 100, _day % 100);
	}
}
