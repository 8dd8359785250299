/*
 * Drives the world map through the Play helper: each test calls Play.Start first, advances time
 * with Run or Until, and acts through Tap and Drag. The tests check the new save, the day's
 * patients at the building, collecting them before the hospital opens, and spinning the globe by
 * dragging.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldMapTests
{
	[Fact]
	public void StartLoadsWorldMapWithNewSaveAndTutorial()
	{
		Play.Start();
		Assert.IsType<WorldMap>(LevelLoader.GetLevel());
		Assert.Equal(new[] { FloorType.Base, FloorType.Entrance, FloorType.Examination, FloorType.Roof },
			Play.Save.floors.Select(f => f.floorType));
		// Index 2 is the Examination floor in the order checked above, so the lion is tied to that
		// floor.
		Assert.Equal(AnimalType.Lion, Play.Save.floors[2].animalType);
		Assert.Equal(0, Play.Save.tutorialQuestId);
		Assert.Contains(Play.Sent("SetTutorialText"), a => (string)a[0] == "TUTORIAL_0");
	}

	[Fact]
	public void NewDayPlacesTheTreatablePatientsAtTheBuilding()
	{
		Play.Start();
		SaveData save = Play.Save;
		Assert.Equal(1, save.day);
		Assert.Equal(2, save.worldMapQueue.Length); // numAnimalsPerLevel[0]
		Assert.All(save.worldMapQueue, a => Assert.Equal(AnimalType.Lion, a.animalType)); // only the cold of a lion can be treated
		WorldBuilding building = Play.Find<WorldBuilding>();
		Assert.Equal(2, building.spawnPositions.Count(s => s.GetComponentInChildren<WorldAnimal>() != null));
		Assert.Empty(Play.All<ClickableCoin>());
	}

	[Fact]
	public void TappingPatientsCollectsThemThenTheBuildingOpensTheHospital()
	{
		Play.Start();
		WorldAnimal[] animals = Play.All<WorldAnimal>().Where(a => !a.isShopAnimal).ToArray();
		// Tapping the building while patients remain leaves the world map loaded, even two seconds
		// later.
		Play.Tap(Play.Find<WorldBuilding>());
		Play.Run(2);
		Assert.IsType<WorldMap>(LevelLoader.GetLevel()); // not yet: patients left

		Play.Tap(animals[0]);
		Assert.True(animals[0].GetComponentInChildren<Animation>().IsPlaying("tap_01"));
		Play.Tap(animals[1]);
		// Poll until the save records both patients, then the queue must be empty.
		Play.Until(() => Play.Save.collectedAnimals.Length == 2);
		Assert.Empty(Play.Save.worldMapQueue);
		Assert.NotNull(Play.Find<Billboard>()); // the arrow on the roof

		Play.Tap(Play.Find<WorldBuilding>());
		Play.Until(() => LevelLoader.GetLevel() is SideViewLevel);
		Assert.Equal("sideview_africa", LevelLoader.GetLevel().name);
		Play.Run(0.5f);
		// Half a second after loading, the side view holds the four floors of the new save.
		Assert.Equal(4, Managers.floorManager.floors.Count);
	}

	[Fact]
	public void DraggingSpinsTheGlobe()
	{
		Play.Start();
		Transform globe = ((WorldMap)LevelLoader.GetLevel()).globe;
		Play.Run(3); // the start spin has eased out
		Quaternion before = globe.rotation;
		// A horizontal drag of 400 pixels must turn the globe more than 10 degrees within 0.2
		// seconds.
		Play.Drag(new Vector2(300, 200), new Vector2(700, 200));
		Play.Run(0.2f);
		Assert.True(Quaternion.Angle(before, globe.rotation) > 10);
	}
}
