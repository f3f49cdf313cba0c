/*
 * Empty marker component that SkiHillController locates to find the hill end.
 */
using UnityEngine;

public class SkiHillEnd : MonoBehaviour
{
}
