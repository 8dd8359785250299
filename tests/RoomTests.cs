/*
 * Drives the examination room through the Play helpers. Each test starts a fresh game, takes the
 * map's patients into the hospital and the room, and drops items on hitboxes by calling the HUD's
 * drop handler, then reads the result the HUD was sent. Item feedback and the end of the stroke
 * game come from calling the HUD's callbacks by hand, so each step happens at a known point
 * between the asserts. Outcomes are read from the save data, from the calls recorded as sent to
 * the HUD, and from the level that LevelLoader reports.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoomTests
{
	/// <summary>
	/// Illness ids for illnessData.illnessId and GetIllnessById. A test writes one into every
	/// world-map queue entry before entering the hospital, so the patient who reaches the room has
	/// that illness.
	/// </summary>
	const int fracture = 1, flea = 2;

	[Fact]
	public void ItemsDroppedOnTheAnimalTreatItUntilHealedAndBackLeavesTheRoom()
	{
		Play.Start();
		Play.EnterHospital();
		TreatmentAnimal animal = Play.EnterExaminationRoom();
		AnimalData patient = animal.animalData;
		Assert.Equal(AnimalType.Lion, patient.animalType);
		Assert.Equal(new[] { "item_stethoscope", "item_pills" }, Inventory());
		Assert.NotEmpty(Play.Sent("ShowTreatmentInventory"));

		// (40, 40) is near a screen corner, away from the lion's hitboxes, so the HUD must be told
		// the drop failed.
		Assert.False(Drop(new Vector2(40, 40)));
		// The drop result only says that a hitbox took the item. Whether the item was right
		// arrives later through ShowTreatmentItemFeedback, called here with false, which starts
		// the lion's wrong animation.
		Assert.True(DropOn(animal, "hitbox_body"));
		Play.Hud.ShowTreatmentItemFeedback(false);
		Assert.True(animal.GetAnim().IsPlaying("wrong"));
		Play.Run(2);
		// After a true feedback and two seconds, the camera has moved to the mouth position. From
		// then on the body hitbox refuses drops and the head hitbox takes them.
		Play.Hud.ShowTreatmentItemFeedback(true);
		Play.Run(2);
		Assert.True((CameraPosOf(CameraType.Mouth) - Camera.main.transform.position).magnitude < 0.01f);
		Assert.False(DropOn(animal, "hitbox_body"));
		Assert.True(DropOn(animal, "hitbox_head"));
		// The state stays InProgress after the drop and becomes Healed only on the positive
		// feedback. The heal count for the lion is read by its AnimalType index.
		Assert.Equal(TreatmentState.InProgress, patient.illnessData.state);
		Play.Hud.ShowTreatmentItemFeedback(true);
		Assert.Equal(TreatmentState.Healed, patient.illnessData.state);
		Assert.True(animal.GetAnim().IsPlaying("correct"));
		Assert.Equal(1, Play.Save.achievementData.numHealedAnimals[(int)AnimalType.Lion]);

		// Escape leaves the room and returns to the side view it was entered from.
		Play.Key(KeyCode.Escape);
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel);
		Assert.Equal("sideview_africa", LevelLoader.GetLevel().name);
	}

	[Fact]
	public void StrokeGameRunsByFingerAndEndsWithTheRightItemFeedback()
	{
		Play.Start();
		// GetLevelByXp maps xp 5 to level 1, which is the xp at which
		// SupportedIllnessesFollowFloorsLevelAndEventDay first lists flea.
		Play.Save.xp = 5; // level 1 for the flea
		foreach (AnimalData a in Play.Save.worldMapQueue) a.illnessData.illnessId = flea;
		Play.EnterHospital();
		TreatmentAnimal animal = Play.EnterExaminationRoom();
		AnimalData patient = animal.animalData;
		Assert.Equal(new[] { "item_fleashampoo" }, Inventory());
		// After this change, a stroke at screen y 600 counts for nothing and a stroke at y 200
		// counts, as the drags below show.
		Managers.treatmentManager.GetIllnessById(flea).treatmentQueue[0].itemData[0].viewportRect = new Rect(0, 0.5f, 1, 0.5f); // the lower half

		Assert.True(DropOn(animal, "hitbox_body"));
		Play.Hud.ShowTreatmentItemFeedback(true);
		Assert.Equal("TreatmentFleaLion", (string)Play.Sent("ShowStrokeGameAni").Single()[0]);
		Assert.Equal(TreatmentState.InProgress, patient.illnessData.state);

		// Three drags trace the rule. A 500-pixel stroke at y 600 leaves progress under 0.01. A
		// 100-pixel stroke at y 200 stays under 0.5. A 500-pixel stroke at y 200 reaches 1. So
		// progress grows with the length of the stroke inside the rect.
		Play.Drag(new Vector2(300, 600), new Vector2(800, 600));
		Assert.True((float)Play.Sent("SetStrokeProgress").Last()[0] < 0.01f);
		Play.Drag(new Vector2(300, 200), new Vector2(400, 200));
		Assert.True((float)Play.Sent("SetStrokeProgress").Last()[0] < 0.5f); // only the stroke inside counts
		Play.Drag(new Vector2(300, 200), new Vector2(800, 200));
		Assert.True((float)Play.Sent("SetStrokeProgress").Last()[0] >= 1);
		Play.Run(1);
		Assert.Equal(TreatmentState.InProgress, patient.illnessData.state); // the out animation plays

		// Full progress alone does not heal: the patient is healed only after EndStrokeGame, and
		// the StrokeGame object is gone half a second later.
		Play.Hud.EndStrokeGame();
		Play.Run(0.5f);
		Assert.Equal(TreatmentState.Healed, patient.illnessData.state);
		Assert.Null(Play.Find<StrokeGame>());
		Assert.Equal(1, Play.Save.achievementData.strokeGamesCompleted[(int)StrokeGameAni.TreatmentFlea]);

		// The HUD's back button leaves the room the same way Escape does.
		Play.Hud.OnBackButton();
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel);
	}

	[Fact]
	public void HealedPatientDropsCoinsThatASweepOrTheNextLevelChangePays()
	{
		Play.Start();
		Play.EnterHospital();
		TreatmentAnimal animal = Play.EnterExaminationRoom();
		AnimalData patient = animal.animalData;
		// Two correct drops, body then head, each followed by positive feedback, heal the default
		// patient as in the first test.
		Assert.True(DropOn(animal, "hitbox_body"));
		Play.Hud.ShowTreatmentItemFeedback(true);
		Play.Run(2);
		Assert.True(DropOn(animal, "hitbox_head"));
		Play.Hud.ShowTreatmentItemFeedback(true);
		Play.Key(KeyCode.Escape);
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel && Managers.floorManager.floors != null);

		// These totals are taken before the patient walks out. Its rewards lie as coins and are
		// not added until collected.
		int money = Play.Save.money, xp = Play.Save.xp;
		Play.Until(() => !Play.Save.animalData.Contains(patient)); // it has walked out
		Assert.Contains(Play.All<ClickableCoin>(), c => c.coinType == CoinType.Money);
		Assert.Contains(Play.All<ClickableCoin>(), c => c.coinType == CoinType.XP);
		Assert.Equal(money, Play.Save.money); // a dropped coin is not paid yet
		ClickableCoin coin = Play.All<ClickableCoin>().First(c => c.coinType == CoinType.Money);
		Vector2 at = Play.Screen(coin.GetComponentInChildren<Collider>().bounds.center);
		// A 60-pixel horizontal drag across the money coin's centre collects it without a tap.
		// Money rises, but the other coins stay on the floor.
		Play.Drag(at - new Vector2(30, 0), at + new Vector2(30, 0));
		Assert.True(Play.Save.money > money);
		Assert.NotEmpty(Play.All<ClickableCoin>());

		// The level change into the room pays the coins still lying. The totals then equal the
		// full reward, including the coin already swept.
		Play.EnterExaminationRoom();
		Assert.Equal(money + 10, Play.Save.money); // moneyReward of the cold
		Assert.Equal(xp + 5, Play.Save.xp);
	}

	[Fact]
	public void EndDayButtonOfTheReceptionistStartsTheNextDay()
	{
		Play.Start();
		// The map patients are picked up as EnterHospital does, but the building is tapped by hand
		// so collectedAnimals can be emptied first.
		foreach (WorldAnimal a in Play.All<WorldAnimal>().Where(a => !a.isShopAnimal).ToArray()) Play.Tap(a);
		Play.Until(() => Play.Save.worldMapQueue.Length == 0);
		Play.Save.collectedAnimals = new AnimalData[0]; // the day's patients are done
		Play.Tap(Play.Find<WorldBuilding>());
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel && Managers.floorManager.floors != null);
		MonkeyLady monkey = Play.Find<MonkeyLady>();
		// The monkey's idle_close animation and another half second must pass before its button
		// rect is laid out and can be checked.
		Play.Until(() => monkey.monkey.GetComponent<Animation>().IsPlaying("idle_close"));
		Play.Run(0.5f);

		// buttonRect is private, so it is read by reflection. Its y runs from the top of the
		// screen, as the bottom-up conversion in the tap below shows.
		Rect rect = (Rect)typeof(MonkeyLady).GetField("buttonRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monkey);
		Assert.True(rect.width > 0 && rect.x >= 0 && rect.x + rect.width <= Screen.width && rect.y >= 0 && rect.y + rect.height <= Screen.height);
		Vector2 monkeyAt = Play.Screen(monkey.monkey.transform.position);
		// This is the gap from the rect's bottom edge down to the monkey, both measured from the
		// top. With a height of 768, a monkey at y 300 lies 468 from the top. A rect with y 400
		// and height 50 ends at 450, giving a gap of 18. That lies between 0 and 50, so the button
		// sits within one button height above the monkey.
		float bottomAboveMonkey = Screen.height - monkeyAt.y - (rect.y + rect.height);
		Assert.True(rect.x < monkeyAt.x && monkeyAt.x < rect.x + rect.width && bottomAboveMonkey > 0 && bottomAboveMonkey < rect.height);
		Play.Tap(new Vector2(rect.x + rect.width / 2, Screen.height - rect.y - rect.height / 2));
		Play.Until(() => LevelLoader.GetLevel() is WorldMap);
		Play.Run(0.5f);
		Assert.Equal(2, Play.Save.day);
		Assert.NotEmpty(Play.Save.worldMapQueue);
	}

	[Fact]
	public void SupportedIllnessesFollowFloorsLevelAndEventDay()
	{
		Play.Start();
		// With the starting floors, passing false lists only cold for the lion, while passing true
		// gives four pairs. The false list then grows as floors are added.
		Assert.Equal(new[] { "cold:Lion" }, Supported(false));
		Assert.Equal(new[] { "cold:Elephant", "cold:Hippo", "cold:Lion", "fracture:Lion" }, Supported(true));

		// An elephant stationary floor alone changes nothing. A lion stationary floor plus an
		// examination floor for all animals makes the false list equal the true list.
		FloorManager.AddFloorInSaveGame(FloorType.Stationary, AnimalType.Elephant);
		Assert.Equal(new[] { "cold:Lion" }, Supported(false));
		FloorManager.AddFloorInSaveGame(FloorType.Stationary, AnimalType.Lion);
		FloorManager.AddFloorInSaveGame(FloorType.Examination, AnimalType.All);
		Assert.Equal(new[] { "cold:Elephant", "cold:Hippo", "cold:Lion", "fracture:Lion" }, Supported(false));

		// Reaching level 1 adds the flea pairs. The debug event day then empties both lists.
		Play.Save.xp = 5;
		Assert.Equal(new[] { "cold:Elephant", "cold:Hippo", "cold:Lion", "flea:Elephant", "flea:Lion", "fracture:Lion" }, Supported(false));

		Play.Save.eventDay = EventDay.DebugEvent;
		Assert.Empty(Supported(false));
		Assert.Empty(Supported(true));
	}

	[Fact]
	public void CompletingATreatmentGoesToTheNextRoomTheNextRoundOrHealed()
	{
		Play.Start();
		foreach (AnimalData a in Play.Save.worldMapQueue) a.illnessData.illnessId = fracture;
		Play.EnterHospital();
		TreatmentAnimal animal = Play.EnterExaminationRoom();
		AnimalData patient = animal.animalData;

		// The fracture's first step is completed by one correct drop. Its next step lies in
		// another room, so the patient leaves: LeftRoom, index 1, no room patient, a blinking home
		// button, and a clipboard from symptom to diagnosis.
		Assert.True(DropOn(animal, "hitbox_body"));
		Play.Hud.ShowTreatmentItemFeedback(true);
		Assert.Equal(TreatmentState.LeftRoom, patient.illnessData.state);
		Assert.Equal(1, patient.illnessData.activeTreatmentIndex);
		Assert.Null(RoomView.animalData);
		Assert.NotEmpty(Play.Sent("BlinkHomeButton"));
		Assert.Equal(new object[] { "symptom_pain", "diagnosis_bonefracture" }, Play.Sent("ShowClipBoard").Last());

		// The second step is moved into this room, and the patient is put back at step 0 in the
		// room by hand, so CompleteTreatment can be called directly.
		Treatment second = Managers.treatmentManager.GetIllnessById(fracture).treatmentQueue[1];
		second.floorType = FloorType.Examination; // two steps in this room
		patient.illnessData.activeTreatmentIndex = 0;
		patient.illnessData.state = TreatmentState.InProgress;
		RoomView.animalData = patient;
		int clipboards = Play.Sent("ShowClipBoard").Length, inventories = Play.Sent("ShowTreatmentInventory").Length;
		// With the next step in the same room, the patient stays. After 1.5 s the new step's
		// inventory (meat) is shown once, with exactly one new clipboard.
		Managers.treatmentManager.CompleteTreatment(patient);
		Assert.Equal(TreatmentState.InProgress, patient.illnessData.state);
		Assert.Same(patient, RoomView.animalData);
		Play.Run(1.5f);
		Assert.Equal(inventories + 1, Play.Sent("ShowTreatmentInventory").Length);
		Assert.Equal(new[] { "item_meat" }, Inventory());
		Assert.Equal(clipboards + 1, Play.Sent("ShowClipBoard").Length); // by the new inventory only

		// Completing the last step heals the patient, clears the room's patient and moves the
		// clipboard from diagnosis to healthy.
		Managers.treatmentManager.CompleteTreatment(patient);
		Assert.Equal(TreatmentState.Healed, patient.illnessData.state);
		Assert.Null(RoomView.animalData);
		Assert.Equal(new object[] { "diagnosis_bonefracture", "diagnosis_healthy" }, Play.Sent("ShowClipBoard").Last());
	}

	/// <summary>The HUD drops an item at a screen point (its y runs from the top) and reads the result.</summary>
	static bool Drop(Vector2 _screen)
	{
		// Play.Screen gives y from the bottom, so it is flipped against Screen.height: y 200 on a
		// 768-high screen becomes 568. Last() throws if no drop result was ever sent.
		Play.Hud.OnTreatmentItemDropped(_screen.x, Screen.height - _screen.y);
		return (bool)Play.Sent("OnTreatmentItemDropResult").Last()[0];
	}

	static bool DropOn(TreatmentAnimal _animal, string _hitbox)
	{
		// The hitbox's transform position is used, not its collider bounds centre as in Play.Tap.
		return Drop(Play.Screen(_animal.GetCollider(_hitbox).transform.position));
	}

	static string[] Inventory()
	{
		// treatmentInventory is a private static Scaleform array on HospitalMovie. The itemClass
		// member of each element is collected in array order.
		var inventory = (Scaleform.Value)typeof(HospitalMovie).GetField("treatmentInventory", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		return Enumerable.Range(0, (int)inventory.GetArraySize()).Select(i => (string)inventory.GetElement((uint)i).GetMember("itemClass")).ToArray();
	}

	static Vector3 CameraPosOf(CameraType _type)
	{
		return Play.All<CameraPos>().First(c => c.cameraType == _type).transform.position;
	}

	static string[] Supported(bool _unlockedOnly)
	{
		// Sorting makes the comparison independent of the order GetSupportedIllnesses returns, and
		// each pair reads as illness:animal.
		return Managers.treatmentManager.GetSupportedIllnesses(_unlockedOnly).Select(s => s.illness.name + ":" + s.animalType).OrderBy(s => s).ToArray();
	}
}
