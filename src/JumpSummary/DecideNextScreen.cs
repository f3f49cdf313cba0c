/*
 * Decides what follows the jump summary. OnButtonClick acts only once the parent animator has
 * settled in "Enter". It sends "Exit" to the summary, then shows a "waiting for others" prefab or
 * calls showRanking. showRanking reads the shown distance and score back from the "PlayerInfo"
 * texts, stores them in GameInfo, and opens a PlayersOrder window or resets gameplay. WhatNext
 * separately counts finished games and picks the rate-app panel or an interstitial ad from Globals
 * thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DecideNextScreen : MonoBehaviour
{
    public int count;
    public int commercialsStart, rateAppStart, noAdsStart;
    public int commercialsFrequency, rateAppFrequency, noAdsFrequency;
    public GameObject commercialPrefab;
    public GameObject rateAppPrefab;
    public GameObject noAdsPrefab;
    public bool commercial, rateApp, noAds;

    bool canProceed;
    Button button;

    PlayersOrder window;
    public GameObject playersOrder;

    public GameObject playersRow;

    public string playerName;
    Globals globals;

    UserPreferences userPreferences;

    public int moreJumpersAfterMe = 0;

    private void Start()
    {
        DefineConnections();
        button.onClick.AddListener(OnButtonClick);
    }

    void DefineConnections()
    {
        button = GetComponent<Button>();
        userPreferences = FindObjectOfType<UserPreferences>();
    }

    public void WhatNext()
    {
        Debug.Log("Checking for ads!");

        if(this.userPreferences == null)
            this.userPreferences = FindObjectOfType<UserPreferences>()  ;

        if(this.globals == null)
        {
            this.globals = FindObjectOfType<Globals>() ;
        }

        // Post-increment: ile is the count before this game, while the saved count includes it.
        int ile = userPreferences.playerData.completedGamesNumber++;
        userPreferences.Save();

        if (userPreferences.playerData.completedGamesNumber > 0)
		{
            // Example: first appearance 3 and frequency 2 give an ad at ile 3, none at 4, and an
            // ad at 5. Below the threshold, commercial keeps its current value.
            if(ile >= globals.showAdsFirstAppearAfterLevel)
            {
                if ( (ile - globals.showAdsFirstAppearAfterLevel) % globals.showAdsFrequency == 0)
                {
                    commercial = true;
                }
                else
                {
                    commercial = false;
                }
            }

            // The rate panel uses the same first-appearance and frequency rule, but only while it
            // is enabled and the game is not yet rated.
            if (globals.rateAppPanelEnabled && !userPreferences.playerData.gameRated)
            {
                if (ile >= globals.rateAppPanelFirstAppearAfterLevel)
                {
                    if ((ile - globals.rateAppPanelFirstAppearAfterLevel) % globals.rateAppPanelShowFrequency == 0)
                    {
                        rateApp = true;
                    }
                    else
                    {
                        rateApp = false;
                    }
                }
            }
		}

        Debug.Log(commercial);
        Debug.Log(rateApp);
        Debug.Log(noAds);

        // The rate panel wins over an ad and only raises a flag in Globals. The ad plays only when
        // an AdsController exists.
        if (rateApp)
		{
            Debug.Log("ocena");
            globals.showRateAppPanel = true;
        } else if (commercial)
		{
            Debug.Log("tylko reklama");

            AdsController adsController = FindObjectOfType<AdsController>() ;
            if(adsController != null)
            {
                adsController.ShowInterstitialAd();
            }
        }
    }

    private void OnButtonClick()
    {
        UnityEngine.Animator animator = gameObject.GetComponentInParent<UnityEngine.Animator>();

        // Clicks do nothing during entry states other than "Enter" or during a layer-0 transition.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Enter"))
        {
            return;
        }

        Debug.Log(animator.GetCurrentAnimatorStateInfo(0).length);

        if (animator.IsInTransition(0))
        {
            return;
        }

        // Finds the spawned summary by its instantiated clone name and plays its exit only if it
        // is still in "Enter".
        GameObject animatorGameObject = GameObject.Find("UI_JumpSummary(Clone)");
        if (animatorGameObject != null)
        {
            UnityEngine.Animator jumpSummaryAnimator = animatorGameObject.GetComponentInChildren<UnityEngine.Animator>();

            if (jumpSummaryAnimator != null)
            {
                if (jumpSummaryAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enter"))
                {
                    jumpSummaryAnimator.SetTrigger("Exit");
                }
            }
        }

        globals = FindObjectOfType<Globals>();
        // Reset on each click. In single player, ELIMINATIONS or any human position other than 1
        // means waiting. Other game types go straight to the ranking.
        moreJumpersAfterMe = 0;
        if (globals.gameInfo.gameType == GameType.SINGLEPLAYER)
        {
            RoundType roundType = globals.gameInfo.roundType;
            bool notUserJump = roundType == RoundType.ELIMINATIONS;
            if (notUserJump)
            {
                moreJumpersAfterMe = 1;
            }
            else if (globals.gameInfo.getHumanData().position != 1)
            {
                moreJumpersAfterMe = 1;
            }

        }

        if (moreJumpersAfterMe == 0)
        {
            showRanking();
        }
        else
        {
            showWaiting();
        }

    }

    public void showWaiting()
    {
        Instantiate(Resources.Load("UI/UI_Waiting_For_Others"));
    }

    public void showRanking()
    {
        Text[] pi = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();


        float distance = 0.0f;

        // SERIES2 shows this jump in slot 2; other rounds use slot 1. The " m" suffix is stripped,
        // so "118.5 m" becomes 118.5.
        if(globals.gameInfo.roundType == RoundType.SERIES2)
            distance = float.Parse(pi[2].text.Replace(" m", string.Empty));
        else
            distance = float.Parse(pi[1].text.Replace(" m", string.Empty));

        float score = float.Parse(pi[3].text);

		int winingPosition = globals.gameInfo.getMaxWiningPosition();
		PlayerScore humanPlayer = globals.gameInfo.getHumanData ();
		string playerName = humanPlayer.playerName;
		RoundType roundType = globals.gameInfo.roundType;

		// The score list and round type are captured before deletePlayersFromList and
		// setNextRound. The window therefore shows the round just finished.
		bool wasPlayerScoreChanged =  globals.gameInfo.setHumanScore (distance, score);

		if (wasPlayerScoreChanged)
		{
			if (roundType == RoundType.ELIMINATIONS)
				globals.gameInfo.generateJumpForBots ();
			
			List<PlayerScore> orderList = globals.gameInfo.getScore ();
			globals.gameInfo.deletePlayersFromList ();
			window = Instantiate (playersOrder).GetComponentInChildren<PlayersOrder> ();
			window.GetComponentInParent<Animator> ().SetTrigger ("FadeIn");

			globals.gameInfo.setNextRound ();

			// Hotseat passes no name and position 0. Other modes pass the human's name and
			// position.
			if (globals.gameInfo.gameType == GameType.HOTSEAT) {
				window.Show (orderList, "", winingPosition, roundType, 0);
            } else {
				// pass human player
				window.Show (orderList, playerName, winingPosition, roundType, humanPlayer.position);
            }

		} else
		{
            // When setHumanScore reports no change, the current gameplay is reset instead of
            // showing a ranking.
            GameController gameController = GameObject.FindObjectOfType<GameController>();
            gameController.ResetGamePlay();
		}
	}
}
