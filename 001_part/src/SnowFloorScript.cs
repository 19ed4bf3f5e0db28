/*
 * Ice tile that, on first contact with the player, freezes the player's motor, plays a randomly
 * pitched sound, turns off its collider, and then sinks and shrinks away. The timer field holds
 * the state: a negative value means armed, and a positive value means sinking, with the sinking
 * time counted upward. reset restores the start pose and rearms the tile, and the tile only
 * triggers after reset has set the timer negative.
 */
using UnityEngine;

//This is SnowFloorScript.cs (ice)
//upon collision, sink for a duration

//name beccause snow was planned.

[System.Serializable]
public class SnowFloorScript : MonoBehaviour {

	//trap the suckers for at least 1 sec
	public float trapTime = 1f;
	private float sinkTime = 1f;

	private Vector3 startPosition;
	private Vector3 localScale;

	private float timer;

	[System.NonSerialized]
	private static CharacterMotor playerMotor;

	public void Start () {
		startPosition = transform.position;
		localScale = transform.localScale;

		sinkTime = 1.25f;

		if (!playerMotor)
			playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
	}

	public void reset () {
		timer = -1f;
		transform.position = startPosition;
		transform.localScale = localScale;
		
		transform.collider.enabled = true;
	}
	
	public void Update() {
		if (timer > 0) {
			// The tile drops one unit for each second since contact. Its scale holds until 1.25 s,
			// then shrinks linearly to zero, reaching half size at 1.75 s and zero at 2.25 s.
			transform.position = startPosition - Vector3.up * timer;
			transform.localScale = localScale * (1-Mathf.Clamp(timer-sinkTime, 0, 1));
		}
		if (timer > 0) 
			timer += Time.deltaTime;
	}

	public void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player") {
			// Fires only while the timer is negative, so each reset allows exactly one trap.
			if (timer < 0) {
				timer = 0.01f;
				playerMotor.freeze(trapTime);

				// Sets the pitch to a random value from 1.5 up to 2.49 in steps of 0.01.
				this.audio.pitch = 1.5f + UnityEngine.Random.Range(0, 100)/100f;

				if (!GameManagerScript.classAudio.mute) audio.Play ();
				// Turning off the collider stops more trigger events until reset turns it back on.
				transform.collider.enabled = false;
			}
		}
	}
}
