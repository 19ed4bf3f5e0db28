/*
 * Runs one level: ready panel, play, failure and restart, finish with stars and time. Everything
 * the level's scripts call goes through the statics; the scene's manager object holds the level
 * settings and effect objects. A reset (resetLevel, or a failure) is carried out in LateUpdate, so
 * every object has started and no script is halfway through its own step.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelManagerScript : MonoBehaviour
{
	public static GameState gameState;
	public static bool killedThisFrame;
	public static GameObject hitMarker;
	public static Gun gun;
	public static WhitenessScript whiteness;
	public static int numEnemies;
	public static int enemiesDefeated;
	public static float qualificationTimeStatic;

	public float qualificationTime = 10;
	public float fallHeight = -100;
	public float ceiling = 100;

	public FrontendScript frontend;
	public GameObject bullet;
	public GameObject explosion;
	public BouncingTextScript bouncingText;
	public ParticleEmitter particles;
	public GameObject hitMarkerObject;
	public WhitenessScript whitenessScript;

	private static LevelManagerScript level;
	private static List<GameObject> bullets = new List<GameObject> ();
	private static int shotsFired;
	private static int shotsLanded;
	private static float startTime;
	private static float lookTime = -1;
	private static bool resetPending;
	private static bool won;
	private static CauseOfDeath causeOfDeath;

	public virtual void Awake ()
	{
		level = this;
	}

	public virtual void Start ()
	{
		hitMarker = hitMarkerObject;
		whiteness = whitenessScript;
		gun = GameObject.Find ("Gun").GetComponent ("Gun") as Gun;
		qualificationTimeStatic = qualificationTime;
		GameManagerScript.gameMusic.attemptChangeTrack (GameManagerScript.currentWorld);
	}

	public virtual void Update ()
	{
		if ( gameState == GameState.gsLooking && Input.GetButtonUp ("Look") ) {
			lookButtonPressed ();
		}
	}

	public virtual void LateUpdate ()
	{
		if ( !resetPending ) {
			return;
		}
		resetPending = false;
		foreach (GameObject b in bullets) {
			UnityEngine.Object.Destroy (b);
		}
		bullets.Clear ();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType (typeof(Transform))) {
			t.SendMessage ("reset", SendMessageOptions.DontRequireReceiver);
		}
		// The baddies are the kinds that report defeatAt; friendly turrets fail the run instead.
		numEnemies = UnityEngine.Object.FindObjectsOfType (typeof(DudeGuyScript)).Length
			+ UnityEngine.Object.FindObjectsOfType (typeof(ForestDudeScript)).Length
			+ UnityEngine.Object.FindObjectsOfType (typeof(GreenBushScript)).Length
			+ UnityEngine.Object.FindObjectsOfType (typeof(StareDudeScript)).Length
			+ UnityEngine.Object.FindObjectsOfType (typeof(TimeoutDudeScript)).Length;
		foreach (DudeTurretScript turret in UnityEngine.Object.FindObjectsOfType (typeof(DudeTurretScript))) {
			if ( !turret.friendly ) {
				numEnemies++;
			}
		}
		enemiesDefeated = shotsFired = shotsLanded = 0;
		gameState = GameState.gsReady;
		frontend.refreshLevelScorecard (Application.loadedLevelName);
		frontend.showReadyFrontend ();
		// The cause's indicator plays over the fresh start, after reset has hidden it.
		if ( killedThisFrame ) {
			killedThisFrame = false;
			if ( causeOfDeath == CauseOfDeath.codAcid || causeOfDeath == CauseOfDeath.codTransAcid ) {
				foreach (AcidationIndicatorScript a in UnityEngine.Object.FindObjectsOfType (typeof(AcidationIndicatorScript))) {
					a.animate ();
				}
			} else if ( causeOfDeath == CauseOfDeath.codFF ) {
				foreach (FFScript f in UnityEngine.Object.FindObjectsOfType (typeof(FFScript))) {
					f.animate ();
				}
			} else if ( causeOfDeath == CauseOfDeath.codSpikes ) {
				foreach (SpikiesScript s in UnityEngine.Object.FindObjectsOfType (typeof(SpikiesScript))) {
					s.animate ();
				}
			}
		}
	}

	public static void resetLevel ()
	{
		gameState = GameState.gsReady;
		resetPending = true;
	}

	public static void restartAfterFailure (CauseOfDeath cause)
	{
		if ( gameState != GameState.gsPlaying ) {
			return;
		}
		killedThisFrame = true;
		causeOfDeath = cause;
		if ( cause == CauseOfDeath.codAcid || cause == CauseOfDeath.codTransAcid ) {
			GameManagerScript.playSizzleSound ();
		} else if ( cause == CauseOfDeath.codFF ) {
			GameManagerScript.playSadWhistleSound ();
		}
		resetLevel ();
	}

	public static void playerForwardButton ()
	{
		if ( gameState == GameState.gsReady ) {
			gameState = GameState.gsPlaying;
			startTime = Time.time;
			level.frontend.showEmptyFrontend ();
			GameManagerScript.incrementTotalAttempts ();
		} else if ( gameState == GameState.gsFinished ) {
			if ( !level.frontend.isDone () ) {
				level.frontend.skip ();
			} else if ( won ) {
				GameManagerScript.gotoNextLevel ();
			} else {
				resetLevel ();
			}
		}
	}

	/// <summary>
	/// Toggles looking around; FPSInputController (in gsReady) and Update (in gsLooking) both see the
	/// same release, so only one toggle counts per frame.
	/// </summary>
	public static void lookButtonPressed ()
	{
		if ( Time.time == lookTime ) {
			return;
		}
		lookTime = Time.time;
		if ( gameState == GameState.gsLooking ) {
			gameState = GameState.gsReady;
			level.frontend.showReadyFrontend ();
		} else {
			gameState = GameState.gsLooking;
			level.frontend.showEmptyFrontend ();
		}
	}

	/// <summary>
	/// With every enemy defeated the run earns bit 1, bit 2 within the qualification time and bit 4
	/// when every shot landed; the data is ORed into the save and the time kept if better.
	/// </summary>
	public static void exitReached ()
	{
		if ( gameState != GameState.gsPlaying ) {
			return;
		}
		gameState = GameState.gsFinished;
		won = enemiesDefeated >= numEnemies;
		int newData = 0;
		int newTime = 0;
		if ( won ) {
			newTime = GameManagerScript.convertToNativeTime (Time.time - startTime);
			newData = 1;
			if ( newTime <= GameManagerScript.convertToNativeTime (level.qualificationTime) ) {
				newData |= 2;
			}
			if ( getAccuracy () >= 1 ) {
				newData |= 4;
			}
			GameManagerScript.incrementTotalWins ();
			GameManagerScript.updateDataForCurrentLevel (GameManagerScript.getDataForCurrentLevel () | newData);
			if ( newTime < GameManagerScript.getTimeForCurrentLevel () ) {
				GameManagerScript.updateTimeForCurrentLevel (newTime);
			}
			GameManagerScript.CheckAndSaveUpdates ();
			GameManagerScript.checkWorldCompletion ();
			GameManagerScript.checkAndAwardAchievements ();
			level.frontend.refreshLevelScorecard (Application.loadedLevelName);
		} else {
			GameManagerScript.playSadWhistleSound ();
		}
		GameManagerScript.storeStats ();
		level.frontend.showFinishFrontend (Application.loadedLevelName, newData, newTime);
	}

	public static void toMainMenu ()
	{
		Application.LoadLevel ("mainmenu");
	}

	public static Bullet spawnBullet (Vector3 position, Quaternion rotation)
	{
		GameObject b = UnityEngine.Object.Instantiate (level.bullet) as GameObject;
		b.transform.position = position;
		b.transform.rotation = rotation;
		b.SetActive (true);
		bullets.Add (b);
		return b.GetComponent ("Bullet") as Bullet;
	}

	public static void buyBullet ()
	{
		shotsFired++;
		GameManagerScript.incrementTotalShotsFired ();
	}

	/// <summary>
	/// Only the player's shots are refundable, each once; a refund counts the shot as landed.
	/// </summary>
	public static bool attemptRefund (GameObject b)
	{
		Bullet shot = b.GetComponent ("Bullet") as Bullet;
		if ( shot == null || !shot.refundable ) {
			return false;
		}
		shot.refundable = false;
		shotsLanded++;
		GameManagerScript.incrementTotalShotsLanded ();
		return true;
	}

	public static float getAccuracy ()
	{
		if ( shotsFired == 0 ) {
			return 1;
		}
		return (float)shotsLanded / shotsFired;
	}

	public static void defeatAt (Vector3 position)
	{
		enemiesDefeated++;
		gun.killIndication ();
		level.bouncingText.gameObject.SetActive (true);
		level.bouncingText.replace (position);
	}

	public static void emitParticle (Vector3 position, Vector3 direction)
	{
		level.particles.transform.position = position;
		level.particles.transform.rotation = Quaternion.LookRotation (direction);
		level.particles.Emit ();
	}

	public static void bombExplosionAt (Vector3 position)
	{
		GameObject e = UnityEngine.Object.Instantiate (level.explosion) as GameObject;
		e.transform.position = position;
		e.SetActive (true);
	}

	public static void bulletHitAt (Vector3 position)
	{
		GameManagerScript.playSlutchSound ();
	}

	public static void parryAt (Vector3 position)
	{
		GameManagerScript.playPunchSound ();
	}

	/// <summary>
	/// The marker sits in front of the camera (its parent); it moves toward the side of the hit.
	/// </summary>
	public static void hitMarkerAt (Vector3 position)
	{
		Vector3 side = hitMarker.transform.parent.InverseTransformPoint (position).normalized;
		Vector3 markerPosition = hitMarker.transform.localPosition;
		markerPosition.x = side.x;
		markerPosition.y = side.y;
		hitMarker.transform.localPosition = markerPosition;
		hitMarker.particleEmitter.Emit ();
	}

	public static float GetFallHeight ()
	{
		return level.fallHeight;
	}

	public static float GetCeiling ()
	{
		return level.ceiling;
	}

	public static void suggestRestart ()
	{
		gun.suggestRestart ();
	}

	public static void secretUnlockAnimation ()
	{
		GameManagerScript.playHarpSound ();
		whiteness.animate ();
	}
}
