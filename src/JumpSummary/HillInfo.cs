/*
 * Fills a hill info panel and prepares a single-player game on that hill. ShowInfo maps child Text
 * components by object name and reads name, K-point and sprite from the hills INI resource. It
 * also shows the saved local record, the hill miniature and a medal sprite. setGameData builds
 * GameInfo from the hill and boss flag stored by ShowInfo, so ShowInfo must run first. The
 * scene-change methods mute background music before loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HillInfo : MonoBehaviour {

	string hill = "" ;
	bool isBossLevel = false ;

	Globals globals;
    UserPreferences userPreferences;

	public void ShowInfo (string hill, bool isBossLevel, MEDAL_TYPE medalType){
		this.hill = hill;
		this.isBossLevel = isBossLevel;

        if (this.globals == null)
        {
            this.globals = FindObjectOfType<Globals>();
        }

        if(this.userPreferences == null)
        {
            this.userPreferences = FindObjectOfType<UserPreferences>();
        }

        // Dictionary.Add throws on a duplicate Text name. The panel needs texts named Name,
        // ConstructionPoint and LocalValue.
        Dictionary<string, Text> panel = new Dictionary<string, Text> ();
		Text[] texts = GetComponentsInChildren<Text> ();
		foreach (Text text in texts) {
            Debug.Log(text.name + " " + text);
			panel.Add (text.name, text);
		}
		
		//czytanie danych
		hill = "skocznia_" + hill;

        INIParser ini = new INIParser();
        TextAsset textAsset = Resources.Load("Hills/hills") as TextAsset;
        ini.Open(textAsset);

        // Missing keys fall back to "", so an unknown hill shows an empty name and just "K ".
        panel ["Name"].text = ini.ReadValue (hill, "name", "");
		panel ["ConstructionPoint"].text = "K " + ini.ReadValue (hill, "constructionPoint", "");

		string image = ini.ReadValue (hill, "sprite", "");
		ini.Close ();

        // Pobranie rekordu na tej skoczni
        Record record = userPreferences.playerData.recordsManager.getRecord(this.hill);
        userPreferences.Save();

        panel ["LocalValue"].text = record.localRecord.ToString() + " m";

        // panel dla medalu
        Image hillImage = GameObject.Find("SkiImage").GetComponent<Image>();
        hillImage.sprite = Resources.Load<Sprite>("HillsMiniature/" + image);

        Image medalImage = GameObject.Find("MedalImage").GetComponent<Image>();
        // NONE hides the medal image. The other types enable it and load the matching large
        // sprite.
        switch (medalType)
        {
            case MEDAL_TYPE.NONE:
                medalImage.enabled = false;
                break;
            case MEDAL_TYPE.BRONZE:
                medalImage.enabled = true;
                medalImage.sprite = Resources.Load<Sprite>("medal_bronze_big");
                break;
            case MEDAL_TYPE.SILVER:
                medalImage.enabled = true;
                medalImage.sprite = Resources.Load<Sprite>("medal_silver_big");
                break;
            case MEDAL_TYPE.GOLD:
                medalImage.enabled = true;
                medalImage.sprite = Resources.Load<Sprite>("medal_gold_big");
                break;
        }


    }

    public void setGameData()
    {
		List<string> playerNames = new List<string> ();

		LanguageController languageController = FindObjectOfType<LanguageController> ();
		string playerName = languageController.GetLocalizedString ("PlayerName");

        // A non-empty saved player name replaces the localized default.
        if (this.userPreferences.playerData.playerName != String.Empty)
		{
			playerName = userPreferences.playerData.playerName;
		}

		playerNames.Add (playerName);

		List<string> hills = new List<string> ();
		hills.Add (hill);
        globals.gameInfo = new GameInfo (GameType.SINGLEPLAYER, hills, playerNames, isBossLevel);
    }

    public void playSound()
    {
        AudioController audioController = FindObjectOfType<AudioController>();
        audioController.Play("snd_button", null, true, false);
    }

    public void changeSceneGameRoom() {
		// Stop music before changing scene
		AudioController audioController = FindObjectOfType<AudioController>();
		audioController.MuteBackgroundMusic();

		ChangeSceneScript s = new ChangeSceneScript ();
		s.Start ();
		s.ChangeScene ("GameRoom");
	}

	public void changeSceneTrainingRoom() {
		// Stop music before changing scene
		AudioController audioController = FindObjectOfType<AudioController>();
		audioController.MuteBackgroundMusic();

		ChangeSceneScript s = new ChangeSceneScript ();
		s.Start ();
		s.ChangeScene ("TrainingScene");
	}
}
