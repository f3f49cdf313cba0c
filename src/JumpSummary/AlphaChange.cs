/*
 * Coroutines that fade a SpriteRenderer out or in by changing its alpha by speed once per frame.
 * tmpAlpha carries the working colour across frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlphaChange : MonoBehaviour
{
    Color tmpAlpha;

    public IEnumerator Vanish(float speed)
    {
        tmpAlpha = GetComponent<SpriteRenderer>().color;
        // The loop tests the renderer's alpha, which lags tmpAlpha by one step. For example, with
        // speed 0.25 the frames write 1, .75, .5, .25, then 0, and the loop exits on the next
        // check.
        while (GetComponent<SpriteRenderer>().color.a > 0.0f)
        {
            GetComponent<SpriteRenderer>().color = tmpAlpha;
            yield return null;
            tmpAlpha.a -= speed;
        }
    }

    public IEnumerator Appear(float speed)
    {
        tmpAlpha = GetComponent<SpriteRenderer>().color;
        while (GetComponent<SpriteRenderer>().color.a < 1.0f)
        {
            GetComponent<SpriteRenderer>().color = tmpAlpha;
            yield return null;
            tmpAlpha.a += speed;
        }
    }
}
