/*
 * Serializable jump settings; the jumping flag is runtime state kept out of serialization.
 */
using System;

using UnityEngine;

[Serializable]
public class CharacterMotorJumping
{
	public bool enabled = true;
	public float baseHeight = 1;
	[System.NonSerialized]
	public bool jumping;
}
