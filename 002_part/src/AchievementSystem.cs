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

	public virtual void UpdateAchievements()
	{
		StartCoroutine(UpdateAchievements(false));
	}

	/// <summary>
	/// Checks every achievement not completed yet and unlocks the fulfilled ones. With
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
			if (System.Array.IndexOf(GetCompletedAchievements(), a.id) < 0 && a.IsFulfilled())
			{
				Debug.Log("achievement unlocked: " + a.nameLocaId);
				OnAchievementUnlocked(a);
			}
		}

		OnAchievementsUpdated();
	}

	/// <summary>
	/// Records the id as completed and saves the reward.
	/// </summary>
	protected virtual void OnAchievementUnlocked(Achievement _a)
	{
		List<int> completed = new List<int>(GetCompletedAchievements());
		completed.Add(_a.id);
		SetCompletedAchievements(completed.ToArray());
		SaveReward(_a.reward);
	}

	protected virtual void OnAchievementsUpdated()
	{
		Debug.Log("achievements updated");
	}
}
