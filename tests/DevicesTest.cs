/*
 * Builds a jumping level with every trap and gadget placed beside the player, then drives each
 * through EngineHost with collisions, triggers, taps and runs of frames, checking what it does to
 * the player and the game state and that Restart puts it back. BuildLevel makes each device
 * through Dev with the components the checks read; On and Shown test its collider and renderer,
 * and Drop0 reads how far an indicator's first drop has grown. Each test calls Enter first and
 * Play to start the run.
 */
using UnityEngine;
using Xunit;

public class DevicesTest : LevelTest
{
	GameObject acid, drops, blue, snow, spikes, spikey, icicle, wire, bomb, moving, box, pad, portal, far, jump, ff;

	protected override void BuildLevel()
	{
		base.BuildLevel();
		manager.fallHeight = -1e5f;   // no floor under the player: keep the fall from ending runs
		acid = Dev("Acid", "acid");
		// Grown to 2 so the restored size can be told apart from the shrunk size 0 the tests read.
		acid.transform.localScale = new Vector3(2, 2, 2);
		Add<RedAcidScript>(acid);
		drops = new GameObject("Acidation");
		// Children named 0 to 8; Drop0 reads child 0 to see whether the indicator plays.
		for (int i = 0; i < 9; i++) Child(i.ToString(), drops);
		Add<AcidationIndicatorScript>(drops);
		Add<BlueFloorScript>(blue = Dev("Blue", "bluefloor"));
		Add<SnowFloorScript>(snow = Dev("Snow"));
		Add<SpikiesScript>(spikes = Child("Spikes", null, new Vector3(0, 5, 0)));
		spikey = Dev("Spikey", "spikey");
		Add<IcicleScript>(icicle = Dev("Icicle"));
		wire = Dev("Wire");
		Child("redHead", wire); Child("yellowHead", wire); Child("redSphere", wire);
		// Half a second: in the trip wire test 15 frames (0.3 s) leave it uncharged and 15 more
		// (0.6 s) charge it.
		Add<TripWireThing>(wire).chargeTime = 0.5f;
		var bomber = Dev("Bomber");
		// The bomb is a child of the bomber; the target child sits 10 units ahead of the bomber in
		// z.
		Add<BombScript>(bomb = Dev("bomb", null, bomber));
		Child("target", bomber, new Vector3(0, 0, 10));
		var bm = Add<BombermanScript>(bomber);
		bm.launchSpeed = 5;
		moving = Child("MovingAcid", null, new Vector3(3, 0, 0));
		Add<CharacterController>(moving);
		var ma = Add<MovingRedAcidScript>(moving);
		ma.onTrigger = true;
		ma.velocity = new Vector3(5, 5, 5);
		var tb = Add<TriggerBoxScript>(box = Dev("Box"));
		// No one-shot poles, so the box sets off only the bomberman and the moving acid.
		tb.oneShotPoles = new OneShotScript[0];
		tb.bombermans = new[] { bm };
		tb.movingRedAcids = new[] { ma };
		Add<JumpPadScript>(pad = Dev("Pad"));
		var pa = Add<PortalScript>(portal = Dev("PortalA"));
		var pb = Add<PortalScript>(far = Dev("PortalB"));
		// Moved to x = -10 so an arrival through the portal pair shows in the x asserts.
		far.transform.position = new Vector3(-10, 0, 0);
		pa.linkPortal = pb; pb.linkPortal = pa;
		pa.chewSounds = pb.chewSounds = new AudioClip[1];
		Add<JumpToLevel>(jump = Dev("Jump")).levelName = "shooting";
		Add<FFScript>(ff = Dev("FF"));
	}

	static GameObject Dev(string name, string tag = null, GameObject parent = null)
	{
		var g = Child(name, parent, new Vector3(3, 0, 0));   // beside the player, not under it
		if (tag != null) g.tag = tag;
		// On and Shown read the collider and renderer added here.
		Add<Collider>(g); Add<AudioSource>(g); Add<Renderer>(g); Add<ParticleEmitter>(g);
		return g;
	}

	static void Play() { EngineHost.Tap("Trigger"); }

	/// <summary>
	/// Trigger is held over one step and then released; the bullet fired in that frame is returned.
	/// </summary>
	GameObject Shoot()
	{
		EngineHost.Press("Trigger"); EngineHost.Step(); EngineHost.Release("Trigger");
		return PlayerBullet();
	}

	static bool On(GameObject g) { return g.GetComponent<Collider>().enabled; }

	static bool Shown(GameObject g) { return g.GetComponent<Renderer>().enabled; }

	static Object[] Blast() { return Object.FindObjectsOfType(typeof(ExplosionScript)); }

	/// <summary>
	/// Scale of child 0: above 0 while the indicator plays, 0 when it is idle.
	/// </summary>
	static float Drop0(GameObject g) { return g.transform.Find("0").localScale.x; }

	[Fact]
	public void AcidSwallowsThePlayerAndTheIndicatorPlays()
	{
		Enter("jumping");
		Play();
		// Landing on the acid from above; its collider goes off at once as it swallows the player.
		EngineHost.ControllerHit(player, acid, acid.transform.position, Vector3.up, -Vector3.up);
		Assert.False(On(acid));
		// Two frames are enough for the run to end and the acid to be restored.
		EngineHost.Run(2);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.True(On(acid));
		Assert.Equal(2, acid.transform.localScale.x);
		Assert.True(Drop0(drops) > 0);
	}

	[Fact]
	public void AcidAndBlueFloorGiveWayUntilRestart()
	{
		Enter("jumping");
		Play();
		EngineHost.Collide(acid, Shoot());
		EngineHost.Collide(acid, player);   // already swallowed: the player is safe
		EngineHost.ControllerHit(player, blue, Vector3.zero, Vector3.up, -Vector3.up);
		// 20 frames are 0.4 s: the blue floor still holds and the run goes on.
		EngineHost.Run(20);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		Assert.Equal(1, LevelManagerScript.getAccuracy());   // the swallowed shot is refunded
		Assert.Equal(0, acid.transform.localScale.x, 3);
		Assert.True(On(blue));   // a step holds half a second
		Assert.Equal(1, blue.transform.localScale.x);
		// 20 more frames make 0.8 s, past the half second the blue floor holds.
		EngineHost.Run(20);
		Assert.False(On(blue));
		Assert.Equal(0, blue.transform.localScale.x, 3);
		EngineHost.Tap("Restart");
		Assert.True(On(acid) && On(blue));
		Assert.Equal(2, acid.transform.localScale.x);
		Assert.Equal(1, blue.transform.localScale.x);
	}

	[Fact]
	public void SnowFloorFreezesThePlayerOnceUntilReset()
	{
		Enter("jumping");
		Play();
		var motor = player.GetComponent<CharacterMotor>();
		var icicles = GameObject.Find("SnowTrapIndicator");
		// Pushing forward shows the freeze: z stays 0 for 25 frames (0.5 s) while the icicle
		// indicator plays.
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Trigger(snow, player);
		EngineHost.Run(25);
		Assert.Equal(0, player.transform.position.z, 3);
		Assert.True(Drop0(icicles) > 0);
		Assert.False(On(snow));
		// By 65 frames (1.3 s) the freeze has ended, the player has walked forward and the snow
		// floor has sunk.
		EngineHost.Run(40);
		Assert.True(player.transform.position.z > 0.1f);
		Assert.True(snow.transform.position.y < -1);
		// A second touch before Restart does not freeze again.
		EngineHost.Trigger(snow, player);
		Assert.False(motor.isFrozen());
		// Within 50 more frames the icicle indicator goes back to 0.
		EngineHost.Run(50);
		Assert.Equal(0, Drop0(icicles));
		// Restart re-arms the floor: it is back at y 0 and freezes on the next touch.
		EngineHost.Tap("Restart");
		Play();
		Assert.Equal(0, snow.transform.position.y);
		EngineHost.Trigger(snow, player);
		Assert.True(motor.isFrozen());
	}

	[Fact]
	public void EachCauseOfDeathPlaysItsOwnIndicator()
	{
		Enter("jumping");
		// The unlock animation raises the whiteness overlay within one step; it is back at 0 after
		// the spike death's 150 frames.
		LevelManagerScript.secretUnlockAnimation();
		EngineHost.Step();
		Assert.True(manager.whitenessScript.renderer.material.color.a > 0.9f);
		Play();
		// Death by the spikey floor: the spikes pop up while the acid drops stay idle.
		EngineHost.ControllerHit(player, spikey, Vector3.zero, Vector3.up, -Vector3.up);
		EngineHost.Run(2);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.InRange(spikes.transform.position.y, 4.9f, 5f);   // popped up to its place
		Assert.Equal(0, Drop0(drops));
		Assert.False(Shown(ff));
		EngineHost.Run(150);
		Assert.Equal(4.5f, spikes.transform.position.y, 1);   // sank half a unit in its second, then stopped
		Assert.Equal(0, manager.whitenessScript.renderer.material.color.a);

		// Shooting a friendly turret shows the bouncing text near y 3, z 10 after one step and
		// ends the run 25 frames later.
		turret.GetComponent<DudeTurretScript>().friendly = true;
		Play();
		EngineHost.Collide(turret, Shoot());
		EngineHost.Step();
		GameObject text = manager.bouncingText.gameObject;
		Assert.True(text.activeSelf);
		Assert.InRange(text.transform.position.y, 2.8f, 3.5f);
		Assert.InRange(text.transform.position.z, 9.5f, 10.5f);
		EngineHost.Run(25);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.True(Shown(ff));
		Assert.True(ff.transform.position.y < 0);
		EngineHost.Run(80);
		Assert.False(Shown(ff));
		Assert.False(text.activeSelf);
	}

	[Fact]
	public void TripWireArmsInPlayAndKillsOnceCharged()
	{
		Enter("jumping");
		GameObject red = wire.transform.Find("redHead").gameObject, yellow = wire.transform.Find("yellowHead").gameObject;
		// Crossing the wire before Play does not arm it: yellow is still off once the run starts.
		EngineHost.Trigger(wire, player);
		Play();
		Assert.False(yellow.activeSelf);
		// Crossing it in play lights the yellow head; red comes only once the wire is charged.
		EngineHost.Trigger(wire, player);
		Assert.True(yellow.activeSelf);
		EngineHost.Run(15);
		Assert.False(red.activeSelf);
		// Staying on the wire for 15 more frames brings the time to 0.6 s, past the 0.5 s charge,
		// and red lights, but the run goes on.
		EngineHost.Trigger(wire, player, "OnTriggerStay");
		EngineHost.Run(15);
		Assert.True(red.activeSelf);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);
		// The icicle is set off so the reset below can be seen to bring it back.
		icicle.GetComponent<IcicleScript>().trigger();
		Assert.False(On(icicle) || Shown(icicle));
		// Staying on the charged wire ends the run within 2 frames, and the reset turns both heads
		// off.
		EngineHost.Trigger(wire, player, "OnTriggerStay");
		EngineHost.Run(2);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.False(red.activeSelf || yellow.activeSelf);
		Assert.True(On(icicle) && Shown(icicle));
		Assert.True(Drop0(drops) > 0);
	}

	[Fact]
	public void TriggerBoxLaunchesTheBombAndTheMovingAcid()
	{
		Enter("jumping");
		// Entered before Play, the box sets off nothing: after 5 frames the bomb and the moving
		// acid are where they were.
		EngineHost.Trigger(box, player);
		Play();
		Vector3 rest = moving.transform.position;
		EngineHost.Run(5);
		Assert.Equal(0, bomb.transform.position.y);
		Assert.Equal(rest, moving.transform.position);
		// Entered in play, within 10 frames the bomb is above 0.5 and the moving acid has left its
		// place.
		EngineHost.Trigger(box, player);
		EngineHost.Run(10);
		Assert.True(bomb.transform.position.y > 0.5f);
		Assert.NotEqual(rest, moving.transform.position);
		// Shooting the bomb hides it, and 10 frames later an explosion larger than scale 1 is
		// present; it is gone 60 frames on, and the run and accuracy are untouched.
		EngineHost.Collide(bomb, Shoot());
		Assert.False(Shown(bomb));
		EngineHost.Run(10);
		Assert.True(((Component)Blast()[0]).transform.localScale.x > 1);
		EngineHost.Run(60);
		Assert.Equal(GameState.gsPlaying, LevelManagerScript.gameState);   // shot down: it never lands
		Assert.Empty(Blast());
		Assert.Equal(1, LevelManagerScript.getAccuracy());

		// Restart puts the bomb and the moving acid back; left alone, the bomb ends the run within
		// 70 frames (1.4 s).
		EngineHost.Tap("Restart");
		Assert.True(Shown(bomb));
		Assert.Equal(rest, moving.transform.position);
		Play();
		EngineHost.Trigger(box, player);
		EngineHost.Run(70);
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);   // landed
		Assert.Equal(0, bomb.transform.position.y);
	}

	[Fact]
	public void PadPortalAndJumpToLevelCarryThePlayer()
	{
		Enter("jumping");
		Play();
		// The pad lifts the player more than 5 units within 10 frames.
		float y = player.transform.position.y;
		EngineHost.Trigger(pad, player);
		EngineHost.Run(10);
		Assert.True(player.transform.position.y > y + 5);
		GameObject shot = Shoot();
		// The shot comes out of PortalB at x = -10.
		EngineHost.Trigger(portal, shot);
		EngineHost.Trigger(far, shot);   // just arrived: not sent back
		Assert.Equal(-10, shot.transform.position.x);
		// The player goes through the same way.
		EngineHost.Trigger(portal, player);
		EngineHost.Trigger(far, player);
		Assert.Equal(-10, player.transform.position.x);
		// After 30 frames (0.6 s) PortalA has shrunk to 0.
		EngineHost.Run(30);
		Assert.Equal(0, portal.transform.localScale.x);
		EngineHost.Trigger(far, player, "OnTriggerStay");
		EngineHost.Trigger(far, player);   // shrunk portals carry no more
		Assert.Equal(-10, player.transform.position.x);
		// JumpToLevel loads its levelName at once.
		EngineHost.Trigger(jump, player);
		Assert.Equal("shooting", Application.loadedLevelName);
	}
}
