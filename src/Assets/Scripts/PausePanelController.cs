/*
 * Handles the pause panel's three buttons and the Cancel input. Activation stops every AudioSource
 * in the scene and marks the panel active. Resume restores normal time and hands control back to
 * the GameController. Restart and exit restore time and load a scene, using the
 * LoadingCanvasController's transition when one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using UnityEngine.SceneManagement;

public class PausePanelController : MonoBehaviour
{

    public Button resumeButton;
    public Button restartButton;
    public Button exitButton;
    
    protected bool isPanelActive = false;
    protected CanvasGroup canvasGroup;
    protected GameController gameController;

    AudioSource[] allAudioSources;

    protected string backButton = "Cancel";

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        gameController = FindObjectOfType<GameController>();
        resumeButton.onClick.AddListener(OnResumeButtonPressed);
        restartButton.onClick.AddListener(OnRestartButtonPressed);
        exitButton.onClick.AddListener(OnExitButtonPressed);
    }

    private void Update()
    {
        // GetButtonUp fires once when the Cancel input is released. The isPanelActive check in
        // OnResumeButtonPressed stops it from resuming when the panel was not activated.
        if (Input.GetButtonUp(backButton))
        {
            OnResumeButtonPressed();
        }
    }

    public void OnActivate()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
     
         foreach(AudioSource audioS in allAudioSources) 
         {
             audioS.Stop();
         }
         
        Debug.Log("Apear");
        isPanelActive = true;
    }

    /// <summary>
    /// Unlike OnResumeButtonPressed, this resumes the game without resetting Time.timeScale or
    /// isPanelActive.
    /// </summary>
    public void OnDeactivate()
    {
        gameController.OnGameResume();
    }

    public void OnExitButtonPressed()
    {
        // Time.timeScale persists across scene loads, so it is reset to 1 before leaving;
        // otherwise the next scene would keep whatever scale was set.
        Time.timeScale = 1f;
        var loadingCanvasController = FindObjectOfType<LoadingCanvasController>();

        if (loadingCanvasController == null)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            loadingCanvasController.StartLoadingCanvasAnimation("MainMenu");
        }
    }

    public void OnRestartButtonPressed()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
        Time.timeScale = 1f;

        // The game info is reset only when a Globals object exists; the scene is reloaded either
        // way.
        var globals = FindObjectOfType<Globals>();
        
        if (globals != null)
        {
            globals.gameInfo.resetGame();
        }
        
        var loadingCanvasController = FindObjectOfType<LoadingCanvasController>();
        if (loadingCanvasController == null)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            loadingCanvasController.StartLoadingCanvasAnimation(SceneManager.GetActiveScene().name);
        }
    }

    public void OnResumeButtonPressed()
    {
        // Blocks a second resume, such as the button and Cancel firing on the same frame, or
        // Cancel when the panel was never activated.
        if (!isPanelActive)
        {
            return;
        }
        Time.timeScale = 1f;
        isPanelActive = false;
        
        FindObjectOfType<AudioController>().Play("snd_button");
        gameController.OnGameResume();
        
    }
}
