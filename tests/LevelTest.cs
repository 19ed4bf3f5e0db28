// Test fixture for levels: the objects a level scene holds (player, frontend, level manager, one
// enemy, the exit), built the way the scene loader would: inactive, fields set, then activated.
using System;
using UnityEngine;

public abstract class LevelTest : GameTest
{
	/// <summary>
	/// BuildLevel sets these on every scene load, so a later load replaces them.
	/// </summary>
	protected GameObject player, turret, end;
	protected FrontendScript frontend;
	protected LevelManagerScript manager;

	// Starts the game, then enters the level through GameManagerScript.loadLevel; every level load builds the scene.
	protected void Enter(string level)
	{
		StartGame();
		// Every load except "mainmenu" rebuilds the scene, so restarts and level changes also get
		// fresh objects.
		EngineHost.SceneLoader = name => { if (name != "mainmenu") BuildLevel(); };
		GameManagerScript.loadLevel(level);
		// Three steps let the load and the object activation finish.
		EngineHost.Run(3);
	}

	protected virtual void BuildLevel()
	{
		var snow = new GameObject("SnowTrapIndicator");   // CharacterMotor.Awake finds it
		// Five numbered children sit under the snow trap indicator.
		for (int i = 0; i < 5; i++) Child(i.ToString(), snow);
		Add<FreezingScript>(snow);
		BuildFrontend();
		BuildManager();
		BuildPlayer();
		// The frontend is already active, so the manager wakes with its frontend set, and the
		// player wakes last.
		manager.gameObject.SetActive(true);
		player.SetActive(true);
	}

	void BuildFrontend()
	{
		var fe = new GameObject("Frontend");
		fe.SetActive(false);
		frontend = Add<FrontendScript>(fe);
		frontend.timerStar = Child("timerStar", fe);
		frontend.normalStar = Child("normalStar", fe);
		frontend.oneShotStar = Child("oneShotStar", fe);
		frontend.controls = Child("controls", fe);
		frontend.readyControls = Child("readyControls", fe);
		frontend.currentScorecard = Child("currentScorecard", fe);
		frontend.nextMouse = Child("nextMouse", fe);
		var sc = Child("scorecard", fe);
		Child("CheckNormal", sc); Child("CheckHard", sc); Child("CheckSpecial", sc);
		// The scorecard gets check, Timer and WR children.
		Text("Timer", sc); Text("WR", sc);
		frontend.scorecard = sc;
		frontend.scorecardScript = Add<ScorecardScript>(sc);
		frontend.timerTextMesh = Text("timer", frontend.currentScorecard);
		frontend.accuracyTextMesh = Text("accuracy", frontend.currentScorecard);
		frontend.loserTextMesh = Text("loser", frontend.currentScorecard);
		frontend.wrTextMesh = Text("wr", frontend.currentScorecard);
		frontend.qualificationTextMesh = Text("qualification", frontend.currentScorecard);
		frontend.levelNumberText = Text("levelNumber", fe);
		frontend.conttextTextMesh = Text("conttext", frontend.controls);
		frontend.explosion = Add<ParticleEmitter>(Child("starBurst", fe));
		fe.SetActive(true);
	}

	void BuildManager()
	{
		var lm = new GameObject("LevelManager");
		lm.SetActive(false);
		manager = Add<LevelManagerScript>(lm);
		manager.qualificationTime = 10;
		// The fall height of -20 is the line the fall test waits for the player to cross.
		manager.fallHeight = -20;
		manager.frontend = frontend;
		var bullet = new GameObject("Bullet");
		bullet.tag = "bullet";
		// These are templates: the bullet and the explosion stay inactive.
		bullet.SetActive(false);
		Add<Rigidbody>(bullet); Add<Renderer>(bullet); Add<Collider>(bullet); Add<Bullet>(bullet);
		manager.bullet = bullet;
		var explosion = new GameObject("Explosion");
		explosion.SetActive(false);
		var es = Add<ExplosionScript>(explosion); es.life = 0.5f; es.scaleTo = 4;
		manager.explosion = explosion;
		var bt = new GameObject("BouncingText");
		Add<TextMesh>(bt);
		manager.bouncingText = Add<BouncingTextScript>(bt);
		manager.particles = Add<ParticleEmitter>(new GameObject("Particles"));
		var white = new GameObject("Whiteness");
		Add<Renderer>(white);
		manager.whitenessScript = Add<WhitenessScript>(white);

		// The turret is left active, 10 units ahead of the player.
		turret = new GameObject("DudeTurret");
		turret.transform.position = new Vector3(0, 1.8f, 10);
		Add<Collider>(turret); Add<Light>(turret); Add<AudioSource>(turret);
		Add<DudeTurretScript>(turret).hurtSounds = new AudioClip[1];

		end = new GameObject("End");
		end.tag = "end";
		end.transform.position = new Vector3(0, 1, 30);
		// The exit is a trigger 30 units ahead, which the tests reach by calling Trigger with the
		// player.
		Add<Collider>(end).isTrigger = true;
	}

	void BuildPlayer()
	{
		player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 1, 0);
		player.SetActive(false);
		// The head collider sits 0.8 above the player's position, the same height as the camera.
		Add<Collider>(Child("Head", player, new Vector3(0, 0.8f, 0)));
		var cam = Child("Main Camera", player, new Vector3(0, 0.8f, 0));
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		cam.AddComponent(typeof(MouseLook));
		var hit = Child("HitMarker", cam, new Vector3(0, 0, 1));
		Add<ParticleEmitter>(hit);
		manager.hitMarkerObject = hit;
		var gunObject = Child("Gun", cam, new Vector3(0.3f, -0.3f, 0.5f));
		Add<AudioSource>(gunObject);
		var gun = Add<Gun>(gunObject);
		gun.rotor1 = Child("rotor", gunObject).transform;
		gun.shotParticles = Add<ParticleEmitter>(Child("shot", gunObject));
		gun.drainParticles = Add<ParticleEmitter>(Child("drain", gunObject));
		gun.killParticles = Add<ParticleEmitter>(Child("kill", gunObject));
		gun.senseiText = Text("sensei", gunObject);
		gun.suggestRestartButton = Child("restartButton", gunObject);
		gun.suggestBackButton = Child("backButton", gunObject);
		var buckle = Child("buckleFront", gunObject);
		Add<Renderer>(buckle);
		gun.buckleFront = buckle.transform;
		// The array starts empty, and LevelKeysTest fills it with five colours.
		gun.buckleMaterials = new Material[0];
		Add<AudioSource>(player);
		var motor = Add<CharacterMotor>(player);   // RequireComponent adds the CharacterController
		motor.jumpSounds = new AudioClip[1];
		motor.footstepSounds = new AudioClip[2];
		Add<FPSInputController>(player);
		player.AddComponent(typeof(MouseLook));
	}

	// The player's own shot in flight (enemy shots are not refundable).
	protected GameObject PlayerBullet()
	{
		// Returns the first refundable bullet, or null when the player has no shot in flight.
		foreach (Bullet b in UnityEngine.Object.FindObjectsOfType(typeof(Bullet)))
			if (b.refundable) return b.gameObject;
		return null;
	}
}
