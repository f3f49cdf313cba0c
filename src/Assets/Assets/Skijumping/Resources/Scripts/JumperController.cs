/*
 * Drives one ski jumper through a state machine held in jumperState: OnStartBeam, then OnInroad
 * after OnStartSkiController, OnAir after OnSkiController, Landing after OnControllLanding, and
 * finally Landed or OnControllLost. Update does the per-state checks: it records inroad speed,
 * applies wind tilt and the over-rotation check in the air, and runs the downward raycast that
 * completes a landing. FixedUpdate adds wind, lift and braking forces to the Rigidbody2D until
 * landing starts. The landing type comes from the ground distance when landing is requested, and
 * jump distance is measured from the SkiHillEnd object to the touchdown point. Loss of control
 * hands the body to a Spine ragdoll, which ResetJumperState undoes before returning to the start
 * beam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine.Unity;
using Spine.Unity.Modules;

public class JumperController : MonoBehaviour {

    /// <summary>
    /// Set by CalculateLandingType and forced to FallDown on control loss; PlayLandingAnimation
    /// switches on it.
    /// </summary>
    public LandType landType;
    /// <summary>
    /// Decides which branches run in Update, FixedUpdate and OnGroundColliderEnter; most public
    /// entry points return early unless it holds the state they expect.
    /// </summary>
    public JumperState jumperState;

    /// <summary>
    /// The looping or one-shot sound started by the latest state change; each new state stops it
    /// before starting its own sound.
    /// </summary>
    GameObject currentSoundObject;
    GameObject windSoundObject;
    AudioSource[] allAudioSources;

    //timers
    float maxTimeToShowSummary = 2f;

    //ski logic varibles
    public float jumpQualityCheckRatio = 0.2f;
    SkiHillController slopeController;
    protected Rigidbody2D rgBody;
    /// <summary>
    /// Stays false until timeToGetControll seconds after takeoff; it gates OnControllLanding and
    /// the inroad-contact failure in OnGroundColliderEnter.
    /// </summary>
    bool canLand = false;
    /// <summary>
    /// When the straight-down ray in OnLandingController is shorter than this, the landing is
    /// completed.
    /// </summary>
    protected float toLandDistance = 0.3f;

    WindController windController;

    /// <summary>
    /// Ground-distance bands, in world units along the jumper's own down axis, checked in ascending
    /// order by CalculateLandingType; SetJumperStatisticsFromJumperData overwrites every one of
    /// them.
    /// </summary>
    [SerializeField]
    protected float maxLandDistance = 10;
    [SerializeField]
    protected float maxTelemarkDistance = 8;
    [SerializeField]
    float maxWeakTelemarDistance = 6f;

    [SerializeField]
    float maxLandfallDistance = 4;
    [SerializeField]
    float maxWeakLandfallDistance = 2;

    /// <summary>
    /// Below this or above maxLandDistance, the landing is unsafe and becomes a FallDown.
    /// </summary>
    [SerializeField]
    float minimalLandingDistance = 0.5f;

    /// <summary>
    /// Written by CalculateLandingType; when false, touchdown in OnLandingController becomes a
    /// control loss.
    /// </summary>
    bool canLandSafe = true;

    /// <summary>
    /// CxValue, AirDensity and BodyArea are the drag terms in 0.5·Cx·ρ·A·v², shared by the three
    /// force methods.
    /// </summary>
    [SerializeField]
    [Range(0.1f,2)]
    float CxValue = 0.2f;
    [SerializeField]
    [Range(0.5f,5)]
    float AirDensity = 1.226f;
    [SerializeField]
    [Range(0.1f,2)]
    float BodyArea = 0.72f;

    float timeToGetControll = 0.3f;

    /// <summary>
    /// Degrees of rotation per unit of input distance in OnControllCharacterInAir.
    /// </summary>
    [SerializeField]
    [Range(0.1f,0.6f)]
    protected float pixelToAngle = 0.25f;
    /// <summary>
    /// Compared with the folded 0..180 tilt, so tipping too far in either direction ends the
    /// flight.
    /// </summary>
    [SerializeField]
    float maxAngleToLostControll = 90;
    /// <summary>
    /// Wind tilt rate in degrees per second per unit of wind speed; the range attribute is
    /// overridden by SetJumperStatisticsFromJumperData, which writes values around 8.
    /// </summary>
    [SerializeField]
    [Range(0,45)]
    protected float maxAngleChange = 0.25f;

    [SerializeField]
    protected float distanceToLand = 0.1f;
    /// <summary>
    /// Rounded to the nearest half unit by CalculateLandingDistance; 0 when touchdown is not past
    /// the hill end marker.
    /// </summary>
    public float jumpDistance { get; protected set; }
    Vector2 landPosition = Vector2.zero;

    /// <summary>
    /// Running half-and-half average of tilt, sampled during flight.
    /// </summary>
    public float jumpQuality { get; protected set; }
    [SerializeField]
    [Range(0,5)]
    float carryForceScale = 1.75f;
    [SerializeField]
    [Range(0,5)]
    float onJumpMaxForceScale = 0.25f;
    /// <summary>
    /// Divisor of the takeoff force, so halving it doubles the force.
    /// </summary>
    [SerializeField]
    [Range(0,0.1f)]
    float jumpTime = 0.02f;
    [Range(0,5)]
    [SerializeField]
    float airForceScale = 0.65f;
    [Range(0,5)]
    [SerializeField]
    float airSlowingForceScale = 0.45f;

    /// <summary>
    /// Takeoff timing factor clamped to 0..1 in AddOnJumpForce.
    /// </summary>
    public float jumpStrength { get; set; }
    public float onInroadSpeed { get; protected set; }

    //rotation logic varibles
    [SerializeField]
    Vector2 FlyStartPosition;
    Vector2 lastFrameMousePosition;
    Vector2 currentCarryForce;

    /// <summary>
    /// Covers both ground layers, so landing raycasts hit either the inroad or the slope.
    /// </summary>
    protected LayerMask layerMask;

    int skiLayer;
    int slopeLayer;

    //ragdoll settings
    [SpineBone]
    public string boneToFollowOnRagdoll;
    JumperSpineAnimationsController animationsController;
    SkisRotationController skisRotationController;
    JumperRotationController jumperRotationController;
    JumperPhysicOverride jumperPhysicOverride;

    CameraController cameraController;

    SkiHillEnd skiHillEnd;

    JumperInputController inputController;
    GameController gameController;

    /// <summary>
    /// Makes the takeoff force apply once per attempt; only ResetJumperState clears it.
    /// </summary>
    bool forceAdded;
    /// <summary>
    /// Kept so OnControllLanding can stop the quality sampling.
    /// </summary>
    Coroutine flyQualityRoutine;

    /// <summary>
    /// The body stays kinematic until OnSkiController releases it at takeoff.
    /// </summary>
    void Awake() {
        layerMask = LayerMask.GetMask("Najazd", "Stok");
        skiLayer = LayerMask.NameToLayer("Najazd");
        slopeLayer = LayerMask.NameToLayer("Stok");

        rgBody = GetComponent<Rigidbody2D>();
        rgBody.isKinematic = true;
        jumperState = JumperState.OnStartBeam;

        gameObject.AddComponent<JumperShadowController>();
    }

    /// <summary>
    /// Lookups cached for the whole run; ResetJumperState returns early until this has filled
    /// jumperPhysicOverride.
    /// </summary>
    protected void Start() {
        slopeController = GameObject.FindObjectOfType<SkiHillController>();
        windController = GameObject.FindObjectOfType<WindController>();

        animationsController = GetComponent<JumperSpineAnimationsController>();
        skisRotationController = GetComponent<SkisRotationController>();
        jumperRotationController = GetComponent<JumperRotationController>();
        jumperPhysicOverride = GetComponent<JumperPhysicOverride>();

        cameraController = GameObject.FindObjectOfType<CameraController>();
        skiHillEnd = GameObject.FindObjectOfType<SkiHillEnd>();

        inputController = GetComponent<JumperInputController>();

        gameController = GameObject.FindObjectOfType<GameController>();
    }

    /// <summary>
    /// Returns before the animation and start sound if no animation controller was found, but the
    /// wind loop is still restarted.
    /// </summary>
    protected void SetStartPose() {
        GameObject.FindObjectOfType<AudioController>().MuteBackgroundMusic();
        GameObject.FindObjectOfType<AudioController>().StopAllSounds();

        if (windSoundObject != null) {
            windSoundObject.GetComponent<AudioSource>().Stop();
        }
      // The handle is kept so the next reset can stop this looping wind sound before starting
      // another.
      windSoundObject =  GameObject.FindObjectOfType<AudioController>().Play("wind", null, true, true);

        if (animationsController == null) {
            return;
        }
        animationsController.StopAllAnimations();
        animationsController.PlayAnimation(animationsController.sitIdle, true);

        if (currentSoundObject != null) {
            currentSoundObject.GetComponent<AudioSource>().Stop();
        }
        GameObject.FindObjectOfType<AudioController>().Play("permission_to_start", null, true, false);
    }

    protected void Update() {

        // After control loss the ragdoll owns the body, so no state logic runs.
        if (jumperState == JumperState.OnControllLost) {
            return;
        }

        //set onInroadSpeed for jump power statistics
        if (jumperState == JumperState.OnInroad) {
            // Sampled every frame on the inroad, so it holds the speed at the moment of takeoff.
            onInroadSpeed = rgBody.velocity.magnitude;
        }

        if (jumperState == JumperState.OnAir) {

            changeAngleOnWindDirection();

            // Scream, then the delayed crowd-fail sequence, then the ragdoll.
            if (isControllLost()) {
                if (currentSoundObject != null) {
                    currentSoundObject.GetComponent<AudioSource>().Stop();
                }
                GameObject.FindObjectOfType<AudioController>().Play("only_scream", null, true, false);
                StartCoroutine(PlaySoundOnPlayerLandedFail());
                OnControllLost();
            }
        }

        if (jumperState == JumperState.Landing) {
            OnLandingController();
        }
    }

    /// <summary>
    /// Started at takeoff so that landing input given right after leaving the inroad is ignored.
    /// </summary>
    IEnumerator setLandPermission() {

        yield return new WaitForSeconds(timeToGetControll);

        canLand = true;
    }

    /// <summary>
    /// Runs each frame in the Landing state. It casts 1 unit straight down in world space, unlike
    /// the tilted ray in OnControllLanding. Below toLandDistance it measures the jump, then lands,
    /// or loses control when the landing type was unsafe or the ground hit is the inroad layer.
    /// </summary>
    void OnLandingController() {

        RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(0,-1), 1, layerMask);

        if(hit.collider == null) {
            return;
        }

        if (hit.distance < toLandDistance) {

            CalculateLandingDistance();

            if (!canLandSafe || hit.collider.gameObject.layer == skiLayer) {
                OnControllLost();
            } else {
                OnPlayerLandedController();
            }
        }
    }

    /// <summary>
    /// Straight-line distance from the hill end marker, rounded to halves. For example, 97.26 gives
    /// 194.52, which rounds to 195 and becomes 97.5. decimal.Round rounds midpoints to even, so
    /// 97.25 gives 194.5, which rounds to 194 and becomes 97.0.
    /// </summary>
    protected void CalculateLandingDistance() {
        landPosition = transform.position;

        Vector3 skiHillEndPosition = skiHillEnd.transform.position;

        if (landPosition.x > skiHillEndPosition.x) {
            decimal distance = System.Convert.ToDecimal(Vector2.Distance(skiHillEndPosition, landPosition));
            decimal distanceFormated = decimal.Round(distance * 2) * 0.5m;
            jumpDistance = (float)distanceFormated;
        } else {
            jumpDistance = 0;
        }
        Debug.Log(jumpDistance);
    }

    /// <summary>
    /// Keeps the speed but turns the velocity horizontal, so (20,-15) becomes (25,0). The kinematic
    /// body keeps moving at that velocity while JumperPhysicOverride takes over.
    /// </summary>
    protected void OnPlayerLandedController() {
        skisRotationController.stopSkisRotation();
        jumperState = JumperState.Landed;
        rgBody.isKinematic = true;
        jumperPhysicOverride.enabled = true;

        float velocity = rgBody.velocity.magnitude;

        rgBody.velocity = new Vector2(velocity, 0);

        StartCoroutine(PlaySoundOnPlayerLanded());
    }

    /// <summary>
    /// The crowd sound starts 1 second after touchdown, 0.35 s plus 0.65 s.
    /// </summary>
    protected IEnumerator PlaySoundOnPlayerLanded() {
        yield return new WaitForSeconds(0.35f);
        GameObject.FindObjectOfType<AudioController>().Play("slowing_down", null, true, false);
        yield return new WaitForSeconds(0.65f);
        currentSoundObject = GameObject.FindObjectOfType<AudioController>().Play("crowd_success", null,true,false);
    }

    protected IEnumerator PlaySoundOnPlayerLandedFail() {
        yield return new WaitForSeconds(0.35f);
        GameObject.FindObjectOfType<AudioController>().Play("slowing_down", null, true, false);
        yield return new WaitForSeconds(0.65f);
        currentSoundObject = GameObject.FindObjectOfType<AudioController>().Play("crowd_fail", null, true, false);
    }

    protected IEnumerator PlaySoundOnPlayerLandedFailOnAir() {
        yield return new WaitForSeconds(0.65f);
        currentSoundObject = GameObject.FindObjectOfType<AudioController>().Play("crowd_fail", null, true, false);
    }

    /// <summary>
    /// Calls OnCrowdReach after maxTimeToShowSummary seconds.
    /// </summary>
    IEnumerator ShowSummaryWhenMaxTimePassed() {
        yield return new WaitForSeconds(maxTimeToShowSummary);
        OnCrowdReach();
    }

    /// <summary>
    /// Requests a landing. It is ignored until canLand is set. The ray follows the jumper's own
    /// down axis up to maxLandDistance. With no hit, the distance stays float.MaxValue, which
    /// CalculateLandingType turns into FallDown. Switching to Landing also stops FixedUpdate's
    /// forces.
    /// </summary>
    public virtual void OnControllLanding() {

        if (!canLand) {
            return;
        }

        // canLand only becomes true through a setLandPermission started in the same
        // OnSkiController call that assigned this handle.
        StopCoroutine(flyQualityRoutine);
        Debug.Log("JUMP QUALITY: " + jumpQuality);

        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down), maxLandDistance, layerMask);

        skisRotationController.stopSkisRotation();
        jumperState = JumperState.Landing;

        jumperRotationController.enabled = true;

        float dist = float.MaxValue;

        if (hit.collider != null) {
            dist = Vector2.Distance(transform.position, hit.point);
            Debug.Log("DISTANCE: " + dist);
        }

        CalculateLandingType(dist);

        PlayLandingAnimation();
    }

    /// <summary>
    /// With the serialized defaults (2, 4, 6, 8, 10, minimum 0.5), a distance of 5 gives
    /// TelemarkWeak, 9 falls through to Landfall, and 11 or 0.3 gives FallDown with canLandSafe
    /// false.
    /// </summary>
    protected void CalculateLandingType(float distance) {
        canLandSafe = false;
        landType = LandType.FallDown;

        if(distance > maxLandDistance || distance < minimalLandingDistance) {
            return;
        }

        canLandSafe = true;

        if (distance < maxWeakLandfallDistance) {
            landType = LandType.LandfallWeak;
        } else if (distance < maxLandfallDistance) {
            landType = LandType.Landfall;
        } else if (distance < maxWeakTelemarDistance) {
            landType = LandType.TelemarkWeak;
        } else if(distance < maxTelemarkDistance) {
            landType = LandType.Telemark;
        } else {
            landType = LandType.Landfall;
        }
    }

    /// <summary>
    /// FallDown reuses the landfall animation; the actual crash happens later, when
    /// OnLandingController sees canLandSafe false.
    /// </summary>
    protected void PlayLandingAnimation() {

        if (currentSoundObject != null) {
            currentSoundObject.GetComponent<AudioSource>().Stop();
        }

        switch(landType) {
            case LandType.Landfall:
            case LandType.FallDown:
                animationsController.PlayAnimation(animationsController.landfall,false);
                GameObject.FindObjectOfType<AudioController>().Play("landing", null, true, false);
                break;
            case LandType.LandfallWeak:
                animationsController.PlayAnimation(animationsController.landfallWeak,false);
                GameObject.FindObjectOfType<AudioController>().Play("landing", null, true, false);
                break;
            case LandType.Telemark:
                animationsController.PlayAnimation(animationsController.landfallTelemark,false);
                GameObject.FindObjectOfType<AudioController>().Play("landing", null, true, false);
                break;
            case LandType.TelemarkWeak:
                animationsController.PlayAnimation(animationsController.landfallTelemarkWeak,false);
                GameObject.FindObjectOfType<AudioController>().Play("landing", null, true, false);
                break;
        }
    }

    protected void FixedUpdate() {
        if (CalculateForcesAllowed()) {
            CalculateAirForce();
            CalculateCarryForce();
            CalculateSlowingForce();
        }
    }

    /// <summary>
    /// Forces run on the start beam and inroad too; the body is kinematic there, so AddForce has no
    /// effect until takeoff.
    /// </summary>
    protected bool CalculateForcesAllowed() {
        return jumperState != JumperState.OnControllLost &&
          jumperState != JumperState.Landing &&
          jumperState != JumperState.Landed;
    }

    /// <summary>
    /// Lift always points up and grows with the square of vertical speed in km/h, whatever its
    /// sign. It is weakened by cos⁴ of 1.5× the tilt. At 30° tilt the factor is cos(45°)⁴ = 0.25.
    /// At vy = 5, drag is 0.088·18² ≈ 28.6, giving an upward force of about 28.6·0.25·1.75 ≈ 12.5.
    /// </summary>
    void CalculateCarryForce() {
        float eularAngle = formatedEulerAngle();

        float angleRaw = Mathf.Abs(eularAngle * 1.5f * Mathf.Deg2Rad);

        float airModifier = getAirModifier(angleRaw);

        float arg = rgBody.velocity.y * 3.6f;
        float drag = 0.5f * CxValue * AirDensity * BodyArea * Mathf.Pow(arg, 2);

        Vector2 force = drag * new Vector2(0f,1f).normalized;

        AddForceToBody(force * airModifier * carryForceScale);
    }

    protected void AddForceToBody(Vector2 force) {
        rgBody.AddForce(force);
    }

    /// <summary>
    /// Folds the z rotation into 0..180, so 350° reads as 10° and 30° stays 30°. The direction of
    /// the tilt is lost.
    /// </summary>
    protected float formatedEulerAngle() {
        return transform.eulerAngles.z < 180 ? transform.eulerAngles.z : (360 - transform.eulerAngles.z);
    }

    /// <summary>
    /// Each sample halves the sum of the old value and the current tilt: 0 → 10 → 15 for two 20°
    /// samples. The loop exits on Landed, but is normally stopped earlier by OnControllLanding.
    /// </summary>
    IEnumerator CalculateFlyQuality() {
        jumpQuality = 0;
        while (true){
            yield return new WaitForSeconds(jumpQualityCheckRatio);

            if (jumperState == JumperState.Landed) {
                break;
            }

            jumpQuality += formatedEulerAngle();
            jumpQuality *= 0.5f;
        }
    }

    /// <summary>
    /// Braking against horizontal speed squared, with an extra 0.35 factor. Since airModifier is 1
    /// − m, the final multiplier 1 − airModifier is just m, the cos⁴ of 1.5× tilt.
    /// </summary>
    void CalculateSlowingForce() {

        float eularAngle = formatedEulerAngle();

        float angleRaw = Mathf.Abs(eularAngle * 1.5f * Mathf.Deg2Rad);

        float airModifier = 1 - getAirModifier(angleRaw);

        float arg = rgBody.velocity.x * 3.6f;
        float drag = 0.5f * CxValue * AirDensity * BodyArea * Mathf.Pow(arg, 2) * 0.35f;

        Vector2 force = drag * new Vector2(-1f,0f) * airSlowingForceScale;

        AddForceToBody(force * (1-airModifier));
    }

    /// <summary>
    /// Wind push along the wind direction, with airForceScale in place of 0.5. Its tilt factor uses
    /// the plain angle, not 1.5× it.
    /// </summary>
    void CalculateAirForce() {
        float angleRaw = Mathf.Abs(formatedEulerAngle() * Mathf.Deg2Rad);

        float airModifier = getAirModifier(angleRaw);

        float arg = windController.windSpeed * 3.6f;

        float drag = airForceScale * CxValue * AirDensity * BodyArea * Mathf.Pow(arg, 2);

        Vector2 force = drag * windController.windDirection.normalized;

        AddForceToBody(force * airModifier);
    }

    /// <summary>
    /// The angle is clamped at π/2, so the result stays in 0..1: 1 when level, 0 from 90° onward.
    /// </summary>
    float getAirModifier(float angle) {
        return Mathf.Pow(Mathf.Cos(Mathf.Min(angle, (Mathf.PI * 0.5f))), 4);
    }

    /// <summary>
    /// Takeoff. AddOnJumpForce must run before the state becomes OnAir, because it also returns
    /// unless the state is OnInroad.
    /// </summary>
    public virtual void OnSkiController(float jumpTimeWsp) {
        if (jumperState != JumperState.OnInroad) {
            return;
        }

        jumperPhysicOverride.enabled = false;
        jumperRotationController.enabled = false;
        skisRotationController.startSkisRotaion();
        rgBody.isKinematic = false;

        AddOnJumpForce(jumpTimeWsp);

        animationsController.PlayAnimationWithIdle(animationsController.jump, animationsController.fly_idle);

        jumperState = JumperState.OnAir;

        if (currentSoundObject != null) {
            currentSoundObject.GetComponent<AudioSource>().Stop();
        }
        currentSoundObject = GameObject.FindObjectOfType<AudioController>().Play("flight", null, true, true);

        StartCoroutine(setLandPermission());
        flyQualityRoutine = StartCoroutine(CalculateFlyQuality());

        if(gameController != null) {
            gameController.OnJumperJump();
        }
    }

    /// <summary>
    /// jumpStrength is the timing factor times the slope's ratio at the current position, clamped
    /// to 0..1. The unnormalized direction (0.4,1) is scaled by weight / jumpTime. With mass 1,
    /// gravity 9.81, jumpTime 0.02, strength 1 and scale 0.25, that gives 490.5·0.25 ≈ 122.6, so
    /// the force is about (49, 122.6).
    /// </summary>
    protected void AddOnJumpForce(float jumpTimeWsp) {
        if(jumperState != JumperState.OnInroad) {
            return;
        }

        if (forceAdded) {
            return;
        }

        jumpStrength = jumpTimeWsp * slopeController.getJumpRatioFromPosition(transform.position);
        jumpStrength = Mathf.Clamp(jumpStrength, 0, 1);

        Vector2 forceDirection = new Vector2(0.4f, 1);
        Vector2 force = forceDirection * ((rgBody.mass * -Physics2D.gravity.y) / jumpTime) * jumpStrength * onJumpMaxForceScale;
        forceAdded = true;
        AddForceToBody(force);
    }

    /// <summary>
    /// Only leaves the start beam once; later calls return until ResetJumperState restores
    /// OnStartBeam.
    /// </summary>
    public virtual void OnStartSkiController() {

        if (jumperState != JumperState.OnStartBeam) {
            return;
        }

        GameObject.FindObjectOfType<AudioController>().Play("start_jump", null, true,false);

        jumperState = JumperState.OnInroad;
        jumperRotationController.enabled = true;
        animationsController.PlayAnimationWithIdle(animationsController.downHillAnimation,"default");
        cameraController.SetIncreaseCameraAnimation();
        currentSoundObject = GameObject.FindObjectOfType<AudioController>().Play("taking_speed", null, true, true);

        if (gameController != null) {
            gameController.HideFirstPlacePrediction();
        }
    }

    /// <summary>
    /// No state check here; the caller decides when mid-air steering applies.
    /// </summary>
    public virtual void OnControllCharacterInAir(float mouseDistance) {
        
        AddEulerAngle(new Vector3(0,0,mouseDistance * pixelToAngle));
    }

    /// <summary>
    /// Each frame it turns the jumper by maxAngleChange·windSpeed·deltaTime degrees, for example
    /// 0.25·4·0.02 = 0.02°. The sign flips when the wind's angle exceeds 90° in magnitude.
    /// </summary>
    void changeAngleOnWindDirection() {

        //minus in second part becouse when wind has positive angle, and value is negative, character moves eular angle in wrong direction
        var windScale = Mathf.Abs(windController.getAngleFromVector2(windController.windDirection)) > 90 ? -1: 1;

        float angle = maxAngleChange * windController.windSpeed * Time.deltaTime;
        transform.eulerAngles += new Vector3(0, 0, 1) * (angle * windScale);
    }

    /// <summary>
    /// The ragdoll inherits the body's velocity with y flipped and damped and x raised, so (10,-5)
    /// becomes (11,4). Disabling this component stops Update and FixedUpdate until EnableJumper or
    /// ResetJumperState.
    /// </summary>
    void OnControllLost() {

        SkeletonRagdoll2D ragdoll = GetComponent<SkeletonRagdoll2D>();

        if(ragdoll != null) {
            Vector2 velocity = rgBody.velocity;
            velocity.y *= -0.8f;
            velocity.x *= 1.1f;

            rgBody.velocity = Vector2.zero;

            ragdoll.Apply();
            Debug.Log(velocity);
            ragdoll.RootRigidbody.velocity = velocity;
        }

        rgBody.isKinematic = true;

        jumperState = JumperState.OnControllLost;
        landType = LandType.FallDown;

        this.enabled = false;
        
        ChangeCameraTargetOnControllLost();
        jumperPhysicOverride.enabled = false;

        if (OnPlayerLanded != null) {
            OnPlayerLanded();
        }
    }

    /// <summary>
    /// If no child matches boneToFollowOnRagdoll, the camera keeps its current target.
    /// </summary>
    protected void ChangeCameraTargetOnControllLost() {
        Transform target = transform.Find(boneToFollowOnRagdoll);

        if(target == null) {
            return;
        }

        cameraController.target = target.gameObject;
    }

    bool isControllLost() {
        return formatedEulerAngle() > maxAngleToLostControll;
    }

    void AddEulerAngle(Vector3 angleToAdd) {
        transform.eulerAngles += angleToAdd;
    }

    /// <summary>
    /// Editor-only debug rays, drawn while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected() {
        DrawDownRay();
        DrawForces();
        DrawCarryForce();
    }

    void DrawForces() {
        if(rgBody == null) {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, rgBody.velocity.x * Vector2.right);

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position, rgBody.mass * Physics2D.gravity.y * Vector2.up);

        Gizmos.color = Color.black;
        Gizmos.DrawRay(transform.position, rgBody.velocity);
    }

    void DrawDownRay() {
        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position, Vector3.down * 5);
    }

    void DrawCarryForce() {

        Gizmos.color = Color.magenta;
        Gizmos.DrawRay(transform.position, currentCarryForce.x * Vector2.right);
        Gizmos.DrawRay(transform.position, currentCarryForce.y * Vector2.up);
    }

    /// <summary>
    /// Returns early until Start has run. StopAllCoroutines cancels pending crowd sounds, landing
    /// permission and quality sampling before the ragdoll is restored; landType is left as it was.
    /// </summary>
    public void ResetJumperState() {
        if(jumperPhysicOverride == null) {
            return;
        }
        jumpQuality = 0;
        jumpDistance = 0;
        forceAdded = false;
        this.enabled = true;
        rgBody.isKinematic = true;
        rgBody.gravityScale = 1;
        canLandSafe = true;
        canLand = false;
        rgBody.velocity = new Vector2(0, 0);
        onInroadSpeed = 0;

        StopAllCoroutines();

        StartCoroutine(restoringPosition());

        jumperPhysicOverride.enabled = true;
        jumperRotationController.enabled = true;
        jumperState = JumperState.OnStartBeam;
    }

    /// <summary>
    /// Freezes the ragdoll, snaps it to the jumper, blends back to the animated pose over 0.1 s,
    /// then removes it before the start pose and camera target are restored.
    /// </summary>
    IEnumerator restoringPosition() {
        SkeletonRagdoll2D ragdollController = GetComponent<SkeletonRagdoll2D>();

        if (ragdollController.IsActive) {
            ragdollController.RootRigidbody.isKinematic = true;
            ragdollController.SetSkeletonPosition(transform.position);
            yield return ragdollController.SmoothMix(0, 0.1f);
            ragdollController.Remove();
        }

        SetStartPose();
        cameraController.target = gameObject;
    }

    public bool ControllLost() {
        return jumperState == JumperState.OnControllLost;
    }
    public Vector2 getVelocity() {
        return rgBody.velocity;
    }

    public Vector2 getPosition() {
        return transform.position;
    }

    public Vector2 getLandPosition() {
        return landPosition;
    }

    public bool IsFlying() {
        return jumperState == JumperState.OnAir;
    }

    /// <summary>
    /// True from the inroad onward, including after landing or a crash, until a reset.
    /// </summary>
    public bool SkiStarted() {
        return jumperState != JumperState.OnStartBeam;
    }

    /// <summary>
    /// A slope contact in any state except Landing ends the jump and records its distance. An
    /// inroad contact after canLand, in the air or while landing, also ends it. The first branch
    /// sets OnControllLost, which makes the second branch's state test fail, so one contact is
    /// handled once.
    /// </summary>
    public void OnGroundColliderEnter(Collider2D collider) {

        if (!OnGroundColliderEnterEnabled()) {
            return;
        }

        if (collider.gameObject.layer == slopeLayer && jumperState != JumperState.Landing) {
            Debug.Log("Stracono rownowage na stoku");
            CalculateLandingDistance();
            OnControllLost();
            if (currentSoundObject != null) {
                currentSoundObject.GetComponent<AudioSource>().Stop();
            }
            GameObject.FindObjectOfType<AudioController>().Play("fail", null, true, false);
            StartCoroutine(PlaySoundOnPlayerLandedFail());
        }

        if (jumperState == JumperState.OnAir || jumperState == JumperState.Landing) {
            if (collider.gameObject.layer == skiLayer && canLand) {
                Debug.Log("Stracono rownowage na najezdzie");
                OnControllLost();
                if (currentSoundObject != null) {
                    currentSoundObject.GetComponent<AudioSource>().Stop();
                }
                GameObject.FindObjectOfType<AudioController>().Play("fail", null, true, false);
            }
        }

    }

    /// <summary>
    /// No ground contact matters before the start or after the jump has ended.
    /// </summary>
    protected bool OnGroundColliderEnterEnabled() {
        return jumperState != JumperState.OnStartBeam &&
        jumperState != JumperState.OnControllLost &&
          jumperState != JumperState.Landed;
    }

    public float getJumpQuality() {
        return jumpStrength;
    }

    /// <summary>
    /// Stops both input and this controller's frame updates; EnableJumper reverses both.
    /// </summary>
    public void DisableJumper() {
        inputController.enabled = false;
        this.enabled = false;
    }

    /// <summary>
    /// Input waits for current touches to be released, so a held touch is not taken as a new
    /// command.
    /// </summary>
    public void EnableJumper() {
        inputController.enabled = true;
        inputController.SetWaitingForTouchesRelease();
        this.enabled = true;
    }

    /// <summary>
    /// Reached after a clean landing via ShowSummaryWhenMaxTimePassed or from outside; it fires the
    /// same OnPlayerLanded callback as a control loss.
    /// </summary>
    public void OnCrowdReach() {
        Debug.Log("Crowd reached");

        animationsController.PlayAnimation("stand_idle", true);
        jumperPhysicOverride.enabled = false;

        if (OnPlayerLanded != null) {
            OnPlayerLanded();
        }
    }

    /// <summary>
    /// Invoked both on control loss and on OnCrowdReach.
    /// </summary>
    public Action OnPlayerLanded;

    public void SetJumperStatisticsFromUserPreferences() {

        var userPreferences = GameObject.FindObjectOfType<UserPreferences>();

        if(userPreferences != null) {

            JumperData jumper = userPreferences.playerData.jumperData;
            SetJumperStatisticsFromJumperData(jumper);
        }
    }

    /// <summary>
    /// Per-level increments used by SetJumperStatisticsFromJumperData; negative ratios shrink a
    /// value as levels rise.
    /// </summary>
    protected float ratioAngleChange = -0.2f;
    protected float ratioCarryForce = 0.005f;
    protected float ratioOnJumpMaxForceScale = 0.005f;
    protected float ratioOnAirForceScale = 0.003f;
    protected float ratioOnAirSlowingForceScale = -0.005f;
    protected float ratioOnPhysicsScale = 0.01f;
    protected float ratioMaxSafeDistance = 0.05f;
    protected float ratioToMinTelemarkDistance = -0.05f;
    protected float ratioToDistanceForWeakTelemark = -0.05f;
    protected float ratioToDistanceForLandfall = -0.055f;
    protected float ratioToDistanceForWeakLandfall = -0.0325f;
    protected float ratioToDistanceForMinimalLanding = -0.01f;

    /// <summary>
    /// Each stat is a base plus summed levels times its ratio. With landing and ski levels summing
    /// to 20, this gives maxLand 9, telemark 4, weak telemark 2, landfall 1.0, weak landfall 0.65
    /// and minimum 0.3, which shifts every landing band toward shorter distances. physicsScale goes
    /// through GetComponent, so it works even before Start has cached jumperPhysicOverride.
    /// </summary>
    public void SetJumperStatisticsFromJumperData(JumperData jumperData) {

        maxAngleChange = 8f + ((jumperData.styleLevel + jumperData.skiSuitLevel) * ratioAngleChange);

        carryForceScale = 1.75f + (jumperData.flightLevel * ratioCarryForce);

        onJumpMaxForceScale = 0.25f + (jumperData.jumpLevel * ratioOnJumpMaxForceScale);

        airForceScale = 0.65f + (jumperData.helmetLevel * ratioOnAirForceScale);

        airSlowingForceScale = 0.45f + (jumperData.helmetLevel * ratioOnAirSlowingForceScale);

        GetComponent<JumperPhysicOverride>().physicsScale = 0.9f + (jumperData.skiesLevel * ratioOnPhysicsScale);

        maxLandDistance = 8f + ((jumperData.landingLevel + jumperData.skiesLevel) * ratioMaxSafeDistance);
       
        maxTelemarkDistance = 5f + ((jumperData.landingLevel + jumperData.skiesLevel)) * ratioToMinTelemarkDistance;

        maxWeakTelemarDistance = 3f + ((jumperData.landingLevel + jumperData.skiesLevel)) * ratioToDistanceForWeakTelemark;
       
        maxLandfallDistance = 2.1f + ((jumperData.landingLevel + jumperData.skiesLevel)) * ratioToDistanceForLandfall;
        
        maxWeakLandfallDistance = 1.3f + ((jumperData.landingLevel + jumperData.skiesLevel)) * ratioToDistanceForWeakLandfall;

        minimalLandingDistance = 0.5f + ((jumperData.landingLevel + jumperData.skiesLevel)) * ratioToDistanceForMinimalLanding;
    }
}
