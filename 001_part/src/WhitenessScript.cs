/*
 * Fades the renderer's material from opaque to fully transparent over timeout seconds once animate
 * is called, then hides it again through reset. A timer of -1 means idle; animate(t) also sets the
 * fade length, but reset puts timeout back to 1 when the fade ends.
 */
using System;
using UnityEngine;

[Serializable]
public class WhitenessScript : MonoBehaviour {
	
	private float timer;
	private float timeout;
	
	public WhitenessScript(){
		
		timer = -1;
		timeout = 1;
	}
	
	// Use this for initialization
	virtual
	public void Start () {
		
		reset();
	}

	virtual
	public void reset(){
		timer = -1;
		Color c = transform.renderer.material.color;
		c.a = 0;
		transform.renderer.material.color = c;
		timeout = 1;
	}
	
	virtual
	public void animate(){
		// Starting just above 0 makes Update's timer > 0 check pass, which begins the fade.
		timer = 0.02f;
	}

	virtual
	public void animate(float t){
		timer = 0.02f;
		timeout = t;
	}

	
	// Update is called once per frame
	virtual
	public void Update () {
		if (timer > 0){
			timer += Time.deltaTime;
			Color c = transform.renderer.material.color;
			// Alpha falls in a straight line; with timeout 1 and timer 0.52 it is 0.48.
			c.a = Mathf.Clamp((timeout - timer)/timeout,0,1);
			transform.renderer.material.color = c;
		}
		
		// Ends the fade by hiding the material and returning timeout to 1.
		if (timer > timeout)
			reset();
	
	}
	
}
