/*
 * Enlarges the object to 1.4 times its starting scale while the input named by id is active, and
 * restores that scale otherwise. The id is read as a button, key or axis name depending on
 * inputType, and an axis counts as active only on the chosen sign.
 */
using System;
using UnityEngine;

[System.Serializable]
public class KeyPresserScript : MonoBehaviour
{
	public String id;
	private Vector3 savedScale;
	public InputType inputType;

	public void Start ()
	{
		// Captured once, so each Update scales from this base and never compounds the 1.4 factor.
		savedScale = transform.localScale;
	}
	
	public void Update ()
	{
		if (inputType == InputType.Button) {
			if (Input.GetButton( id )) {
				transform.localScale = 1.4f * savedScale;
			} else {
				transform.localScale = savedScale;
			}
		} else if (inputType == InputType.Key) {
			if (Input.GetKey (id)) {
				transform.localScale = 1.4f * savedScale;
			} else {
				transform.localScale = savedScale;
			}
		} else if (inputType == InputType.AxisPlus) {
			if (Input.GetAxis (id) > 0) {
				transform.localScale = 1.4f * savedScale;
			} else {
				transform.localScale = savedScale;
			}
		} else if (inputType == InputType.AxisMinus) {
			if (Input.GetAxis (id) < 0) {
				transform.localScale = 1.4f * savedScale;
			} else {
				transform.localScale = savedScale;
			}
		}
	}
}
