/*
 * Runs a figure that turns to face the player's head whenever a raycast reaches the player, and
 * that dies when a bullet hits it. The bullet hit in OnCollisionEnter starts a shrink animation in
 * Update. When the figure has shrunk to nothing, the level restarts as a failure. reset restores
 * the scale and the angles captured in Start, and playerHead is a static field shared by every
 * instance.
 */
using System;
using UnityEngine;

[Serializable]
public class GoodDudeScript : MonoBehaviour
{
	/// <summary>
	/// 1 means standing and 0 means dying; only state 1 reacts to bullets, and state 0 skips the
	/// sight check.
	/// </summary>
	private	int state = 1;
	
	[NonSerialized] public static Transform playerHead;
	
	private	Vector3 swallowDir;
	private	Vector3 deathForward;
	private	Vector3 eulers;
	private	bool canSeePlayer;

	public AudioClip hurtSound;
	
	public virtual void reset()
	{
		state = 1;
		canSeePlayer = false;
		transform.localScale = new Vector3(1, 1, 1);
		transform.localEulerAngles = eulers;
	}

	public virtual void Start()
	{
		playerHead = GameObject.Find("Head").transform;
		eulers = transform.localEulerAngles;
		reset();
	}

	public virtual void Update()
	{
		if (state == 0) 
		{
			if (transform.localScale.x > 0) 
			{
				// Scale falls by 3 per second, so from 1 it vanishes in about a third of a second
				// while the facing blends from deathForward to swallowDir.
				transform.localScale = transform.localScale - new Vector3(1, 1, 1) * Time.deltaTime * 3;
				transform.LookAt(transform.position + Vector3.Lerp(deathForward, swallowDir, 1 - transform.localScale.x));
			}
			else
			{
				transform.localScale = new Vector3(0, 0, 0);
				// Only restarts while play is still running, so a level already won or lost is
				// left alone.
				if (LevelManagerScript.gameState == GameState.gsPlaying)
					LevelManagerScript.restartAfterFailure(CauseOfDeath.codFF);
			}
			return;
		}

		//update visibilty
		RaycastHit hit = new RaycastHit();
		Vector3 dir = (playerHead.position - transform.position);
		int layerMask = 1 << 9 | 1 << 10 | 1 << 15;
		// Casts toward the head on every layer except 9, 10 and 15, and turns only if the first
		// thing hit has a root tagged "Player".
		if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity, ~layerMask)) 
		{
			if (hit.collider.transform.root.tag == "Player") 
			{
				transform.LookAt(playerHead);
				if (!canSeePlayer) canSeePlayer = true;
			}
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "bullet" && state == 1)
		{
			state = 0;
			deathForward = transform.forward;
			Vector3 r = collision.collider.transform.position - transform.position;
			r = Vector3.Cross(deathForward, r);
			// Crossing twice keeps the part of the bullet offset perpendicular to the old forward;
			// e.g. forward (0,0,1) and offset (1,0,1) give r (0,1,0) and swallowDir (5,0,0).
			swallowDir = Vector3.Normalize(Vector3.Cross(r, deathForward)) * 5;
			
			audio.clip = hurtSound;
			if (GameManagerScript.classAudio.mute == false)
				audio.Play();
			
		}
	}

}
