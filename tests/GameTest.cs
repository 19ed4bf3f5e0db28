// Test fixture: each case starts from a fresh engine, Steam stand-in and save folders, as a new process would.
using System;
using System.IO;
using System.Reflection;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineHost.Echo = false;
		EngineHost.Reset();
		SteamStandIn.Reset();
		EngineHost.PersistentDataPath = Path.Combine(dir, "unity");
		SteamStandIn.Folder = Path.Combine(dir, "steam");
	}

	public void Dispose()
	{
		EngineHost.Reset();
		SteamStandIn.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	// The start, as a new process runs it: the game's statics that outlive a scene begin afresh.
	protected static GameObject StartGame()
	{
		typeof(GameManagerScript).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		GameManagerScript.gameInitialized = false;
		GameManagerScript.developermode = false;
		GameManagerScript.toWorldMenu = true;
		LevelManagerScript.gameState = GameState.gsReady;
		LevelManagerScript.killedThisFrame = false;
		GameObject manager = Program.BuildFirstScene();
		EngineHost.Run(5);
		return manager;
	}

	protected static GameObject Child(string name, GameObject parent, Vector3 local = default(Vector3))
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = local;
		return g;
	}

	protected static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

	protected static TextMesh Text(string name, GameObject parent) { return Add<TextMesh>(Child(name, parent)); }
}
