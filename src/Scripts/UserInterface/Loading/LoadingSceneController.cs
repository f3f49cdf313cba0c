using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingSceneController : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        //Załaduj scenę z mapą z zastosowaniem pięknej animacji przejścia
        LoadingCanvasController loadingCanvasController = FindObjectOfType<LoadingCanvasController>();
        // A missing UserPreferences or an empty player name counts as first use and sends the
        // player to avatar and nickname selection.
        UserPreferences playerDataPrefs = FindObjectOfType<UserPreferences>();

        //Brak karty gracza lub jest pusta - pierwsze użytkowanie
        if (playerDataPrefs == null || playerDataPrefs.playerData.playerName == string.Empty)
        {
            loadingCanvasController.StartLoadingCanvasAnimation("SelectAvatarAndNicknameScene");
        }
        //Został nadany nick - przejdź dalej
        else
        {
            loadingCanvasController.StartLoadingCanvasAnimation("MainMenu");
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
