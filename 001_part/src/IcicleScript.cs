/*
 * Runs an icicle that hides itself and plays a sound when triggered; reset puts it back at its
 * start position and turns its collider and renderer on again.
 */
using System;
using UnityEngine;

[Serializable]
public class IcicleScript : MonoBehaviour
{
	private float sinkTime = 1;
	private Vector3 startPosition;
	
	public virtual void Start()
	{
		startPosition = transform.position;
	}
	
	public virtual void reset()
	{
		transform.position = startPosition;
		transform.collider.enabled = true;
		transform.renderer.enabled = true;
	}
	
	public virtual void trigger()
	{
		// Pitch falls between 1.5 and 2.49.
		audio.pitch = 1.5f + UnityEngine.Random.Range(0, 100) / 100f;
		if (!GameManagerScript.classAudio.mute)
			audio.Play();
		transform.collider.enabled = false;
		transform.renderer.enabled = false;
	}

}
