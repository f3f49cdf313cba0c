/*
 * End-of-game screen. Start fills a gendered "your place" label and the position, money and
 * experience gained from globals.playerExpInfo. It wires Next_End_Game to onClick, which loads
 * MainMenu through ChangeSceneScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
  
    public void Start()
    {


        Globals globals = FindObjectOfType<Globals>();

        // Gender only picks the localization key, and any value other than MALE uses
        // "YourPlaceWoman".
        Globals.GENDER playerGenger = FindObjectOfType<UserPreferences>().playerData.playerGender;

        LanguageController languageController = FindObjectOfType<LanguageController>();

        Text text_YourPlace = GameObject.Find("Text_YourPlace").GetComponent<Text>();

        if (playerGenger == Globals.GENDER.MALE)
        {
            text_YourPlace.text = languageController.GetLocalizedString("YourPlaceMen");
        }
        else
        {
            text_YourPlace.text = languageController.GetLocalizedString("YourPlaceWoman");
        }


        Text placeNumber = GameObject.Find("Text_PlaceNumber").GetComponent<Text>();

        placeNumber.text = globals.playerExpInfo.position.ToString();

        Text countMoneyTextField = GameObject.Find("CountMoney").GetComponent<Text>();
        countMoneyTextField.text = globals.playerExpInfo.moneyGainedFromPosition.ToString();

        Text countExpTextField = GameObject.Find("CountExp").GetComponent<Text>();
        countExpTextField.text = globals.playerExpInfo.expGained.ToString();

		// buttons
		Button nextButton = GameObject.Find("Next_End_Game").GetComponent<Button>();
		// The lambda calls onClick each time the button is pressed.
		nextButton.onClick.AddListener(() => { this.onClick(); }) ;
    }

	public void StartAnim()
	{
		

	}

	public void onClick()
    {
		ChangeSceneScript s = new ChangeSceneScript();
		s.Start();
		s.ChangeScene("MainMenu");
	}

    public void Load()
    {
    }

}
