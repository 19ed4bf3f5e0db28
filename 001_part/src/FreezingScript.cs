/*
 * Animates five child icicles found by their index names. freeze grows each one, holds them for
 * the given duration, then drops and hides them. unfreeze skips straight to the drop.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FreezingScript : MonoBehaviour
{
    private Transform[] icicles;
    private Vector3[] positions;
    private Vector3[] scales;
    private int count;
    private float length;
    private float timer;
    public FreezingScript()
    {
        count = 5;
        length = 1;
        timer = -1;
    }

    public virtual void Start()
    {
        icicles = new Transform[count];
        positions = new Vector3[count];
        scales = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // Each child's starting position and scale are kept so that reset and the grow step
            // can return to them.
            icicles[i] = transform.Find(string.Empty + i);
            positions[i] = icicles[i].localPosition;
            scales[i] = icicles[i].localScale;
        }

        reset();
    }

    public virtual void reset()
    {
        timer = -1;
        for (int i = 0; i < count; i++)
        {
            icicles[i].localPosition = positions[i];
            icicles[i].localScale = Vector3.zero;
        }
    }

    public virtual void freeze(float duration)
    {
        length = duration;
        timer = 0.01f;
    }

    public virtual void unfreeze()
    {
        if (timer > 0 && timer < length)
        {
            timer = length;
        }
    }

    public virtual void Update()
    {
        if (timer > 0)
        {
            timer += UnityEngine.Time.deltaTime;
            for (int i = 0; i < count; i++)
            {
                // Each icicle grows over as many seconds as its x scale, then drops up to 1 unit
                // during the second after length. With duration 3, the drop runs from 3 to 4
                // seconds and reset follows.
                icicles[i].localScale = scales[i] * Mathf.Clamp(timer / scales[i].x, 0, 1);
                icicles[i].localPosition = positions[i] - (Vector3.up * Mathf.Clamp(timer - length, 0, 1));
            }

            if (timer > 1 + length)
            {reset();}
        }
    }

    public virtual void Main()
    {
    }
}
