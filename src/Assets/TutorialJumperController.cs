/*
 * Jumper subclass that turns one run into a three-step tutorial. Once the run is under way, it
 * slows the jumper near the hill's perfect point until the player jumps. In the air it freezes the
 * jumper with gravity off until enough rotation input has been given, and near the ground it
 * freezes again until the player lands. Each frozen step stores velocity and gravity, sets
 * overrideBaseUpdate to skip the base Update, shows an overlay through TutorialController, and
 * restores both when the step ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialJumperController : JumperController
{

    private TutorialController tutorialController;
    

    /// <summary>
    /// Holds the enum's default value until StartInroadTutorial switches it to OnInroadTutorial.
    /// </summary>
    private TutorialState tutorialState;


    private SkiHillController skiHillController;
    private Vector2 skiHillPerfectPosition;

    private bool isAirTutorialActive = false;
    private bool overrideBaseUpdate = false;

    private bool isLandingTutorialActive = false;

    private bool inroadTutorialOverlayApeared = false;

    /// <summary>
    /// Horizontal distance from the perfect point at which the in-run slowdown begins.
    /// </summary>
    private float onRoadTutorialDistance = 15;
    private float tutorialAngleDistance = 0;



    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        tutorialController = FindObjectOfType<TutorialController>();
        skiHillController = FindObjectOfType<SkiHillController>();
        skiHillPerfectPosition = skiHillController.getSlopPerfectPoint();

        Debug.Log("PERFECT: " + skiHillPerfectPosition);
    }

    protected void FixedUpdate()
    {
        base.FixedUpdate();
    }

    // Update is called once per frame
    void Update()
    {
        // Tutorial logic runs before the base Update, which is skipped while a frozen step is
        // active. In the air the tilt is then clamped to ±30 degrees.
        OnTutorialControll();
        if (!overrideBaseUpdate)
        {
            base.Update();
        }

        if (jumperState == JumperState.OnAir)
        {
            ClampMaxAngleInTutorial();
        }
    }




    protected void OnTutorialControll()
    {
        switch (tutorialState)
        {
            case TutorialState.OnInroadTutorial:
                OnInroadTutorialController();
                break;
            case TutorialState.OnAirTutorial:
                OnAirTutorialController();
                break;
            case TutorialState.OnLandingTutorial:
                OnLandingTutorial();
                break;
        }
    }


    protected void OnAirTutorialController()
    {

        if (!isAirTutorialActive) {
            return;
        }


        // Gravity is zero during this step and velocity is zeroed every frame, so the jumper hangs
        // in place.
        rgBody.velocity = Vector2.zero;
           
        if (tutorialAngleDistance > 30f)
        {
            OnAirTutorialEnd();
        }
       

    }

    protected void OnAirTutorialEnd()
    {
        tutorialState = TutorialState.OnLandingTutorial;
        isAirTutorialActive = false;
    }


    protected void OnLandingTutorial()
    {
        if (!isLandingTutorialActive)
        {
            AllowLandingTutorial();
        } else
        {
            rgBody.velocity = Vector2.zero;
        }
        
    }


    protected void AllowLandingTutorial()
    {
        
        // The landing step starts once ground on layerMask is within 4 units below the jumper,
        // along its own down direction.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down), 4, layerMask);
        if (hit.collider == null)
        {
            return;
        }

        // The coroutine sets isLandingTutorialActive before its first yield, and StartCoroutine
        // runs it up to that yield at once, so it is started only one time.
        StartCoroutine( OnLandingTutorialCorutine() );

        
    }

    private IEnumerator OnLandingTutorialCorutine()
    {
        Vector2 currentVelocity = rgBody.velocity;
        Vector2 gravity = Physics2D.gravity;
        Physics2D.gravity = Vector2.zero;

        tutorialController.ShowOnLandingTutorialOverlay();
        overrideBaseUpdate = true;
        isLandingTutorialActive = true;

        // Ends when OnControllLanding clears the flag; the stored velocity and gravity are then
        // put back.
        while (isLandingTutorialActive) {
            yield return null;
        }

        isLandingTutorialActive = false;
        overrideBaseUpdate = false;
        tutorialController.HideOnLandingTutorialOverlay();

        Physics2D.gravity = gravity;
        rgBody.velocity = currentVelocity;
    }


    protected void OnInroadTutorialController()
    {

        if (jumperState != JumperState.OnInroad)
        {
            return;
        }

        float distance = Mathf.Abs(transform.position.x - skiHillPerfectPosition.x);
        if (distance < onRoadTutorialDistance)
        {
            if (!inroadTutorialOverlayApeared)
            {
                tutorialController.ShowOnRoadTutorialOverlay();
                inroadTutorialOverlayApeared = true;
            }
            // Speed falls as the jumper nears the point, using the factor 1 - clamp((15 - d)/15,
            // 0.5, 1). Example: d = 12 gives 0.5, so speed 16; d = 3 gives 0.2, so 6.4; below 1
            // the jumper stops.
            rgBody.velocity = new Vector2(32, 0) * (1f - Mathf.Max(0.5f, Mathf.Min(1, (onRoadTutorialDistance - distance) / onRoadTutorialDistance)));
            
            
            if (distance < 1) {
                rgBody.velocity = Vector2.zero;
            }
        } 

    }

    /// <summary>
    /// Accepted only during the in-run step once the jumper is nearly stopped (x speed of 2 or
    /// less). It then restores a speed of 32, passes 1 to the base jump and schedules the air step.
    /// </summary>
    public override void OnSkiController(float jumpTimeWsp)
    {
        if (tutorialState != TutorialState.OnInroadTutorial)
        {
            return;
        }

        if (rgBody.velocity.x > 2)
        {
            return;
        }

        tutorialState = TutorialState.OnAirTutorial;

        Debug.Log("OVERIDE");

        tutorialController.HideOnRoadTutorialOverlay();
        rgBody.velocity = new Vector2(32, 0);
        base.OnSkiController(1);

        StartCoroutine( StartOnAirTutorial() );

    }


    private IEnumerator StartOnAirTutorial()
    {

        // Lets the jumper fly for 1.5 seconds first. The stored velocity keeps only half of its
        // vertical part when restored.
        yield return new WaitForSeconds(1.5f);

        Vector2 currentVelocity = rgBody.velocity;
        currentVelocity.y *= 0.5f;
        Vector2 gravity = Physics2D.gravity;

        Physics2D.gravity = Vector2.zero;

        tutorialController.ShowOnAirTutorialOverlay();
        overrideBaseUpdate = true;
        isAirTutorialActive = true;
        tutorialAngleDistance = 0;

        while (isAirTutorialActive)
        {
            yield return null;
        }

        overrideBaseUpdate = false;
        tutorialController.HideOnAirTutorialOverlay();
        Physics2D.gravity = gravity;
        rgBody.velocity = currentVelocity;
    }


    /// <summary>
    /// Landing input is ignored except during the landing step. Accepting it ends that step and
    /// marks the tutorial passed.
    /// </summary>
    public override void OnControllLanding()
    {
        if (!isLandingTutorialActive)
        {
            return;
        }
        isLandingTutorialActive = false;

        tutorialState = TutorialState.TutorialPassed;
        base.OnControllLanding();
    }


    public override void OnControllCharacterInAir(float mouseDistance)
    {
        
        if (isAirTutorialActive)
        {
            // Accumulates the absolute rotation input, so turning either way counts toward the 30
            // needed to end the air step.
            tutorialAngleDistance += Mathf.Abs(mouseDistance) * pixelToAngle;
        }
        base.OnControllCharacterInAir(mouseDistance);
        ClampMaxAngleInTutorial();
    }

    public void ClampMaxAngleInTutorial()
    {
        float angle = getFormatedAngleWithSign();

       
        angle = Mathf.Clamp(angle, -30f, 30f);

        // Writes only z, so any x or y rotation is reset to 0.
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    protected float getFormatedAngleWithSign()
    {
        // Maps 0–360 to a signed angle: 350 becomes -10 and 20 stays 20.
        return transform.eulerAngles.z < 180 ? transform.eulerAngles.z : transform.eulerAngles.z - 360;
    }


    public override void OnStartSkiController()
    {

        Debug.Log("Start override");

        base.OnStartSkiController();

        StartCoroutine ( StartInroadTutorial());

    }


    /// <summary>
    /// Polls each frame until the horizontal speed exceeds 2.1, then starts the in-run step.
    /// </summary>
    private IEnumerator StartInroadTutorial()
    {
        while (true)
        {
            
            if (rgBody.velocity.x > 2.1f)
            {

                tutorialState = TutorialState.OnInroadTutorial;
                break;
            }
            yield return null;
        }

    }

}
