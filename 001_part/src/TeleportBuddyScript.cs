/*
 * A target that, once shot, spins and shrinks, then moves the player to 2 units above itself,
 * unfreezing them first if they are frozen. While untouched it keeps turning about its own up axis
 * to face the main camera. State runs from 1 to 0 when hit and to 2 after the teleport, and reset
 * returns it to 1 with its Start rotation and full scale. The player and its CharacterMotor are
 * held in static fields found by the first instance to start.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportBuddyScript : MonoBehaviour {

	[System.NonSerialized]
	public static Transform player;
	[System.NonSerialized]
	public static CharacterMotor playerMotor;
	
	// 1 = still here
	// 0 = removed by bullet
	// 2 = activated
	public int state = 1;
	
	/// <summary>
	/// +1 or -1, set from the bullet's path, which picks the spin direction while shrinking.
	/// </summary>
	private int deathDir;

	private Vector3 up;
	/// <summary>
	/// Local rotation from Start, restored by reset.
	/// </summary>
	private Vector3 eulers;
	
	public AudioClip activationSound;
	public AudioClip pullSound;
	
	public virtual void reset(){
		state = 1;

		transform.localScale = new Vector3(1,1,1);
		transform.localEulerAngles = eulers;
		transform.collider.enabled = true;
	}

	virtual
	public void Start () {
	
		if (player == null){
			player = GameObject.Find("Player").transform;
			playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
		}

		up = transform.up;
		eulers = transform.localEulerAngles;
		
		reset();
	}
	

	virtual
	public void Update () {
	
		// The whole frame is skipped while LevelManagerScript.killedThisFrame is set.
		if (LevelManagerScript.killedThisFrame) return;
	
		// Play Hurt Animation
		if (state == 0){
			if (transform.localScale.x > 0){
				// Shrinks at 4 per second, so the animation lasts a quarter second.
				transform.localScale -= new Vector3(1,1,1) * Time.deltaTime*4;
				transform.LookAt(transform.position + transform.forward - deathDir * Time.deltaTime*80*transform.right * 0.5f*(1-transform.localScale.x), transform.up);
			}else{
				transform.localScale = new Vector3(0,0,0);

				// Outside play the buddy stays at zero scale in state 0 and the teleport runs on
				// the first frame play resumes.
				if (LevelManagerScript.gameState == GameState.gsPlaying){

					audio.clip = pullSound;
					if (!GameManagerScript.classAudio.mute)
						audio.Play();				

					state = 2;

					// unfreeze!
					if (playerMotor.isFrozen()){
						playerMotor.unfreeze();
						GameManagerScript.playUnfreezeSound();
					}

					// Places the player 2 units above the buddy before snapping them to the
					// ground.
					player.position = transform.position + new Vector3(0,2,0);
					
					playerMotor.FixToGround();

				}
			}
		// Stand up
		}else if (state == 1){
			Vector3 toCamera = Camera.main.transform.position - transform.position;
			// OrthoNormalize normalizes up and makes toCamera perpendicular to it, so the LookAt
			// turns the buddy only around that axis.
			Vector3.OrthoNormalize(ref up ,ref toCamera);
			transform.LookAt(transform.position + toCamera, transform.up);
		}
	}
		
	virtual
	public void OnCollisionEnter(Collision collision){

		if (collision.collider.tag == "bullet" && state == 1){
			state = 0;
			audio.clip = activationSound;
			if (!GameManagerScript.classAudio.mute)
				audio.Play();				
			transform.collider.enabled = false;
			// The sign of the local y of the cross of the bullet's forward with its offset from
			// the buddy tells which side the bullet passed, which sets the spin direction.
			deathDir = (transform.InverseTransformDirection(Vector3.Cross(collision.collider.transform.forward, (collision.collider.transform.position-transform.position))).y > 0) ? 1 : -1;
			LevelManagerScript.attemptRefund(collision.collider.gameObject);
		}
	}	
}
