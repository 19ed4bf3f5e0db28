/*
 * Lobs its child bomb in a ballistic arc toward its child "target" when trigger() is called during
 * play, moving the bomb by hand each frame instead of through physics. If the bomb is still alive
 * when the flight time runs out, the player fails with a bomb death. Shooting the bomb sets alive
 * to false, which stops the flight. reset() puts the bomb back at the world pose captured in
 * Start.
 */
using UnityEngine;

public class BombermanScript : MonoBehaviour {

	public int state = 1;
	BombScript bomb;
	Vector3 bombEulers;
	Vector3 bombPos;
	public float launchSpeed = 50;
	float timer;
	float timeout;
	Vector3 velocity;
	Transform target;
	Vector3 side;
	public AudioClip boomSound;
	public AudioClip launchSound;
	// Use this for initialization
	public void Start () {
		bomb = this.transform.Find("bomb").gameObject.GetComponent("BombScript") as BombScript;
		target = this.transform.Find("target");
		target.gameObject.SetActive(false);
		bombPos = bomb.transform.position;
		bombEulers = bomb.transform.eulerAngles;

		// The target is lowered 1.5 units along its own up axis before the flight time is
		// computed.
		target.position -= target.up*1.5f;
		// This is the later time at which launchSpeed·t − 4.9·t² equals the target's height above
		// the launcher. With launchSpeed 50 and no height difference, it gives (50+50)/9.8 ≈ 10.2
		// seconds.
		timeout = (Mathf.Sqrt(Mathf.Abs(launchSpeed*launchSpeed - 19.6f*(target.position.y-this.transform.position.y))) + launchSpeed)/9.8f;
		// The spin axis is perpendicular to the launcher's up and the direction to the target,
		// nudged 0.4 units along forward.
		side = Vector3.Cross(this.transform.up, target.position - this.transform.position + this.transform.forward*0.4f).normalized;
		reset();
	}
	public void reset () {
		state = 1;
		timer = 0;
		if(bomb.transform.particleSystem != null)
			bomb.transform.particleSystem.Clear();
		bomb.reset();
		bomb.transform.position = bombPos;
		bomb.transform.eulerAngles = bombEulers;
	}
	public void trigger () {
		if(LevelManagerScript.gameState != GameState.gsPlaying) return;
		
		// state 1 means ready to fire and state 0 means in flight.
		if(bomb.gameObject.activeSelf == true && state == 1 && bomb.alive == true) {
			state = 0;
			if(bomb.transform.particleSystem != null)
				bomb.transform.particleSystem.Emit(10);
			bomb.launch();
			this.audio.clip = launchSound;
			if(!GameManagerScript.classAudio.mute )
				this.audio.Play();
			// The horizontal velocity covers the distance to the target in exactly the flight
			// time. Vertical motion comes only from the formula in Update.
			velocity = (target.position-this.transform.position)/timeout;
			velocity.y = 0;
		}
	}

	// Update is called once per frame
	public void Update () {	
		if(LevelManagerScript.gameState != GameState.gsPlaying) return;

		if(state == 0 && bomb.alive == true) {
			timer += Time.deltaTime;
			// The position is computed fresh from the launch point each frame, so the flight does
			// not drift with frame time.
			bomb.transform.position = bombPos + Vector3.up * (launchSpeed*timer - 4.9f*timer*timer) + velocity * timer;
			bomb.transform.Rotate(side*Time.deltaTime*180);
			// Reaching the end of the flight while still alive means the bomb landed, which counts
			// as a failure.
			if(timer > timeout) {
				GameManagerScript.playCrashSound();
				Vector3 markerPosition = LevelManagerScript.hitMarker.transform.localPosition;
				markerPosition.x = 0;
				markerPosition.y = 0;
				LevelManagerScript.hitMarker.transform.localPosition = markerPosition;
				LevelManagerScript.hitMarker.particleEmitter.Emit();
				LevelManagerScript.restartAfterFailure(CauseOfDeath.codBomb);
			}
		}
	}
}
