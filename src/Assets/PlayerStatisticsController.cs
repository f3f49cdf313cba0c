/*
 * Debug readout of the jumper's physics. After a one-second delay it refreshes speed, speed
 * components, jump distance and jump quality in UI texts every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
    To testowanie danych na temat działania fizyki. 
    Wyniki pomiarów na UI

*/

public class PlayerStatisticsController : MonoBehaviour
{

    public Text speedXValue;
    public Text speedYValue;
    public Text speedValue;
    public Text distance;
    public Text jumpQuality;
    public JumperController jumperController;
    public Transform slopEnd;

    /// <summary>
    /// Fixed-point format with two decimals, so 12.3456 shows as 12.35.
    /// </summary>
    private string formatType = "F2";


    /// <summary>
    /// Start runs as a coroutine. The JumperController and the SkiHillEnd transform are looked up
    /// before the delay, replacing any references set in the Inspector.
    /// </summary>
    private IEnumerator Start()
    {
        jumperController = FindObjectOfType<JumperController>();
        slopEnd = FindObjectOfType<SkiHillEnd>().transform;
        yield return new WaitForSeconds(1f);
        while (true)
        {
            UpdateSpeedUI();
            UpdateJumpDistance();
            UpdateJumpQuality();
            yield return new WaitForSeconds(0.1f);
        }
    }

    protected void UpdateSpeedUI()
    {
        Vector2 velocity = jumperController.getVelocity();
        speedValue.text = velocity.magnitude.ToString(formatType);
        speedXValue.text = velocity.x.ToString(formatType);
        speedYValue.text = velocity.y.ToString(formatType);
    }

    protected void UpdateJumpDistance()
    {
        distance.text = jumperController.jumpDistance.ToString();
    }

    protected void UpdateJumpQuality()
    {
        jumpQuality.text = jumperController.getJumpQuality().ToString(formatType);
    }


}
