/*
 * Unlocks secrets, achievements and stored stats in the level scene that LevelPlay builds, through
 * its player, turret, end, Thing and Fire. Pickup places an AwardSecretScript object and steps
 * once so it is live before the player touches it. Steam's achievement state is checked in the
 * log, and the stats in the stats.txt lines that Stats reads.
 */
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class SecretsTest : LevelPlay
{
	[Fact]
	public void PickupsUnlockSecretsAndTheGunPartAchievement()
	{
		Enter("jumping");
		foreach (string id in new[] { "GUNPART2", "GUNPART3", "GUNPART4", "GUNPART5" })
		{
			// Each pickup unlocks its secret and turns off its collider, so it cannot be picked up
			// twice.
			GameObject pickup = Pickup(id);
			EngineHost.Trigger(pickup, player);
			Assert.True(Unlocked(id));
			Assert.False(pickup.GetComponent<Collider>().enabled);
		}
		// A step after all four gun parts fades in the whiteness and completes ACH_GUNPART at 4 of
		// 4.
		EngineHost.Step();
		Assert.True(manager.whitenessScript.transform.renderer.material.color.a > 0);
		Assert.Contains("Achievement 'ACH_GUNPART' progress callback, (4,4)", EngineHost.Log);
		Assert.Contains("Achievement 'ACH_GUNPART' unlocked!", EngineHost.Log);
		Assert.Contains("achievement ACH_GUNPART", Stats());
	}

	[Fact]
	public void AWorldsProgressIsItsStarsOutOfThreeALevel()
	{
		// Two city levels with data 7 give 6 stars, reported as 6 of 60 for ACH_CITY when the
		// player moves on from the last city level.
		StartTest.PutSave("$LPSAVEV1", "jumping", 100u, (byte)7, "shooting", 100u, (byte)7);
		StartGame();
		System.GC.Collect(); System.GC.WaitForPendingFinalizers();   // the manager holds its callbacks
		GameManagerScript.currentWorld = "city";
		Application.LoadLevel("thewaydown");
		GameManagerScript.gotoNextLevel();
		EngineHost.Step();
		Assert.Contains("Achievement 'ACH_CITY' progress callback, (6,60)", EngineHost.Log);
	}

	[Fact]
	public void RitualNeedsThirtySecondsInsideFacingItsWayAndASecretIsAwardedOnce()
	{
		Enter("jumping");
		var shrine = new GameObject("shrine");
		var ritual = new GameObject("Ritual");
		Add<Collider>(ritual).isTrigger = true; Add<AudioSource>(ritual);
		Add<RitualScript>(ritual).revalables = new[] { shrine };
		// Restart hides the shrine until the ritual is done.
		EngineHost.Tap("Restart");
		Assert.False(shrine.activeSelf);
		EngineHost.Trigger(ritual, player);
		// After 20 seconds inside, a turn of the mouse, 20 more seconds, leaving and 20 seconds
		// outside, the secret is still locked; 10 seconds after coming back in it unlocks.
		EngineHost.Run(20, 1);
		Assert.False(Unlocked("RITUAL"));
		EngineHost.SetAxis("Mouse X", 0.6f); EngineHost.Step(); EngineHost.SetAxis("Mouse X", 0);
		EngineHost.Run(20, 1);
		EngineHost.Trigger(ritual, player, "OnTriggerExit");
		EngineHost.Run(20, 1);
		Assert.False(Unlocked("RITUAL"));
		EngineHost.Trigger(ritual, player);
		EngineHost.Run(10, 1);
		Assert.True(Unlocked("RITUAL"));
		Assert.True(shrine.activeSelf);
		// Once RITUAL is unlocked, a pickup for it leaves its collider on.
		GameObject again = Pickup("RITUAL");
		EngineHost.Trigger(again, player);
		Assert.True(again.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void PlayIsCountedInTheStoredStats()
	{
		Enter("jumping");
		EngineHost.Tap("Trigger");
		// Hitting the player with its own fire unlocks ACH_HARAKIRI and counts the first attempt.
		EngineHost.Collide(player, Fire());
		EngineHost.Step();
		Assert.Contains("Achievement 'ACH_HARAKIRI' unlocked!", EngineHost.Log);
		EngineHost.Trigger(Pickup("PINKCD"), player);
		EngineHost.Tap("Trigger");
		EngineHost.Collide(turret, Fire());
		EngineHost.Trigger(player, end);
		string[] stats = Stats();
		// Two attempts, one win, two shots fired and landed, one secret and five stars in world 0
		// must all be in the stored stats.
		foreach (string s in new[] { "totalAttempts 2", "totalWins 1", "totalShotsFired 2", "totalShotsLanded 2", "secretsCount 1", "worldStars0 5" })
			Assert.Contains("stat " + s, stats);
		Assert.Contains("achievement ACH_HARAKIRI", stats);
	}

	GameObject Pickup(string id)
	{
		GameObject g = Thing("secret", Vector3.zero);
		Add<AwardSecretScript>(g).secretID = id;
		g.SetActive(true);
		EngineHost.Step();
		return g;
	}

	static bool Unlocked(string id) { return object.Equals(GameManagerScript.getSecretUnlocked(id), true); }

	static string[] Stats() { return File.ReadAllLines(Path.Combine(SteamStandIn.Folder, "stats.txt")); }
}
