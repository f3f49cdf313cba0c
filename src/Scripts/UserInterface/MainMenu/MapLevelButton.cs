using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One hill button on the map. MainMenuMapController sets it locked, unlocked or unlocking, and
/// that choice also picks the click handler.
/// </summary>
public class MapLevelButton : MonoBehaviour
{
	public string idSkoczni;
	public bool isBossLevel;

	/// <summary>
	/// Stays at its default value until SetLevelUnlocked runs, so an unlocking button passes the
	/// default to the info window.
	/// </summary>
	MEDAL_TYPE medalType;


	UnityEngine.UI.Button button;
	public GameObject hillInfoWindow;
	HillInfo window;

    MainMenuMapController mapController;

    // Use this for initialization
    void Start ()
    {
        DefineConnections();
    }

    // Update is called once per frame
    void Update () {
	}

    //Connection for hill button information send to main map controller in order to keep world position

    private void DefineConnections()
    {
        button = GetComponent<UnityEngine.UI.Button>();
        
        mapController = FindObjectOfType<MainMenuMapController>();
    }

    void OnButtonClick()
	{
		Debug.Log("Skocznia: "+idSkoczni);

        // The map position is saved before the window opens.
        InformMapController();

		// Each click instantiates a new info window.
		window = Instantiate(hillInfoWindow).GetComponentInChildren<HillInfo>();
		window.ShowInfo(idSkoczni, isBossLevel, medalType); //idSkoczni nie zmienia się dla tej skoczni - for each hill jump info window will have its own instantiation with values now
        FindObjectOfType<AudioController>().Play("snd_button");
    }

    void InformMapController()
    {
        //Mapy trzymają własną scrollbarową pozycję, informujemy mapę o zmianie pozycji ponieważ wyśwetltoy okno do następnego regionu
        if (mapController != null)
        {
            mapController.OnLevelButtonPressed();
        }
    }

    //Działąnia niemożliwe ponieważ nie odblokowano poziomu
    void OnLockedButtonClick()
    {
        // UI_HillJumpLocked must be active in the scene for Find to succeed.
        HillJumpInfoLocked hillJumpInfoLocked = GameObject.Find("UI_HillJumpLocked").GetComponent<HillJumpInfoLocked>();
        hillJumpInfoLocked.ShowLockedHillInfo();
    }

    //Poziom odblokowany poprzednio
    public void SetLevelUnlocked(int bestRankingPosition)
	{
        //Konfiguracja medalu
        Transform medalImage = transform.Find("Medal");

        // Positions 1 to 3 show a medal. Higher positions set NONE and leave the medal image as it
        // was.
        if (bestRankingPosition <= 3)
        {
            medalImage.gameObject.SetActive(true);

            string path = string.Empty;

            switch (bestRankingPosition)
            {
                case 1:
                    path = "gold_medal";
                    medalType = MEDAL_TYPE.GOLD;
                    break;
                case 2:
                    path = "silver_medal";
                    medalType = MEDAL_TYPE.SILVER;
                    break;
                case 3:
                    path = "bronze_medal";
                    medalType = MEDAL_TYPE.BRONZE;
                    break;
            }

            medalImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
        else
        {
            medalType = MEDAL_TYPE.NONE;
        }

        
        //Konfiguracja przycisku - przez kod
        if(button == null)
        {
            // The Set methods may run before Start has cached the button, so it is fetched here
            // when needed.
            button = GetComponent<UnityEngine.UI.Button>();
        }

        if (button != null)
        {
            // AddListener adds to existing listeners, so call only one Set method, once, per
            // button.
            button.onClick.AddListener(OnButtonClick);
        }
    }

    //Poziom nieodblokowany 
    public void SetLevelLocked()
	{
		//Konfiguracja śniegu
		transform.Find("SnowLock").gameObject.SetActive(true);

        //Konfiguracja przycisków
        if (button == null)
        {
            button = GetComponent<UnityEngine.UI.Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(OnLockedButtonClick);
        }
	}

    //Poziom odblokowany w tej sesji - trzeba wykonać animację
    public void SetLevelUnlockingAnimation()
    {
        //Śnieg z obiektu lokowania razem z jego komponentem
        transform.Find("SnowLock").gameObject.SetActive(true);
        // The snow starts visible and fades out, while the button already opens the hill.
        Image snowLockImage = transform.Find("SnowLock").GetComponent<UnityEngine.UI.Image>();

        //Animation starts
        StartCoroutine(UnlockingAnimation(snowLockImage));

        if (button == null)
        {
            button = GetComponent<UnityEngine.UI.Button>();
        }

        if (button != null)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    //Animacja
    IEnumerator UnlockingAnimation(Image snowLockImage)
    {
        //One second for animation
        float snowLockAlpha = snowLockImage.color.a;
        Color color = snowLockImage.color;

        // Alpha drops by 1 per second, so a fully opaque lock fades in about one second. The
        // object stays active at alpha 0 or slightly below.
        while (snowLockAlpha > 0.0f)
        {
            color.a -= (1.0f) * Time.deltaTime;
            snowLockImage.color = color;
            snowLockAlpha = color.a;

            yield return null;
        }
    }

}
