/*
 * Score multipliers: one global and one per jump zone, defaulting to 1.
 */
using UnityEngine;

public class DifficultLevelInfo
{
    public float global = 1;
    public float[] zones = {1 , 1, 1, 1, 1, 1};
}
