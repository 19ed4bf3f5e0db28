/*
 * Animates the object each frame: it spins about its own axes at the rates in rotate, drifts by
 * translate, and can pulse its scale. When lookAt is on, it faces a target and then turns by a
 * fixed offset.
 */
using UnityEngine;

/*
	auto rotate, possibly with scale
*/

[System.Serializable]
public class SimpleAnimator : MonoBehaviour {

	public Vector3 rotate;
	public Vector3 scale;
	public float scaleDiv;
	public Vector3 translate;

	public bool lookAt;
	public Transform lookAtTransform;

	public bool follow;
	public Transform followTransform;

	public SimpleAnimator() {
		this.scaleDiv = -1;
	}

	public void Start () {

	}

	// Update is called once per frame
	public void Update () {
		// rotate gives degrees per second for each axis, applied one axis after another.
		transform.Rotate(Vector3.right, Time.deltaTime * rotate.x);
		transform.Rotate(Vector3.up, Time.deltaTime * rotate.y);
		transform.Rotate(Vector3.forward, Time.deltaTime * rotate.z);

		transform.position = transform.position + (translate * Time.deltaTime);
		if (scaleDiv > 0) {
			// The scale runs from 1 to 1 + scale and repeats every pi * scaleDiv seconds; a
			// scaleDiv of 0 or less, which is the constructor default of -1, turns the pulse off.
			transform.localScale = Vector3.one + scale * Mathf.Abs(Mathf.Sin(Time.time/scaleDiv));
		}

		if (lookAt) {
			// LookAt replaces the rotation that was built up this frame, and the rotate values are
			// then used as a fixed offset in degrees rather than as a rate.
			transform.LookAt(lookAtTransform);
			transform.Rotate(Vector3.right, rotate.x);
			transform.Rotate(Vector3.up, rotate.y);
			transform.Rotate(Vector3.forward, rotate.z);
		}
	}
}
