/*
 * Runs a training session on a hill. It builds the jumper, hill, overlay and hill markers, adds a
 * training options button and panel, and shows a training jump summary whenever the jumper lands.
 * The anyPanelActive flag blocks the back button while the options panel or the back action is
 * open, and resuming the game clears it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingController : GameController
{
    private GameObject trainingPanel;
    private Button trainingOptionsButton;
    private JumpSummary sumary;
    private bool anyPanelActive;

    private void Awake()
    {

        cameraController = FindObjectOfType<CameraController>();
        globals = FindObjectOfType<Globals>();
        userPreferences = FindObjectOfType<UserPreferences>();

        if (globals != null)
        {
            hillName = globals.gameInfo.hillPrefab;
            kPointDistance = globals.gameInfo.kPoint;
            recordDistance = userPreferences.playerData.recordsManager.getBestScore(globals.gameInfo.hillId);
        }

        // Must run before the lookup below, because CreateOverlay is what instantiates and names
        // the TrainingOptions button that GameObject.Find locates.
        InitializeGameRoom();

        pausePanel = GameObject.Find("PausePanel");
        // The pause panel is found while active and only then hidden. GameObject.Find does not
        // return inactive objects, so this order matters.
        pausePanel.SetActive(false);

        GameObject trainingButtonGameObj = GameObject.Find("TrainingOptions");
        if (trainingButtonGameObj != null)
        {
            trainingOptionsButton = trainingButtonGameObj.GetComponent<Button>();
            trainingOptionsButton.onClick.AddListener(OnTrainingButtonPressed);
        } else
        {
            Debug.Log("No button");
            new UnityException("Przycisk treningu nie istnieje na scene");
        }

        jumper.SetJumperStatisticsFromUserPreferences();

        jumper.OnPlayerLanded += ShowJumpResult;

    }

    private void Update()
    {
        if (Input.GetButtonUp(backButton))
        {
            OnBackButtonPressed();
        }
    }

    private void Start()
    {
        bench = FindObjectOfType<BenchController>();
        jumpQualityController = FindObjectOfType<JumpQualityController>();
        Button resetButton = GameObject.Find("ResetButton").GetComponent<Button>();
        resetButton.onClick.AddListener(ResetGamePlay);
        jumper.GetComponent<SpineAttachmentController>().SetCurrentPlayerSkin();
        // Called once at start and again by the reset button wired just above.
        ResetGamePlay();
    }


    /// <summary>
    /// Calls from this class bind to this class's CreateOverlay, which adds the training controls
    /// on top of the base overlay.
    /// </summary>
    protected void InitializeGameRoom()
    {
        CreateJumper();
        CreateHill();
        CreateOverlay();
        CreateHillPointsIdicatiors();
    }

    protected void CreateOverlay()
    {
        base.CreateOverlay();
        Debug.Log("TRAIINIG CONTROLLER");
        GameObject uiGameCanvas = GameObject.Find("UI_GameCanvas");

        // Tworzenie przycisku treningu
        GameObject uiTrainingButton = Resources.Load<GameObject>("Overlay/UI_TrainingOptionsButton");
        GameObject trainingButtonGameObj = Instantiate(uiTrainingButton, uiGameCanvas.transform);
        trainingButtonGameObj.name = "TrainingOptions";

        // Tworzenie panelu treningu
        GameObject uiTrainingPanel = Resources.Load<GameObject>("Overlay/UI_TrainingOptions");

        // The panel is instantiated at the scene root, not under the game canvas. It is shown
        // later through its Animator's Apear trigger.
        trainingPanel = Instantiate(uiTrainingPanel);
        trainingPanel.name = "UI_TrainingPanel";

        sumary = (Instantiate(Resources.Load("UI/UI_JumpSummaryTraining")) as GameObject).GetComponent<JumpSummary>();

        // The summary canvas starts hidden until ShowJumpResult fills it after a landing.
        sumary.GetComponent<Canvas>().enabled = false;
        sumary.gameObject.name = "UI_JumpSumaryTraining";
    }


    public void OnTrainingButtonPressed()
    {
        Debug.Log("PRESSANDO");
        if (trainingPanel == null)
        {
            Debug.Log("No controller");
            return;
        }

        // Set before pausing so the back button is ignored while the panel is up.
        anyPanelActive = true;
        PauseGame();
        trainingPanel.GetComponent<Animator>().SetTrigger("Apear");
        FindObjectOfType<AudioController>().StopAllSounds();
    }

    public override void OnGameResume()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
        anyPanelActive = false;
        base.OnGameResume();
    }

    /// <summary>
    /// Resumes through the overridden OnGameResume, which also clears anyPanelActive, and then
    /// resets the jump.
    /// </summary>
    public void OnGameResumeWithStateReset()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
        anyPanelActive = false;
        OnGameResume();
        ResetGamePlay();
    }

    /// <summary>
    /// Does nothing while a panel is open. Otherwise it marks one as open before running the base
    /// back action, so repeated presses are ignored until OnGameResume clears the flag.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (anyPanelActive)
        {
            return;
        }

        anyPanelActive = true;
        base.OnBackButtonPressed();
    }

    public void ShowJumpResult()
    {
        Debug.Log("Showing jump result");
        // Hill size and k-point come from Globals, so this relies on globals having been found in
        // Awake.
        sumary.SummarizeJump(jumper.jumpStrength, jumper.jumpQuality, jumper.landType, globals.gameInfo.hillSize, globals.gameInfo.kPoint, jumper.jumpDistance);
    }




}
