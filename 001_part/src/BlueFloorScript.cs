/*
 * Floor tile that collapses when stepped on. step() arms a half-second countdown, and swallow()
 * then shrinks the tile toward the contact point. A bullet, or the player touching an intact tile,
 * swallows it at once. reset() restores the transform captured in Start.
 */
using UnityEngine;

public class BlueFloorScript : MonoBehaviour {

	/// <summary>
	/// 1 is intact, 2 is stepped on and counting down, 0 is swallowed and shrinking.
	/// </summary>
	int state = 1;
	float animTime;
	float timer;
	Vector3 swallowPos;
	Vector3 scale;
	Vector3 position;
	public void reset () {
		state = 1;
		this.transform.localPosition = position;
		this.transform.localScale = scale;
		this.transform.collider.enabled = true;
		animTime = 0;
		timer = 0;
	}
	// Use this for initialization
	public void Start () {
		scale = this.transform.localScale;
		position = this.transform.localPosition;
		reset();
	}
	
	// Update is called once per frame
	public void Update () {
		if(LevelManagerScript.gameState != GameState.gsPlaying) return;
		
		if(state == 0) {
			// At four units per second, the shrink finishes after 0.25 seconds and then holds at
			// zero scale.
			if(animTime < 1)
				animTime += Time.deltaTime*4;
			else
				animTime = 1;
			this.transform.localScale = Vector3.Lerp(scale, new Vector3(0,0,0), animTime);
			this.transform.localPosition = Vector3.Lerp(position, swallowPos, animTime);
		}
		else if(state == 2) {
			timer += Time.deltaTime;
			// The tile holds for half a second after a step before giving way.
			if(timer >= 0.5f)
				swallow();
		}
	}

	public void step(Vector3 pos) {
		if(state == 1) {
			swallowPos = pos;
			state = 2;
		}
	}

	public void swallow () {
		Vector3 pos = swallowPos;
		if(state == 0) return;
		state = 0;
		if(this.transform.parent != null) {
			// swallowPos arrives in world space, but the lerp drives localPosition, so it is
			// converted into the parent's space.
			swallowPos = this.transform.parent.InverseTransformPoint(pos);
		}
		else swallowPos = pos;
		this.transform.collider.enabled = false;
		// The pitch falls as the tile gets larger: an average scale of 1 or less gives 2, 1.5
		// gives 1.5, and 2 or more gives 1.
		this.audio.pitch = 3-Mathf.Clamp((this.transform.localScale.x+this.transform.localScale.y+this.transform.localScale.z)/3, 1, 2);
		if(!GameManagerScript.classAudio.mute )
			this.audio.Play();
	}
	public void OnCollisionEnter (Collision collision) {
		if(collision.collider.tag == "bullet" || (collision.collider.tag == "Player" && state == 1)) {
			swallowPos = collision.contacts[0].point;
			swallow();
		}
	}
}
