/*
 * Works out positions relative to the ski hill from the scene's SkiHillEnd and Slope objects and
 * this object's MeshRenderer bounds. CalculatePositionOnSlopeDistance searches the slope's
 * PolygonCollider2D outline for the point at a given straight-line distance from the hill end, in
 * the slope's local space, and returns it in world space. getJumpRatioFromPosition rates a
 * horizontal position from 0 to 1 against a "perfect" point set back from the right edge of the
 * mesh bounds. The rating falls off toward a left limit on one side and toward the bounds' right
 * edge on the other. Awake must run before either method, since both use the references it caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkiHillController : MonoBehaviour
{
    /// <summary>
    /// Distance of the perfect jump point from the right edge of the mesh bounds, as a percentage
    /// of the bounds' width.
    /// </summary>
    [SerializeField]
    [Range(0, 100)]
    private float percentOnPerfectJump = 4;
    /// <summary>
    /// World units to the left of the perfect point at which the left-side rating bottoms out at
    /// minimalForce.
    /// </summary>
    [Range(0.5f, 50)]
    [SerializeField]
    private float leftDistanceOfJump = 1;
    /// <summary>
    /// Lowest rating a take-off inside the rated range can get, and the value returned when no
    /// MeshRenderer is present.
    /// </summary>
    private float minimalForce = 0.5f;
    private SkiHillEnd skiHillEnd;
    private Slope slope;

    private MeshRenderer meshRenderer;

    private void Awake()
    {
        skiHillEnd = FindObjectOfType<SkiHillEnd>();
        slope = FindObjectOfType<Slope>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Returns (999, 999, 999) instead of throwing on any exception: when no outline point lies on
    /// one side of the target distance (Min or Max of an empty sequence), or when a scene reference
    /// is missing.
    /// </summary>
    public Vector3 CalculatePositionOnSlopeDistance(float distance)
    {
        try
        {
            Vector3 endPosition = skiHillEnd.transform.position;
            // Works in the slope's local space because the collider's points are local; z is
            // dropped when this Vector3 is passed as a Vector2.
            Vector3 translatedPosition = slope.transform.InverseTransformPoint(endPosition);
            PolygonCollider2D slopeCollider = slope.GetComponent<PolygonCollider2D>();
            Vector2[] slopePoints = slopeCollider.points;
            List<float> distnaces = CalculatePointsDistances(slopePoints, translatedPosition, distance);
            // Of the signed distances, the smallest positive one is the nearest point past the
            // target distance, and the largest negative one is the nearest point short of it.
            // These two points bracket the target.
            float smallerValue = distnaces.Where(x => x > 0).Min();
            float biggerValue = distnaces.Where(x => x < 0).Max();
            int smallerValuePosition = distnaces.FindIndex(x => x == smallerValue);
            int biggerValuePosition = distnaces.FindIndex(x => x == biggerValue);
            Vector2 smallerPosition = slopePoints[smallerValuePosition];
            Vector2 biggerPosition = slopePoints[biggerValuePosition];
            // The point short of the distance is passed first, so the search starts there and
            // moves toward the point past it.
            Vector2 targetPositionVector = this.GetNearestPosition(biggerPosition, smallerPosition, translatedPosition, distance);

            targetPositionVector = slope.transform.TransformPoint(targetPositionVector);
            return targetPositionVector;
        }
        catch (Exception)
        {
            return new Vector3(999f, 999f, 999f);
        }
    }

    /// <summary>
    /// Starting at smallerPosition, each pass moves 10% of the remaining gap toward biggerPosition
    /// while the error |distance to basePosition − kPoint| keeps shrinking. It stops on the first
    /// pass where the error does not improve and returns the position last evaluated. After 20
    /// passes 0.9^20 ≈ 12% of the first gap still remains, so the result is approximate.
    /// </summary>
    protected Vector2 GetNearestPosition(Vector2 smallerPosition, Vector2 biggerPosition, Vector2 basePosition, float kPoint)
    {
        float epsion = float.MaxValue;
        Vector2 finalValue = smallerPosition;
        for (int i = 0; i < 20; i++)
        {
            float distanceFromBasePoint = Vector2.Distance(finalValue, basePosition);
            float newEpsilon = Mathf.Abs(distanceFromBasePoint - kPoint);
            if (newEpsilon < epsion)
            {
                epsion = newEpsilon;
                finalValue = Vector2.Lerp(finalValue, biggerPosition, 0.1f);
            }
            else
            {
                break;
            }
        }
        return finalValue;
    }

    /// <summary>
    /// Entries are signed: a point 12 units from basePosition with kDistance 10 gives 2, and one 7
    /// units away gives −3. Indices match points.
    /// </summary>
    protected List<float> CalculatePointsDistances(Vector2[] points, Vector2 basePosition, float kDistance)
    {
        List<float> distances = new List<float>();
        for (int i = 0; i < points.Length; i++)
        {
            float distance = Vector2.Distance(points[i], basePosition) - kDistance;
            distances.Add(distance);
        }
        return distances;
    }

    /// <summary>
    /// Positions right of the perfect point are rated against the right edge of the bounds; any
    /// other position is rated against the left limit. Only x is compared.
    /// </summary>
    public float getJumpRatioFromPosition(Vector2 position)
    {
        if (meshRenderer == null)
        {
            return minimalForce;
        }
        Vector2 perfectJump = getSlopPerfectPoint();
        float returnValue = 0;
        if (position.x > perfectJump.x)
        {
            returnValue = getRatioOnRight(position, perfectJump);
        }
        else
        {
            returnValue = getRatioOnLeft(position, perfectJump);
        }
        return Mathf.Clamp(returnValue, 0f, 1f);
    }

    /// <summary>
    /// Falls linearly from 1 at the perfect point to 0.5 at the left limit. With leftDistanceOfJump
    /// 1, a position 0.5 left gives 0.5·(1−0.5)+0.5 = 0.75. Beyond the limit it returns
    /// minimalForce.
    /// </summary>
    protected float getRatioOnLeft(Vector2 position, Vector2 perfectJump)
    {
        Vector2 leftMaxPosition = getLeftMaxPosition();
        float distanceFromTarget = Mathf.Abs(position.x - perfectJump.x);
        float ratio = Mathf.Abs(leftMaxPosition.x - perfectJump.x);
        if (distanceFromTarget > ratio)
        {
            return minimalForce;
        }
        return Mathf.Clamp(0.5f * (1f - distanceFromTarget / ratio) + 0.5f, minimalForce, 1f);
    }

    /// <summary>
    /// Falls linearly from 1 at the perfect point toward 0 at the bounds' right edge, but never
    /// below minimalForce inside that range. Past the edge it returns 0. With the perfect point at
    /// x 96 and the edge at 100, x 97 gives 0.75 and x 98 gives 0.5.
    /// </summary>
    protected float getRatioOnRight(Vector2 position, Vector2 perfectJump)
    {
        Vector2 endPosition = getEndOfSlopPosition();
        float distanceFromTarget = Mathf.Abs(position.x - perfectJump.x);
        float ratio = Mathf.Abs(endPosition.x - perfectJump.x);
        if (distanceFromTarget > ratio)
        {
            return 0f;
        }
        return Mathf.Max(1f - distanceFromTarget / ratio, minimalForce);
    }

    public Vector2 getLeftMaxPosition()
    {
        Vector2 perfectPosition = getSlopPerfectPoint();
        return getLeftMaxPosition(perfectPosition);
    }

    /// <summary>
    /// Moves only x; y keeps the perfect point's height. The Vector2 is a copy, so the caller's
    /// value is unchanged.
    /// </summary>
    public Vector2 getLeftMaxPosition(Vector2 perfectPosition)
    {
        perfectPosition.x = perfectPosition.x - leftDistanceOfJump;
        return perfectPosition;
    }

    /// <summary>
    /// Right edge of the world-space mesh bounds, at the bounds' centre height.
    /// </summary>
    public Vector2 getEndOfSlopPosition()
    {
        Vector2 positionOfSkiJump = meshRenderer.bounds.center;
        positionOfSkiJump.x += meshRenderer.bounds.size.x * 0.5f;
        return positionOfSkiJump;
    }

    /// <summary>
    /// Right edge minus percentOnPerfectJump percent of the width. For a width of 200 and 4%, this
    /// is 8 units left of the edge.
    /// </summary>
    public Vector2 getSlopPerfectPoint()
    {
        Vector2 positionOfSkiJump = meshRenderer.bounds.center;
        positionOfSkiJump.x += meshRenderer.bounds.size.x * 0.5f;
        Vector2 perfecPositionOfSkiJump = positionOfSkiJump;
         perfecPositionOfSkiJump.x -= meshRenderer.bounds.size.x * percentOnPerfectJump / 100f;
        return perfecPositionOfSkiJump;
    }

    /// <summary>
    /// Editor-only markers. Blue shows the bounds, cyan the right edge, red the perfect point and
    /// black the left limit and right edge. The red and black markers are lowered by a quarter of
    /// the bounds' height, which the runtime calculations do not do. The renderer is fetched here
    /// rather than read from the field set in Awake.
    /// </summary>
    private void OnDrawGizmos()
    {
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(renderer.bounds.center, renderer.bounds.size);
        Vector2 meshCenter = renderer.bounds.center;
        meshCenter.x += renderer.bounds.size.x * 0.5f;
        Vector2 jumpPoint = meshCenter + new Vector2(0f, -50);
        Vector2 endPoint = meshCenter + new Vector2(0f, 50);
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(jumpPoint, endPoint);
        Gizmos.DrawSphere(renderer.bounds.center, 1);
        Gizmos.color = Color.red;
        Vector2 perfectJumpPoint = meshCenter;
        perfectJumpPoint.x -= renderer.bounds.size.x * this.percentOnPerfectJump / 100f;
        perfectJumpPoint.y -= renderer.bounds.size.y * .25f;
        Gizmos.DrawLine(perfectJumpPoint + new Vector2(0, -25), perfectJumpPoint + new Vector2(0, 25f));
        Gizmos.color = Color.black;
        perfectJumpPoint.x = perfectJumpPoint.x - this.leftDistanceOfJump;
        Vector2 endOfRamp = meshCenter - new Vector2(0f, renderer.bounds.size.y * .25f);
        Gizmos.DrawLine(perfectJumpPoint + new Vector2(0, -25), perfectJumpPoint + new Vector2(0, 25f));
        Gizmos.DrawLine(endOfRamp + new Vector2(0, -25), endOfRamp + new Vector2(0, 25f));
    }
}
