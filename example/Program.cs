// The start: registers the scenes and Resources, loads the first scene (Game) and runs frames,
// printing the game's log. An argument gives the number of frames (default 300, 10 s of game time).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] _args)
	{
		int frames = _args.Length > 0 ? int.Parse(_args[0]) : 300;
		EngineHost.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		Scenes.Register();
		EngineHost.LoadScene(Scenes.first);
		EngineHost.Frames(frames);

		SaveData save = Game.GetSaveData();
		Console.WriteLine("level: " + LevelLoader.GetLevel().name + ", day " + save.day + ", money " + save.money + ", xp " + save.xp);
		Console.WriteLine("floors: " + string.Join(", ", save.floors.Select(f => f.floorType + "/" + f.animalType)));
		Console.WriteLine("patients on the world map: " + string.Join(", ", save.worldMapQueue.Select(a => a.name)));
		Console.WriteLine("HUD arrays filled by the SWF's start: " + HospitalMovie.IsSwfReady());
		Console.WriteLine("HUD told: " + string.Join(", ", HospitalMovie.GetInstance().sentToFlash.Select(c => c.Key).Distinct()));
	}
}
