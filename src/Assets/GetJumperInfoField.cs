/*
 * Shows one public field of the player's JumperData in a sibling Text. The field is chosen by name
 * through reflection and re-read on a fixed interval, so the label tracks changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class GetJumperInfoField : MonoBehaviour
{
    public string fieldName = string.Empty;
    public float timeBetweenIntervalsInSeconds = 1;
    protected Text textComponent;

    protected JumperData jumperData;
    protected FieldInfo field;

    protected virtual void Start()
    {
        textComponent = gameObject.GetComponent<Text>();
        jumperData = FindObjectOfType<UserPreferences>().playerData.jumperData;

        // fieldName must name a public instance field of JumperData; otherwise field is null and
        // the first read in the coroutine fails.
        field = jumperData.GetType().GetField(fieldName);

        StartCoroutine(getFieldValue(timeBetweenIntervalsInSeconds));
    }

    private IEnumerator getFieldValue(float timeBetweenIntervalsInSeconds)
    {
        while (true)
        {
            textComponent.text = field.GetValue(jumperData).ToString();
            yield return new WaitForSeconds(timeBetweenIntervalsInSeconds);
        }
    }



}
