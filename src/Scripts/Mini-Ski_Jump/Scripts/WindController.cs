/*
 * Simulates wind for the jump and shows it on the UI. A coroutine started in Start runs every
 * ActualizeTime seconds. Each run rotates windDirection by a random angle of up to ±maxAngleSpeed
 * degrees and nudges windSpeed within 0.5–4, unless those changes are switched off. It then
 * recomputes pointerAngle. Every frame, the cursor image is eased toward pointerAngle and the
 * speed is printed. Callers can freeze the random changes or set the direction and speed directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class WindController : MonoBehaviour
{
    public Image windCursor;
    public Text windSpeedText;
    public Vector2 windDirection = new Vector2();
    protected float pointerAngle;
    [Range(0.5f, 4f)]
    public float windSpeed;
    public float maxWindChangeAngle = 45f;
    public float maxAngleSpeed = 36f;
    [Range(0.05f, 1f)]
    public float maxWindSpeedChange = .3f;
    
    [SerializeField]
    protected float ActualizeTime = 0.25f;

    private string windFormat = "0.00";
    private string windOffset = " m/s";

    private bool changeDirection = true;
    private bool changeSpeed = true;

    private void Start()
    {
        setRandomDirection();
        StartCoroutine(changeWindDirection());
    }

    private void UpdateWindDirectionDataOnUI()
    {
        // Passing deltaTime as t moves the cursor a fraction of the remaining angle each frame, so
        // it eases in rather than snapping. LerpAngle takes the short way across 0/360.
        windCursor.transform.eulerAngles = new Vector3(0f, 0f,
        Mathf.LerpAngle(windCursor.transform.eulerAngles.z, pointerAngle, Time.deltaTime));
        windSpeedText.text = windSpeed.ToString(windFormat) + windOffset;
    }

    protected void Update()
    {
        UpdateWindDirectionDataOnUI();
    }

    IEnumerator changeWindDirection()
    {
        while (true)
        {
            if (changeDirection)
            {
                windDirection = GetNewWinDirection();
            }
            if (changeSpeed)
            {
                changeWindSpeed();
            }
            // Runs even when both changes are frozen, so values set from outside still reach the
            // cursor.
            pointerAngle = getAngleFromVector2(windDirection);
            yield return new WaitForSeconds(ActualizeTime);
        }
    }

    protected Vector2 GetNewWinDirection()
    {
        // With the default 36, each update turns the wind by a random amount between −36 and +36
        // degrees.
        float angle = maxAngleSpeed * UnityEngine.Random.Range(-1f, 1f);
        float s = Mathf.Cos(angle * Mathf.Deg2Rad);
        float t = Mathf.Sin(angle * Mathf.Deg2Rad);
        // Rotates the current vector counter-clockwise by angle, which keeps its length.
        Vector2 newRotation = new Vector2(windDirection.x * s - windDirection.y * t,
        windDirection.x * t + windDirection.y * s);
        return newRotation;
    }

    protected void changeWindSpeed()
    {
        // For example, 3.9 plus a change of +0.3 gives 4.2, which is clamped to 4.
        windSpeed = Mathf.Clamp(windSpeed + Random.Range(-1f, 1f) * maxWindSpeedChange, 0.5f, 4f);
    }


    public float getAngleFromVector2(Vector2 direction)
    {
        // Vector2.Angle gives 0–180 from straight up, and the sign of x makes leftward wind
        // negative. Mathf.Sign returns 1 for x = 0.
        return Vector2.Angle(Vector2.up, direction) * Mathf.Sign(direction.x);
    }

    public void setRandomDirection()
    {
        // Each component is drawn separately, so the vector's length varies and is not normalised.
        float x = Random.Range(-1f, 1f);
        float y = Random.Range(-1f, 1f);
        windDirection = new Vector2(x, y);
    }
    public void PreventChangingValues()
    {
        changeSpeed = false;
        changeDirection = false;
    }

    public void SetWindDirection(float angle)
    {
        // Rotating up (0,1) by 360 − angle gives (−sin, cos). Input 90 yields (1, 0), which
        // getAngleFromVector2 maps back to 90.
        angle = 360f - angle;
        float s = Mathf.Cos(angle * Mathf.Deg2Rad);
        float t = Mathf.Sin(angle * Mathf.Deg2Rad);
        Vector2 newRotation = new Vector2(0 * s - 1 * t,
        0 * t + 1 *  s);
        // changeDirection is left as it is, so the coroutine may keep rotating this direction.
        windDirection = newRotation;
        UpdateWindDirectionDataOnUI();
    }
    public void SetWindSpeed(float speed)
    {
        // Freezes only the random speed drift; direction drift continues unless
        // PreventChangingValues is called.
        changeSpeed = false;
        windSpeed = speed;
        UpdateWindDirectionDataOnUI();
    }
}
