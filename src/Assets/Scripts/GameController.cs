/*
 * Sets up and runs one jumping round. Awake reads hill, K-point and record from Globals and
 * UserPreferences when present, then builds the hill, overlay and distance markers and hides the
 * pause panel. Start wires the reset button, landing summary and player stats, and ends with
 * ResetGamePlay, which puts the jumper back on the bench and, outside training, shows the distance
 * needed for first place. The Cancel button pauses through OnBackButtonPressed, which freezes time
 * and the jumper until OnGameResume restores both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Diagnostics;

public class GameController : MonoBehaviour {
    protected BenchController bench;
    protected JumperController jumper;
    protected CameraController cameraController;
    protected Globals globals;
    protected UserPreferences userPreferences;

    public Sprite KPoint;
    public Sprite Record;

    protected GameObject pausePanel;
    private GameObject gameCanvas;
    protected JumpQualityController jumpQualityController;

    protected string hillName = "Planica_K200";
    public float kPointDistance = 200;
    public float recordDistance = 251;


    protected string backButton = "Cancel";
    /// <summary>
    /// Threshold read by OnGUI; a negative value keeps its label hidden.
    /// </summary>
    protected float firstPlace = -2;

    /// <summary>
    /// Scale shared by the K-point and record markers.
    /// </summary>
    private Vector3 pointsScale = new Vector3(1f, 2.25f, 1);

    /////////   
    /// Inicjalizacja
    //////        
    protected void Awake() {
        cameraController = FindObjectOfType<CameraController>();
        jumper = FindObjectOfType<JumperController>();
        globals = FindObjectOfType<Globals>();
        userPreferences = FindObjectOfType<UserPreferences>();

        // Without a Globals object the scene keeps the inspector defaults for hill name, K-point
        // and record.
        if (globals != null) {
            hillName = globals.gameInfo.hillPrefab;

            globals.gameInfo.generateBotData();

            kPointDistance = globals.gameInfo.kPoint;
            // The record marker is placed at the player's best score on this hill, looked up by
            // hill id.
            recordDistance = userPreferences.playerData.recordsManager.getBestScore(globals.gameInfo.hillId);
        }

        UnityEngine.Debug.Log("kPoint"+kPointDistance);
        // Runs before the pause panel lookup so the overlay it instantiates is already in the
        // scene when searched by name.
        InitializeGameRoom();

        pausePanel = GameObject.Find("PausePanel");
        // GameObject.Find does not return inactive objects, so the reference is kept here before
        // deactivating; OnBackButtonPressed reactivates it through this field.
        pausePanel.SetActive(false);
    }

    protected void Start() {
        // bench is first found here, so ResetGamePlay can only run from Start onward.
        bench = FindObjectOfType<BenchController>();
        jumper = FindObjectOfType<JumperController>();
        jumpQualityController = FindObjectOfType<JumpQualityController>();

        var resetButton = GameObject.Find("ResetButton").GetComponent<Button>();
        resetButton.onClick.AddListener(ResetGamePlay);



        jumper.GetComponent<SpineAttachmentController>().SetCurrentPlayerSkin();

        //inicjalizacja okienka z landingiem
        var jumpSummary = (Instantiate(Resources.Load("UI/UI_JumpSummary")) as GameObject).GetComponent<JumpSummary>();
        // The summary is created once and kept hidden; the landing callback below only enables and
        // fills it.
        jumpSummary.GetComponent<Canvas>().enabled = false;

        // Called by the jumper on landing; it looks Globals up again at call time and passes
        // strength, quality, landing type, hill size, K-point and distance to the summary.
        jumper.OnPlayerLanded = delegate () {
            jumpSummary.GetComponent<Canvas>().enabled = true;

            var sceneGlobals = FindObjectOfType<Globals>();
            jumpSummary.SummarizeJump(jumper.jumpStrength, jumper.jumpQuality, jumper.landType, sceneGlobals.gameInfo.hillSize, sceneGlobals.gameInfo.kPoint, jumper.jumpDistance);
        };

        jumper.SetJumperStatisticsFromUserPreferences();

        if (globals != null)
        if (globals.gameInfo.gameType == GameType.HOTSEAT) {
            // In hot-seat games the Retry control is removed.
            GameObject.Find("Retry").SetActive(false);
        }
        //Przygotowanie stanu gry (pozycja jumpera)
        ResetGamePlay();
    }

    /// <summary>
    /// Przycisk ESC
    /// </summary>
    protected void Update() {
        // GetButtonUp fires once on release, so holding the key does not pause repeatedly.
        if (Input.GetButtonUp(backButton)) {
            OnBackButtonPressed();
        }
    }

    public virtual void OnBackButtonPressed() {
        // Back presses are ignored while a series summary is on screen.
        if(GameObject.Find("UI_SeriesSummary(Clone)") != null) return;

        PauseGame();
        pausePanel.SetActive(true);
        pausePanel.GetComponent<PausePanelController>().OnActivate();

        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    protected void PauseGame() {
        jumper.DisableJumper();
        // A time scale of 0 halts scaled-time updates until OnGameResume sets it back to 1.
        Time.timeScale = 0;
    }

    public virtual void OnGameResume() {
        pausePanel.SetActive(false);
        Time.timeScale = 1;
        jumper.EnableJumper();
    }

    /// <summary>
    /// Inicjalizuje scene gry - tworzy skocznie, jumpera, overlay
    /// </summary>
    protected void InitializeGameRoom() {
        // Times hill, overlay and marker creation and logs the total in milliseconds.
        Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();


        CreateHill();
        CreateOverlay();
        // The markers query FindObjectOfType<SkiHillController> for slope positions, so this runs
        // after CreateHill.
        CreateHillPointsIdicatiors();

        stopWatch.Stop();
        UnityEngine.Debug.Log("Time passed: " + stopWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Dodaje jumpera do sceny
    /// </summary>
    protected void CreateJumper() {
        GameObject jumperRes = Resources.Load<GameObject>("Jumper/Jumper");
        GameObject jumperInstance = Instantiate(jumperRes);
        jumperInstance.name = "Jumper";
        // Rebinds the jumper field to the new instance.
        jumper = jumperInstance.GetComponent<JumperController>();
    }

    /// <summary>
    /// Dodaje skocznie do sceny
    /// </summary>
    protected void CreateHill() {
        // The path is built from hillName, e.g. Hills/Planica_K200 for the default. The instance
        // gets the same name and is placed at the origin.
        GameObject hillRes = Resources.Load<GameObject>("Hills/" + hillName);
        GameObject hillInstance = Instantiate(hillRes);
        hillInstance.SetActive(true);
        hillInstance.name = hillName;
        hillInstance.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Dodaje overlaye do sceny
    /// </summary>
    protected void CreateOverlay() {
        //GameCanvas
        GameObject gameCanvasRes = Resources.Load<GameObject>("Overlay/UI_GameCanvas");
        gameCanvas = Instantiate(gameCanvasRes);
        gameCanvas.name = "UI_GameCanvas";

        //PasuePanel
        GameObject pausePanelRes = Resources.Load<GameObject>("Overlay/UI_GamePausePanel");
        GameObject pausePanelInstance = Instantiate(pausePanelRes);
        pausePanelInstance.name = "UI_GamePausePanel";
    }

    /// <summary>
    /// Resetuje pozycje jumpera i benchu
    /// </summary>
    public void ResetGamePlay() {
        // Every reset restores the initial field of view before moving the jumper.
        cameraController.resetCameraFOV();
        jumper.transform.position = bench.transform.position;
        // The jumper takes the bench's position and its z rotation, e.g. a bench angle of -35
        // gives euler angles (0, 0, -35).
        jumper.transform.eulerAngles = new Vector3(0f, 0f, bench.getBenchAngle());
        jumper.ResetJumperState();

        jumper.gameObject.GetComponent<JumperInputController>().SetWaitingForTouchesRelease();

        GameObject jumpSummary = GameObject.Find("UI_JumpSummary(Clone)");
        if (jumpSummary != null) {
            Animator jumpSummaryAnimator = jumpSummary.GetComponentInChildren<Animator>();
            if (jumpSummaryAnimator != null) {
                // Exit is triggered only while the summary animator's base layer is in the Enter
                // state.
                if (jumpSummaryAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enter")) {
                    jumpSummaryAnimator.SetTrigger("Exit");
                }
            }
        }

        if (globals != null) {
            globals.gameInfo.setSkin();
            if (globals.gameInfo.gameType == GameType.HOTSEAT) {
                var playerNameGo = gameCanvas.GetComponent<RectTransform>().Find("HotSeatPlayerName").gameObject;
                playerNameGo.SetActive(true);
                playerNameGo.GetComponent<Animator>().SetTrigger("MoveIn");
                // Shows the current human player's name for the hot-seat turn.
                playerNameGo.GetComponentInChildren<Text>().text = globals.gameInfo.getHumanData().playerName;

            }

            var firstPlaceGo = gameCanvas.GetComponent<RectTransform>().Find("FirstPlace").gameObject;
            if (globals.gameInfo.roundType != RoundType.TRAINING) {
                // For non-training rounds, bots jump first and the human's data is cleared. The
                // predicted first-place distance is shown only when it is above 0.
                globals.gameInfo.generateJumpForBots();
                globals.gameInfo.clearHumanPlayerData();
                float firstPlace = globals.gameInfo.predictFirstPlace();
                UnityEngine.Debug.Log("DO POBICIA: " + firstPlace);

                if (firstPlace > 0) {
                    firstPlaceGo.SetActive(true);
                    firstPlaceGo.GetComponent<Animator>().SetTrigger("MoveIn");
                    firstPlaceGo.transform.Find("RightPanel").GetComponentInChildren<Text>().text = firstPlace.ToString() + " m";
                }
                else {
                    firstPlaceGo.SetActive(false);
                }

            }
            else {
                firstPlaceGo.SetActive(false);
            }
        }
    }

    //// ********* HOT SEAT HELPERS ********* ////

    protected void OnGUI() {
        // This reads the field, which starts at -2; the local of the same name in ResetGamePlay
        // does not change it.
        if (firstPlace >= 0) {
            GUI.Label(new Rect(300, 10, 400, 20), "MUSISZ POLECIEC: " + firstPlace + " m. aby zdobyć I miejsce");
        }
    }

    protected void CreateHillPointsIdicatiors() {
        SkiHillController skiHill = FindObjectOfType<SkiHillController>();

        // Slope distances in metres become world positions, e.g. 200 and 251 with the defaults.
        Vector3 kPointPosition = skiHill.CalculatePositionOnSlopeDistance(kPointDistance);
        Vector3 recordPointPosition = skiHill.CalculatePositionOnSlopeDistance(recordDistance);

        CreateKPoint(kPointPosition);
        CreateRecordPoint(recordPointPosition);
    }

    protected void CreateKPoint(Vector3 position) {
        GameObject kPointGO = new GameObject("KPointObject");
        SpriteRenderer kPointSpriteRenderer = kPointGO.AddComponent<SpriteRenderer>();
        kPointSpriteRenderer.sprite = KPoint;
        kPointGO.transform.position = position;
        // Both markers are rotated 42 degrees about z and stretched by pointsScale.
        kPointGO.transform.eulerAngles = new Vector3(0, 0, 42);

        kPointGO.transform.localScale = pointsScale;
    }

    protected void CreateRecordPoint(Vector3 position) {
        GameObject recordPointGO = new GameObject("RecordObject");
        SpriteRenderer recordSpriteRenderer = recordPointGO.AddComponent<SpriteRenderer>();
        recordSpriteRenderer.sprite = Record;
        recordPointGO.transform.position = position;
        recordPointGO.transform.eulerAngles = new Vector3(0, 0, 42);

        recordPointGO.transform.localScale = pointsScale;
    }

    public void OnJumperJump() {
        // Does nothing when Start found no JumpQualityController.
        if(jumpQualityController == null) return;

        if (jumper != null) {
            jumpQualityController.SetQualityText(jumper.jumpStrength);
            jumpQualityController.PlayShowQualityJumpAnimation();
        }
    }

    public void HideFirstPlacePrediction() {
        // GameObject.Find skips inactive objects, so hidden panels are left alone. The first-place
        // panel is animated out only outside training rounds.
        GameObject playerNameGo = GameObject.Find("HotSeatPlayerName");
        if (playerNameGo != null) {
            playerNameGo.GetComponent<Animator>().SetTrigger("MoveOut");
        }

        if (globals != null && globals.gameInfo.roundType != RoundType.TRAINING) {
            GameObject firstPlaceGo = GameObject.Find("FirstPlace");
            if (firstPlaceGo != null) {
                firstPlaceGo.GetComponent<Animator>().SetTrigger("MoveOut");
            }
        }
    }
}
