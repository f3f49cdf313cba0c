/*
 * Runs the setup screen where the player picks a male or female avatar and types a nickname; both
 * are saved in UserPreferences. An empty saved name marks a first run: the player gets a
 * placeholder name and Ready loads TutorialScene, otherwise Ready loads MainMenu. Scenes load
 * through the loading canvas. Start also fades out the sign-in panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class PickAvatarAndNicknameSceneController : MonoBehaviour {

    //Animator of panel picking character
    public Animator pickAvatarAnimator;

    //Animator of googe plasy panel
    Animator googlePlaySigningInPanelAnimator;

    UserPreferences userPreferences;

    LoadingCanvasController loadingCanvasController;

    InputField nicknameInputField;

    PickCharacterController maleCharacter;
    PickCharacterController femaleCharacter;

    /// <summary>
    /// 0 for male and 1 for female; it starts at 0, so Ready without a click saves MALE.
    /// </summary>
    int choosenCharacter;
    /// <summary>
    /// Set only in Start when the saved name was empty; it picks the tutorial over the main menu.
    /// </summary>
    bool isFirstRun;

    // Use this for initialization
    void Start () {
        DefineConnections();
        nicknameInputField.text = userPreferences.playerData.playerName;

        // The empty check runs before the placeholder is written, or a first run would look like a
        // returning player. The placeholder is saved only when a later handler calls Save.
        if (userPreferences.playerData.playerName == string.Empty)
        {
            isFirstRun = true;
            userPreferences.playerData.playerName = "GRACZ";
        }

        nicknameInputField.text = userPreferences.playerData.playerName;

        googlePlaySigningInPanelAnimator.SetTrigger("FadeOutSigningInPanel");
    }

    // Update is called once per frame
    void Update () {

	}

    private void DefineConnections()
    {
        maleCharacter = GameObject.Find("MaleCharacter").GetComponent<PickCharacterController>();
        femaleCharacter = GameObject.Find("FemaleCharacter").GetComponent<PickCharacterController>();
        nicknameInputField = GameObject.Find("NicknameInputField").GetComponent<InputField>();
        userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();
        googlePlaySigningInPanelAnimator = GameObject.Find("GooglePlaySigningInPanel").GetComponent<Animator>();
        loadingCanvasController = GameObject.Find("LoadingCanvas").GetComponent<LoadingCanvasController>();
    }

    private void InitializePlayGames()
    {
    }

    private void SignInPlayGames()
    {
    }

    //Called by the system
    public void SignInCallback(bool success)
    {
    }

    //Wywoływane na kliknięcie w odpowiedniego characters
    public void OnMaleCharacterClick()
    {
        // Resetting the opposite trigger keeps a queued earlier choice from playing after this
        // one.
        pickAvatarAnimator.ResetTrigger("FemaleCharacterSelected");
        pickAvatarAnimator.SetTrigger("MaleCharacterSelected");
        choosenCharacter = 0;
    }

    public void OnFemaleCharacterClick()
    {
        pickAvatarAnimator.ResetTrigger("MaleCharacterSelected");
        pickAvatarAnimator.SetTrigger("FemaleCharacterSelected");
        choosenCharacter = 1;
    }

    public void OnInputEnd()
    {
        // The name is upper-cased and written back so the field matches the saved name; an empty
        // entry is saved as empty.
        string input = nicknameInputField.text.ToUpper();
        nicknameInputField.text = input;
        userPreferences.playerData.playerName = input;
        userPreferences.Save();
    }

    public void OnReadyButtonClick()
    {
        //Zgodnie z wyborem ustawiana płeć
        SaveCurrentGender();

        if (isFirstRun)
        {
            //Conducted by tutorial scene
            loadingCanvasController.StartLoadingCanvasAnimation("TutorialScene");
        }
        else
        {
            //Just play like usual sessions
            loadingCanvasController.StartLoadingCanvasAnimation("MainMenu");
        }
    }

    protected void SaveCurrentGender()
    {
        // Any value but 1 maps to MALE; the Save here also stores the placeholder name on a first
        // run.
        if(choosenCharacter == 1)
        {
            userPreferences.playerData.playerGender = Globals.GENDER.FEMALE;
        }
        else
        {
            userPreferences.playerData.playerGender = Globals.GENDER.MALE;
        }

        userPreferences.Save();
    }
}
