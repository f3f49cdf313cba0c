using System;
using UnityEngine;

/// <summary>
/// Converts between jump length and total points from a points-per-meter value chosen by hill
/// category and K point.
/// </summary>
public class CalculateKPoints
{
    /// <summary>
    /// Gets the points per meter considering the k point and the hill size.
    /// </summary>
    /// <returns>The points per meter.</returns>
    /// <param name="hillSize">Hill size.</param>
    /// <param name="pointK">Point k.</param>
    static float getPointsPerMeter(int hillSize, int pointK)
    {
        // Stays 0 when hillSize is below 20 or the K point lies outside its category's table;
        // getJumpLengthFromPoints then divides by 0 and getKPoints returns only the base points.
        float pointsPerMeter = 0;
        //small hill
        if (hillSize >= 20 && hillSize <= 49)
            pointsPerMeter = smallHill(pointK);
        //medium hill
        else if (hillSize >= 50 && hillSize <= 84)
            pointsPerMeter = mediumHill(pointK);
        //normal hill
        else if (hillSize >= 85 && hillSize <= 109)
            pointsPerMeter = normalHill(pointK);
        //big hill
        else if (hillSize >= 110 && hillSize <= 184)
            pointsPerMeter = bigHill(pointK);
        //mammoth hill
        else if (hillSize >= 185)
            pointsPerMeter = mammothHill(pointK);
        return pointsPerMeter;
    }

    /// <summary>
    /// Gets the length in meter from total ski jump points.
    /// </summary>
    /// <returns>The length.</returns>
    /// <param name="hillSize">Hill size.</param>
    /// <param name="pointK">Point k.</param>
    /// <param name="score">Score.</param>
    public static float getJumpLengthFromPoints(int hillSize, int pointK, float score)
    {
        // Non-positive scores map to 0 m.
        if (score <= 0)
            return 0;
            
        float pointsPerMeter = getPointsPerMeter(hillSize, pointK);
        float jumpLength = 0;
        float pointsForKPoint = 0;
        //before k point
        if (pointK <= 170)
        {
            // The base at K switches from 60 to 120 only above K 170; this must match
            // calcPointsPerMeter so the two methods stay inverses.
            pointsForKPoint = 60;
        }
        //after k point
        else
        {
            pointsForKPoint = 120;
        }

        float scoreBeyondKPoint = score - pointsForKPoint;
        // Example: hill 120, K 120 gives 1.8 points per meter; score 78 gives 120 + 18 / 1.8 =
        // 130.0 m.
        jumpLength = pointK + scoreBeyondKPoint / pointsPerMeter;
        return (float)Math.Round(jumpLength, 1);
    }

    /// <summary>
    /// Gets the total ski jump points.
    /// </summary>
    /// <returns>The points.</returns>
    /// <param name="hillSize">Hill size.</param>
    /// <param name="pointK">Point k.</param>
    /// <param name="jumpLength">Jump length.</param>
    public static float getKPoints(int hillSize, int pointK, float jumpLength)
    {
        float pointsPerMeter = getPointsPerMeter(hillSize, pointK);
        return calcPointsPerMeter(pointsPerMeter, pointK, jumpLength);
    }

    /// <summary>
    /// Calculates and return the total number of points per meter.
    /// </summary>
    /// <returns>The number of points done per meter.</returns>
    /// <param name="pointsPerMeter">Points per meter.</param>
    /// <param name="pointK">Point k.</param>
    /// <param name="jumpLength">Jump length.</param>
    static float calcPointsPerMeter(float pointsPerMeter, int pointK, float jumpLength)
    {
        float totalPoints = 0;
        //before k point
        if (pointK <= 170)
            totalPoints += 60;
        //after k point
        else
            totalPoints += 120;

        //count the total points from the k point and calculate the total points
        float distanceFromKPoint = jumpLength - pointK;
        // Example: hill 100, K 90 gives 2.0 points per meter; 95 m gives 60 + 5 * 2.0 = 70.0
        // points, and 85 m gives 50.0.
        float jumpPoints = totalPoints + distanceFromKPoint * pointsPerMeter;
        // Both directions round to one decimal, so a round trip can drift by a tenth.
        jumpPoints = (float)Math.Round(jumpPoints, 1);
        return jumpPoints;
    }

    /// <summary>
    /// Gets the points for every point k considering the small hill.
    /// </summary>
    /// <returns>The hill.</returns>
    /// <param name="pointK">Point k.</param>
    static float smallHill(int pointK)
    {
        // Each table covers only its own K ranges; any other K returns 0 even if the hill size is
        // valid.
        if (pointK >= 20 && pointK <= 24)
            return 4.8f;
        else if (pointK >= 25 && pointK <= 29)
            return 4.4f;
        else if (pointK >= 30 && pointK <= 34)
            return 4.0f;
        else if (pointK >= 35 && pointK <= 39)
            return 3.6f;
        else if (pointK >= 40 && pointK <= 44)
            return 3.2f;
        else
            return 0;
    }

    /// <summary>
    /// Gets the points for every point k considering the medium hill.
    /// </summary>
    /// <returns>The hill.</returns>
    /// <param name="pointK">Point k.</param>
    static float mediumHill(int pointK)
    {
        if (pointK >= 45 && pointK <= 49)
            return 3.2f;
        else if (pointK >= 50 && pointK <= 59)
            return 2.8f;
        else if (pointK >= 60 && pointK <= 69)
            return 2.4f;
        else if (pointK >= 70 && pointK <= 74)
            return 2.2f;
        else
            return 0;
    }

    /// <summary>
    /// Gets the points for every point k considering the normal hill.
    /// </summary>
    /// <returns>The hill.</returns>
    /// <param name="pointK">Point k.</param>
    static float normalHill(int pointK)
    {
        if (pointK >= 75 && pointK <= 79)
            return 2.2f;
        else if (pointK >= 80 && pointK <= 99)
            return 2.0f;
        else
            return 0;
    }

    /// <summary>
    /// Gets the points for every point k considering the big hill.
    /// </summary>
    /// <returns>The hill.</returns>
    /// <param name="pointK">Point k.</param>
    static float bigHill(int pointK)
    {
        if (pointK >= 100 && pointK <= 169)
            return 1.8f;
        else
            return 0;
    }

    /// <summary>
    /// Gets the points for every point k considering the mammoth hill.
    /// </summary>
    /// <returns>The hill.</returns>
    /// <param name="pointK">Point k.</param>
    static float mammothHill(int pointK)
    {
        // K 170 itself gets 1.2 points per meter but still the 60-point base, since the 120 base
        // starts at 171.
        if (pointK >= 170)
            return 1.2f;
        else
            return 0;
    }
}
