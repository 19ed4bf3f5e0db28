/*
 * Serializable movement settings (speed, accelerations, gravity) and the motor's runtime movement
 * state: velocity, last collision flags and ground hit points.
 */
using System;

using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
	public float maxForwardSpeed = 10;
	public AnimationCurve slopeSpeedMultiplier = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
	public float maxGroundAcceleration = 30;
	public float maxAirAcceleration = 20;
	public float gravity = 10;
	public float maxFallSpeed = 20;
	[System.NonSerialized]
	public CollisionFlags collisionFlags;
	[System.NonSerialized]
	public Vector3 velocity;
	[System.NonSerialized]
	public Vector3 hitPoint = Vector3.zero;
	[System.NonSerialized]
	public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
}
