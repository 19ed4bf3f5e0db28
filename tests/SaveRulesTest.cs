/*
 * Checks the save rules kept by GameManagerScript: how a save file is read, how secrets are kept,
 * world unlocks, moving between levels and the sensitivity limits. PutSave writes the bytes to
 * read, and Restart starts over from what is stored. The part002 alias reaches FileIOScript, whose
 * methods are called by name through UnityRuntimeServices.Invoke.
 */
extern alias part002;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Steamworks;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class SaveRulesTest : GameTest
{
	/// <summary>
	/// This is the same path that StartTest.PutSave writes to.
	/// </summary>
	static string SaveFile { get { return Path.Combine(SteamStandIn.Folder, "remote", "savefile.dat"); } }

	/// <summary>
	/// Builds a save header followed by one name, time 100 and data triple per name; callers drop
	/// the header with [1..] when they append.
	/// </summary>
	static object[] Levels(string names, byte data)
	{
		var items = new List<object> { "$LPSAVEV1" };
		foreach (string n in names.Split(' ')) { items.Add(n); items.Add(100u); items.Add(data); }
		return items.ToArray();
	}

	/// <summary>
	/// The engine and storage are reset before StartGame, so the game only sees what was saved to
	/// disk.
	/// </summary>
	static void Restart() { EngineHost.Reset(); SteamStandIn.Reset(); StartGame(); }

	[Fact]
	public void AWrongHeaderIsIgnoredAndACutShortSaveKeepsWhatWasRead()
	{
		// A save with a different header is not read at all: jumping keeps 0 and GRAVES stays
		// locked.
		StartTest.PutSave("$LPSAVEV2", "jumping", 420u, (byte)3, "$SECRETS", "GRAVES", "$END");
		StartGame();
		Assert.Equal(0, GameManagerScript.getDataForLevel("jumping"));
		Assert.False((bool)GameManagerScript.getSecretUnlocked("GRAVES"));
		Assert.Equal(7, GameManagerScript.getDataForLevel("tolovelyplanet"));
		// This save ends just after the name "shooting": an error is logged, but the jumping
		// triple read before it is kept.
		StartTest.PutSave("$LPSAVEV1", "jumping", 420u, (byte)3, "shooting");
		Restart();
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Error reading file"));
		Assert.Equal(3, GameManagerScript.getDataForLevel("jumping"));
		Assert.Equal(420, GameManagerScript.getTimeForLevel("jumping"));
	}

	[Fact]
	public void ASecretUnlockedTwiceIsKeptOnce()
	{
		StartGame();
		GameManagerScript.updateSecretsUnlocked("GRAVES");
		GameManagerScript.updateSecretsUnlocked("GRAVES");
		Assert.True((bool)GameManagerScript.getSecretUnlocked("GRAVES"));
		// The second unlock of the same secret does not save again, and the file lists GRAVES only
		// once.
		Assert.Single(EngineHost.Log.FindAll(l => l.StartsWith("Saving bytes")));
		GameManagerScript.updateSecretsUnlocked("DRINK");
		string saved = Encoding.ASCII.GetString(File.ReadAllBytes(SaveFile));
		Assert.Equal(saved.IndexOf("GRAVES"), saved.LastIndexOf("GRAVES"));
		Assert.Contains("DRINK", saved);
	}

	[Fact]
	public void WorldsUnlockAtTheThresholdAndCelebrateOnlyAfterTheStart()
	{
		// The save holds eleven levels with data 1, ten with data 3 and fourteen with data 1; the
		// ten with data 3 count as 20 village stars, two per level.
		var save = new List<object>(Levels("jumping shooting straightshooting twotier corridors strafeshooting roomclear twovertical balcony newgarden tight", 1));
		save.AddRange(Levels("jumpad choice elevation fork1 jumptest bombsquad fork2 trip1 eitherside platformer1", 3)[1..]);
		save.AddRange(Levels("hetro hirdles nofloortele hetro3 newbcrossfire iceman platformsjumper2 hetro4 jpclimb2 iciclehop darkcqc stepping tiptoeing jpclimb", 1)[1..]);
		save.AddRange(new object[] { "$SECRETS", "$END" });
		StartTest.PutSave(save.ToArray());
		StartGame();
		// Loading a save that already meets a threshold does not start a celebration.
		Assert.Equal("", GameManagerScript.celebrateWorld);
		Assert.True((bool)GameManagerScript.getWorldProgressed("city"));
		Assert.False((bool)GameManagerScript.getWorldProgressed("village"));
		Assert.Equal(20, GameManagerScript.worldStarCountHashtable["village"]);
		Assert.Equal(0, GameManagerScript.getWorldCompletionStatus("mountains"));
		// One more village star, 21, unlocks "forest", and a star in "platformer" unlocks
		// "mountains"; a later check with nothing new clears celebrateWorld.
		GameManagerScript.loadLevel("vantagepoint");
		GameManagerScript.updateDataForCurrentLevel(1);
		GameManagerScript.checkWorldCompletion();
		Assert.Equal("forest", GameManagerScript.celebrateWorld);
		Assert.Equal(21, GameManagerScript.worldStarCountHashtable["village"]);
		GameManagerScript.loadLevel("platformer");
		GameManagerScript.updateDataForCurrentLevel(1);
		GameManagerScript.checkWorldCompletion();
		Assert.Equal("mountains", GameManagerScript.celebrateWorld);
		Assert.Equal(1, GameManagerScript.getWorldCompletionStatus("mountains"));
		GameManagerScript.checkWorldCompletion();
		Assert.Equal("", GameManagerScript.celebrateWorld);
	}

	[Fact]
	public void ALevelsDataIsSavedBeforeItHasATimeInBothStores()
	{
		StartGame();
		GameManagerScript.loadLevel("jumping");
		GameManagerScript.updateDataForCurrentLevel(3);
		// Data 3 is saved with no time and read back after Restart.
		GameManagerScript.CheckAndSaveUpdates();
		Restart();
		Assert.Equal(3, GameManagerScript.getDataForLevel("jumping"));
		// The same rule is checked on FileIOScript itself; each new instance gets one Step before
		// it is used.
		var io = Add<part002::FileIOScript>(new GameObject("FileIO"));
		EngineHost.Step();
		UnityRuntimeServices.Invoke(io, "SetLevelDataForLevel", new object[] { "jumping", 3 }, null);
		UnityRuntimeServices.Invoke(io, "CheckAndSaveToFile", new object[0], null);
		io = Add<part002::FileIOScript>(new GameObject("FileIO"));
		EngineHost.Step();
		Assert.Equal(3, UnityRuntimeServices.Invoke(io, "GetLevelDataForLevel", new object[] { "jumping" }, null));
	}

	[Fact]
	public void NextAndPreviousLevelAtTheEndsOfAWorld()
	{
		StartGame();
		GameManagerScript.currentWorld = "city";
		GameManagerScript.toWorldMenu = false;
		// "thewaydown" is the last city level: next goes to the menu with the world set to village
		// and toWorldMenu on, while previous from "jumpad", the first village level, stays on it.
		GameManagerScript.loadLevel("thewaydown");
		GameManagerScript.gotoNextLevel();
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal("village", GameManagerScript.currentWorld);
		Assert.True(GameManagerScript.toWorldMenu);
		GameManagerScript.loadLevel("jumpad");
		GameManagerScript.gotoPrevLevel();
		Assert.Equal("jumpad", Application.loadedLevelName);
		Assert.True(GameManagerScript.isValidWorldName("village") && !GameManagerScript.isValidWorldName("menu"));
	}

	[Fact]
	public void MouseSensitivityIsBounded()
	{
		// Values below 1 become 1 and 500 is kept, but 501 comes back as 300.
		GameManagerScript.setMouseSensitivity(0.5f);
		Assert.Equal(1, GameManagerScript.getMouseSensitivity());
		GameManagerScript.setMouseSensitivity(500);
		Assert.Equal(500, GameManagerScript.getMouseSensitivity());
		GameManagerScript.setMouseSensitivity(501);
		Assert.Equal(300, GameManagerScript.getMouseSensitivity());
	}
}
