/*
 * Spikes wait sunk one unit below their placed position until animate is called. Then they pop up
 * to it and sink half a unit per second for one second, where they stop.
 */
using UnityEngine;

[System.Serializable]
public class SpikiesScript : MonoBehaviour {

	//delayed in, and delayed out.

	private float timer;

	private Vector3 localPosition;

	public SpikiesScript() {
		timer = -1f;
	}

	public void Start () {
		localPosition = transform.localPosition;
		// Stores the placed position first, then lowers the spikes, so animate can pop them up to
		// it.
		transform.localPosition = localPosition - Vector3.up; //sink all the way down

		reset ();
	}

	public void reset () {
		timer = -1f;
	}

	public void animate () {
		timer = 0.02f; //set the timer, should be slightly more than 0, pop in animation.
	}

	public void Update () {
		if (timer > 0 && timer <= 1f) {
			timer += Time.deltaTime;
			// The offset uses localPosition minus 0.5 * timer upward, so the spikes stand at the
			// placed position itself when the timer is 0 and sit below it after that.
			transform.localPosition = localPosition - Vector3.up * 0.5f * timer;
		} else if (timer > 1f) {
			reset ();//finished
		}
	}
}
