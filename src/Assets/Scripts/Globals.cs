/*
 * Scene-wide settings component, found by other scripts through FindObjectOfType. On Awake it
 * seeds Unity's random generator from the tick count and creates the PlayerExp used for position
 * bonuses and experience. It also picks the rate-app link and whether in-app purchases are on from
 * the running platform. gameInfo holds the current competition and is replaced when a hotseat game
 * starts.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Globals : MonoBehaviour {

    /// <summary>
    /// Stored as int; FEMALE is implicitly 1, and GameInfo.setSkin compares against MALE.
    /// </summary>
    public enum GENDER : int
    {
        MALE = 0,
        FEMALE
    }

    //Object responsible of managing game state
    public GameInfo gameInfo;
	[HideInInspector]
	public PlayerExp playerExpInfo;


	//Settings
    public int startMoney = 100;
	[HideInInspector]
	public bool iapEnabled;
	public bool debugRun;

	public string privacyPolicyLink = "http://examplestudio.example/PrivacyPolicy/policy.html";
	public string ourGamesLink 		= "https://play.google.com/store/apps/developer?id=Example+Studio";
	public string fbFanpageLink     = "https://www.facebook.com/ExampleStudio";

    [HideInInspector]
    public string rateAppLink = string.Empty;
    public string rateAppLink_iOS = string.Empty;
    public string rateAppLink_Android = "https://play.google.com/store/apps/details?id=com.examplestudio.ski_jump_challenge";

    public bool rateAppPanelEnabled = true;
    public uint rateAppPanelFirstAppearAfterLevel = 2;
    public uint rateAppPanelShowFrequency = 2;

	public bool showRateAppPanel = false;
    public int showAdsFrequency = 1;
    public int showAdsFirstAppearAfterLevel = 1;


    public int buyNoAdsPanelFrequency = 7;
    public int butNoAdsPanelFirstApearAfterLevel = 5;

    // how many hills regions is
    public int regionsNumber = 5;
    // how many levels one region contains
    public int levelsPerRegion = 9;
    // how many gold medals you need to unlock next region
    public int numberOfGoldMedalsToUnlockNewRegion = 4;

    public Vector2 currentMapTransition = Vector2.zero;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Android and iPhone use their own rate-app link and enable purchases; every other platform
    /// gets an empty link and purchases off.
    /// </summary>
    void Init()
    {
		UnityEngine.Random.InitState(Environment.TickCount);
		this.playerExpInfo = new PlayerExp();

        switch(Application.platform){
            case RuntimePlatform.Android:
			    rateAppLink = rateAppLink_Android;
                iapEnabled = true;
                break;

            case RuntimePlatform.IPhonePlayer:
			    rateAppLink = rateAppLink_iOS;
                iapEnabled = true;
                break;            
            
            default:
			    rateAppLink = string.Empty;
                iapEnabled = false;
                break;
        }
    }
}
