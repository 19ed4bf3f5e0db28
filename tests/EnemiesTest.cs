/*
 * Checks each enemy script inside a jumping level: a test stores a scene delegate that BuildLevel
 * runs after the base level is built, so Foe can add its enemies before Enter starts the level.
 * Shoot spawns a bullet at a foe and reports the hit both ways; Shots lists plain or homing
 * bullets that are not refundable, FirstShot waits for the first plain one, and Aimed tests
 * whether a bullet flies at a point. The asserts then read defeat counts, scales, positions and
 * game state across runs of frames and Restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemiesTest : LevelTest
{
	/// <summary>
	/// Set by a test before Enter; BuildLevel runs it after the base level, so its foes are in
	/// place when the level starts. Null adds nothing.
	/// </summary>
	Action scene;

	protected override void BuildLevel()
	{
		base.BuildLevel();
		// Far below, so a fall never ends a run.
		manager.fallHeight = -1e6f;
		scene?.Invoke();
	}

	// An enemy as a level holds it: collider, sound, renderer and the named children its script finds.
	static T Foe<T>(float x, float z, params string[] children) where T : Component
	{
		// Named after the script type.
		var g = new GameObject(typeof(T).Name);
		g.transform.position = new Vector3(x, 0, z);
		Add<Collider>(g); Add<AudioSource>(g); Add<Renderer>(g);
		foreach (string c in children) Child(c, g);
		return Add<T>(g);
	}

	static void Shoot(Component foe)
	{
		// A bullet spawned one unit toward -z from the foe, with the foe's rotation; the hit is
		// then reported once from each side.
		GameObject b = LevelManagerScript.spawnBullet(foe.transform.position - Vector3.forward, foe.transform.rotation).gameObject;
		EngineHost.Collide(foe.gameObject, b);
		EngineHost.Collide(b, foe.gameObject);
	}

	static Bullet[] Shots(bool homing)
	{
		// Only bullets that are not refundable and have the asked homing flag.
		return UnityEngine.Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().Where(b => !b.refundable && b.homing == homing).ToArray();
	}

	// The plain Turret keeps its last shot time through a reset: its next shot comes up to a second later.
	static Bullet FirstShot()
	{
		// Steps until a plain shot exists, at most 60 frames (1.2 s); Assert.Single then fails on
		// none or on more than one.
		for (int i = 0; i < 60 && Shots(false).Length == 0; i++) EngineHost.Step();
		return Assert.Single(Shots(false));
	}

	/// <summary>
	/// World position of the player's Head child, the point the enemy shots are checked against.
	/// </summary>
	Vector3 Head { get { return player.transform.Find("Head").position; } }

	bool Aimed(Bullet b, Vector3 at)
	{
		// A cosine above 0.999 means the velocity is within about 2.6 degrees of the line to the
		// point.
		return Vector3.Dot(b.rigidbody.velocity.normalized, (at - b.transform.position).normalized) > 0.999f;
	}

	[Fact]
	public void DudeTurretFiresAtTheHeadAndThePlayersShotDefeatsIt()
	{
		Enter("jumping");
		// 30 frames before the tap bring no shots, so the turret waits for the run to start.
		EngineHost.Run(30);
		Assert.Empty(Shots(false));
		EngineHost.Tap("Trigger");
		// The tap starts the run and the turret fires at once, aimed at the head.
		Bullet shot = Assert.Single(Shots(false));
		Assert.True(Aimed(shot, Head));
		// The player's own shot defeats the turret; 50 frames later it has shrunk to zero and
		// fired no more.
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		EngineHost.Collide(turret, PlayerBullet());
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		int fired = Shots(false).Length;
		EngineHost.Run(50);
		Assert.Equal(Vector3.zero, turret.transform.localScale);
		Assert.Equal(fired, Shots(false).Length);
	}

	[Fact]
	public void ShotOrSteppedBaddiesAreDefeatedAndResetBringsThemBack()
	{
		Component[] foes = null;
		scene = () => {
			var forest = Foe<ForestDudeScript>(-5, -5);
			forest.hurtSounds = new AudioClip[1];
			// The indexes matter below: 0 guy, 1 stare, 2 timeout, 3 forest, 4 bush, 5 the base
			// level's turret; numEnemies counts all six.
			foes = new Component[] { Foe<DudeGuyScript>(5, 5), Foe<StareDudeScript>(-5, 5, "laser"), Foe<TimeoutDudeScript>(5, -5),
				forest, Foe<GreenBushScript>(8, 0), turret.GetComponent<DudeTurretScript>() };
		};
		Enter("jumping");
		Assert.Equal(6, LevelManagerScript.numEnemies);
		EngineHost.Tap("Trigger");
		Shoot(foes[0]); Shoot(foes[1]); Shoot(foes[2]); Shoot(foes[5]);
		// The forest dude is stepped on and the bush touched; with the four shots, all six count
		// as defeated at once.
		EngineHost.ControllerHit(player, foes[3].gameObject, foes[3].transform.position, Vector3.up, -Vector3.up);
		EngineHost.Trigger(foes[4].gameObject, player);
		Vector3 at = player.transform.position;
		Assert.Equal(6, LevelManagerScript.enemiesDefeated);
		EngineHost.Run(40);
		foreach (Component f in foes) Assert.Equal(Vector3.zero, f.transform.localScale);
		// 40 frames later each has shrunk to zero, and the bush has moved to where the player
		// stood.
		Assert.Equal(at, foes[4].transform.position);
		// Restart brings all back at full size with solid colliders, the bush at its start and the
		// count at 0.
		EngineHost.Tap("Restart");
		foreach (Component f in foes) Assert.Equal(Vector3.one, f.transform.localScale);
		Assert.All(foes, f => Assert.True(f.collider.enabled));
		Assert.All(new[] { foes[3], foes[4] }, f => Assert.False(f.collider.isTrigger));
		Assert.Equal(new Vector3(8, 0, 0), foes[4].transform.position);
		Assert.Equal(0, LevelManagerScript.enemiesDefeated);
	}

	[Fact]
	public void AForestDudeUnderThePlayerIsSteppedOnAndTheLevelIsWon()
	{
		ForestDudeScript forest = null;
		scene = () => { forest = Foe<ForestDudeScript>(0, 0); forest.hurtSounds = new AudioClip[1]; };
		Enter("jumping");
		Assert.Equal(1.01f, player.transform.position.y, 3);   // standing on it
		EngineHost.Tap("Trigger");
		// One step after the turret is shot there are 2 defeats, so the forest dude under the
		// player counts as stepped on, and its collider has become a trigger.
		Shoot(turret.GetComponent<DudeTurretScript>());
		EngineHost.Step();
		Assert.Equal(2, LevelManagerScript.enemiesDefeated);
		Assert.True(forest.collider.isTrigger);
		// Reaching the end finishes the level and sets bit 0 of its saved data.
		EngineHost.Trigger(player, end);
		Assert.Equal(GameState.gsFinished, LevelManagerScript.gameState);
		Assert.Equal(1, GameManagerScript.getDataForLevel("jumping") & 1);
	}

	[Fact]
	public void KillingAFriendlyTurretOrGoodDudeFailsTheRunAsFriendlyFire()
	{
		DudeTurretScript friend = null;
		GoodDudeScript good = null;
		Renderer ff = null;
		scene = () => {
			friend = Foe<DudeTurretScript>(-5, 10);
			friend.friendly = true;
			friend.hurtSounds = new AudioClip[1];
			good = Foe<GoodDudeScript>(5, 10);
			ff = Add<Renderer>(new GameObject("FF"));
			Add<FFScript>(ff.gameObject);
		};
		Enter("jumping");
		// Only the base turret is counted: the friendly turret and the good dude are not enemies.
		Assert.Equal(1, LevelManagerScript.numEnemies);
		foreach (Component f in new Component[] { friend, good })
		{
			EngineHost.Tap("Trigger");
			// Each pass sees two plain shots on the tap, one of them with no owner.
			Assert.Equal(2, Shots(false).Length);
			Assert.Single(Shots(false), b => b.owner == null);
			Shoot(f);
			// Killing f leaves the run going for 5 frames but ends it by 25, with ff enabled and f
			// back at scale 1; 60 frames then pass before the next tap.
			EngineHost.Run(5);
			Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
			Assert.False(ff.enabled);
			EngineHost.Run(20);
			Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
			Assert.True(ff.enabled);
			Assert.Equal(Vector3.one, f.transform.localScale);
			EngineHost.Run(60);
		}
	}

	[Fact]
	public void ParriedShotsKillTheTurretsThatFiredThem()
	{
		DudeTurretScript other = null;
		scene = () => { other = Foe<DudeTurretScript>(0, -10); other.hurtSounds = new AudioClip[1]; };
		Enter("jumping");
		EngineHost.Tap("Trigger");
		Bullet[] shots = Shots(false);
		// The base turret and the one at (0, 0, -10) have fired one shot each.
		Assert.Equal(2, shots.Length);
		// Colliding the two shots, each way, defeats both turrets and removes both bullets.
		EngineHost.Collide(shots[0].gameObject, shots[1].gameObject);
		EngineHost.Collide(shots[1].gameObject, shots[0].gameObject);
		Assert.Equal(2, LevelManagerScript.enemiesDefeated);
		Assert.False(shots[0].gameObject.activeSelf || shots[1].gameObject.activeSelf);
		EngineHost.Run(20);
		Assert.Equal(Vector3.zero, turret.transform.localScale);
		Assert.Equal(Vector3.zero, other.transform.localScale);
		// The player's shot parries too: the owner dies and the shot counts as landed.
		EngineHost.Tap("Restart");
		EngineHost.Tap("Trigger");
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		GameObject mine = PlayerBullet(), theirs = Shots(false).First(b => b.owner == other).gameObject;
		// The player's bullet meets the other turret's shot: only that turret dies, and the
		// player's shot counts as a hit.
		EngineHost.Collide(mine, theirs);
		EngineHost.Collide(theirs, mine);
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		Assert.Equal(1f, LevelManagerScript.getAccuracy());
		EngineHost.Run(20);
		Assert.Equal(Vector3.zero, other.transform.localScale);
		Assert.Equal(Vector3.one, turret.transform.localScale);
	}

	[Fact]
	public void StareDudeAndOneShotFireHomingShotsAfterTheirTimeouts()
	{
		StareDudeScript stare = null;
		OneShotScript one = null, armed = null;
		scene = () => {
			// The base turret is off, so every homing shot comes from these three.
			turret.SetActive(false);
			stare = Foe<StareDudeScript>(40, 0, "laser");
			stare.attachedFloor = new GameObject("Floor").transform;
			stare.timeout = 1;
			one = Foe<OneShotScript>(-40, 0);
			armed = Foe<OneShotScript>(-40, 20);
			// 0.5 s for both one-shots, but armed fires only after trigger is called.
			one.timeout = armed.timeout = 0.5f;
			armed.triggeredOnly = true;
		};
		Enter("jumping");
		EngineHost.Tap("Trigger");
		stare.attachedFloor.position = new Vector3(0, 0, 10);   // the floor carries the dude
		// After 30 frames (0.6 s) only the unarmed one-shot has fired; the stare dude's laser is
		// growing toward its 1 s timeout.
		EngineHost.Run(30);
		Assert.Single(Shots(true));
		Assert.True(stare.transform.Find("laser").localScale.z > 0);
		armed.trigger();
		// 30 more frames (1.2 s): the stare dude at 1 s and armed 0.5 s after its trigger at 0.6 s
		// make three shots.
		EngineHost.Run(30);
		Assert.Equal(3, Shots(true).Length);
		Assert.True(Assert.Single(Shots(true), b => b.speed == 40).transform.position.z > 5);   // fired from the carried eye
		// With the player moved 5 to the side, one step later every homing shot points at the head
		// again, and 20 frames on none has fired again.
		player.transform.position += new Vector3(5, 0, 0);
		EngineHost.Step();
		Assert.All(Shots(true), b => Assert.True(Aimed(b, Head)));
		EngineHost.Run(20);
		Assert.Equal(3, Shots(true).Length);
	}

	[Fact]
	public void TimeoutDudeTrapsThePlayerUnlessShotInTime()
	{
		TimeoutDudeScript shot = null, trap = null;
		scene = () => {
			shot = Foe<TimeoutDudeScript>(10, 10);
			trap = Foe<TimeoutDudeScript>(-10, 10);
			shot.timeout = trap.timeout = 1;
		};
		Enter("jumping");
		EngineHost.Tap("Trigger");
		// The tap starts both timers, and the trap's sound plays.
		Assert.True(trap.audio.isPlaying);
		EngineHost.Run(20);
		// Shot at 0.4 s, well inside its 1 s.
		Shoot(shot);
		Assert.Equal(1, LevelManagerScript.enemiesDefeated);
		// At 45 frames (0.9 s) the run goes on; by 55 frames (1.1 s) the unshot trap has ended it,
		// the defeat count is back at 0 and its sound has stopped.
		EngineHost.Run(25);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		EngineHost.Run(10);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.Equal(0, LevelManagerScript.enemiesDefeated);
		Assert.False(trap.audio.isPlaying);
	}

	[Fact]
	public void ShotTeleportBuddyPullsThePlayerAboveItAndUnfreezes()
	{
		TeleportBuddyScript buddy = null;
		scene = () => buddy = Foe<TeleportBuddyScript>(20, 5);
		Enter("jumping");
		Vector3 start = player.transform.position;
		EngineHost.Tap("Trigger");
		var motor = player.GetComponent<CharacterMotor>();
		// Frozen for 5 so that the unfreezing by the shot shows.
		motor.freeze(5);
		Shoot(buddy);
		// 15 frames after the hit the buddy has shrunk away and the player stands at its x and z,
		// no longer frozen.
		EngineHost.Run(15);
		Assert.Equal(Vector3.zero, buddy.transform.localScale);
		Assert.Equal((20f, 5f), (player.transform.position.x, player.transform.position.z));
		Assert.False(motor.isFrozen());
		// Restart brings the buddy back and returns the player to the start.
		EngineHost.Tap("Restart");
		Assert.Equal(Vector3.one, buddy.transform.localScale);
		Assert.Equal(start, player.transform.position);
	}

	[Fact]
	public void TurretLaserDudeAndNinjaDudeStopOrVanishAndResetRestartsThem()
	{
		TurretScript gun = null;
		LaserDudeScript laser = null;
		NinjaDudeScript ninja = null;
		scene = () => {
			turret.SetActive(false);
			gun = Foe<TurretScript>(-20, 0, "AutoGun");
			laser = Foe<LaserDudeScript>(0, -20, "laser", "ldFeet");
			ninja = Foe<NinjaDudeScript>(20, 0);
			// With stareTo 0.5, after 60 frames of play the ninja has shrunk to zero.
			ninja.stareTo = 0.5f;
		};
		Enter("jumping");
		// The laser dude is shot before the run and turned to face the player; the tap then leaves
		// the run playing.
		Shoot(laser);
		laser.transform.LookAt(player.transform.position);
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		// The gun's first shot aims at the head; once the gun is shot it fires no more in 60
		// frames.
		Assert.True(Aimed(FirstShot(), Head));
		Shoot(gun);
		int fired = Shots(false).Length;
		EngineHost.Run(60);
		Assert.Equal(fired, Shots(false).Length);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		Assert.Equal(Vector3.zero, ninja.transform.localScale);
		EngineHost.Tap("Restart");
		Assert.Equal(Vector3.one, ninja.transform.localScale);
		// After Restart the same tap ends the run at once, and the gun fires again within
		// FirstShot's limit.
		EngineHost.Tap("Trigger");
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		FirstShot();
	}

	[Fact]
	public void DroneChasesTheHeadAndFallsWhenItsTurretDies()
	{
		DroneScript drone = null;
		DudeTurretScript rider = null;
		scene = () => {
			drone = Foe<DroneScript>(-20, 20, "helicopterRotor");
			rider = Foe<DudeTurretScript>(-20, 20);
			rider.hurtSounds = new AudioClip[1];
			// The rider turret is parented to the drone; the Transform parent setter keeps its
			// world position.
			rider.transform.parent = drone.transform;
		};
		Enter("jumping");
		EngineHost.Tap("Trigger");
		Vector3 p = drone.transform.position;
		EngineHost.Run(25);
		// In 25 frames (0.5 s) the drone moved +0.5 in x, -0.5 in y and -0.5 in z.
		Assert.True(Vector3.Distance(p + new Vector3(0.5f, -0.5f, -0.5f), drone.transform.position) < 0.01f);
		Shoot(rider);
		// Once its rider is shot, the drone drops more than 4 units in 50 frames (1 s).
		float y = drone.transform.position.y;
		EngineHost.Run(50);
		Assert.True(drone.transform.position.y < y - 4);
		// Restart returns it to where it was built.
		EngineHost.Tap("Restart");
		Assert.Equal(new Vector3(-20, 0, 20), drone.transform.position);
	}
}
