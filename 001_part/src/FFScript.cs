/*
 * Shows a hidden object when animate is called, drops it along a quadratic curve while turning it
 * about z, then hides it again once the timer passes 1/speed.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FFScript : MonoBehaviour
{
    private float timer;
    private Vector3 eulers;
    private Vector3 localPosition;
    public float speed;
    public FFScript()
    {
        timer = -1;
        speed = 1;
    }

    public virtual void Start()
    {
        eulers = transform.localEulerAngles;
        localPosition = transform.localPosition;
        reset();
    }

    public virtual void reset()
    {
        transform.renderer.enabled = false;
        timer = -1;
    }

    public virtual void animate()
    {
        transform.renderer.enabled = true;
        timer = 0.02f;
    }

    public virtual void Update()
    {
        if (timer > 0)
        {
            timer += UnityEngine.Time.deltaTime;
            // With speed 2 the run ends once the timer passes 0.5; by then the drop is 0.5 units
            // and the turn is 45 degrees.
            transform.localPosition = localPosition - (Vector3.up * timer * timer * speed);
            Vector3 angles = transform.localEulerAngles;
            angles.z = timer * 90;
            transform.localEulerAngles = angles;
        }

        if (timer > 1f / speed)
        {reset();}
    }

    public virtual void Main()
    {
    }
}
