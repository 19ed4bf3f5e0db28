/*
 * Checks that every way of losing a level run brings back a fresh ready start. In the first case
 * the player falls with no ground under it after shooting the turret, and the level resets the
 * player's position, the turret's scale, the kill count and the shot in flight. In the second case
 * each hazard gets its own run through Dies. Dies starts the run with Trigger, activates the
 * hazard, and steps until play ends. It then destroys the hazard, so the next cause runs without
 * the earlier ones. The last case reaches the exit with enemies left, and the miss count shows
 * before the level restarts.
 */
using System;
using UnityEngine;
using Xunit;

public class FailRestartTest : LevelPlay
{
	[Fact]
	public void AFallRestartsTheLevelWithEveryObjectReset()
	{
		Enter("shooting");
		// The start position is taken before any run, so the check after the restart compares
		// against where the level put the player.
		Vector3 start = player.transform.position;
		EngineHost.Tap("Trigger");
		GameObject shot = Fire();
		// The hit raises the kill count to 1, so the later reset to 0 is a real change.
		EngineHost.Collide(turret, shot);
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		// After sixty steps the player is still falling and the run is still playing. Twenty more
		// steps take it past the fall height of -20 set in BuildManager, and the state returns to
		// ready.
		EngineHost.Run(60);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		EngineHost.Run(20);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.True(player.transform.position == start);
		Assert.True(turret.transform.localScale == Vector3.one);
		Assert.Equal(0, LevelManagerScript.enemiesDefeated);
		// Unity's overloaded == reports a destroyed object as null, so this shows that the restart
		// destroyed the shot.
		Assert.True(shot == null);
		Assert.True(frontend.readyControls.activeSelf);
	}

	[Fact]
	public void EachCauseFailsTheRunThroughItsObject()
	{
		Enter("shooting");
		// Hazards are placed relative to these head and feet positions, taken before the first run
		// moves the player.
		Vector3 head = player.transform.Find("Head").position, feet = player.transform.position;
		var acidation = new GameObject("AcidationIndicator");
		// There are nine numbered children for the acidation indicator, and the acid case checks
		// that child 0 has grown.
		for (int i = 0; i < 9; i++) Child(i.ToString(), acidation);
		Add<AcidationIndicatorScript>(acidation);
		// The bomb case must hide this renderer, and the good dude case must show it again.
		var ff = Thing("FF", Vector3.right * 3); Add<FFScript>(ff);
		ff.SetActive(true);
		EngineHost.Step();

		Dies(null, () => EngineHost.Collide(player, EnemyBullet()));
		var acid = Thing("acid", feet); Add<RedAcidScript>(acid);
		Dies(acid, () => EngineHost.Collide(acid, player));
		Assert.True(acidation.transform.Find("0").localScale.x > 0);
		var spikes = Thing("spikes", Vector3.zero); spikes.tag = "spikey"; Add<SpikiesScript>(spikes);
		Dies(spikes, () => EngineHost.ControllerHit(player, spikes, feet, Vector3.up, -Vector3.up));
		Assert.True(spikes.transform.localPosition.y > -0.5f);
		var bomb = Thing("bomb", feet); Add<BombScript>(bomb);
		Dies(bomb, () => EngineHost.Trigger(bomb, player));
		Assert.False(ff.transform.renderer.enabled);
		var good = Thing("GoodDude", head + new Vector3(0, 0, 5)); Add<GoodDudeScript>(good);
		// No player shot exists on the first step, so Trigger is pressed to fire one. Later steps
		// collide that shot with the good dude, which fails the run.
		Dies(good, () => { if (PlayerBullet() == null) EngineHost.Press("Trigger"); else EngineHost.Collide(good, PlayerBullet()); });
		// Trigger has been held since the press inside the act, so it is let go before the next
		// run starts.
		EngineHost.Release("Trigger");
		Assert.True(ff.transform.renderer.enabled);
		// With no act, the 0.2 timeout alone must end the run within Dies' 40-step cap.
		var dude = Thing("TimeoutDude", head + new Vector3(4, -1.5f, 0)); Add<TimeoutDudeScript>(dude).timeout = 0.2f;
		Dies(dude, null);
		var laser = Thing("LaserDude", feet + new Vector3(0, 0, -5)); Child("laser", laser); Child("ldFeet", laser); Add<LaserDudeScript>(laser);
		Dies(laser, null);
		var wire = Thing("TripWire", feet); Child("redHead", wire); Child("yellowHead", wire); Child("redSphere", wire);
		// Auto engage and a 0.1 charge time let OnTriggerStay from the player fail the run within
		// the step cap.
		var tw = Add<TripWireThing>(wire); tw.autoEngage = true; tw.chargeTime = 0.1f;
		Dies(wire, () => EngineHost.Trigger(wire, player, "OnTriggerStay"));
	}

	[Fact]
	public void TheExitWithBaddiesLeftIsALossThatRestarts()
	{
		Enter("shooting");
		// The copy placed 5 to the right of the turret makes two enemies to miss.
		var second = UnityEngine.Object.Instantiate(turret) as GameObject;
		second.transform.position = new Vector3(5, 1.8f, 10);
		// Restart is tapped after the copy exists and before the run, so the run begins with both
		// turrets present.
		EngineHost.Tap("Restart");
		EngineHost.Tap("Trigger");
		EngineHost.Trigger(player, end);
		// With no kills the message counts 2 and uses the plural form, and the continue text stays
		// empty.
		Assert.Equal("Missed 2\n Baddies!", frontend.loserTextMesh.text);
		Assert.Equal("", frontend.conttextTextMesh.text);
		EngineHost.Tap("Restart");
		EngineHost.Tap("Trigger");
		// One kill leaves a single enemy, so the message switches to "Baddie".
		EngineHost.Collide(second, Fire());
		EngineHost.Trigger(player, end);
		Assert.Equal("Missed 1\n Baddie!", frontend.loserTextMesh.text);
		// The loss records nothing for the level, so its saved data stays 0.
		Assert.Equal(0, GameManagerScript.getDataForLevel("shooting"));
		// The first Trigger after the loss moves the state to finished, and the second restarts
		// the same scene in ready.
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.Equal("shooting", Application.loadedLevelName);
	}

	// Starts a run, lets the cause's object act (activated in play), and expects a fresh ready start.
	void Dies(GameObject thing, Action act)
	{
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		if (thing != null) thing.SetActive(true);
		// Forty steps is the cap. The loop stops as soon as play ends, so the act never runs after
		// the failure.
		for (int i = 0; i < 40 && LevelManagerScript.gameState == GameState.gsPlaying; i++)
		{
			act?.Invoke();
			EngineHost.Step();
		}
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		// Two more steps must pass with killedThisFrame false, so the failure flag does not carry
		// into the fresh start.
		EngineHost.Run(2);
		Assert.False(LevelManagerScript.killedThisFrame);
		// The hazard is destroyed so later runs in the same test cannot be ended by it.
		if (thing != null) UnityEngine.Object.Destroy(thing);
	}
}

// Play helpers shared by the level rule tests.
public abstract class LevelPlay : LevelTest
{
	/// <summary>
	/// Makes a hazard with a collider, renderer and audio source at a world position. The hazard
	/// stays inactive, so scripts added next do not wake until Dies activates it once a run is
	/// playing.
	/// </summary>
	protected static GameObject Thing(string name, Vector3 at)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		g.transform.position = at;
		Add<Collider>(g); Add<Renderer>(g); Add<AudioSource>(g);
		return g;
	}

	/// <summary>
	/// Holds Trigger for exactly one step, then returns the refundable shot it fired, or null if
	/// none exists.
	/// </summary>
	protected GameObject Fire()
	{
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		return PlayerBullet();
	}

	protected static GameObject EnemyBullet()
	{
		// Returns the first bullet that is not refundable, or null when no enemy shot is in
		// flight.
		foreach (Bullet b in UnityEngine.Object.FindObjectsOfType(typeof(Bullet)))
			if (!b.refundable) return b.gameObject;
		return null;
	}
}
