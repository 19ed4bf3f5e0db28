// The start: builds the game's first scene in the engine stand-in (as the scene loader would) and runs it.
using System;
using System.Threading;
using Steamworks;
using UnityEngine;

public static class Program
{
	// The first scene's persistent object: GameManager with its GameMusic child.
	public static GameObject BuildFirstScene()
	{
		var manager = new GameObject("GameManager");
		manager.AddComponent(Type.GetType("SteamManager, Part002"));   // first: GameManagerScript.Start looks it up
		manager.AddComponent(typeof(GameManagerScript));
		manager.AddComponent(typeof(SteamScreenshotter));
		var music = new GameObject("GameMusic");
		music.transform.parent = manager.transform;
		music.AddComponent(typeof(AudioSource));
		var tracks = new AudioClip[6];   // menu, then one a world: blank placeholders for the missing art
		for (int i = 0; i < tracks.Length; i++) tracks[i] = (AudioClip)Resources.Load("music" + i, typeof(AudioClip));
		((GameMusicScript)music.AddComponent(typeof(GameMusicScript))).musicFiles = tracks;
		return manager;
	}

	static void Main()
	{
		BuildFirstScene();
		// About 4 s at 50 frames a second, paced in real time so the score download can finish.
		for (int frame = 0; frame < 200 && !EngineHost.QuitRequested; frame++)
		{
			if (frame == 100) SteamStandIn.RequestScreenshot();   // as the Steam overlay's screenshot key would
			EngineHost.Step(0.02f);
			Thread.Sleep(20);
		}
	}
}
