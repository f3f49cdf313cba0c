using UnityEngine;

public class LanguageController : MonoBehaviour
{
    //User language
    public string userLanguageString;
    private SystemLanguage userLanguage;
    UserPreferences userPreferences;

    // Use this for initialization
    void Awake()
    {
        DefineConnections();
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Gets proper language string from ResourcesFolder 
    public string GetLocalizedString(string sectionName)
    {
        // A new parser opens and closes the language file on every call, so each lookup reloads it
        // from Resources.
        INIParser ini = new INIParser();
        // With userLanguageString "Polish" this loads Resources/Languages/Strings_Polish.
        string fileName = "Strings_" + userLanguageString;
        TextAsset textAsset = Resources.Load("Languages/" + fileName) as TextAsset;

        ini.Open(textAsset);
        //sectionName in our file represents a particular string 
        string data = ini.ReadValue(sectionName, "text", string.Empty);
        ini.Close();

        return data;
    }

    private void DefineConnections()
    {
        userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();
    }

    private void Initialize()
    {
        //Fixed language - Polish
        userLanguage = SystemLanguage.Polish;
        // GetLocalizedString builds the file name from this string, so it must match the enum name
        // exactly.
        userLanguageString = userLanguage.ToString();

        Debug.Log("Język w którym wyświetlamy teksty: " + userLanguageString);
    }
}
