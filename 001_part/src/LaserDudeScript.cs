/*
 * While the game is playing and state is 1, turns the object by omega degrees per second and casts
 * a ray along the child "laser", stretching it to the first hit. A hit on a Player-tagged collider
 * triggers restartAfterFailure. A bullet sets state to 0, which stops rotation and collapses the
 * laser until reset.
 */
using UnityEngine;

[System.Serializable]
public class LaserDudeScript : MonoBehaviour
{
	private Transform laser;				
	private Transform feet;				
	private float startingRotation;		
	public float omega;
	public int state;
	private DroneScript attachedDrone;
	
	public LaserDudeScript ()
	{
		state = 1;
	}
	
	public void Start ()
	{
		laser = transform.Find ("laser");
		feet = transform.Find ("ldFeet");
		startingRotation = transform.localEulerAngles.y;
	}

	public void reset ()
	{
		state = 1;
		Vector3 bodyAngles = transform.localEulerAngles;
		bodyAngles.y = startingRotation;
		transform.localEulerAngles = bodyAngles;
		Vector3 feetAngles = feet.localEulerAngles;
		feetAngles.y = startingRotation;
		feet.localEulerAngles = feetAngles;
	}

	public void Update ()
	{
		if (LevelManagerScript.gameState != GameState.gsPlaying)
			return;
	
		if (state == 1) {
			// Rotate body
			Vector3 bodyAngles = transform.localEulerAngles;
			bodyAngles.y += omega * Time.deltaTime;
			transform.localEulerAngles = bodyAngles;

			Vector3 feetAngles = feet.localEulerAngles;
			// Feet take the negated body yaw, e.g. body at 30 gives feet -30.
			feetAngles.y = -transform.localEulerAngles.y;
			feet.localEulerAngles = feetAngles;
		
			// trace
			Vector3 laserScale = laser.localScale;
			laserScale.z = 1;
			laser.localScale = laserScale;

			// The ray starts 1.1 units ahead of the laser, so 1.1 is added back below; a hit at
			// distance 4 gives a z scale of 5.1.
			Ray ray = new Ray (laser.position + laser.forward * 1.1f, laser.forward);
			RaycastHit hit = new RaycastHit ();
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {

				laserScale = laser.localScale;
				laserScale.z = hit.distance + 1.1f;
				laser.localScale = laserScale;

				if (hit.collider.tag == "Player") {
					LevelManagerScript.restartAfterFailure (CauseOfDeath.codKey);
				}

			} else {
				laserScale = laser.localScale;
				// Nothing was hit, so the beam is drawn at a fixed length of 1000.
				laserScale.z = 1000;
				laser.localScale = laserScale;
			}
		}

	}

	public void OnCollisionEnter (Collision collision)
	{
		// The state check makes only the first bullet act until reset.
		if (collision.collider.tag == "bullet" && state == 1) {
			state = 0;
			Vector3 laserScale = laser.localScale;
			laserScale.z = 0;
			laser.localScale = laserScale;
			if (!GameManagerScript.classAudio.mute)
				audio.Play ();
		}
	}
}
