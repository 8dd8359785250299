// Drives the game as the example joins it: the example's scenes, Game first, and a player's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>Starts the game on a fresh save folder (or the given one) and runs into the world map.</summary>
	public static void Start(string _saveFolder = null)
	{
		EngineHost.Reset();
		EngineHost.persistentDataPath = _saveFolder ?? NewFolder();
		WorldMap.showStartPopup = true;
		Game.saveThisFrame = false; // static state a previous run may have left
		Scenes.Register();
		EngineHost.LoadScene(Scenes.first);
		Run(0.5f);
	}

	public static string NewFolder() { return Path.Combine(Path.GetTempPath(), "hospital-test-" + Guid.NewGuid()); }

	public static void Run(float _seconds, float _dt = 1f / 30f)
	{
		for (float t = 0; t < _seconds; t += _dt) EngineHost.Frame(_dt);
	}

	/// <summary>Runs frames until the condition holds; fails after the given game time.</summary>
	public static void Until(Func<bool> _condition, float _seconds = 30f)
	{
		for (float t = 0; !_condition(); t += 0.1f)
		{
			Assert.True(t < _seconds, "timed out");
			EngineHost.Frame(0.1f);
		}
	}

	public static Vector2 Screen(Vector3 _world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(_world);
		return new Vector2(p.x, p.y);
	}

	public static void Tap(Vector2 _screen)
	{
		EngineHost.PointerDown(_screen);
		EngineHost.Frame();
		EngineHost.PointerUp(_screen);
		EngineHost.Frame();
	}

	public static void Tap(Component _target) { Tap(Screen(_target.GetComponentInChildren<Collider>().bounds.center)); }

	public static void Drag(Vector2 _from, Vector2 _to, int _steps = 10)
	{
		EngineHost.PointerDown(_from);
		EngineHost.Frame();
		for (int i = 1; i <= _steps; i++)
		{
			EngineHost.PointerMove(_from + (_to - _from) * ((float)i / _steps));
			EngineHost.Frame();
		}
		EngineHost.PointerUp(_to);
		EngineHost.Frame();
	}

	public static void Key(KeyCode _key)
	{
		EngineHost.KeyDown(_key);
		EngineHost.Frame();
		EngineHost.KeyUp(_key);
		EngineHost.Frame();
	}

	public static SaveData Save { get { return Game.GetSaveData(); } }
	public static HospitalMovie Hud { get { return HospitalMovie.GetInstance(); } }

	/// <summary>The arguments of every call of that name that the HUD was sent.</summary>
	public static object[][] Sent(string _method)
	{
		return Hud.sentToFlash.Where(c => c.Key == _method).Select(c => c.Value).ToArray();
	}

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	/// <summary>Taps every world-map patient, then the building, and waits for the side view's floors.</summary>
	public static void EnterHospital()
	{
		foreach (WorldAnimal animal in All<WorldAnimal>().Where(a => !a.isShopAnimal).ToArray()) Tap(animal);
		Until(() => Save.worldMapQueue.Length == 0);
		Tap(Find<WorldBuilding>());
		Until(() => LevelLoader.GetLevel() is SideViewLevel && Managers.floorManager.floors != null);
	}

	/// <summary>From the side view: sends a waiting patient to the examination door and enters the room.</summary>
	public static TreatmentAnimal EnterExaminationRoom()
	{
		Until(() => Save.animalData.Any(a => a.illnessData.state == TreatmentState.Waiting && a.wpProgress == 1));
		Tap(All<WalkingAnimal>().First(w => w.animalData.illnessData.state == TreatmentState.Waiting));
		Door door = All<Door>().First(d => d.GetFloor().floorData.floorType == FloorType.Examination);
		Tap(door);
		MultiButton enter = door.GetComponentsInChildren<MultiButton>(true)[0];
		Until(() => enter.gameObject.activeInHierarchy);
		Tap(enter);
		Until(() => LevelLoader.GetLevel() is RoomView && Find<TreatmentAnimal>() != null);
		Run(2);
		return Find<TreatmentAnimal>();
	}
}
