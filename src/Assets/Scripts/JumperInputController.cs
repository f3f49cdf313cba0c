/*
 * Turns up to two screen touches into jump commands for the JumperController. Each frame, Update
 * first refreshes the two TouchState slots from the device. It then either waits until every
 * finger is lifted or dispatches to a handler for the jumper's current state. After a command is
 * sent, waitForTouchRelease blocks further commands, so a finger still held from one phase does
 * not also trigger the next. Other components can raise the same flag through
 * SetWaitingForTouchesRelease.
 */
using System.Runtime.CompilerServices;
using Spine;
using UnityEngine;

public class JumperInputController : MonoBehaviour
{
    private JumperController jumperController;

    private bool waitForTouchRelease = false;
    private TouchState leftTouch = new TouchState();
    private TouchState rightTouch = new TouchState();

    /// <summary>
    /// Hold time in seconds that counts as a full press on the in-run. It is also the span over
    /// which the two-finger press ratio falls from 1 to 0.5.
    /// </summary>
    [SerializeField] private float maxPressTimeInRoad = 0.25f;

    private int maxTouches = 2;
    
    [SerializeField] private float onFlyMaxTime = 0.3f;
    [SerializeField] private float onFlyMaxDistance = 40f;

    private void Awake()
    {
        jumperController = FindObjectOfType<JumperController>();
    }

    // Update is called once per frame
    void Update()
    {
        OnDeviceInput();

        // Input is read before this branch so that both the waiting check and the state handlers
        // see this frame's touches.
        if (waitForTouchRelease == true)
        {
            WaitForTouchesRelease();
        }
        else
        {
            OnPlayerControll();
        }
    }

    private void OnDeviceInput()
    {
        // Finger index 0 always maps to leftTouch and index 1 to rightTouch. With one finger, the
        // right slot is reset rather than ended, so it never reports a release. With no fingers,
        // both slots are reset, which also clears any pending release. A lifting finger is still
        // counted in touchCount with phase Ended, so ServeTouch sees the release one frame before
        // the reset.
        if (Input.touchCount > 0)
        {
            if (Input.touchCount < 2)
            {
                ServeTouch(0);
                rightTouch.ResetTouch();
            }
            else
            {
                // Only the first maxTouches fingers are read; a third finger is ignored.
                for (int i = 0; i < Mathf.Min(Input.touchCount, maxTouches); i++)
                {
                    ServeTouch(i);
                }
            }
        }
        else
        {
            ResetTouches();
        }
    }

    private void ResetTouches()
    {
        leftTouch.ResetTouch();
        rightTouch.ResetTouch();
    }

    private void OnPlayerControll()
    {
        switch (jumperController.jumperState)
        {
            case JumperState.OnStartBeam:
                OnStartBeamState();
                break;
            case JumperState.OnInroad:
                OnInroadState();
                break;
            case JumperState.OnAir:
                OnAirState();
                break;
            case JumperState.Landing:
                OnLandingState();
                break;
            case JumperState.Landed:
                OnLandedState();
                break;
            case JumperState.OnControllLost:
                OnControllLostState();
                break;
            default:
                // Any JumperState without a case here throws, so each new state needs its own
                // handler.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void ServeTouch(int touchId)
    {
        Touch touch = Input.GetTouch(touchId);
        var currentTouchState = GetTouchById(touchId);

        switch (touch.phase)
        {
            case TouchPhase.Canceled:
            case TouchPhase.Ended:
                currentTouchState.EndTouch();
                break;

            case TouchPhase.Began:
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                currentTouchState.SetNewTouchState(touch.position);
                break;
        }
    }

    /// <summary>
    /// Only ids 0 and 1 have slots. ServeTouch is only called with indices below maxTouches (2), so
    /// the null branch is not reached from there.
    /// </summary>
    protected TouchState GetTouchById(int id)
    {
        switch (id)
        {
            case 0:
                return leftTouch;
            case 1:
                return rightTouch;
            default:
                return null;
        }
    }

    private void OnEditorInput()
    {
        if (Input.GetMouseButton(0) == true)
        {
            leftTouch.SetNewTouchState(Input.mousePosition);
        }
        else
        {
            leftTouch.EndTouch();
        }

        if (Input.GetMouseButton(1) == true)
        {
            rightTouch.SetNewTouchState(Input.mousePosition);
        }
        else
        {
            rightTouch.EndTouch();
        }
    }

    /// <summary>
    /// Only a release of the first finger starts the run; the right finger alone does nothing here.
    /// WasPressed is true on the frame a finger lifts.
    /// </summary>
    protected void OnStartBeamState()
    {
        if (leftTouch.WasPressed() == true)
        {
            jumperController.OnStartSkiController();
            waitForTouchRelease = true;
        }
    }
    
    /// <summary>
    /// Two held fingers give a ratio based on how closely their hold times match: ratio = clamp(0.5
    /// * (1 - Δ / maxPressTimeInRoad) + 0.5, 0.5, 1). With the default 0.25 s, Δ = 0 gives 1, Δ =
    /// 0.125 gives 0.75, and Δ ≥ 0.25 gives 0.5. Each touchTime counts from that finger's Began, so
    /// Δ is roughly how far apart the two presses started.
    /// </summary>
    protected void OnInroadState()
    {
        if (TwoTouchesActive() == true)
        {
            var deltaTime = Mathf.Abs(leftTouch.touchTime - rightTouch.touchTime);
            var pressRatio = Mathf.Clamp(0.5f * (1f - (deltaTime / maxPressTimeInRoad)) + 0.5f, 0.5f, 1f);
            jumperController.OnSkiController(pressRatio);
            waitForTouchRelease = true;
        }
        else if (
            (leftTouch.IsTouched() == true && leftTouch.touchTime >= maxPressTimeInRoad) || 
            (rightTouch.IsTouched() == true && rightTouch.touchTime >= maxPressTimeInRoad) ||
            (leftTouch.WasPressed() == true || rightTouch.WasPressed() == true)
            )
        {
            // One finger held for at least maxPressTimeInRoad, or any release while fewer than two
            // fingers are held, sends the lowest ratio, 0.5.
            jumperController.OnSkiController(0.5f);
            waitForTouchRelease = true;
        }
    }

    /// <summary>
    /// No release wait is set while airborne, so this runs every frame. Two held fingers request
    /// the landing. Otherwise, the left finger's vertical movement since the last frame steers the
    /// flight; this is in screen pixels and is 0 when the finger is still or not held.
    /// </summary>
    protected void OnAirState()
    {
        if (TwoTouchesActive() == true)
        {
            jumperController.OnControllLanding();
        }
        else
        {
            jumperController.OnControllCharacterInAir(leftTouch.lastFrameDistance);
        }
    }

    protected bool WasPressedOnAirState()
    {
        if (leftTouch.WasPressed() == true && leftTouch.touchTime < onFlyMaxTime && leftTouch.moveDistance < onFlyMaxDistance)
        {
            Debug.Log(leftTouch.touchTime);

            return true;
        }
        else if (leftTouch.WasPressed() == true)
        {
            Debug.Log(leftTouch.touchTime);

            Debug.Log(leftTouch.moveDistance);
        }

        if (rightTouch.WasPressed() == true && rightTouch.touchTime < onFlyMaxTime && rightTouch.moveDistance < onFlyMaxDistance)
        {
            Debug.Log(rightTouch.touchTime);
            return true;
        }
        
        Debug.Log("Not pressed");

        return false;
    }

    protected void OnLandingState()
    {
        
    }

    protected void OnLandedState()
    {
        
    }
    
    protected void OnControllLostState()
    {
        
    }

    protected bool AnyTouchActive()
    {
        return leftTouch.IsTouched() || rightTouch.IsTouched();
    }

    protected bool TwoTouchesActive()
    {
        return leftTouch.IsTouched() && rightTouch.IsTouched();
    }

    public void SetWaitingForTouchesRelease()
    {
        waitForTouchRelease = true;
    }

    /// <summary>
    /// The wait clears only when neither slot is held and neither is on its release frame. This
    /// keeps the release that ends the wait from also counting as a new press in the next state
    /// handler.
    /// </summary>
    protected void WaitForTouchesRelease()
    {
        if (leftTouch.IsTouched() == true || leftTouch.WasPressed())
        {
            return;
        }
        
        if (rightTouch.IsTouched() == true || rightTouch.WasPressed())
        {
            return;
        }
        
        waitForTouchRelease = false;
    }
}
