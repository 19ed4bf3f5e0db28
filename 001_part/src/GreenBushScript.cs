/*
 * Runs a bush that swallows the player on contact. The bush reports a defeat at the player's
 * position, then shrinks and slides to that point over a quarter second. Bullets only play one of
 * two crumple sounds. Start records the scale and position that reset restores.
 */
using System;
using UnityEngine;

[Serializable]
public class GreenBushScript : MonoBehaviour
{
	private int state = 1;
	private float animTime;
	private Vector3 swallowPos;
	private Vector3 scale;
	private Vector3 position;
	
	public AudioClip crumple1;
	public AudioClip crumple2;
	public AudioClip hurt;
	
	public virtual void reset()
	{
		state = 1;
		transform.position = position;
		transform.localScale = scale;
		transform.collider.isTrigger = false;
		animTime = 0;
	}

	public virtual void Start()
	{
		scale = transform.localScale;
		position = transform.position;
		reset();
	}
	
	public virtual void Update()
	{
		if (LevelManagerScript.gameState != GameState.gsPlaying)
			return;
		
		if (state == 0) 
		{
			// animTime rises 4 per second and is held at 1, so the shrink and slide to swallowPos
			// finish after 0.25 s; the early return pauses this outside gsPlaying.
			if (animTime < 1) animTime += Time.deltaTime * 4;
			else animTime = 1;
			transform.localScale = Vector3.Lerp(scale, new Vector3(0, 0, 0), animTime);
			transform.position = Vector3.Lerp(position, swallowPos, animTime);
		}		
	}

	public virtual bool swallow(Vector3 pos)
	{
		// Returns false on a second call, so a swallow is handled only once until reset.
		if (state == 0) return false;
		state = 0;
		swallowPos = pos;
		
		transform.collider.isTrigger = true;
		
		// Pitch is 3 minus the average scale clamped to 1..2, so larger bushes sound lower:
		// average 1 gives pitch 2, 1.5 gives 1.5, and 2 or more gives 1.
		audio.pitch = 3 - Mathf.Clamp((transform.localScale.x + transform.localScale.y + transform.localScale.z) / 3, 1, 2);
		audio.clip = hurt;
		if (!GameManagerScript.classAudio.mute)
			audio.Play();
		return true;
	}
	
	public virtual void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Player" && state == 1) {
			LevelManagerScript.defeatAt(collider.transform.position);
			swallow(collider.transform.position);
		}
		
		if (collider.tag == "bullet" && state == 1) {
			if (UnityEngine.Random.value <= 0.5f) 
				audio.clip = crumple1;
			else
				audio.clip = crumple2;
			if (!GameManagerScript.classAudio.mute)
				audio.Play();
		}
	}

}
