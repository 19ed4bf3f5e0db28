/*
 * Stores two colors and a duration; its Start and Update do nothing.
 */
using System;
using UnityEngine;
	
[Serializable]
public class backgroundColor : MonoBehaviour {

	public Color color1 = Color.red;
	public Color color2 = Color.blue;
	public float duration = 3.0f;

	virtual
	public void Start() {
	}

	virtual
	public void Update() {
	}
}
