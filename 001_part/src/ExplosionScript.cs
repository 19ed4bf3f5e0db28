/*
 * Grows an explosion object uniformly from nothing to scaleTo over life seconds, then destroys it.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ExplosionScript : MonoBehaviour
{
    private float startTime;
    public float life;
    public float scaleTo;
    public ExplosionScript()
    {
    }

    public virtual void Start()
    {
        startTime = UnityEngine.Time.time;
    }

    public virtual void Update()
    {
        // Size is linear in elapsed time: with life 0.5 and scaleTo 4 it is 2 after 0.25 seconds.
        // The x value is then copied to z and y.
        float currentSize = ((UnityEngine.Time.time - startTime) / life) * scaleTo;
        Vector3 scale = transform.localScale;
        scale.x = currentSize;
        transform.localScale = scale;
        float sizeX = transform.localScale.x;
        scale = transform.localScale;
        scale.z = sizeX;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = sizeX;
        transform.localScale = scale;
        if ((UnityEngine.Time.time - startTime) > life)
        {Destroy(gameObject);}
    }

    public virtual void Main()
    {
    }
}
