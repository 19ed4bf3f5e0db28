/*
 * Turns its object off at start unless the joystick setting fits: without invert it stays only
 * with a joystick, and with invert only without one.
 */
using System;
using UnityEngine;

[Serializable]
public class JoystickOnlyScript : MonoBehaviour
{

	public bool invert;
	public virtual void Start()
	{
		if (!invert && !GameManagerScript.isJoystick) transform.gameObject.SetActive(false);
		if (invert && GameManagerScript.isJoystick) transform.gameObject.SetActive(false);
	}

	public virtual void Update()
	{
	}

}
