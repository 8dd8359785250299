/*
 * Hospital achievement system that registers a fixed achievement list on Start and keeps completed
 * ids in the save's achievement data. When the base system reports an unlock,
 * OnAchievementUnlocked shows a fly-in, records the id and pays the reward once.
 * OnAchievementsUpdated refreshes the UI data before the base handling runs. Ids are positions in
 * registration order, so the order in AddAchievements must stay stable for saved ids to keep
 * matching.
 */
using UnityEngine;
using System.Collections.Generic;


public class HospitalAchievementSystem : AchievementSystem
{
	/// <summary>
	/// Next id to assign; it starts at 0 and rises by one per registered achievement.
	/// </summary>
	int id;

	void Start()
	{
		AddAchievements();
	}

	/// <summary>
	/// Adds the reward without an on-screen source position and requests a save this frame.
	/// </summary>
	public override void SaveReward(int _reward)
	{
		Game.AddRewards(_reward, 0, Vector3.zero, true);
		Game.saveThisFrame = true;
	}

	public override int[] GetCompletedAchievements()
	{
		return Game.GetSaveData().achievementData.completedAchievements;
	}

	public override void SetCompletedAchievements(int[] _completed)
	{
		Game.GetSaveData().achievementData.completedAchievements = _completed;
	}

	/// <summary>
	/// Static check against the current instance's completed ids, using a linear search.
	/// </summary>
	public static bool IsAchievementCompleted(int _id)
	{
		int[] completed = AchievementSystem.GetInstance().GetCompletedAchievements();
		for (int i = 0; i < completed.Length; i++)
		{
			if (completed[i] == _id)
				return true;
		}

		return false;
	}
	
	public override void UpdateAchievements()
	{
		Debug.Log("update achievements");
		StartCoroutine(UpdateAchievements(true));
	}

	protected override void OnAchievementsUpdated()
	{
		if (HospitalMovie.GetInstance() != null)
		{
			HospitalMovie.GetInstance().UpdateAchievementData();
		}

		base.OnAchievementsUpdated();
	}

	/// <summary>
	/// Already completed ids return early, so this method pays each id at most once.
	/// </summary>
	protected override void OnAchievementUnlocked(Achievement _a)
	{
		if (IsAchievementCompleted(_a.id))
		{
			Debug.Log("the user has already got the reward for this achievement");
			return;
		}

		if (HospitalMovie.GetInstance() != null)
		{
			HospitalMovie.GetInstance().ShowAchievementUpFlyIn(_a.iconClassName, _a.reward, 0, _a.nameLocaId, _a.descriptionLocaId);
		}

		// The id is stored before the reward is added, replacing the saved array with a copy one
		// entry longer.
		List<int> completedIds = new List<int>(GetCompletedAchievements());
		completedIds.Add(_a.id);
		SetCompletedAchievements(completedIds.ToArray());

		// The reward's start position is the main camera position shifted by (-1, 1, 10).
		Vector3 fromPos = Camera.main.transform.position + new Vector3(-1, 1, 10);
		
		Game.AddRewards(_a.reward, 0, fromPos, true);
	}

	void AddAchievements()
	{
		// healed animals:

		int[] values = new int[] { 10, 25, 50, 100, 250 };
		// values[j] is the heal target and rewards[j] its payout at the same tier, so tier 3 needs
		// 50 heals and pays 6.
		int[] rewards = new int[] { 2, 4, 6, 10, 15 };
		
		// Covers every AnimalType from Lion to Rhino inclusive, five tiers each; values and
		// rewards must have equal lengths.
		for (int i = (int) AnimalType.Lion; i <= (int) AnimalType.Rhino; i++)
		{
			for (int j = 0; j < rewards.Length; j++)
			{
				// The tier j + 1 becomes the milestone, which also ends the loca id, for example
				// AC_HEALED_LION_3 for 50 healed.
				AddAchievement(new HealedAnimals((AnimalType) i, values[j], rewards[j], (j + 1), "achievement_" + ((AnimalType) i)));
			}
		}
		
		// buy deco:

		AddAchievement(new BuyDeco(5, 0, 1, "achievement_gar_nicht_steril"));
		AddAchievement(new BuyDeco(10, 0, 2, "achievement_gemuetlich_eingerichtet"));
		AddAchievement(new BuyDeco(15, 0, 3, "achievement_schoen_hier"));
		AddAchievement(new BuyDeco(20, 0, 4, "achievement_messie"));
		
		// Each of these lists limits a BuyDeco check to the given items; milestone 0 and the type
		// label replace the numbered loca ids.
		DecoItem[] deco_flower = new DecoItem[] { DecoItem.deco_africa_desertrose };
		DecoItem[] deco_masks = new DecoItem[] { DecoItem.deco_africa_mask1, DecoItem.deco_africa_mask2 };
		DecoItem[] deco_xylophone = new DecoItem[] { DecoItem.deco_africa_windxylophone };
		DecoItem[] deco_elephant = new DecoItem[] { DecoItem.deco_africa_caveart };

		AddAchievement(new BuyDeco(20, 0, 0, "achievement_blumig", deco_flower, "FLOWER"));
		AddAchievement(new BuyDeco(20, 0, 0, "achievement_maskenball", deco_masks, "MASKS"));
		AddAchievement(new BuyDeco(20, 0, 0, "achievement_es_klimpert", deco_xylophone, "WINDXYLOPHONE"));
		AddAchievement(new BuyDeco(20, 0, 0, "achievement_kroesus", deco_elephant, "ELEPHANT"));

		// buy floors:

		AddAchievement(new BuyFloors(10, 0, 1, "achievement_bauleiter"));
		// Floor targets count floors beyond the first three, because BuyFloors subtracts three.
		AddAchievement(new BuyFloors(14, 0, 2, "achievement_oberbaudirektor"));
		
		// minigames:

		StrokeGameAni[] ultrasonic = new StrokeGameAni[] {	StrokeGameAni.UltrasonicHeartdisease,
															StrokeGameAni.UltrasonicPregnancy };

		StrokeGameAni[] syringe = new StrokeGameAni[] { StrokeGameAni.TreatmentInjection };
		StrokeGameAni[] horn = new StrokeGameAni[] { StrokeGameAni.TreatmentHornfractureRasp };
		StrokeGameAni[] stool = new StrokeGameAni[] { StrokeGameAni.LaboratoryStoolsample };
		StrokeGameAni[] banana = new StrokeGameAni[] { StrokeGameAni.SurgeryBlockedtrunkPlunger };
		StrokeGameAni[] toothbrush = new StrokeGameAni[] { StrokeGameAni.TreatmentPlaque };

		StrokeGameAni[] xray = new StrokeGameAni[] { StrokeGameAni.XrayArthropathy,
													StrokeGameAni.XrayBlockedtrunk,
													StrokeGameAni.XrayBonefracture,
													StrokeGameAni.XrayCaries,
													StrokeGameAni.XrayForeignobject,
													StrokeGameAni.XrayPneumonia,
													StrokeGameAni.XrayToxication };

		StrokeGameAni[] pregnancy = new StrokeGameAni[] { StrokeGameAni.ExaminationPregnancy };
		
		// Each MinigameCount sums completions over its listed games, so the ultrasonic target of
		// 30 can be reached with any mix of the two.
		AddAchievement(new MinigameCount(30,	0, 0, "achievement_durchblicker", ultrasonic, "ULTRASONIC"));
		AddAchievement(new MinigameCount(15,	0, 0, "achievement_was_muss_dass_muss", syringe, "SYRINGE"));
		AddAchievement(new MinigameCount(5,		0, 0, "achievement_du_feile", horn, "HORN"));
		AddAchievement(new MinigameCount(10,	0, 0, "achievement_oh_kacke", stool, "STOOL"));
		AddAchievement(new MinigameCount(10,	0, 0, "achievement_ruessel_drama", banana, "BANANA"));
		AddAchievement(new MinigameCount(15,	0, 0, "achievement_saubere_kauleiste", toothbrush, "TOOTHBRUSH"));
		AddAchievement(new MinigameCount(30,	0, 0, "achievement_roentgenblick", xray, "XRAY"));
		AddAchievement(new MinigameCount(15,	0, 0, "achievement_geburtshelfer", pregnancy, "PREGNANCY"));

		// button clicks:

		AddAchievement(new ClickedButton(NewsGUI.ButtonName.HELP,		1, 0, "achievement_vielseitig_interessiert"));
		// Button achievements pay 1 and are met by a single click.
		AddAchievement(new ClickedButton(NewsGUI.ButtonName.FACEBOOK,	1, 0, "achievement_facebook"));

		// login:

		AddAchievement(new DailyLogin(2, 0, 1, "achievement_daily_login_reward"));
		// Login targets are days in a row, checked against the saved login dates.
		AddAchievement(new DailyLogin(5, 0, 2, "achievement_daily_login_reward"));
		AddAchievement(new DailyLogin(10, 0, 3, "achievement_daily_login_reward"));
	}

	/// <summary>
	/// Assigns the id right after adding, so list index and id agree when the list starts empty.
	/// </summary>
	void AddAchievement(Achievement _a)
	{
		achievements.Add(_a);

		_a.id = id;
		id++;
	}
}
