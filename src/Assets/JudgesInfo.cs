/*
 * Judge score range; the constructor raises min to at least 0 and caps max at 20.
 */
using UnityEngine;

public class JudgesInfo
{
    public float min;
    public float max;

    public JudgesInfo(float min, float max)
    {
        this.min = min;
        this.max = max;
        if (this.min <= 0)
        {
            this.min = 0;
        }

        if (this.max >= 20)
        {
            this.max = 20;
        }
    }
}
