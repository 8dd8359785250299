using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the achievements and unlocks those that are fulfilled. Subclasses register the
/// achievements and store the completed ids and rewards.
/// </summary>
public abstract class AchievementSystem : MonoBehaviour
{
	private static AchievementSystem instance;

	protected List<Achievement> achievements = new List<Achievement>();

	protected virtual void Awake()
	{
		instance = this;
	}

	public static AchievementSystem GetInstance()
	{
		return instance;
	}

	public static List<Achievement> GetAchievements()
	{
		return instance.achievements;
	}

	public abstract void SaveReward(int _reward);

	public abstract int[] GetCompletedAchievements();

	public abstract void SetCompletedAchievements(int[] _completed);

	public abstract void UpdateAchievements();

	/// <summary>
	/// Checks every achievement and unlocks the fulfilled ones. With
	/// _waitOneFrame the check runs a frame later, so changes made later in the calling frame (a
	/// reward is often paid before its counter is raised) are counted.
	/// </summary>
	protected IEnumerator UpdateAchievements(bool _waitOneFrame)
	{
		if (_waitOneFrame)
		{
			yield return null;
		}

		for (int i = 0; i < achievements.Count; i++)
		{
			Achievement a = achievements[i];
			if (a.IsFulfilled())
			{
				Debug.Log("achievement fulfilled: " + a.nameLocaId);
				OnAchievementUnlocked(a);
			}
		}

		OnAchievementsUpdated();
	}

	protected abstract void OnAchievementUnlocked(Achievement _a);

	protected virtual void OnAchievementsUpdated()
	{
		Debug.Log("achievements updated");
	}
}
