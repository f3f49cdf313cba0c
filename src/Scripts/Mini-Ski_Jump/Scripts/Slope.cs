/*
 * Empty marker component whose PolygonCollider2D outline SkiHillController reads.
 */
using UnityEngine;

public class Slope : MonoBehaviour
{
}
