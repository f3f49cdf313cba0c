/*
 * Replaces the built-in physics for the jumper while it is on the ground. On the in-run, it
 * raycasts to the "Najazd" layer, pulls the jumper onto the hit point and adds slope acceleration
 * along x. Once landed, it raycasts to the "Stok" layer and drives the jumper toward the object
 * named "Crowd". It speeds up while far away, slows linearly within slowingDistance, then stops
 * and notifies the JumperController. Position snapping runs in Update and velocity changes run in
 * FixedUpdate, both chosen by controller.jumperState.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumperPhysicOverride : MonoBehaviour
{
    private Rigidbody2D rgBody;
    private Collider2D collier;
    private JumperController controller;

    private int layerMask;
    private int slopeMask;
    private int skiHillMask;
    private float rayLenght = 20f;

    [Range(0f, 2f)]
    [SerializeField]
    public float physicsScale = 0.9f;

    private GameObject crowd;
    private Transform crowdTransform;
    /// <summary>
    /// Cached once in Start, so the target does not follow the crowd if it moves later.
    /// </summary>
    private Vector3 crowdPosition;
    private float slowingDistance = 20f;
    private Vector2 maxVelocity = new Vector2(45f, 0f);
    private Vector2 lastFrameVelocity = new Vector2(45f, 0f);
    

    private void Start()
    {
        rgBody = GetComponent<Rigidbody2D>();
        collier = GetComponent<Collider2D>();
        controller = GetComponent<JumperController>();
        layerMask = LayerMask.GetMask("Najazd", "Stok");
        skiHillMask = LayerMask.GetMask("Najazd");
        slopeMask = LayerMask.GetMask("Stok");

        crowd = GameObject.Find("Crowd");
        if (crowd != null)
        {
            crowdTransform = crowd.transform;
            crowdPosition = crowdTransform.position;
        }
        else
        {
            new KeyNotFoundException("Nie znaleziono obiektu o nazwie Crowd");
        }
        
        
    }

    private void Update()
    {
        RaycastHit2D hit = new RaycastHit2D();
        
        if (controller.jumperState == JumperState.OnInroad)
        {
            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down),
                rayLenght, skiHillMask);
        }
        else if (controller.jumperState == JumperState.Landed)
        {
            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down),
                rayLenght, slopeMask);
        }

        if (hit.collider != null)
        {
            // With t = Time.deltaTime * 0.5, the result lies very close to the hit point. At 60
            // fps t ≈ 0.008, so the jumper ends up only 0.8% of the way from the ground point back
            // toward its old position, which keeps it on the surface below.
            transform.position = Vector2.LerpUnclamped(hit.point, transform.position, Time.deltaTime * 0.5f);
        }
    }

    private void FixedUpdate()
    {
        if (!controller.SkiStarted() || controller.ControllLost())
        {
            return;
        }


        if (controller.jumperState == JumperState.OnInroad)
        {
            OverrideJumperPhysics();
        }

        if (controller.jumperState == JumperState.Landed)
        {
            OverridePhysicsOnRideToCrowd();
        }
        
    }

    protected void OverrideJumperPhysics()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down),
            rayLenght, skiHillMask);
        
        if (hit.collider == null)
        {
            // Off the ramp, gravity is added by hand. Inside FixedUpdate, Time.deltaTime returns
            // the fixed step.
            rgBody.velocity += Physics2D.gravity * Time.deltaTime;
            return;
        }

        // Gravity is split along the tilted body. Example: mass 1, gravity y -9.81 and z = 330°
        // give sin -0.5 and cos 0.866, so the parallel force is 4.905 and the normal force -8.5.
        // With friction 0.1, parallel minus friction is 5.755, and after physicsScale 0.9 and the
        // 0.6 factor about 3.1 per second is added to x velocity. Only the x component changes.
        var angleInRadians = Mathf.Deg2Rad * transform.eulerAngles.z;
        var downForce = rgBody.mass * Physics2D.gravity.y;

        var forceParallelToGround = downForce * Mathf.Sin(angleInRadians);
        var forcePerpendicularToGround = downForce * Mathf.Cos(angleInRadians);

        var friction = forcePerpendicularToGround * collier.friction;
        var addedFoceX = physicsScale * 0.6f * ((forceParallelToGround - friction) / rgBody.mass) * Time.deltaTime;

        rgBody.velocity += new Vector2(addedFoceX, 0);
    }

    protected void OverridePhysicsOnRideToCrowd()
    {
        if (crowd == null)
        {
            Debug.Log("No crowd");
            OnCrowdReached();
            return;
        }
        
        var currentPosition = transform.position;
        // Signed x distance to the crowd. Once the jumper is within 0.5 of the crowd, or past it
        // (negative), it counts as reached.
        var distance = crowdPosition.x - currentPosition.x;

        if (distance < 0.5f)
        {
            OnCrowdReached();
            return;
        }
        
        float absDistance = Mathf.Abs(distance);

        // Beyond slowingDistance (20), x speed grows by 5 per second and the whole velocity is
        // clamped to a magnitude of 45. The result is stored so the slowdown can scale from it.
        if (absDistance > slowingDistance)
        {
            var vel = rgBody.velocity;
            vel.x += Time.deltaTime * 5f;
            rgBody.velocity = Vector2.ClampMagnitude(vel, maxVelocity.x);
            lastFrameVelocity = rgBody.velocity;
        }
        else
        {

            // Inside the zone, speed falls linearly with distance from the velocity stored when
            // the zone was entered: 10 units away with a stored (45, 0) gives (22.5, 0). If the
            // jumper never was outside the zone, the initial (45, 0) is used.
            rgBody.velocity = lastFrameVelocity * (absDistance / slowingDistance);
        }
        
    }

    protected void OnCrowdReached()
    {
        rgBody.velocity = Vector2.zero;
        controller.OnCrowdReach();
    }
    
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position, new Vector2(0.5f, 0.5f));
    }
}
