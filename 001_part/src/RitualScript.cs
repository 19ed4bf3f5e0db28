/*
 * Unlocks a hidden secret once the player has stayed inside this trigger zone, looking roughly
 * along a fixed direction, for about 30 seconds of accumulated time. Trigger events set the inside
 * flag, Update spends the countdown only while both conditions hold, and reset must run first to
 * arm the countdown and hide the revealed objects.
 */
using UnityEngine;

[System.Serializable]
public class RitualScript : MonoBehaviour {

	private float timeLeft;
	private float lastTime;
	private bool inside;

	private Vector3 direction;

	public GameObject[] revalables;

	public void Start () {
		// Gaze target the camera must face, normalized so that the dot product below is the cosine
		// of the angle.
		direction = new Vector3(0.3f, 0.2f, 0.9f).normalized;
	}

	public void reset() {
		timeLeft = 29.9f;
		inside = false;

		foreach (GameObject go in revalables) {
			go.SetActive (false);
		}
	}

	public void Update () {
		// The dot product of two unit vectors gives the cosine, so Acos gives the angle in
		// radians, and under 0.37 means within about 21 degrees; the timeLeft > 0 check makes the
		// completion block below run only once per reset.
		if (inside && timeLeft > 0f && Mathf.Acos(Vector3.Dot(Camera.main.transform.forward, direction)) < 0.37f) {
			lastTime = Mathf.Floor(timeLeft/2f);
			timeLeft -= Time.deltaTime;
			// Compares the two-second bucket before and after this frame, so the gun call fires
			// once per two seconds crossed, e.g. going from 28.01 to 27.99 changes the bucket from
			// 14 to 13.
			if (lastTime != Mathf.Floor(timeLeft/2f))
				LevelManagerScript.gun.ejaculate();
			if (timeLeft < 0f) {
				if (!GameManagerScript.classAudio.mute) audio.Play();
				foreach (GameObject go in revalables) {
					go.SetActive (true);
				}
				LevelManagerScript.whiteness.animate();
				GameManagerScript.updateSecretsUnlocked ("RITUAL");
			}
		}
	}

	//see collision detection
	public void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player") {
			inside = true;
		}
	}

	public void OnTriggerExit(Collider collider) {
		if (collider.tag == "Player") {
			inside = false;
		}
	}
}
