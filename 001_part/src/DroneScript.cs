/*
 * Moves a drone every frame while alive in one of three ways: at a constant speed, toward the End
 * object horizontally, or chasing the player's Head, with each axis of its velocity capped by
 * speed. Once destroyed it falls under gravity, its rotor turning backwards. reset returns it to
 * the flying state at the position it started from.
 */
using System;
using UnityEngine;

[Serializable]
public class DroneScript : MonoBehaviour
{
	public bool runsToEnd;

	public bool noTarget;

	private Vector3 startPosition;

	private bool canSeePlayer;

	public Vector3 speed = Vector3.one;

	public Vector3 displacement;

	/// <summary>
	/// Shared by all drones and looked up only by the first drone to start.
	/// </summary>
	[NonSerialized]
	public static Transform playerHead;

	[NonSerialized]
	public static Transform ending;

	/// <summary>
	/// 1 means flying; 0, set by destroy, means falling.
	/// </summary>
	private int state = 1;

	private Vector3 vel;

	private Transform helicopterRotor;

	public virtual void reset()
	{
		this.state = 1;
		this.transform.position = startPosition;
	}

	public virtual void Start()
	{
		if (DroneScript.playerHead == null)
		{
			DroneScript.playerHead = GameObject.Find("Head").transform;
			DroneScript.ending = GameObject.Find("End").transform;
		}
		this.helicopterRotor = this.transform.Find("helicopterRotor");
		this.startPosition = this.transform.position;
		this.reset();
	}

	public virtual void destroy()
	{
		this.state = 0;
		this.vel.y = 0f;
	}

	public virtual void Update()
	{
		if (LevelManagerScript.gameState == GameState.gsFinished)
		{
			return;
		}
		if (this.state == 1)
		{
			if (this.noTarget)
			{
				this.vel = this.speed;
				// The rotor turns at 180 degrees per second plus 90 per unit of vertical speed, so
				// a drone with zero vertical speed spins at exactly 180.
				this.helicopterRotor.Rotate(0f, 0f, (Mathf.Abs(this.vel.y) * 90f + 180f) * Time.deltaTime);
			}
			else if (this.runsToEnd)
			{
				// Velocity is the offset to the target clamped per axis, so the drone slows only
				// within one second of travel; e.g. an x offset of 0.4 with speed.x 2 moves 0.4
				// per second.
				this.vel = DroneScript.ending.position + this.displacement - this.transform.position;
				this.vel.x = Mathf.Clamp(this.vel.x, -this.speed.x, this.speed.x);
				this.vel.y = 0f;
				this.vel.z = Mathf.Clamp(this.vel.z, -this.speed.z, this.speed.z);
				this.helicopterRotor.Rotate(0f, 0f, (Mathf.Abs(this.vel.y) * 90f + 180f) * Time.deltaTime);
			}
			else
			{
				this.vel = DroneScript.playerHead.position + this.displacement - this.transform.position;
				this.vel.x = Mathf.Clamp(this.vel.x, -this.speed.x, this.speed.x);
				this.vel.y = Mathf.Clamp(this.vel.y, -this.speed.y, this.speed.y);
				this.vel.z = Mathf.Clamp(this.vel.z, -this.speed.z, this.speed.z);
				this.helicopterRotor.Rotate(0f, 0f, (Mathf.Abs(this.vel.y) * 90f + 180f) * Time.deltaTime);
			}
		}
		else
		{
			// destroy zeroed the vertical speed, so the fall starts from rest while horizontal
			// velocity carries on.
			this.vel.y -= 9.8f * Time.deltaTime;
			this.helicopterRotor.Rotate(0f, 0f, -(Mathf.Abs(vel.y) * 20f) * Time.deltaTime);
		}
		this.transform.position += this.vel * Time.deltaTime;
	}
}
