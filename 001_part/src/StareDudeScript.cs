/*
 * An enemy that watches the player's head from an eye point while the level is playing, turns
 * toward them and charges up while it can see them, then fires a homing bullet through
 * LevelManagerScript.spawnBullet. A child "laser" object shows the charge: its length follows the
 * ray and its width narrows as the shot nears. Losing sight drains the charge, and being shot
 * makes it shrink away and report a defeat and a refund. With attachedFloor set, it keeps the
 * offset it had from that floor at Start and follows the floor each frame.
 */
using System;
using UnityEngine;

// 1 = still here
// 0 = removed by bullet

[Serializable]
public class StareDudeScript : MonoBehaviour {

	public int state = 1;

	private Transform laser;
	public float timeout = 4;
	/// <summary>
	/// Seconds of sight gathered so far; a shot fires once it exceeds timeout.
	/// </summary>
	private float timer;
	private bool canSeePlayer;

	
	/// <summary>
	/// Shared by every instance; the first Start to run fills it and later ones reuse it.
	/// </summary>
	[System.NonSerialized]
	public static Transform playerHead;

	// raycast parameters
	private Vector3 nose;
	
	public Transform attachedFloor;
	private Vector3 localPos;
	
	public AudioClip hurtSound;
	public AudioClip launchSound;
	
	/// <summary>
	/// Re-arms the enemy after a level restart; the laser's scale is left for Update to set.
	/// </summary>
	public virtual void reset(){
			
		timer = 0;
		state = 1;
		transform.localScale = new Vector3(1,1,1);
		transform.collider.enabled = true;
	}
	
	virtual
	public void Start () {
		if (playerHead == null)
			playerHead = GameObject.Find("Head").transform;
			
		laser = transform.Find("laser");
			
		// Eye point is set in Start and moves with the attached floor in Update.
		nose = transform.position + transform.up * 1.5f;
		
		if (attachedFloor != null)
			localPos = transform.position - attachedFloor.position;

		reset();
	}
	
	virtual
	public void Update () {
		
		if (LevelManagerScript.gameState != GameState.gsPlaying) return;
		
		if (state == 0){
			
			if (transform.localScale.x > 0){
				// Scale falls by 2 per second, so the shrink from 1 to 0 takes half a second, and
				// the LookAt tilts it sideways more as it shrinks.
				transform.localScale -= new Vector3(1,1,1) * Time.deltaTime*2;
				transform.LookAt(transform.position + transform.forward - transform.right * 0.5f*(1-transform.localScale.x));
			}else
				transform.localScale = new Vector3(0,0,0);
				
			
			return;
		}
		
		if (attachedFloor != null){ // needs to be matched in children
			transform.position = localPos + attachedFloor.position;
			nose = transform.position + transform.up * 1.5f;
		}
		
		RaycastHit hit = new RaycastHit();

		Vector3 direction = playerHead.position - nose;
		// Layers 9 and 10 are inverted out of the mask, so the ray passes through them.
		int mask = (1<<9)|(1<<10);
		// Sight counts only when the first collider struck belongs to an object whose root is
		// tagged Player.
		if( Physics.Raycast(nose, direction, out hit,Mathf.Infinity,~mask) && hit.collider.transform.root.tag == "Player"){	
			// Uses its own height for the target, so it turns only around the vertical axis.
			transform.LookAt(new Vector3(playerHead.position.x, transform.position.y, playerHead.position.z));
			if (!canSeePlayer)
				canSeePlayer = true;
		}else{
			if (canSeePlayer == true)
				canSeePlayer = false;
		}
			
		
		
		// hella funnel cloud
		if (canSeePlayer == true){
			timer += Time.deltaTime;
			if (timer > timeout){
				// -1 hides the laser and restarts the charge, so it shows again after a second more of sight.
				timer = -1;
				Bullet b = null;
				// Spawns the shot 1.382 units ahead of the eye along the enemy's facing.
				b = LevelManagerScript.spawnBullet(nose + transform.forward*(1.382f),transform.rotation); // hacky, but SHORTER & SAFER!!!!!
				b.renderer.material.color = new Color(0.53f,0,0.54f,1);
				b.homing = true;
				b.transform.LookAt(playerHead.position);
				b.speed = 40;
				// Starts at 20 units per second along the enemy's facing; homing and the speed of
				// 40 set above are left to the bullet.
				b.rigidbody.velocity = transform.TransformDirection(Vector3.forward * 20);

				audio.clip = launchSound;
				if (!GameManagerScript.classAudio.mute)
					audio.Play();
			}
		}else{
			// Out of sight, the charge drains at the same rate it builds and stops at 0; e.g. 3
			// seconds of charge falls to 2 after one second unseen.
			if (timer > 0){
				timer -= Time.deltaTime;
				if (timer < 0) timer = 0;
			}
		}
		
		// laser pointer!!!
		if (timer > 0){
			var t = laser.localScale;
			// The laser reaches as far as the ray went, to whatever it struck first.
			t.z = hit.distance;
			laser.localScale = t;
			
			// Width shrinks as the charge grows: with timeout 4 and timer 1 it is 0.25 × 3 / 4 =
			// 0.1875, and it reaches 0 at the moment of firing.
			var width = 0.25f * (timeout - timer) / timeout;
			var p = laser.localScale;
			p.y = width;
			laser.localScale = p;
			var u = laser.localScale;
			u.x = width;
			laser.localScale = u;
		}else{
			var t2 = laser.localScale;
			t2.z = 0;
			laser.localScale = t2;
		}
		

		laser.LookAt(playerHead.position);
	}
		
	virtual
	public void OnCollisionEnter(Collision collision){
		// Only the first bullet counts, since state is 1 only until a hit.
		if (collision.collider.tag == "bullet" && state == 1){
			state = 0;
			audio.clip = hurtSound;
			if (!GameManagerScript.classAudio.mute)
				audio.Play();
			LevelManagerScript.defeatAt(transform.position + Vector3.up);
			transform.collider.enabled = false;
			
			var t = laser.localScale;
			t.z = 0;
			laser.localScale = t;
			
			LevelManagerScript.attemptRefund(collision.collider.gameObject);
		}
	}
}
