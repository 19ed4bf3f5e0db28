/*
 * Launches the player along the pad's up direction at strength when the player enters its trigger.
 * The player's CharacterMotor gets that velocity, and the pad's sound plays unless global audio is
 * muted.
 */
using System;
using UnityEngine;

[Serializable]
public class JumpPadScript : MonoBehaviour
{
	public float strength = 50;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Player") {
			CharacterMotor characterMotor = collider.GetComponent("CharacterMotor") as CharacterMotor;
			characterMotor.SetVelocity(transform.up * strength);
			
			if (GameManagerScript.classAudio.mute == false)
				audio.Play(); 
		}
	}

}
