/*
 * Turns the object every frame to face the main camera.
 */
using System;
using UnityEngine;

[Serializable]
public class GrassScript : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		transform.LookAt(Camera.main.transform.position);
	}

}
