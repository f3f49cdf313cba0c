/*
 * Drives the tutorial scene. It places the jumper on the bench, shows a summary after landing, and
 * plays enter and exit animations on three tutorial overlays. TutorialJumperController calls the
 * overlay methods as the jumper reaches each tutorial step.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{


    private BenchController bench;
    private JumperController jumper;

    public RectTransform onRoadTutorial;
    public RectTransform onAirTutorial;
    public RectTransform onLandingTutorial;

    private AudioSource[] allAudioSources;

    private JumpSummaryTutorial summary;


    /// <summary>
    /// References are found in Awake so they exist before Start resets the jumper and subscribes to
    /// OnPlayerLanded.
    /// </summary>
    void Awake()
    {
        bench = FindObjectOfType<BenchController>();
        jumper = FindObjectOfType<JumperController>();
        summary = FindObjectOfType<JumpSummaryTutorial>();
    }

    void Start()
    {
        ResetGamePlay();
        FindObjectOfType<SpineAttachmentController>().SetCurrentPlayerSkin();
        
        jumper.OnPlayerLanded += OnPlayerLanded;
 
    }

    private void ResetGamePlay()
    {
        SetJumperInitialState();
        jumper.ResetJumperState();
    }

    public void OnPlayerLanded()
    {
        // The tutorial passes fixed values of 200 for hill size and k-point instead of hill data.
        summary.SummarizeJump(
            jumper.jumpStrength, jumper.jumpQuality, 
            jumper.landType, 200, 200, jumper.jumpDistance);
    }



   private void SetJumperInitialState()
    {
        jumper.transform.position = bench.transform.position;
        // The jumper takes the bench's position and its angle around the z axis.
        jumper.transform.eulerAngles = new Vector3(0, 0, bench.getBenchAngle());
    }

    public void ShowOnRoadTutorialOverlay()
    {

        // Every AudioSource in the scene is stopped before the first overlay appears.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }

        onRoadTutorial.GetComponent<Animator>().SetTrigger("EnterAnimation");
    }

    public void HideOnRoadTutorialOverlay()
    {
        onRoadTutorial.GetComponent<Animator>().SetTrigger("ExitAnimation");
    }


    public void ShowOnAirTutorialOverlay()
    {
        onAirTutorial.GetComponent<Animator>().SetTrigger("EnterAnimation");
    }

    public void HideOnAirTutorialOverlay()
    {
        onAirTutorial.GetComponent<Animator>().SetTrigger("ExitAnimation");
    }

    public void ShowOnLandingTutorialOverlay()
    {
        onLandingTutorial.GetComponent<Animator>().SetTrigger("EnterAnimation");
    }

    public void HideOnLandingTutorialOverlay()
    {
        onLandingTutorial.GetComponent<Animator>().SetTrigger("ExitAnimation");
    }



}
