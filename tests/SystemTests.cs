/*
 * Covers game-wide systems across restarts of one save folder. These are saving, loading, new
 * game, migration of an older save, the day roll with map coins, tutorial quests, back-key
 * handling, the data the HUD is filled with, music fades, the debug panel, scene helpers, level
 * thresholds and quest conditions. Tests that need persistence keep a folder and call Play.Start
 * again on it, which resets the engine and loads from the file. The HUD is read through the calls
 * recorded as sent to it and through Scaleform arrays that a test passes in itself.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Scaleform;
using UnityEngine;
using Xunit;

public class SystemTests
{
	static string SaveFile(string _folder) { return Path.Combine(_folder, "hospital.sav"); }
	static float Volume(MusicTheme _music) { return _music.GetComponent<AudioSource>().volume; }
	/// <summary>
	/// Last() throws if the method was never sent.
	/// </summary>
	static object[] LastSent(string _method) { return Play.Sent(_method).Last(); }

	[Fact]
	public void SecondDayPlacesCoinsOnTheSpawnsAndTappingOnePaysIt()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);
		Play.Save.worldMapQueue = new AnimalData[0]; // day 1 done
		Play.Key(KeyCode.Escape); // quit saves
		// The seed is set right before the Start in which day 2 is rolled.
		UnityEngine.Random.seed = 29; // a roll with a money and an xp coin, one in the middle
		Play.Start(folder);
		Assert.Equal(2, Play.Save.day);
		Transform container = ((WorldMap)LevelLoader.GetLevel()).collectibleContainer;
		// GetComponentsInChildren includes the container's own transform, so it is filtered out to
		// leave only the spawn points.
		Vector3[] spawns = container.GetComponentsInChildren<Transform>().Where(t => t != container).Select(t => t.position).ToArray();
		ClickableCoin[] coins = Play.All<ClickableCoin>();
		Assert.NotEmpty(coins);
		Assert.All(coins, c => Assert.Contains(c.transform.position, spawns));
		// Distinct positions mean no two coins share a spawn point.
		Assert.Equal(coins.Length, coins.Select(c => c.transform.position).Distinct().Count());

		foreach (ClickableCoin coin in coins)
		{
			int money = Play.Save.money, xp = Play.Save.xp;
			Play.Tap(coin);
			// Each tap pays exactly 1 of the coin's own type and leaves the other total unchanged;
			// a moment later no coins remain.
			Assert.Equal(coin.coinType == CoinType.Money ? money + 1 : money, Play.Save.money);
			Assert.Equal(coin.coinType == CoinType.XP ? xp + 1 : xp, Play.Save.xp);
		}
		Play.Run(0.1f);
		Assert.Empty(Play.All<ClickableCoin>());
	}

	[Fact]
	public void HintTakesPriorityThenTheTutorialQuestAdvances()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);
		Play.Save.money = 100; // the elephant examination room is affordable
		Play.Save.xp = 5;
		Play.Run(0.2f);
		// Quest 0's text stays up after both patients are collected, and the quest does not
		// advance until the user closes the floor popup. Only then are quest 1 and its text sent.
		Assert.Equal("TUTORIAL_100", LastSent("SetTutorialText")[0]);

		foreach (WorldAnimal animal in Play.All<WorldAnimal>().Where(a => !a.isShopAnimal).ToArray()) Play.Tap(animal);
		Play.Until(() => Play.Save.collectedAnimals.Length == 2);
		Play.Run(0.2f);
		Assert.Equal(0, Play.Save.tutorialQuestId);
		Assert.Equal("TUTORIAL_100", LastSent("SetTutorialText")[0]);

		Play.Hud.OnFloorPopupClosedByUser();
		Play.Run(0.2f);
		Assert.Equal(1, Play.Save.tutorialQuestId);
		Assert.Equal(new object[] { "TUTORIAL_1", "tutorial_1" }, LastSent("SetTutorialText"));

		Managers.tutorial.SetQuestActive(6); // the last quest with text: buying a floor
		Play.EnterHospital();
		Play.Hud.OnLevelLoaded(((ScaleformLevel)LevelLoader.GetLevel()).levelType); // the level's call once the licence check passes
		// Buying the floor completes quest 6. The level change saves quest id 7, and after the
		// restart no tutorial text is sent at all.
		Play.Hud.BuyFloor((int)FloorType.Laboratory, (int)AnimalType.All);
		Play.Run(0.2f);
		Play.Key(KeyCode.Escape); // back to the map: saved
		Play.Until(() => LevelLoader.GetLevel() is WorldMap);
		Play.Start(folder);
		Assert.Equal(7, Play.Save.tutorialQuestId);
		Assert.Empty(Play.Sent("SetTutorialText")); // the finished tutorial stays finished
	}

	[Fact]
	public void SaveIsWrittenOnLevelChangeLoadedOnStartDeletedForNewGameAndMigrated()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);
		Play.Save.money = 321;
		Play.EnterHospital();
		// Entering the hospital is a level change, so the save file exists by now.
		Assert.True(File.Exists(SaveFile(folder)));
		Play.Save.money = 555;
		Play.Key(KeyCode.Escape); // back to the map, which loads the save: the pending autosave comes first
		Play.Until(() => LevelLoader.GetLevel() is WorldMap);
		Assert.Equal(555, Play.Save.money);

		Play.Start(folder);
		// After the restart the money, day, patient ids 0 and 1 (split between the patient lists)
		// and the starting floors come back from the file.
		Assert.Equal(555, Play.Save.money);
		Assert.Equal(1, Play.Save.day);
		Assert.Equal(new[] { 0, 1 }, Play.Save.animalData.Concat(Play.Save.collectedAnimals).Select(a => a.id).OrderBy(i => i));
		Assert.Equal(new[] { FloorType.Base, FloorType.Entrance, FloorType.Examination, FloorType.Roof }, Play.Save.floors.Select(f => f.floorType));
		Assert.DoesNotContain(Play.All<WorldAnimal>(), a => !a.isShopAnimal); // no new day rolled

		ClickableCoin coin = (ClickableCoin)UnityEngine.Object.Instantiate(((WorldMap)LevelLoader.GetLevel()).moneyPrefab);
		coin.coinValue = 5; // left on the old map: paid into the old save
		// A new game resets money, the patient lists and the floors and rolls a fresh queue of
		// two. The file shows money 0, so the coin's 5 did not go into the new save.
		Play.Hud.OnNewGameButton();
		Play.Until(() => LevelLoader.GetLevel() is WorldMap && Play.Save.day == 1);
		Play.Run(0.1f);
		Assert.Equal(0, Play.Save.money);
		Assert.Empty(Play.Save.collectedAnimals);
		Assert.Equal(2, Play.Save.worldMapQueue.Length);
		Assert.Equal(4, Play.Save.floors.Length);
		Assert.Contains("<money>0</money>", File.ReadAllText(SaveFile(folder)));

		// The save is written directly with XmlSerializer, using achievement arrays shorter than
		// the ones the game uses.
		SaveData old = new SaveData();
		old.money = 42;
		old.questStates = new[] { QuestState.Finished };
		old.achievementData.numHealedAnimals = new[] { 3, 4 };
		old.achievementData.strokeGamesCompleted = new[] { 1 };
		old.achievementData.clickedButtons = new[] { 2 };
		using (FileStream stream = File.Create(SaveFile(folder))) new XmlSerializer(typeof(SaveData)).Serialize(stream, old);
		// On load the arrays are padded with zeros to 7, 96 and 5 entries, keeping the old values
		// at the front, and tutorialQuestId becomes 15.
		Play.Start(folder);
		AchievementData ad = Play.Save.achievementData;
		Assert.Equal(42, Play.Save.money);
		Assert.Equal(15, Play.Save.tutorialQuestId); // the old tutorial is skipped
		Assert.Equal(new[] { FloorType.Base, FloorType.Entrance, FloorType.Examination, FloorType.Roof }, Play.Save.floors.Select(f => f.floorType));
		Assert.Equal(new[] { 3, 4, 0, 0, 0, 0, 0 }, ad.numHealedAnimals);
		Assert.Equal(96, ad.strokeGamesCompleted.Length);
		Assert.Equal(1, ad.strokeGamesCompleted[0]);
		Assert.Equal(new[] { 2, 0, 0, 0, 0 }, ad.clickedButtons);
	}

	[Fact]
	public void BackKeyLeavesRoomClosesPopupsGoesToMapAndQuits()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);
		Play.EnterHospital();
		Play.EnterExaminationRoom();
		// Each Escape undoes one thing, in this order: room to side view, then the deco popup,
		// then the floor popup (staying in the side view), then side view to map.
		Play.Key(KeyCode.Escape);
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel);

		Play.Hud.EnableDecoEditMode(true);
		Play.Key(KeyCode.Escape);
		Assert.Single(Play.Sent("CloseDecoPopup"));
		Play.Hud.EnableDecoEditMode(false);
		Play.Hud.OnFloorPopupChanged(true);
		Play.Key(KeyCode.Escape);
		Assert.Single(Play.Sent("CloseBuyFloorPopup"));
		Assert.False(HospitalMovie.floorPopupOpen);
		Play.Run(0.5f);
		Assert.IsType<SideViewLevel>(LevelLoader.GetLevel());

		Play.Key(KeyCode.Escape);
		Play.Until(() => LevelLoader.GetLevel() is WorldMap);
		Play.Run(0.5f);
		Play.Hud.ShowInAppShop();
		// On the map the shop, the achievement popup and the news panel are each closed by one
		// Escape without quitting.
		Play.Key(KeyCode.Escape);
		Assert.Single(Play.Sent("CloseInAppShop"));
		Assert.False(HospitalMovie.shopPopupOpen);
		Play.Hud.OnAchievementPopupChanged(true);
		Play.Key(KeyCode.Escape);
		Assert.Single(Play.Sent("CloseAchievementPopup"));
		Play.Hud.OnAchievementPopupChanged(false);
		Assert.True(NewsWrapperScaleform.OpenPanel());
		Play.Key(KeyCode.Escape);
		Assert.False(NewsGUI.NewsVisible());
		Assert.False(EngineHost.quitRequested);
		Assert.IsType<WorldMap>(LevelLoader.GetLevel());

		Play.Save.money = 777;
		// With nothing left to close, Escape requests quit and writes the save first, so money 777
		// is in the file.
		Play.Key(KeyCode.Escape);
		Assert.True(EngineHost.quitRequested);
		Assert.Contains("<money>777</money>", File.ReadAllText(SaveFile(folder)));
	}

	[Fact]
	public void HudIsFilledFromTheGameAndToldAboutIconsCoinsAndBlinks()
	{
		// The culture is restored in finally so that later tests see the original one even if an
		// assert fails.
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("zh-Hant");
			Play.Start();
			// Traditional Chinese maps to cn, Japanese to jp and French to fr. SetLocale is sent
			// again each time the SWF registers.
			Assert.Equal("cn", LastSent("SetLocale")[0]);
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			Play.Hud.OnRegisterSWFCallback(new Value()); // the SWF registers again
			Assert.Equal("jp", LastSent("SetLocale")[0]);
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			Play.Hud.OnRegisterSWFCallback(new Value());
			Assert.Equal("fr", LastSent("SetLocale")[0]);
		}
		finally { CultureInfo.CurrentUICulture = culture; }

		// the SWF's start again, with arrays this test can read
		Value[] a = Enumerable.Range(0, 10).Select(i => new Value()).ToArray();
		// Arrays this test can read: index 0 holds the decos minus one, sorted by level with money
		// equal to price. Index 2 holds floor type names in enum order, 3 animal types by value, 5
		// floor prices and 6 xp thresholds. Index 8 holds one hippo offer and 9 the achievements,
		// the first still locked.
		Play.Hud.SetArrayReferences(a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9]);
		Assert.Equal((uint)(DecoItem.COUNT - 1), a[0].GetArraySize());
		int[] decoLevels = Enumerable.Range(0, (int)a[0].GetArraySize()).Select(i => (int)a[0].GetElement((uint)i).GetMember("level")).ToArray();
		Assert.Equal(decoLevels.OrderBy(l => l), decoLevels);
		Value deco = a[0].GetElement(0);
		Assert.Equal(Managers.decoManager.GetDecoData((DecoItem)(int)deco.GetMember("id")).price, deco.GetMember("money"));
		Assert.Equal(Enum.GetNames(typeof(FloorType)), Enumerable.Range(0, (int)a[2].GetArraySize()).Select(i => (string)a[2].GetElement((uint)i).GetMember("enumName")));
		Assert.Equal("Lion", a[3].GetElement((uint)AnimalType.Lion).GetMember("enumName"));
		Assert.Equal(new object[] { 100, 80, 150, 50 }, Enumerable.Range(0, 4).Select(i => a[5].GetElement((uint)i).GetMember("money")));
		// These thresholds agree with GetLevelByXp: 4 xp is level 0, 5 is level 1, 99 is level 3
		// and 100 is level 4.
		Assert.Equal(new double[] { 0, 5, 20, 50, 100 }, Enumerable.Range(0, 5).Select(i => a[6].GetElement((uint)i).number));
		Assert.Equal(1u, a[8].GetArraySize());
		Assert.Equal((int)AnimalType.Hippo, a[8].GetElement(0).GetMember("animalType"));
		Assert.Equal(199, a[8].GetElement(0).GetMember("price"));
		Assert.Equal((uint)AchievementSystem.GetAchievements().Count, a[9].GetArraySize());
		Assert.Equal(false, a[9].GetElement(0).GetMember("unlocked"));

		// 80 is the second floor price in the array above, so exactly the laboratory can be bought
		// and the buy-floor button blinks.
		Play.Save.money = 80; // just the laboratory
		Play.Save.xp = 5;
		Play.EnterHospital();
		Assert.Equal(new object[] { (int)FloorType.Base, (int)FloorType.Entrance, (int)FloorType.Examination, (int)FloorType.Roof },
			Enumerable.Range(0, 4).Select(i => a[4].GetElement((uint)i).GetMember("floorTypeId")));
		Assert.Equal(true, LastSent("BlinkBuyFloorButton")[0]);
		Play.Until(() => a[7].GetArraySize() > 0 && Play.Sent("UpdateMovementIcons").Length > 0);
		Assert.Equal((int)AnimalType.Lion, a[7].GetElement(0).GetMember("animalType"));

		// The purchase is shown as a money coin of -80. Both blinks stop, and the floor array
		// grows from 4 to 5 entries.
		Play.Hud.BuyFloor((int)FloorType.Laboratory, (int)AnimalType.All);
		object[] coin = LastSent("AddCoin");
		Assert.Equal((int)CoinType.Money, coin[0]);
		Assert.Equal(-80, coin[3]);
		Assert.Equal(false, LastSent("BlinkBuyFloorButton")[0]);
		Assert.Equal(false, LastSent("BlinkDecoButton")[0]);
		Assert.Equal(5u, a[4].GetArraySize());

		Play.EnterExaminationRoom();
		Play.Run(0.5f);
		// In the room the clipboard shows no prior symptom yet, then the patient's pain symptom.
		Assert.Equal(new object[] { "NONE", "symptom_pain" }, LastSent("ShowClipBoard"));
	}

	[Fact]
	public void MusicFadesPerLevelAndBuildModeAndEventSoundsPlay()
	{
		Play.Start();
		Game game = Game.GetInstance();
		MusicTheme map = ((WorldMap)LevelLoader.GetLevel()).music;
		// 1.2 s is enough for every fade to finish. On the map only its music plays, in the side
		// view only the outside atmosphere, in deco edit mode only the build music, and in the
		// room only the room atmosphere.
		Play.Run(1.2f);
		Assert.Equal(1f, Volume(map));
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Volume(game.musicBuildMode), Volume(game.atmoOutside), Volume(game.atmoRoom) });

		Play.EnterHospital();
		Play.Run(1.2f);
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { Volume(game.musicBuildMode), Volume(game.atmoOutside), Volume(game.atmoRoom) });
		Play.Hud.EnableDecoEditMode(true);
		Play.Run(1.2f);
		Assert.Equal(new[] { 1f, 0f, 0f }, new[] { Volume(game.musicBuildMode), Volume(game.atmoOutside), Volume(game.atmoRoom) });
		Play.Hud.EnableDecoEditMode(false);
		Play.Run(1.2f);
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { Volume(game.musicBuildMode), Volume(game.atmoOutside), Volume(game.atmoRoom) });

		// The log is cleared so that the sound entries below come from entering the room.
		EngineHost.log.Clear();
		Play.EnterExaminationRoom();
		Play.Run(1.2f);
		Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Volume(game.musicBuildMode), Volume(game.atmoOutside), Volume(game.atmoRoom) });
		Assert.Contains("LOG: play select", EngineHost.log); // the patient answers the tap
		Assert.Contains("LOG: play OpenDoorWood", EngineHost.log); // the door opens for it
	}

	[Fact]
	public void DebugPanelListsPlayingClipsSetsTimeScaleAndSavesOnButton()
	{
		string folder = Play.NewFolder();
		Play.Start(folder);
		// The debug box lists each clip the spinner is playing; after a second it shows only the
		// header.
		Assert.Contains(EngineHost.guiDrawn, g => g.StartsWith("Box:spinner:\nspin: "));
		Play.Run(1);
		Assert.Contains("Box:spinner:\n", EngineHost.guiDrawn); // the clip has ended

		// With autoSave off, entering the hospital writes no file; only the debug panel's save
		// button does.
		Game.GetInstance().autoSave = false;
		Play.Save.money = 555;
		Play.EnterHospital();
		Assert.False(File.Exists(SaveFile(folder)));
		// Taps use y from the bottom, so a point 300 from the top of the 768-high screen is 468.
		Play.Tap(new Vector2(914, 768 - 300)); // the save button's centre
		Play.Run(0.1f);
		Assert.Contains("<money>555</money>", File.ReadAllText(SaveFile(folder)));

		// A press at 387 from the top on the slider's middle sets the time scale to 0.5.
		EngineHost.PointerDown(new Vector2(130, 768 - 387)); // middle of the slider
		EngineHost.Frame();
		EngineHost.PointerUp(new Vector2(130, 768 - 387));
		EngineHost.Frame();
		Assert.Equal(0.5f, Time.timeScale, 2);
	}

	[Fact]
	public void SceneHelpersBillboardTileAniFreeBannerAndNews()
	{
		Play.Start();
		Assert.NotNull(Play.Find<Game>().transform.Find("free version banner(Clone)"));

		Assert.True(NewsWrapperScaleform.OpenPanel());
		Assert.Equal(true, LastSent("OnNewsSystemVisible")[0]);
		NewsWrapperScaleform.ClosePanel();
		Assert.Equal(false, LastSent("OnNewsSystemVisible")[0]);

		foreach (WorldAnimal animal in Play.All<WorldAnimal>().Where(a => !a.isShopAnimal).ToArray()) Play.Tap(animal);
		Play.Until(() => Play.Find<Billboard>() != null);
		Play.Run(0.1f);
		Transform arrow = Play.Find<Billboard>().transform;
		// The arrow's forward axis points at the camera within one degree.
		Assert.True(Vector3.Angle(arrow.forward, Camera.main.transform.position - arrow.position) < 1f);

		Play.EnterHospital();
		Renderer water = Play.Find<TileAni>().GetComponent<Renderer>();
		Vector2 before = water.material.mainTextureOffset;
		Play.Run(0.4f);
		// The water's texture offset moves within 0.4 s.
		Assert.NotEqual(before, water.material.mainTextureOffset);
	}

	[Fact]
	public void LevelsPatientsPerDayAndRequireLevelFollowXp()
	{
		Play.Start();
		// Xp below 5 is level 0, 5 is level 1, 99 is level 3, and 100 or more is level 4.
		Assert.Equal(new[] { 0, 0, 1, 3, 4, 4 }, new[] { 0, 4, 5, 99, 100, 1000 }.Select(Game.GetLevelByXp));
		Play.Save.xp = 5;
		Assert.Equal(3, Game.GetAnimalsPerDay());
		Play.Save.xp = 100; // level 4 has no entry: the last one counts
		Assert.Equal(4, Game.GetAnimalsPerDay());

		GameObject go = new GameObject("conditions");
		go.AddComponent<Quest>();
		RequireLevel atLeast = go.AddComponent<RequireLevel>();
		RequireLevel exact = go.AddComponent<RequireLevel>();
		atLeast.level = exact.level = 1;
		exact.requireExactLevel = true;
		Play.Save.xp = 0;
		Assert.False(atLeast.IsFulfilled());
		Assert.False(exact.IsFulfilled());
		Play.Save.xp = 5;
		// Xp 5 is level 1 and passes both conditions. Xp 20 is level 2 by the HUD thresholds, so
		// it passes the at-least condition but fails the exact one.
		Assert.True(atLeast.IsFulfilled());
		Assert.True(exact.IsFulfilled());
		Play.Save.xp = 20;
		Assert.True(atLeast.IsFulfilled());
		Assert.False(exact.IsFulfilled());
	}

	[Fact]
	public void QuestConditionsFollowTheSaveState()
	{
		Play.Start();
		SaveData save = Play.Save;
		GameObject go = new GameObject("conditions");
		go.AddComponent<Quest>();
		T Add<T>() where T : QuestCondition { return go.AddComponent<T>(); }
		AnimalData[] one = { save.worldMapQueue[0] };

		AllAnimalsCollected collected = Add<AllAnimalsCollected>(), notCollected = Add<AllAnimalsCollected>();
		notCollected.inverse = true;
		RequireNumAnimalsOnWorldMap two = Add<RequireNumAnimalsOnWorldMap>();
		// At the start the queue holds two patients and nothing is collected, so collected is
		// false, its inverse is true and the two-patient check holds.
		Assert.False(collected.IsFulfilled());
		Assert.True(notCollected.IsFulfilled());
		Assert.True(two.IsFulfilled());
		save.worldMapQueue = new AnimalData[0];
		Assert.False(collected.IsFulfilled()); // nothing collected either
		Assert.False(two.IsFulfilled());
		save.collectedAnimals = one;
		Assert.True(collected.IsFulfilled());
		Assert.False(notCollected.IsFulfilled());
		// A queue holding the same patient twice does not satisfy the two-patient check.
		save.worldMapQueue = one.Concat(one).ToArray();
		Assert.False(two.IsFulfilled());

		RequireDay days = Add<RequireDay>();
		RequireQuestRange range = Add<RequireQuestRange>();
		range.showFromQuestId = 2; range.showUntilQuestId = 4; range.startDay = 2; range.endDay = 3;
		AllAnimalsLeft left = Add<AllAnimalsLeft>();
		save.tutorialQuestId = 2;
		// RequireDay with its defaults passes on days 1 and 2 and fails on day 3. The range passes
		// only with the quest id from 2 to 4 and the day from 2 to 3, both ends included.
		Assert.True(days.IsFulfilled());
		Assert.False(range.IsFulfilled()); // day 1
		Assert.False(left.IsFulfilled());
		save.day = 2;
		Assert.True(days.IsFulfilled());
		Assert.True(range.IsFulfilled());
		// AllAnimalsLeft fails on day 1 while a patient is collected, passes on day 2 with the
		// same lists, and passes on day 1 once nothing is collected.
		Assert.True(left.IsFulfilled());
		save.tutorialQuestId = 5;
		Assert.False(range.IsFulfilled());
		save.tutorialQuestId = 4; save.day = 3;
		Assert.True(range.IsFulfilled());
		Assert.False(days.IsFulfilled());
		save.day = 1; save.collectedAnimals = new AnimalData[0];
		Assert.True(left.IsFulfilled()); // day 1 is done

		FloorPurchased floor = Add<FloorPurchased>(), noFloor = Add<FloorPurchased>();
		noFloor.inverse = true;
		// OnPurchased is static, so it sets the condition for every FloorPurchased at once.
		FloorPurchased.OnPurchased();
		Assert.True(floor.IsFulfilled());
		Assert.False(noFloor.IsFulfilled());

		DecoPurchased deco = Add<DecoPurchased>(), noDeco = Add<DecoPurchased>();
		noDeco.invert = true;
		Assert.False(deco.IsFulfilled());
		Assert.True(noDeco.IsFulfilled());
		// Putting any deco on the third floor's second slot satisfies DecoPurchased.
		save.floors[2].deco[1] = (DecoItem)1;
		Assert.True(deco.IsFulfilled());
		Assert.False(noDeco.IsFulfilled());

		ButtonClickedHack both = Add<ButtonClickedHack>(), neither = Add<ButtonClickedHack>(), decoHint = Add<ButtonClickedHack>();
		both.checkFloor = both.checkDeco = decoHint.checkDeco = true;
		// With both checks on, or neither, the condition fails. The deco-only check passes until
		// the deco popup hint is disabled.
		Assert.False(both.IsFulfilled());
		Assert.False(neither.IsFulfilled());
		Assert.True(decoHint.IsFulfilled());
		save.disableDecoPopupHint = true;
		Assert.False(decoHint.IsFulfilled());

		CanBuyFloor elephant = Add<CanBuyFloor>(), unpriced = Add<CanBuyFloor>();
		elephant.floor = unpriced.floor = FloorType.Examination;
		elephant.animalType = AnimalType.Elephant;
		unpriced.animalType = AnimalType.Zebra;
		RewardsCollected rewards = Add<RewardsCollected>();
		save.money = 1000; save.xp = 0;
		// The elephant examination floor needs level 1 and at least 100 money: 1000 passes and 99
		// fails. The zebra one is never fulfilled. RewardsCollected fails at xp 0, passes at xp 5
		// with money 1000, and fails again at money 0.
		Assert.False(elephant.IsFulfilled()); // level 1 needed
		Assert.False(rewards.IsFulfilled());
		save.xp = 5;
		Assert.True(elephant.IsFulfilled());
		Assert.False(unpriced.IsFulfilled());
		Assert.True(rewards.IsFulfilled());
		save.money = 99;
		Assert.False(elephant.IsFulfilled());
		save.money = 0;
		Assert.False(rewards.IsFulfilled());
	}
}
