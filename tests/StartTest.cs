/*
 * Checks the game's start: loading the save from remote storage, receiving Steam stats,
 * downloading world records over HTTP and storing screenshots. PutSave writes save bytes for this
 * class and for SaveRulesTest and SecretsTest, and Await polls the log while stepping frames.
 * Before any test runs, a module initializer points http_proxy at a free loopback port; this
 * test's scores server then listens on that port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Steamworks;
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
	/// <summary>
	/// Port 0 lets the system pick a free loopback port, which is stopped again at once; it stays
	/// free only until something else takes it.
	/// </summary>
	internal static readonly int port = FreePort();

	// WWW's one HttpClient reads http_proxy once per process, at its first request: set it before any test runs.
	[ModuleInitializer]
	internal static void Proxy() { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port); }

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	// Writes strings, uints and bytes as SteamManager's BinaryWriter would, into remote storage.
	internal static void PutSave(params object[] items)
	{
		var m = new MemoryStream();
		var w = new BinaryWriter(m);
		// Items must be strings, uints or boxed bytes; anything else fails the unboxing cast to
		// byte, and strings go out length-prefixed by BinaryWriter.
		foreach (object o in items)
			if (o is string s) w.Write(s); else if (o is uint u) w.Write(u); else w.Write((byte)o);
		// CreateDirectory makes the remote folder if it is missing and returns it either way.
		string remote = Directory.CreateDirectory(Path.Combine(SteamStandIn.Folder, "remote")).FullName;
		File.WriteAllBytes(Path.Combine(remote, "savefile.dat"), m.ToArray());
	}

	static bool Logged(string start) { return EngineHost.Log.Exists(l => l.StartsWith(start)); }

	internal static void Await(string start)
	{
		// Polls up to 500 times, sleeping 10 ms and stepping one frame each time, so about five
		// seconds; the assertion message names the missing log line.
		for (int i = 0; i < 500 && !Logged(start); i++) { Thread.Sleep(10); EngineHost.Step(); }
		Assert.True(Logged(start), start);
	}

	[Fact]
	public void StartLoadsTheSaveAndReceivesStats()
	{
		PutSave("$LPSAVEV1", "shooting", 615u, (byte)3, "$SECRETS", "GRAVES", "$END");
		StartGame();
		Assert.True(Logged("GameManager Initialized"));
		Assert.True(Logged("[Steamworks] Received stats and achievements from Steam"));
		// Shooting saved with data 3 counts two city stars, and the city unlock string reads
		// "1/11".
		Assert.Equal(3, GameManagerScript.getDataForLevel("shooting"));
		Assert.Equal(615, GameManagerScript.getTimeForLevel("shooting"));
		Assert.True((bool)GameManagerScript.getSecretUnlocked("GRAVES"));
		Assert.Equal("jumping", GameManagerScript.getLevelNameAtIndex("city", 0));
		Assert.Equal(2, GameManagerScript.worldStarCountHashtable["city"]);
		Assert.Equal("1/11", GameManagerScript.getWorldUnlockString("city"));
	}

	[Fact]
	public void ASavedLevelComesBackOnTheNextStart()
	{
		StartGame();
		GameManagerScript.loadLevel("twotier");
		GameManagerScript.updateDataForCurrentLevel(5);
		GameManagerScript.updateTimeForCurrentLevel(1234);
		GameManagerScript.CheckAndSaveUpdates();
		// Both resets come before the second StartGame, so the level can only come back from
		// storage.
		EngineHost.Reset(); SteamStandIn.Reset();
		StartGame();
		Assert.True(Logged("Loading bytes from Remote Storage"));
		Assert.Equal(5, GameManagerScript.getDataForLevel("twotier"));
		Assert.Equal(1234, GameManagerScript.getTimeForLevel("twotier"));
	}

	[Fact]
	public void WorldRecordsReachTheScorecardAndADownloadErrorIsLogged()
	{
		string file = Path.Combine(SteamStandIn.Folder, "records.txt");
		// The records file holds comma-separated name and time pairs; jumping's 420 is shown on
		// the card as "4.20s".
		File.WriteAllText(file, "jumping,420,shooting,615,");
		TcpListener server = ScoresServer.Server.Start(port, file);
		try
		{
			StartGame();
			Await("World records downloaded - 2");
			var card = new GameObject("Scorecard");
			Child("CheckNormal", card); Child("CheckHard", card); Child("CheckSpecial", card);
			Text("Timer", card);
			TextMesh wr = Text("WR", card);
			Add<ScorecardScript>(card).loadForLevel("jumping");
			Assert.Equal("WR\n4.20s", wr.text);
		}
		finally { server.Stop(); }
		// The server has been stopped by now, so the refresh has to log a download error.
		GameManagerScript.refreshWorldRecords();
		Await("Scores Download Error");
	}

	[Fact]
	public void AScreenshotRequestStoresAPng()
	{
		StartGame();
		GC.Collect(); GC.WaitForPendingFinalizers();   // callbacks that nothing holds would stop here
		SteamStandIn.RequestScreenshot();
		EngineHost.Run(2);
		byte[] png = File.ReadAllBytes(Path.Combine(SteamStandIn.Folder, "screenshots", "screenshot_1.png"));
		// The first eight bytes of the stored file must match a fixed signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
	}
}
