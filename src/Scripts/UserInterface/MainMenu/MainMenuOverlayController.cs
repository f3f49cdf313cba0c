/*
 * Drives the main menu overlay. On Start it looks up scene objects by name and shows the saved
 * player name. It spawns the prize panel when the last game gained a level and the rate-app panel
 * once when Globals asks for it. It opens the rivalry panel at once for a HOTSEAT game. Button
 * handlers move the overlay animator between career, rivalry and tournament states and toggle the
 * saved music and sound settings.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenuOverlayController : MonoBehaviour
{
    //Kontroler głównego menu odpowiedzialny za dwa przyciski: kariery i rywalizacji oraz animację kurtyn
    private UserPreferences userPreferences;
    private Animator overlayAnimator;
    private Text playerNameTextBox;
    GameObject UI_Rivalry;
    GameObject optionsPanel;

	// Use this for initialization
	void Start ()
    {
        DefineConnections();
        InitializePlayerName();
        // Spawns the prize panel on each Start while playerExpInfo.levelGained stays above zero.
        checkLevelUp();
        CheckForRateAppPanel();
        //Rozgrywka dwóch graczy otwierana właśnie tu
        Globals globals = FindObjectOfType<Globals>();

        // The null checks let the menu start without a Globals object or game info; a HOTSEAT game
        // goes straight to rivalry without a tap.
        if (globals != null && globals.gameInfo != null && globals.gameInfo.gameType == GameType.HOTSEAT)
        {
            OnRivalryPanelClick();
        }              
	}

    void checkLevelUp()
    {
        Globals globals = FindObjectOfType<Globals>();

        if(globals != null && globals.playerExpInfo.levelGained > 0)
        {
            Instantiate(Resources.Load("UI/UI_PrizesLevelPanel"));
        }
    }

    protected void CheckForRateAppPanel()
    {
        Globals globals = FindObjectOfType<Globals>();

        if (globals.showRateAppPanel)
        {
            globals.showRateAppPanel = false;       //Panel nie jest pokazywany ponownie

            GameObject panelPrefab = Resources.Load<GameObject>("UI/UI_RateApp");
            Instantiate(panelPrefab);
        }
    }

    private void DefineConnections()
    {
        userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();
        overlayAnimator = GetComponent<Animator>();
        playerNameTextBox = GameObject.Find("PlayerName").GetComponent<Text>();
        optionsPanel = GameObject.Find("UI_OptionsPanel");
        UI_Rivalry = GameObject.Find("UI_Rivalry");
    }

    private void InitializePlayerName()
    {
        playerNameTextBox.text = userPreferences.playerData.playerName;
    }

    public void OnCareerPanelClick()
    {
        //Brak możliwości zamknięcia rywalizacji takim sposobem - wyjdź
        if (!UI_Rivalry.GetComponent<Canvas>().enabled
            || !UI_Rivalry.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle2"))
        {
            // Career is taken only while the rivalry canvas is shown and its animator is in Idle2,
            // so taps during a transition or with rivalry closed do nothing.
            return;
        }

        if (UI_Rivalry.GetComponent<Canvas>().enabled)
        {
            FindObjectOfType<AudioController>().Play("button_and_swipe");
        }

        // Clearing the other two triggers stops a queued one from firing after this switch, so
        // only the last tapped panel animates.
        overlayAnimator.ResetTrigger("RivalryPanelClick");
        overlayAnimator.ResetTrigger("TournamentPanelClick");
        overlayAnimator.SetTrigger("CareerPanelClick");

        UI_Rivalry.GetComponent<Animator>().SetTrigger("FadeOut");
    }

    public void OnRivalryPanelClick()
    {
        //Brak możliwości otwarcia rywalizacji w każdym stanie
        if (!UI_Rivalry.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle1"))
        {
            // Rivalry opens only from the Idle1 state, so repeated taps during its animation are
            // ignored.
            return;
        }

        // The swipe sound plays only when rivalry is actually being revealed, not when its canvas
        // is already on.
        if (!UI_Rivalry.GetComponent<Canvas>().enabled)
        {
            FindObjectOfType<AudioController>().Play("button_and_swipe");
        }
        
        overlayAnimator.ResetTrigger("CareerPanelClick");
        overlayAnimator.ResetTrigger("TournamentPanelClick");
        overlayAnimator.SetTrigger("RivalryPanelClick");

        // The canvas is enabled before FadeIn so the animated panel is visible.
        UI_Rivalry.GetComponent<Canvas>().enabled = true;
        UI_Rivalry.GetComponent<Animator>().SetTrigger("FadeIn");
    }

    public void OnTournamentPanelClick()
    {
        FindObjectOfType<AudioController>().Play("snd_pop");
        overlayAnimator.ResetTrigger("CareerPanelClick");
        overlayAnimator.ResetTrigger("RivalryPanelClick");
        overlayAnimator.SetTrigger("TournamentPanelClick");

        // Tournament hides rivalry at once by disabling its canvas and also sends FadeOut to its
        // animator.
        UI_Rivalry.GetComponent<Canvas>().enabled = false;
        UI_Rivalry.GetComponent<Animator>().SetTrigger("FadeOut");
    }

    public void OnOptionsButtonPressed()
    {
        FindObjectOfType<AudioController>().Play("snd_button");

        optionsPanel.GetComponent<Canvas>().enabled = true;
        optionsPanel.GetComponent<Animator>().SetTrigger("Apear");
    }

    //Przyciski panelu opcji: włączanie i wyłączanie muzyki oraz dźwięków
    public void OnMusicButtonPressed()
    {
        // Each toggle flips the saved flag and saves it before AudioController applies the new
        // state.
        userPreferences.playerData.music = !userPreferences.playerData.music;
        userPreferences.Save();
        FindObjectOfType<AudioController>().EnableDisableMusic();
    }

    public void OnSoundButtonPressed()
    {
        userPreferences.playerData.sound = !userPreferences.playerData.sound;
        userPreferences.Save();
        FindObjectOfType<AudioController>().EnableDisableAllSounds();
    }

}
