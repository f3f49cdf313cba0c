/*
 * Training version of the jump summary: it shows only distance and points, with no ranking or
 * series totals. Start wires the Retry and LeaveTraining buttons. Retry plays "Exit", hides the
 * canvas 0.8 s later and resumes training with a state reset; leaving loads MainMenu directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JumpSummaryTraining : JumpSummary
{
    void Start()
    {
        GameObject retryObject = GameObject.Find("Retry");
        GameObject leaveObject = GameObject.Find("LeaveTraining");

        Button retryButton = retryObject.GetComponent<Button>();
        Button leaveButton = leaveObject.GetComponent<Button>();

        retryButton.onClick.AddListener(OnResetButtonClicked);
        leaveButton.onClick.AddListener(OnExitButtonClicked);
    }

    public void OnPauseButtonClicked()
    {
        TrainingController trainingController = FindObjectOfType<TrainingController>();
        trainingController.OnBackButtonPressed();
    }

    public override void SummarizeJump(float jumpQuality, float flightStability, LandType landType, int hillSize, int pointK, float jumpLength)
    {
        // The canvas is enabled and raycasts are blocked so that its buttons receive clicks while
        // the summary is shown.
        GetComponent<Canvas>().enabled = true;
        GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;

        Globals globals = FindObjectOfType<Globals>();
        notes = GameObject.Find("UI_Notes_Group");
        info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();

        CalculateNotes calculateNotes = notes.GetComponentInChildren<CalculateNotes>();
        calculateNotes.calculateNotes(jumpQuality, flightStability, landType);
        info[1].text = jumpLength.ToString() + " m";
        // Only group 0 is visible, so the second-series and ranking fields stay hidden.
        GetComponentsInChildren<CanvasGroup>()[0].alpha = 1.0f;
        GetComponentsInChildren<CanvasGroup>()[1].alpha = 0.0f;
        GetComponentsInChildren<CanvasGroup>()[2].alpha = 0.0f;
        // Same clamp at zero as the base class, but the points are never added to an earlier
        // score.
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
		
        
        SceneManager.LoadScene("MainMenu");
    }

    public void OnResetButtonClicked()
    {
        GetComponentInChildren<Animator>().SetTrigger("Exit");
		StartCoroutine (DisableCanvas ());

		TrainingController trainingController = FindObjectOfType<TrainingController> ();
		trainingController.OnGameResumeWithStateReset ();
    }

	protected IEnumerator DisableCanvas()
	{
		// The delay is real time, so it elapses even when Time.timeScale is 0.
		yield return new WaitForSecondsRealtime (0.8f);

		GetComponent<Canvas> ().enabled = false;
	}
}
