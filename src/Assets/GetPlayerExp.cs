/*
 * Shows the character level and moves an experience bar on a fixed interval. The bar's x position
 * runs from barStart at zero experience toward barEnd, in proportion to current experience over
 * the experience needed for the next level. When there is no next level, the bar sits at barEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GetPlayerExp : MonoBehaviour
{
    private Text textCounter;
    private UserPreferences userPreferences;
    private Globals globals;

    private RectTransform bar;

    private int barStart = -155;
    private int barEnd = 198;
    private int barWidth;


    public float timeBetweenIntervalsInSeconds = 1;



    void Start()
    {
        textCounter = gameObject.GetComponent<RectTransform>().transform.Find("LevelCounter").GetComponentInChildren<Text>();

        bar = gameObject.GetComponent<RectTransform>().transform.Find("LevelBar").GetComponent<RectTransform>();

        userPreferences = FindObjectOfType<UserPreferences>();
        globals = FindObjectOfType<Globals>();

        // Gives 155 + 198 = 353 units between the empty and full positions.
        barWidth = Mathf.Abs(barStart) + Mathf.Abs(barEnd);



        StartCoroutine(getPlayerExpCoroutine(timeBetweenIntervalsInSeconds));
    }

    private IEnumerator getPlayerExpCoroutine(float timeBetweenIntervalsInSeconds)
    {
        while (true)
        {
            setLevel();
            calcPositionBar();

            yield return new WaitForSeconds(timeBetweenIntervalsInSeconds);
        }
    }


    private void setLevel()
    {
        textCounter.text = userPreferences.playerData.jumperData.characterLevel.ToString();
    }

    private void calcPositionBar()
    {

        LevelExp nextLevel = globals.playerExpInfo.getNextLevel();
        if (nextLevel == null)
        {
            bar.position = new Vector3(
                barEnd, bar.position.y, bar.position.z);
        }
        else
        {
            int prev_exp = userPreferences.playerData.jumperData.currentExp;
            // Uses integer arithmetic. Example: 50 of 200 exp gives 353*50/200 = 88, so x = 88 -
            // 155 = -67.
            int newBarWidth = barWidth * prev_exp / nextLevel.exp;
            bar.position = new Vector3(
                newBarWidth + barStart, bar.position.y, bar.position.z);
        }

    }
}
