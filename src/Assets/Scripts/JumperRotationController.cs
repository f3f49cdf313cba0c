/*
 * Tilts the jumper to follow the ground under it. It casts two rays along its local down axis from
 * points on either side of its center and turns toward the side whose ground is farther. It snaps
 * level when either ray misses the "Najazd" and "Stok" layers.
 */
using UnityEngine;

public class JumperRotationController : MonoBehaviour
{
    private int layerMask;
    private Vector3 rightRayOffset = new Vector3(1.4f, 0.2f, 0f);
    private Vector3 leftRayOffset = new Vector3(-0.85f, 0.2f, 0f);

    private float maxRayLenght = 200f;

    private void Awake()
    {
        layerMask = LayerMask.GetMask("Najazd", "Stok");
    }

    // Update is called once per frame
    void Update ()
	{
	    var downDirection = transform.TransformDirection(Vector2.down);
	    var rightRayOrigin = transform.TransformPoint(rightRayOffset);
	    var leftRayOrigin = transform.TransformPoint(leftRayOffset);

	    RaycastHit2D rightHit = Physics2D.Raycast(rightRayOrigin, downDirection, maxRayLenght , layerMask);
	    RaycastHit2D leftHit = Physics2D.Raycast(leftRayOrigin, downDirection, maxRayLenght,  layerMask);

	    if (rightHit.collider != null && leftHit.collider != null)
	    {
	        var rightHitPosition = rightHit.point;
	        var leftHitPosition = leftHit.point;

	        var rightHitDistance = Vector2.Distance(rightRayOrigin, rightHitPosition);
	        var leftHitDistance = Vector2.Distance(leftRayOrigin, leftHitPosition);

	        // The angle is half the difference of the two distances' arctangents. For example,
	        // right distance 2 and left distance 1 give 0.5 * (1.107 - 0.785) ≈ 0.161 rad. At 60
	        // fps, z then drops by about 0.161 * 57.3 * 5 / 60 ≈ 0.77° this frame, lowering the +x
	        // side. Differences under 0.01 rad are ignored.
	        var rightAngle = Mathf.Atan(rightHitDistance);
	        var leftAngle = Mathf.Atan(leftHitDistance);

	        var angle = 0.5f * (rightAngle - leftAngle);

	        if (Mathf.Abs(angle) > 0.01)
	        {
	            var euler = transform.eulerAngles;
	            euler.z -=  Mathf.Rad2Deg * angle*5f * Time.deltaTime;
	            transform.eulerAngles = euler;
	        }
	    }
	    else
	    {
	        var euler = transform.eulerAngles;
	        euler.z = 0;
	        transform.eulerAngles = euler;
	    }
	}
}
