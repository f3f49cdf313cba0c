/*
 * Keeps a separate shadow sprite on the ground under the jumper. Awake builds an unparented
 * GameObject with a sprite loaded from Resources. Each frame, the shadow moves to where a ray from
 * the jumper meets the "Najazd" or "Stok" layers, fades with distance, and rotates to match either
 * the jumper or a blended angle. When control is lost, the shadow is made fully transparent and
 * stops moving.
 */
using UnityEngine;

public class JumperShadowController : MonoBehaviour
{
    private int layerMask;
    private GameObject shadow;
    private SpriteRenderer shadowRenderer;
    private JumperController jumperController;
    private Vector2 shadowOffset = new Vector2(0.15f, 0f);

    private Vector2 onAirDirection = new Vector2(-0.1f, -1f);

    private float alphaDiffrence;

    private string spriteName = "SJC_Skoczek_Cien";
    private float maxCastShadowDinstance = 20f;

    private float maxAlpha = 0.1f;
    /// <summary>
    /// maxAlpha is lower than minAlpha, so alphaDiffrence is -0.15 and the shadow fades as the
    /// jumper rises: distance 0 gives alpha 0.25, 10 gives 0.175, and 20 gives 0.1.
    /// </summary>
    private float minAlpha = 0.25f;

    private void Awake()
    {
        layerMask = LayerMask.GetMask("Najazd", "Stok");
        alphaDiffrence = maxAlpha - minAlpha;
        jumperController = GetComponent<JumperController>();
        CreateShadow();
    }

    private void Start()
    {
        SetShadowPosition();
    }

    private void CreateShadow()
    {
        shadow = new GameObject("JumperShadow");
        shadowRenderer = shadow.AddComponent<SpriteRenderer>();
        shadowRenderer.sprite = Resources.Load<Sprite>(spriteName);
    }

    // Update is called once per frame
    void Update ()
	{
	    if (jumperController.jumperState == JumperState.OnControllLost)
	    {
	        if (shadowRenderer.color.a != 0)
	        {
	            var newColor = shadowRenderer.color;
	            newColor.a = 0;
	            shadowRenderer.color = newColor;
	        }
	    }
	    else
	    {
	        SetShadowPosition();
	    }
	}

    private void SetShadowPosition()
    {
        RaycastHit2D hit = new RaycastHit2D();
        Vector2 hitPoint;
        if (!isJumperGrounded())
        {
            // In the air, the ray goes in a fixed world direction, slightly to the left and down,
            // instead of along the tilted body. If either ray misses, the shadow keeps its
            // previous position, color and rotation.
            hit = Physics2D.Raycast(transform.position, onAirDirection, maxCastShadowDinstance, layerMask);
            if (hit.collider == null)
            {
                return;
            }

            hitPoint = hit.point;
        }
        else
        {
            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector2.down),
                maxCastShadowDinstance, layerMask);

            if (hit.collider == null)
            {
                return;
            }

            hitPoint = hit.point;
        }

        

        var hitDistance = Vector2.Distance(transform.position, hitPoint);
        shadow.transform.position = hitPoint + shadowOffset;

        var shadowColor = shadowRenderer.color;
        var ratio = hitDistance/maxCastShadowDinstance;
        // The blend reaches 1 at a distance of 2. At distance 1, the airborne rotation lies
        // halfway between the jumper's angle and the target angle.
        var rotationBlend = Mathf.Min(hitDistance / 2f, 1f);

        shadowColor.a = minAlpha + alphaDiffrence * ratio;
        shadowRenderer.color = shadowColor;

        if (!isJumperGrounded())
        {
            var shadowRotation = Vector3.zero;
            // Vector2.Angle treats the two world positions as vectors from the origin and returns
            // the unsigned angle between them.
            shadowRotation.z = Mathf.LerpAngle(jumperController.transform.eulerAngles.z,
                Vector2.Angle(shadow.transform.position, transform.position), rotationBlend);
            shadow.transform.eulerAngles = shadowRotation;
        }
        else
        {
            shadow.transform.eulerAngles = transform.eulerAngles;
        }
    }

    /// <summary>
    /// Only OnInroad and Landed count as grounded; every other state uses the airborne ray and
    /// rotation.
    /// </summary>
    protected bool isJumperGrounded()
    {
        if (jumperController.jumperState == JumperState.OnInroad || jumperController.jumperState == JumperState.Landed)
        {
            return true;
        }

        return false;
    }
}
