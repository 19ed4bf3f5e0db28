/*
 * Bomb that kills the player on contact and can be shot down by a bullet once launched. The alive
 * flag makes each outcome happen only once, and reset() re-arms it.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {

	bool launched = false;
	public bool alive = true;
	public void reset () {
		launched = false;
		alive = true;
		this.transform.renderer.enabled = true;
		this.transform.collider.enabled = true;
	}
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}

	public void launch () {
		if(alive == true) 
			launched = true;
		else 
			Debug.Log("A dead bomb was launched, Not!");
	}
	public void OnCollisionEnter (Collision collision) {
		// Before launch(), bullets pass through without effect. Only a launched bomb can be shot.
		if(alive == true && collision.collider.tag == "bullet" && launched) {
			if(!GameManagerScript.classAudio.mute )
				this.audio.Play();
			// The bullet that destroyed the bomb goes through the level's refund logic.
			LevelManagerScript.attemptRefund(collision.collider.gameObject);
			alive = false;
			LevelManagerScript.bombExplosionAt(collision.collider.transform.position);
			this.transform.renderer.enabled = false;
			this.transform.collider.enabled = false;
		}
	}
	public void OnTriggerEnter (Collider collider) {
		if(alive == true && collider.tag == "Player") {
			if(!GameManagerScript.classAudio.mute )
				this.audio.Play();
			alive = false;
			LevelManagerScript.bombExplosionAt(collider.transform.position);
			GameManagerScript.playCrashSound();
			// The hit marker's local x and y are zeroed and its z is kept before the burst is
			// emitted.
			Vector3 markerPosition = LevelManagerScript.hitMarker.transform.localPosition;
			markerPosition.x = 0;
			markerPosition.y = 0;
			LevelManagerScript.hitMarker.transform.localPosition = markerPosition;
			LevelManagerScript.hitMarker.particleEmitter.Emit();
			LevelManagerScript.restartAfterFailure(CauseOfDeath.codBomb);
			// The bomb is hidden and made non-colliding rather than destroyed, so reset() can
			// bring it back.
			this.transform.renderer.enabled = false;
			this.transform.collider.enabled = false;
		}
	}
}
