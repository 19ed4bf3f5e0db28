/*
 * A turret that, while alive, casts a ray each frame from itself toward the player's head,
 * skipping layer 8. When the first thing the ray hits is the head itself, it aims its AutoGun
 * child at the head and fires a bullet at most once per interval seconds, moving at 30 units per
 * second along the gun's forward. A bullet hit while in state 1 sets it to 0 and stops it.
 */
using System;
using UnityEngine;
	
[Serializable]
public class TurretScript : MonoBehaviour {
	
	// 0 = dead
	// 1 = alive; player can't see
	// 2 = alive; player can see
	
	public int state;
	public float interval;
	/// <summary>
	/// Time.time of the last shot, used to space shots by interval.
	/// </summary>
	private float lastShot;
	
	private Component levelManager;
	private Transform gun;
	
	[System.NonSerialized]
	public static Transform playerHead;
	
	public TurretScript(){
		state = 1;
		interval = 1;
	}
	
	virtual
	public void reset(){
		state = 1;
	}

	virtual
	public void Start() {
		state = 1;
		// It looks up the head again on every Start.
		playerHead = GameObject.Find("Head").transform;
		// The gun child is aimed and used as the spawn point for shots.
		gun = transform.Find("AutoGun").transform;
	}

	virtual
	public void Update() {
	
		if (state == 0) return;
	
		RaycastHit hit = new RaycastHit();
		int mask = (1<<8);
		// Fires only when the ray hits the head's own transform, not something else on the player.
		if( Physics.Raycast(transform.position, playerHead.position - transform.position, out hit,Mathf.Infinity, ~mask) && (hit.transform == playerHead) ){	
			gun.LookAt(playerHead); 
			// With interval 1, a turret that keeps seeing the player fires about once per second.
			if (Time.time - lastShot > interval){
				lastShot = Time.time;
				
				Rigidbody shot = LevelManagerScript.spawnBullet(gun.position, gun.rotation).rigidbody;
				shot.velocity = gun.TransformDirection(Vector3.forward * 30);
			}
		}
	}
		
		
	virtual
	public void OnCollisionEnter(Collision collision){
		if (collision.collider.tag == "bullet" && state == 1){
			state = 0;
		}
	}
}
