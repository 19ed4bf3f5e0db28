/*
 * Shrinks nine child droplets, named "0" to "8", while they sink over a random duration each after
 * animate(), and reset() hides them all. Start must run first because it fills the arrays and
 * stores each droplet's rest position.
 */
using UnityEngine;

public class AcidationIndicatorScript : MonoBehaviour {

	Transform[] droplets;
	float[] randTimes;
	Vector3[] positions;
	int count = 9;
	/// <summary>
	/// A negative timer means idle; animate() sets it just above zero so Update starts advancing
	/// it.
	/// </summary>
	float timer = -1;
	// Use this for initialization
	public void Start () {
		randTimes = new float[count];
		positions = new Vector3[count];
		droplets = new Transform[count];
		for(int i=0; i<count; i++) 
		{
			droplets[i] = this.transform.Find(string.Empty+i);
			positions[i] = droplets[i].localPosition;
		}
		reset();
	}
	public void reset () {
		timer = -1;
		for(int i=0; i<count; i++)
			droplets[i].localScale = new Vector3(0,0,0);
	}
	public void animate () {
		timer = 0.02f;
		for(int i=0; i<count; i++)
			randTimes[i] = 0.5f+2*Random.value;
	}
	// Update is called once per frame
	public void Update () {
		if(timer > 0) {
			timer += Time.deltaTime;
			for(int i=0; i<count; i++)
			{
				// With a lifetime of 1 second, at timer 0.5 the scale is 1.5×0.5 = 0.75 and the
				// droplet has dropped 0.1 units.
				droplets[i].localScale = new Vector3(1.5f,1.5f,1.5f) * Mathf.Clamp(1-timer/randTimes[i], 0, 1);
				droplets[i].localPosition = positions[i] - 0.2f * Vector3.up * timer/randTimes[i];
			}
		}
		// Every lifetime ends before 2.5 seconds, so all droplets are already at zero scale when
		// the timer returns to idle.
		if(timer > 5)
			timer = -1;
	}
}
