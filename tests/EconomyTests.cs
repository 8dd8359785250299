using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	/// <summary>
	/// Single throws unless exactly one floor matches both the type and the animal, so a duplicate
	/// or missing floor fails the calling test here.
	/// </summary>
	static Floor FloorOf(FloorType _type, AnimalType _animal)
	{
		return Managers.floorManager.floors.Single(f => f.floorData.floorType == _type && f.floorData.animalType == _animal);
	}

	/// <summary>
	/// Projects the centre of the zone's collider bounds to the screen and passes y as
	/// Screen.height minus the projected y, which flips the vertical axis. One frame is then run.
	/// </summary>
	static void DropDeco(DecoItem _item, DecoDropZone _zone)
	{
		Vector2 p = Play.Screen(_zone.GetComponent<Collider>().bounds.center);
		Play.Hud.OnDecoItemDropped((int)_item, p.x, UnityEngine.Screen.height - p.y);
		EngineHost.Frame();
	}

	/// <summary>
	/// Packs the UTC date as Year*10000 + Month*100 + Day, so month 3, day 7 adds 307 to
	/// year*10000. This is the integer form that datesLoggedIn holds in these tests.
	/// </summary>
	static int Today()
	{
		DateTime d = DateTime.UtcNow;
		return d.Year * 10000 + d.Month * 100 + d.Day;
	}

	/// <summary>
	/// Money goes from 500 to 400 with a 0.2 run in between, so this floor costs 100 here. A second
	/// buy, for an Examination floor whose animal already has one, must leave money, the floor
	/// counts and the popup update count unchanged.
	/// </summary>
	[Fact]
	public void BuyingAFloorChargesAndAddsAConstructionSiteButAnOwnedFloorIsRefused()
	{
		Play.Start();
		Play.EnterHospital();
		Play.Save.money = 500;

		Play.Hud.BuyFloor((int)FloorType.Examination, (int)AnimalType.Elephant);
		Play.Run(0.2f);
		Assert.Equal(400, Play.Save.money);
		// The new floor sits second from last, just under the last entry, and the floor objects
		// follow the same order, which the Assert.Same below relies on.
		FloorData added = Play.Save.floors[Play.Save.floors.Length - 2];
		Assert.Equal((FloorType.Examination, AnimalType.Elephant, true), (added.floorType, added.animalType, added.constructionSite));
		Floor floor = Managers.floorManager.floors[Managers.floorManager.floors.Count - 2];
		Assert.Same(added, floor.floorData);
		Assert.Contains(floor.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("construction site"));
		Assert.Empty(floor.GetComponentsInChildren<Seat>());
		Assert.Single(Play.Sent("UpdateBuyFloorPopup"));

		Play.Hud.BuyFloor((int)FloorType.Examination, (int)AnimalType.Lion);
		Play.Run(0.2f);
		Assert.Equal(400, Play.Save.money);
		Assert.Equal(5, Play.Save.floors.Length);
		Assert.Equal(5, Managers.floorManager.floors.Count);
		Assert.Single(Play.Sent("UpdateBuyFloorPopup"));
	}

	/// <summary>
	/// Waits for a patient to exist, giving 60 as the limit to Until, and then for it to finish its
	/// waypoints. Edit mode must make a tap on the patient select nothing until edit mode is off
	/// again.
	/// </summary>
	[Fact]
	public void DecoIsBoughtShownAndDeletedInEditModeWhichBlocksPatients()
	{
		Play.Start();
		Play.EnterHospital();
		Play.Until(() => Play.All<WalkingAnimal>().Length > 0, 60);
		WalkingAnimal patient = Play.All<WalkingAnimal>()[0];
		Play.Until(() => patient.animalData.wpProgress >= 1);
		Play.Save.money = 500;

		Play.Hud.EnableDecoEditMode(true);
		Play.Tap(patient);
		Assert.Null(Managers.walkingAnimalManager.GetActiveAnimal());

		DecoDropZone zone = FloorOf(FloorType.Examination, AnimalType.Lion).GetComponentsInChildren<DecoDropZone>()[0];
		DropDeco(DecoItem.deco_africa_drums, zone);
		Assert.Equal(500 - Managers.decoManager.GetDecoData(DecoItem.deco_africa_drums).price, Play.Save.money);
		// Index 2 is the Examination Lion floor, because the starting save lists base, entrance,
		// examination and roof in that order.
		Assert.Equal(DecoItem.deco_africa_drums, Play.Save.floors[2].deco[zone.index]);
		Assert.StartsWith("deco_africa_drums", zone.model.name);
		Assert.Same(zone.transform, zone.model.transform.parent);
		Assert.True(zone.deleteButton.activeInHierarchy);

		GameObject model = zone.model;
		Play.Tap(zone.deleteButton.GetComponent<MultiButton>());
		Assert.Equal(DecoItem.NONE, Play.Save.floors[2].deco[zone.index]);
		Assert.True(model == null);
		Assert.False(zone.deleteButton.activeInHierarchy);

		Play.Hud.EnableDecoEditMode(false);
		Play.Run(0.1f);
		Play.Tap(patient);
		Assert.Same(patient, Managers.walkingAnimalManager.GetActiveAnimal());
	}

	/// <summary>
	/// With xp at 19, one purchase reaches the level 2 threshold, and exactly one level-up fly-in
	/// must be sent. A second purchase in the same level adds none.
	/// </summary>
	[Fact]
	public void CrossingALevelShowsTheFlyInWithWhatItUnlocked()
	{
		Play.Start();
		Play.EnterHospital();
		Play.Save.money = 500;
		Play.Save.xp = 19; // level 2 starts at 20; a deco bought gives 1 xp
		Play.Hud.EnableDecoEditMode(true);
		DecoDropZone[] zones = FloorOf(FloorType.Examination, AnimalType.Lion).GetComponentsInChildren<DecoDropZone>();

		DropDeco(DecoItem.deco_africa_aloe, zones[0]);
		Assert.Equal(20, Play.Save.xp);
		string deco = string.Join(",", Managers.decoManager.deco.Where(d => d.requiredLevel == 2).Select(d => d.decoItem.ToString()));
		// The fly-in arguments are a fixed name, the comma-joined names of every deco item needing
		// level 2, and an empty string.
		Assert.Equal(new object[] { "StationaryLion", deco, "" }, Assert.Single(Play.Sent("ShowLevelUpFlyIn")));
		DropDeco(DecoItem.deco_africa_aloe, zones[1]);
		Assert.Single(Play.Sent("ShowLevelUpFlyIn"));
	}

	/// <summary>
	/// The achievement is awarded after the app resumes and a short run. Resuming and running again
	/// must not award it twice, pay twice or send a second fly-in.
	/// </summary>
	[Fact]
	public void PressingTheNewsHelpButtonUnlocksItsAchievementOnce()
	{
		Play.Start();
		Achievement help = AchievementSystem.GetAchievements().Single(a => a.nameLocaId == "AC_BUTTON_HELP");
		int money = Play.Save.money;
		Assert.True(NewsWrapperScaleform.OpenPanel());
		NewsWrapperScaleform.PressButton(NewsGUI.ButtonName.HELP);
		NewsWrapperScaleform.ClosePanel();
		EngineHost.Pause(false);
		Play.Run(0.2f);

		Assert.Equal(new[] { help.id }, Play.Save.achievementData.completedAchievements);
		Assert.Equal(money + help.reward, Play.Save.money);
		object[] flyIn = Assert.Single(Play.Sent("ShowAchievementFlyIn"));
		Assert.Equal(new object[] { help.iconClassName, help.reward, 0, "AC_BUTTON_HELP", "ACD_BUTTON_HELP" }, flyIn);
		// AddCoin's first argument is the coin type and its fourth the amount, so at least one
		// call must pay the reward in money.
		Assert.Contains(Play.Sent("AddCoin"), a => (int)a[0] == (int)CoinType.Money && (int)a[3] == help.reward);

		EngineHost.Pause(false);
		Play.Run(0.2f);
		Assert.Single(Play.Save.achievementData.completedAchievements);
		Assert.Equal(money + help.reward, Play.Save.money);
		Assert.Single(Play.Sent("ShowAchievementFlyIn"));
	}

	/// <summary>
	/// One pause followed by two resumes must append today's date exactly once after the one
	/// earlier date already recorded.
	/// </summary>
	[Fact]
	public void ResumingTheAppRecordsTodayOnce()
	{
		Play.Start();
		Play.Save.achievementData.datesLoggedIn = new[] { 20200101 };
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		EngineHost.Pause(false);
		Play.Run(0.2f);
		Assert.Equal(new[] { 20200101, Today() }, Play.Save.achievementData.datesLoggedIn);
	}

	/// <summary>
	/// Buying and restoring do nothing while the item store does not own "animal_hippo": the type
	/// stays disallowed, the floor count stays at 4 and the shop hippo remains. Once the store owns
	/// one, a restore allows the type, adds an Examination Hippo floor and removes the shop hippo.
	/// </summary>
	[Fact]
	public void PremiumAnimalOpensTheShopAndOnlyWhatTheStoreOwnsUnlocks()
	{
		Play.Start();
		Transform cage = Utils.FindTransformInChildren(Play.Find<InAppShop>().transform, "container_hippo");
		WorldAnimal hippo = cage.GetComponentInChildren<WorldAnimal>();
		Assert.True(hippo.isShopAnimal);
		Assert.Equal(AnimalType.Hippo, hippo.animalData.animalType);

		Play.Tap(hippo);
		Assert.Single(Play.Sent("ShowInAppShop"));
		Assert.NotEmpty(Play.Sent("UpdateShop"));

		Play.Hud.BuyInApp((int)AnimalType.Hippo);
		Play.Hud.RestoreInApps();
		Play.Run(0.2f);
		Assert.False(Managers.animalTypeManager.IsTypeAllowed(AnimalType.Hippo));
		Assert.Equal(4, Play.Save.floors.Length);
		Assert.True(hippo != null);

		Play.Find<ItemStore>().SetProductAmount("animal_hippo", 1);
		Play.Hud.RestoreInApps();
		Play.Run(0.2f);
		Assert.True(Managers.animalTypeManager.IsTypeAllowed(AnimalType.Hippo));
		Assert.Contains(Play.Save.floors, f => f.floorType == FloorType.Examination && f.animalType == AnimalType.Hippo);
		Assert.True(hippo == null);
	}

	/// <summary>
	/// Adding an existing floor returns null and changes nothing. New floors are inserted next to
	/// the ends instead of being appended.
	/// </summary>
	[Fact]
	public void FloorsGoBelowTheRoofOrAboveTheBaseAndNeverTwice()
	{
		Play.Start();
		Assert.Null(FloorManager.AddFloorInSaveGame(FloorType.Examination, AnimalType.Lion));
		Assert.Equal(4, Play.Save.floors.Length);

		FloorData top = FloorManager.AddFloorInSaveGame(FloorType.Stationary, AnimalType.Lion);
		FloorData bottom = FloorManager.AddFloorInSaveGame(FloorType.Laboratory, AnimalType.All);
		// Stationary goes just below Roof at index 4 and Laboratory just above Base at index 1,
		// giving this six-entry order.
		Assert.Equal(new[] { FloorType.Base, FloorType.Laboratory, FloorType.Entrance, FloorType.Examination, FloorType.Stationary, FloorType.Roof },
			Play.Save.floors.Select(f => f.floorType));
		Assert.Same(top, Play.Save.floors[4]);
		Assert.Same(bottom, Play.Save.floors[1]);
		Assert.True(top.constructionSite && bottom.constructionSite);
		Assert.Equal(6, Play.Save.floors.Select(f => f.id).Distinct().Count());
		Assert.Null(FloorManager.AddFloorInSaveGame(FloorType.Laboratory, AnimalType.All));
		Assert.Equal(6, Play.Save.floors.Length);
	}

	/// <summary>
	/// At first only the price is tested: one coin short fails and the exact price passes. The loop
	/// then raises every item's requiredLevel to 1 in place, so ample money still fails until xp is
	/// set.
	/// </summary>
	[Fact]
	public void CheapestDecoNeedsTheMoneyAndTheLevel()
	{
		Play.Start();
		DecoManager deco = Managers.decoManager;
		int cheapest = deco.deco.Min(d => d.price);
		Play.Save.money = cheapest - 1;
		Assert.False(deco.CanAffordCheapestDeco());
		Play.Save.money = cheapest;
		Assert.True(deco.CanAffordCheapestDeco());

		foreach (DecoData d in deco.deco) d.requiredLevel = 1;
		Play.Save.money = 10000;
		Assert.False(deco.CanAffordCheapestDeco());
		Play.Save.xp = 5; // level 1
		Assert.True(deco.CanAffordCheapestDeco());
	}

	/// <summary>
	/// Each achievement is built with its target count first and judged only against live save
	/// data. Counts of other animals, items, minigames or buttons are ignored.
	/// </summary>
	[Fact]
	public void AchievementsHoldOnceTheirCountsAreReached()
	{
		Play.Start();
		SaveData save = Play.Save;
		AchievementData data = save.achievementData;

		Achievement healed = new HealedAnimals(AnimalType.Elephant, 2, 0, 1, "");
		data.numHealedAnimals[(int)AnimalType.Lion] = 5;
		data.numHealedAnimals[(int)AnimalType.Elephant] = 1;
		Assert.False(healed.IsFulfilled());
		data.numHealedAnimals[(int)AnimalType.Elephant] = 2;
		Assert.True(healed.IsFulfilled());

		Achievement anyDeco = new BuyDeco(3, 0, 1, "");
		Achievement masks = new BuyDeco(2, 0, 0, "", new[] { DecoItem.deco_africa_mask1, DecoItem.deco_africa_mask2 }, "MASKS");
		save.floors[1].deco = new[] { DecoItem.deco_africa_mask1, DecoItem.deco_africa_aloe };
		save.floors[2].deco = new[] { DecoItem.NONE, DecoItem.deco_africa_drums };
		// The placed items are mask1, aloe and drums, three in all since NONE is not counted,
		// which meets the target of 3. The masks achievement counts only mask1 and so needs mask2
		// as well.
		Assert.True(anyDeco.IsFulfilled());
		Assert.False(masks.IsFulfilled());
		save.floors[2].deco[0] = DecoItem.deco_africa_mask2;
		Assert.True(masks.IsFulfilled());
		save.floors[1].deco[1] = DecoItem.NONE;
		save.floors[2].deco[1] = DecoItem.NONE;
		// With aloe and drums removed, only the two masks remain, which is below 3.
		Assert.False(anyDeco.IsFulfilled());

		Achievement floors = new BuyFloors(3, 0, 1, ""); // floors beyond base, entrance and roof
		FloorManager.AddFloorInSaveGame(FloorType.Laboratory, AnimalType.All);
		Assert.False(floors.IsFulfilled());
		FloorManager.AddFloorInSaveGame(FloorType.Stationary, AnimalType.Lion);
		// The starting save already has one floor beyond base, entrance and roof, so Laboratory
		// makes 2 and Stationary makes 3.
		Assert.True(floors.IsFulfilled());

		Achievement minigames = new MinigameCount(3, 0, 0, "", new[] { StrokeGameAni.TreatmentFlea, StrokeGameAni.TreatmentPlaque }, "X");
		data.strokeGamesCompleted[(int)StrokeGameAni.TreatmentFlea] = 2;
		data.strokeGamesCompleted[(int)StrokeGameAni.TreatmentInjection] = 5;
		// Only Flea and Plaque are listed, so the count is 2, and adding one Plaque makes 3. The 5
		// Injection games do not count.
		Assert.False(minigames.IsFulfilled());
		data.strokeGamesCompleted[(int)StrokeGameAni.TreatmentPlaque] = 1;
		Assert.True(minigames.IsFulfilled());

		Achievement facebook = new ClickedButton(NewsGUI.ButtonName.FACEBOOK, 1, 0, "");
		data.clickedButtons[(int)NewsGUI.ButtonName.HELP] = 3;
		Assert.False(facebook.IsFulfilled());
		data.clickedButtons[(int)NewsGUI.ButtonName.FACEBOOK] = 1;
		Assert.True(facebook.IsFulfilled());
	}

	/// <summary>
	/// The dates are packed as yyyymmdd. The first row runs three days in a row across a month end.
	/// The second has a one-day gap after its second date, so its longest run is two. The third has
	/// a single date against a target of 2.
	/// </summary>
	[Theory]
	[InlineData(3, true, 20240130, 20240131, 20240201)]
	[InlineData(3, false, 20240101, 20240102, 20240104, 20240105)]
	[InlineData(2, false, 20240301)]
	public void DailyLoginCountsCalendarDaysInARow(int _days, bool _fulfilled, params int[] _dates)
	{
		Play.Start();
		Play.Save.achievementData.datesLoggedIn = _dates;
		Assert.Equal(_fulfilled, new DailyLogin(_days, 0, 1, "").IsFulfilled());
	}
}
