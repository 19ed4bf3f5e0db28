/*
 * Scrolls the renderer's main texture along direction, the offset growing with Time.time at speed
 * × 0.1 units per second.
 */
using System;
using UnityEngine;

[Serializable]
public class Colorizer : MonoBehaviour
{
	public float speed = 1f;

	public Vector2 direction = new Vector2(1f, 1f);

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		this.renderer.material.mainTextureOffset = this.direction * (Time.time * this.speed * 0.1f);
	}
}
