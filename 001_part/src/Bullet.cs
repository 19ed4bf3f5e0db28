/*
 * Projectile that can home on the player's head. Any collision deactivates it. Meeting another
 * bullet counts as a parry: it kills both bullets' turret owners, can award achievements and
 * refunds the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	[System.NonSerialized]
	static public Transform playerHead;
	public bool homing = false;
	public bool refundable;
	public float speed = 30;
	public DudeTurretScript owner;
	// Use this for initialization
	public void Start () {
		// The head transform is static, so it is looked up by name once and shared by all bullets.
		if(playerHead == null) playerHead = GameObject.Find("Head").transform;
	}
	
	// Update is called once per frame
	public void Update () {
		if(homing == true) {
			// Homing resets the velocity each frame to point straight at the head, at constant
			// speed.
			this.rigidbody.velocity = Vector3.Normalize(playerHead.position - this.transform.position)*speed;
			this.transform.rotation = Quaternion.LookRotation(this.rigidbody.velocity);
		}
	}
	public void OnCollisionEnter (Collision collision) {
		if(this.gameObject == null) return;
		
		if(collision.collider.tag == "bullet") {
			LevelManagerScript.attemptRefund(this.gameObject);
			// Each bullet of a pair deactivates itself at the end of its handler. This check lets
			// only the first handler run the parry effects.
			if(collision.collider.gameObject.activeSelf == true) {
				LevelManagerScript.emitParticle(this.transform.position, Vector3.up);
				// A dot product of −0.3 or less means the bullets were heading more than about
				// 107° apart.
				if(Vector3.Dot(this.transform.forward, collision.collider.transform.forward) <= -0.3f)
					GameManagerScript.awardAchievement("ACH_OBTUSE");
				LevelManagerScript.parryAt(this.transform.position);
				Bullet bul = collision.gameObject.GetComponent("Bullet") as Bullet;
				// The turret that fired the other bullet is killed, as well as this bullet's own
				// turret on the next line.
				if(bul != null && bul.owner != null) bul.owner.kill(bul.owner.transform.position+Vector3.up);
				if(owner != null) owner.kill(owner.transform.position+Vector3.up);
				//Achievement Check
				if(collision.collider.gameObject.transform.localScale.x >= 3 && this.transform.localScale.x >= 3) GameManagerScript.incrementTotalHardParries();
			}
		}
		else if(collision.collider.tag == "bomb")
			LevelManagerScript.emitParticle(this.transform.position, this.rigidbody.velocity);
		else
			LevelManagerScript.emitParticle(this.transform.position, collision.contacts[0].normal);
		// Every collision, whatever it hit, ends with a hit effect and deactivation.
		LevelManagerScript.bulletHitAt(this.transform.position);
		this.gameObject.SetActive(false);
	}
}
