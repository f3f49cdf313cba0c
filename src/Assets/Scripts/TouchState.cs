/*
 * Tracks one finger across frames for the input controller: whether it is held, for how long, how
 * far it moved in total, and how far it moved vertically in the last frame. It also keeps the
 * state from the previous update so a release can be detected.
 */
using UnityEngine;

public class TouchState 
{
    public float touchTime; //if he touch then as long he did
    public TouchPhase touchState;
    public TouchPhase lastFrameState;
    public Vector3 touchPosition;
    public float moveDistance;
    public float lastFrameDistance;

    public TouchState()
    {
        touchTime = 0f;
        touchState = TouchPhase.Ended;
        touchPosition = Vector3.zero;
        moveDistance = 0f;
    }

    public void SetNewTouchState(Vector3 newPosition)
    {
        lastFrameState = touchState;
        if (touchState == TouchPhase.Ended)
        {
            // The first update after Ended starts a new press and zeroes the counters. The state
            // then stays Began for the whole hold, so callers test IsTouched rather than Moved or
            // Stationary.
            touchState = TouchPhase.Began;
            moveDistance = 0f;
            lastFrameDistance = 0f;
            touchTime = 0f;
        }
        else
        {
            var distance = Vector2.Distance(touchPosition, newPosition);
            moveDistance += distance;

            var frameY = newPosition.y - touchPosition.y;
            lastFrameDistance = frameY;

            // touchTime only counts frames after the first, so a one-frame tap reports 0.
            touchTime += Time.deltaTime;
        }

        touchPosition = newPosition;
    }
    
    /// <summary>
    /// touchTime and moveDistance are kept, so code running on the release frame can still read how
    /// long and how far the finger moved.
    /// </summary>
    public void EndTouch()
    {
        lastFrameState = touchState;
        touchState = TouchPhase.Ended;
        lastFrameDistance = 0f;
    }

    /// <summary>
    /// Unlike EndTouch, this also sets lastFrameState to Ended, so WasPressed will not report a
    /// release.
    /// </summary>
    public void ResetTouch()
    {
        touchState = TouchPhase.Ended;
        lastFrameState = TouchPhase.Ended;

        lastFrameDistance = 0f;
        touchTime = 0f;
        moveDistance = 0f;
    }

    /// <summary>
    /// True only on the update where the finger went from held to Ended; the next EndTouch or reset
    /// clears it.
    /// </summary>
    public bool WasPressed()
    {
        return lastFrameState != TouchPhase.Ended && touchState == TouchPhase.Ended;
    }

    public bool IsTouched()
    {
        switch (touchState)
        {
            case TouchPhase.Began:
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                return true;
        }

        return false;
    }

    public override string ToString()
    {
        return "Touch state: " + touchState.ToString()+" Last State: "+lastFrameState.ToString()+ " distnace: "+moveDistance.ToString()+" press time: "+touchTime.ToString(); 
    }
}
