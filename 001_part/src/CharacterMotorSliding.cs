/*
 * Serializable sliding settings: slide speed and how much sideways and speed control the player
 * keeps.
 */
using System;

using UnityEngine;

[Serializable]
public class CharacterMotorSliding
{
	public bool enabled = true;
	public float slidingSpeed = 15;
	public float sidewaysControl = 1;
	public float speedControl = 0.4f;
}
