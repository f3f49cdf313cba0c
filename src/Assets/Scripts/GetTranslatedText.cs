/*
 * When the object starts, puts the localized string for sectionName into this object's Text,
 * turning each '#' into a line break.
 */
using UnityEngine;
using UnityEngine.UI;


public class GetTranslatedText : MonoBehaviour
{
    public string sectionName = string.Empty;
    private void Start()
    {
        SetPanelText();
    }

    public void SetPanelText()
    {
        LanguageController lc = FindObjectOfType<LanguageController>();
        if (lc != null)
        {
            string translatedString = lc.GetLocalizedString(sectionName);
			translatedString = translatedString.Replace ('#', '\n');
            gameObject.GetComponent<Text>().text = translatedString;


			// Empty or single-space results are only logged; without a LanguageController nothing
			// changes.
			if (translatedString == string.Empty || translatedString == " ") {
				print ("MISSING LANG: sectionName=" + sectionName + " -> " + translatedString);
			}
        }
    }
}
