/*
 * Text that pops up at a point, drifts sideways in a random direction, rises and falls, and spins.
 * It hides itself after two seconds, and replace() restarts it.
 */
using UnityEngine;

public class BouncingTextScript : MonoBehaviour {

	public float time;
	public Vector3 startPos;
	public Vector3 right;
	public int direction;
	// Use this for initialization
	public void Start () {
		// The x scale is negated once at startup.
		Vector3 localScale = this.transform.localScale;
		localScale.x = this.transform.localScale.x * -1;
		this.transform.localScale = localScale;
	}
	public void replace (Vector3 pos) {
		time = 0;
		this.transform.position = startPos = pos;
		this.transform.LookAt(Camera.main.transform);
		// Random.Range with ints returns −10 to 9, and 11 of those 20 values are at or below zero,
		// so leftward is chosen slightly more often.
		direction = Random.Range(-10,10) <= 0 ? -1 : 1;
		right = this.transform.right*direction;

	}
	// Update is called once per frame
	public void Update () {
		time += Time.deltaTime;
		this.transform.position = startPos + time*right*2;
		// The arc peaks at about t = 0.32, roughly 0.95 units above the start.
		Vector3 position = this.transform.position;
		position.y = startPos.y + (6*time-9.5f*time*time);
		this.transform.position = position;
		this.transform.Rotate(Vector3.forward, -direction*Time.deltaTime*80);
		
		// Only replace() resets time, so the text stays hidden until it is placed again.
		if(time > 2)
			this.gameObject.SetActive(false);
	}
}
