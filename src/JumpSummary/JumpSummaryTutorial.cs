/*
 * Tutorial version of the jump summary: it fills distance and points like training but also shows
 * CanvasGroup 2. Only LeaveTraining is wired; it uses the loading-canvas animation when a
 * LoadingCanvasController exists and otherwise loads MainMenu at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JumpSummaryTutorial : JumpSummary
{
	void Start()
	{
		GameObject leaveObject = GameObject.Find ("LeaveTraining");

		Button leaveButton = leaveObject.GetComponent<Button> ();

		leaveButton.onClick.AddListener (OnExitButtonClicked);
	}

	public override void SummarizeJump(float jumpQuality, float flightStability, LandType landType, int hillSize, int pointK, float jumpLength)
    {
        GetComponent<Canvas>().enabled = true;
        GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;

        Globals globals = FindObjectOfType<Globals>();
        notes = GameObject.Find("UI_Notes_Group");
        info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();

        CalculateNotes calculateNotes = notes.GetComponentInChildren<CalculateNotes>();
        calculateNotes.calculateNotes(jumpQuality, flightStability, landType);
        info[1].text = jumpLength.ToString() + " m";
        GetComponentsInChildren<CanvasGroup>()[0].alpha = 1.0f;
        GetComponentsInChildren<CanvasGroup>()[1].alpha = 0.0f;
        // Unlike training, group 2 is made visible here.
        GetComponentsInChildren<CanvasGroup>()[2].alpha = 1.0f;
        float playerOverallPoints = (CalculateKPoints.getKPoints(hillSize, pointK, jumpLength)) + (calculateNotes.calculateNotes(jumpQuality, flightStability, landType));
        if (playerOverallPoints <= 0)
        {
            playerOverallPoints = 0;
        }
        info[3].text = playerOverallPoints.ToString("F1");
        calculateNotes.showNotes();
        GetComponentInChildren<Animator>().SetTrigger("Enter");

    }

    public void OnExitButtonClicked()
    {
        Debug.Log("Exit");
		
        // Without a LoadingCanvasController, the scene changes immediately with no transition.
        LoadingCanvasController lcc = FindObjectOfType<LoadingCanvasController> () ;
		if(lcc == null)
		{
			SceneManager.LoadScene("MainMenu");
			return;
		}

		// next scene behand black panel after swipe
		lcc.StartLoadingCanvasAnimation("MainMenu");
    }
}
