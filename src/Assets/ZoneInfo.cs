/*
 * Distance range for a zone; modifyPoints treats start as inclusive and end as exclusive.
 */
using UnityEngine;

public class ZoneInfo
{
    public float start;
    public float end;

    public ZoneInfo(float start, float end)
    {
        this.start = start;
        this.end = end;
    }
}
