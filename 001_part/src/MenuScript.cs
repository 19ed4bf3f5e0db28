/*
 * Holds one row of selectable items: the object's active children, sorted left to right by x. It
 * tracks which item is highlighted and how many items from the left are available. Callers limit
 * availability with setActiveLength, move with cursorMoveBy or setHighlight, and read positions to
 * aim a camera. Update pulses the highlighted item's scale.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Children active at Awake, in ascending x order. Items deactivated later stay in the array.
    /// </summary>
    private Transform[] subs;

    private int highlight;

    /// <summary>
    /// Number of leading items that can be highlighted; at least 1 after setActiveLength.
    /// </summary>
    private int activeLength;

    public string[] secrets;

    public virtual void Awake()
    {
        highlight = 0;
        int count = 0;
        // Two passes: the first counts active children to size the array, the second fills it.
        foreach (Transform item in transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                count++;
            }
        }
        subs = new Transform[count];
        count = 0;
        foreach (Transform item in transform)
        {
            if (item.gameObject.activeInHierarchy)
            {
                subs[count] = item;
                count++;
            }
        }
        // Exchange sort on world x, so index 0 is the leftmost item.
        for (int i = 0; i < count; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                Transform swap;
                if (subs[i].position.x > subs[j].position.x)
                {
                    swap = subs[i];
                    subs[i] = subs[j];
                    subs[j] = swap;
                }
            }
        }
        activeLength = subs.Length;
    }

    public virtual int getSize()
    {
        return subs.Length;
    }

    public virtual int getActiveLength()
    {
        return activeLength;
    }

    public virtual void setActiveLength(int length)
    {
        // Clamped to the range 1 to the item count, so large values such as 100 mean all items.
        // Items past the length are deactivated.
        if (length < 1)
        {
            length = 1;
        }
        if (length > subs.Length)
        {
            length = subs.Length;
        }
        activeLength = length;
        for (int i = 0; i < subs.Length; i++)
        {
            subs[i].gameObject.SetActive(i < activeLength);
        }
    }

    public virtual Vector3 getSelectedItemPosition()
    {
        return subs[highlight].position;
    }

    public virtual int getHighlight()
    {
        return highlight;
    }

    public virtual void setHighlight(int i)
    {
        if (i < activeLength && i >= 0)
        {
            highlight = i;
        }
    }

    public virtual Vector3 getItemPosition(int i)
    {
        // Checks against the full item count, so hidden items still return their positions.
        // Out-of-range indices give the zero vector.
        if (i < subs.Length && i >= 0)
        {
            return subs[i].position;
        }
        return Vector3.zero;
    }

    public virtual bool cursorMoveBy(int i)
    {
        // Clamps and returns false when the move runs past either end of the active items.
        highlight += i;
        if (highlight < 0)
        {
            highlight = 0;
            return false;
        }
        if (highlight >= activeLength)
        {
            highlight = activeLength - 1;
            return false;
        }
        return true;
    }

    public virtual void Update()
    {
        // Scale pulses between 0.95 and 1 following |sin(2t)|, with a period of about 1.57 s.
        subs[highlight].localScale = Vector3.one * (0.95f + 0.05f * Mathf.Abs(Mathf.Sin(Time.time * 2)));
    }
}
