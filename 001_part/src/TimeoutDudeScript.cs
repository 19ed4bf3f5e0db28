/*
 * An enemy that, on first sight of the player's head during play, starts ringing and a countdown;
 * if it is not shot within timeout seconds, the level restarts with codTimeout. While counting
 * down it spins faster and faster. A bullet hit in state 1 or 2 stops the sound, plays the hurt
 * sound, reports a defeat and a refund, and starts a shrink animation. reset silences it and
 * restores its rotation, scale and collider.
 */
using System;
using UnityEngine;

// 1 = still here
// 0 = removed by bullet
// 2 = trapped the player!

[Serializable]
public class TimeoutDudeScript : MonoBehaviour {

	public int state = 1;
	public float timeout = 4;
	/// <summary>
	/// Seconds since the player was seen; used only in state 2.
	/// </summary>
	private float timer;
	
	
	[System.NonSerialized]
	public static Transform playerHead;

	private Vector3 nose;
	
	private Vector3 eulers;
	private int deathDir;
	
	
	public AudioClip hurtSound;
	public AudioClip ringerSound;
	
	public virtual void reset(){
		// Stops a ringer left playing from before the restart.
		audio.Stop();
		timer = 0;
		state = 1;
		transform.localEulerAngles = eulers;
		transform.localScale = new Vector3(1,1,1);
		transform.collider.enabled = true;
	}
	
	virtual
	public void Start () {
	
		if (playerHead == null)
			playerHead = GameObject.Find("Head").transform;
			
			
		// The eye point is set once here and does not follow the enemy if it moves.
		nose = transform.position + transform.up * 1.5f;
		
		eulers = transform.localEulerAngles;
		
		reset();
	}
	
	virtual
	public void Update () {
	
		// Play Hurt Animation
		if (state == 0){
			// The shrink sits above the gsPlaying check, so it plays out even when the game is not
			// playing.
			if (transform.localScale.x > 0){
				transform.localScale -= new Vector3(1,1,1) * Time.deltaTime*2;
				transform.LookAt(transform.position + transform.forward - deathDir * Time.deltaTime*80*transform.right * 0.5f*(1-transform.localScale.x), transform.up);
			}else{
				transform.localScale = new Vector3(0,0,0);
			}
		}
		
		if (LevelManagerScript.gameState != GameState.gsPlaying) return;
		
		if (state == 1){
		
			RaycastHit hit = new RaycastHit();

			// Layers 9 and 10 are left out of the ray; the player is seen only if the first thing
			// struck has a root tagged Player.
			if( Physics.Raycast(nose, playerHead.position - nose, out hit,Mathf.Infinity, ~((1<<9)|(1<<10)) ) ){	
				if (hit.collider.transform.root.tag == "Player"){
					// Once in state 2 the countdown keeps running even if the player hides again.
					state = 2;
					audio.clip = ringerSound;
					if (!GameManagerScript.classAudio.mute)
						audio.Play();				
				}
			}
			
		}
		
		if (state == 2){
			timer += Time.deltaTime;
			// The turn per frame grows with timer, so the spin speeds up as the countdown runs.
			transform.LookAt(transform.position + transform.forward + transform.right * 120*Time.deltaTime*0.5f * timer);
			// With timeout 4, the restart comes just over 4 seconds after first sight.
			if (timer > timeout){
				// Leaving state 2 keeps the restart from being requested again and starts the
				// shrink animation.
				state = 0;
				LevelManagerScript.restartAfterFailure(CauseOfDeath.codTimeout);
			}
		}
	}
		
	virtual
	public void OnCollisionEnter(Collision collision){
		// Shooting it during the countdown also counts, which ends the countdown.
		if (collision.collider.tag == "bullet" && state != 0){
			state = 0;
			audio.Stop();
			audio.clip = hurtSound;
			// The sign of the cross of the bullet's forward with its offset from the enemy sets
			// which way it spins as it shrinks.
			deathDir = (transform.TransformDirection(Vector3.Cross(collision.collider.transform.forward, (collision.collider.transform.position-transform.position))).y > 0) ? 1 : -1;
			if (!GameManagerScript.classAudio.mute)
				audio.Play();
			LevelManagerScript.defeatAt(transform.position + Vector3.up);
			transform.collider.enabled = false;
			LevelManagerScript.attemptRefund(collision.collider.gameObject);
		}
	}	
}
