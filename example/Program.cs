// The start: registers the scenes and Resources, loads the first scene (Game) and runs frames,
// printing the game's log. An argument gives the number of frames (default 300, 10 s of game time).
using System;
using System.IO;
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
	}
}
