/*
 * Serializable achievement progress stored in the save data, read by the achievement classes'
 * IsFulfilled checks.
 */
using System;

[Serializable]
public class AchievementData
{
	public int[] completedAchievements = new int[0];
	public int[] numHealedAnimals = new int[(int)AnimalType.COUNT];
	
	public int[] strokeGamesCompleted = new int[(int)StrokeGameAni.COUNT];
	public int[] datesLoggedIn = new int[0];
	public int[] clickedButtons = new int[5];
}
