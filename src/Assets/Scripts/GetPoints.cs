/*
 * Shows the player's unused points in a child Text, re-reading them at a fixed interval with
 * digits grouped in threes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GetPoints : MonoBehaviour
{
    private Text textComponent;
    private UserPreferences userPreferences;
    public float timeBetweenIntervalsInSeconds = 1f;

    private void Start()
    {
        textComponent = gameObject.GetComponentInChildren<Text>();
        userPreferences = FindObjectOfType<UserPreferences>();

        StartCoroutine (getPointsCoroutine (timeBetweenIntervalsInSeconds));
    }

    /// <summary>
    /// Builds the string from the last digit backwards, putting a space before every fourth digit:
    /// 1234567 becomes "1 234 567".
    /// </summary>
    private string formatPoints(int value){
        string str = value.ToString();
        string ret = string.Empty;
        int counter = 0;
        for (int i = str.Length - 1; i >= 0; i--) 
        {
            if (counter == 3)
            {
                ret = str[i] + " " + ret;

                // Zero the counter
                counter = 0;
            }
            else
            {
                ret = str[i] + ret;
            }
            counter += 1;
        }
        return ret;
    }


    /// <summary>
    /// The interval is passed once at Start, so changing the field later does not affect the
    /// running loop.
    /// </summary>
    IEnumerator getPointsCoroutine(float timeBetweenIntervalsInSeconds)
    {
        while (true)
        {
            textComponent.text = formatPoints (userPreferences.playerData.jumperData.unusedPoints);
            yield return new WaitForSeconds (timeBetweenIntervalsInSeconds);
        }
    }
}
