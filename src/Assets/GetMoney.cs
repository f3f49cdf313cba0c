/*
 * Keeps a child Text showing the player's money, with a space between each group of three digits,
 * refreshed on a fixed interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetMoney : MonoBehaviour
{

    public float timeBetweenIntervalsInSeconds = 1;



    private Text textComponent;
    private UserPreferences userPreferences;

    // Start is called before the first frame update
    void Start()
    {
        textComponent = gameObject.GetComponentInChildren<Text>();
        userPreferences = FindObjectOfType<UserPreferences>();
        StartCoroutine(getMoneyCoroutine(timeBetweenIntervalsInSeconds));
    }

    /// <summary>
    /// Walks the digits from the right and puts a space before every fourth digit counted from the
    /// end. Example for 1234567: "7", "67", "567", "4 567", "34 567", "234 567", then "1 234 567".
    /// </summary>
    private string formatMoney(int money)
    {
        string occurenceString = money.ToString();
        string realString = string.Empty;

        int j = 0;
        for (int i = occurenceString.Length - 1; i >= 0; i--)
        {
            if (j == 3)
            {
                realString = occurenceString[i] + " " + realString;
                j = 0;
            }
            else
            {
                realString = occurenceString[i] + realString;
            }
            j++;
        }

        return realString;
    }

    private IEnumerator getMoneyCoroutine(float timeBetweenIntervalsInSeconds)
    {
        while (true)
        {
            
            textComponent.text = formatMoney( userPreferences.playerData.money );
            yield return new WaitForSeconds(timeBetweenIntervalsInSeconds);
        }
    }


}
