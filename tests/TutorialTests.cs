/*
 * Assembles a tutorial hill, a wind display, a tutorial jumper, a camera, a summary and three
 * tutorial overlays by hand, then steps a full jump through TutorialController. At each phase it
 * waits for the overlay's enter trigger, checks that the jumper is held still, and gives the input
 * that releases it. That input is a tap to start, two fingers to take off, a finger drag in flight
 * and two fingers to land. The summary's distance, notes and points are then checked before
 * leaving.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Each overlay is a child of the canvas with its own Animator, so its enter and exit triggers
    /// can be read separately.
    /// </summary>
    static Animator Overlay(GameObject canvas, string name) =>
        Host.Child(canvas, name, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();

    static bool Shown(Animator overlay, string trigger = "EnterAnimation") => EngineHost.Triggers(overlay).Contains(trigger);

    // After the stop's first frames (the physics step before the stopping Update), the jumper stays where it is.
    static void StaysStopped(JumperController jumper, int frames = 30)
    {
        Host.Frames(2);
        var at = jumper.transform.position;
        Host.Frames(frames);
        Assert.True(Vector3.Distance(at, jumper.transform.position) < 0.05f, "moved from " + at + " to " + jumper.transform.position);
    }

    // The TutorialScene stops the jumper at each step with its overlay, then the summary; leave goes to MainMenu.
    [Fact]
    public void TutorialStepsThenSummaryAndLeave()
    {
        Host.Begin();
        Host.Utilities();
        Object.Instantiate(Host.HillPrefab("TutorialHill"));
        var wind = new GameObject("Wind").AddComponent<WindController>();
        wind.windCursor = Host.Image(wind.gameObject, "Cursor");
        wind.windSpeedText = Host.Text(wind.gameObject, "Speed");
        var jumper = Host.Jumper<TutorialJumperController>();
        var camera = Host.Child(null, "PlayerCamera", typeof(Camera), typeof(CameraController));
        camera.tag = "MainCamera";
        var summary = (GameObject)Object.Instantiate(Host.JumpSummaryPrefab<JumpSummaryTutorial>("UI/UI_JumpSummaryTutorial"));
        // The summary starts disabled, so its canvas turning on later marks the end of the jump.
        summary.GetComponent<Canvas>().enabled = false;
        var canvas = Host.Child(null, "TutorialCanvas", typeof(RectTransform), typeof(Canvas));
        var road = Overlay(canvas, "OnRoadTutorial");
        var air = Overlay(canvas, "OnAirTutorial");
        var landing = Overlay(canvas, "OnLandingTutorial");
        var tutorial = canvas.AddComponent<TutorialController>();
        tutorial.onRoadTutorial = (RectTransform)road.transform;
        tutorial.onAirTutorial = (RectTransform)air.transform;
        tutorial.onLandingTutorial = (RectTransform)landing.transform;
        Host.Frames(2);
        Host.Calm();
        // Before the tap, the jumper sits on the start beam, at the same point the training room
        // uses.
        Assert.Equal(new Vector3(0, 0.2f, 0), jumper.transform.position);

        // inroad: the jumper stops before the take-off with its overlay
        Host.Frames(30);
        Host.Tap();
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        float perfect = Object.FindObjectOfType<SkiHillController>().getSlopPerfectPoint().x;
        Host.Until(() => Shown(road));
        // The stop is expected within one unit along x of the slope's perfect point.
        Host.Until(() => Mathf.Abs(jumper.transform.position.x - perfect) < 1);
        StaysStopped(jumper);
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);

        // take-off, then the flight stops with its overlay until the finger has tilted enough (30°)
        Host.TwoFingers();
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        Assert.True(Shown(road, "ExitAnimation"));
        Host.Until(() => Shown(air));
        StaysStopped(jumper);
        Host.Finger(TouchPhase.Began, 300);
        Host.Finger(TouchPhase.Moved, 340);
        Host.Finger(TouchPhase.Moved, 380);
        Host.Finger(TouchPhase.Moved, 340);
        // Three moves, out to 380 and back to 340, do not yet release the flight, and the jumper
        // keeps still for five more frames.
        Assert.False(Shown(air, "ExitAnimation"));
        StaysStopped(jumper, 5);
        Host.Finger(TouchPhase.Moved, 300);
        Host.Finger(TouchPhase.Ended, 300);
        // With no fingers on screen for one frame, the release is processed and the exit trigger
        // can fire.
        Host.Touch(); Host.Frames();
        Assert.True(Shown(air, "ExitAnimation"));

        // landing: stopped near the slope with its overlay; two touches land
        Host.Until(() => Shown(landing));
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        StaysStopped(jumper);
        Host.TwoFingers();
        Assert.True(Shown(landing, "ExitAnimation"));
        // Landing on the two-finger input must not count as a fall.
        Assert.NotEqual(LandType.FallDown, jumper.landType);

        // the summary: distance, five judges' notes and points
        Host.Until(() => summary.GetComponent<Canvas>().enabled);
        Assert.Equal(JumperState.Landed, jumper.jumperState);
        Assert.True(jumper.jumpDistance > 50, "distance " + jumper.jumpDistance);
        var info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();
        Assert.Equal(jumper.jumpDistance + " m", info[1].text);
        var notes = GameObject.FindGameObjectsWithTag("Note").Select(n => float.Parse(n.GetComponentInChildren<Text>().text)).ToList();
        Assert.Equal(5, notes.Count);
        // Five notes are expected, each between 0.5 and 20 inclusive, and the points shown must be
        // positive.
        Assert.All(notes, n => Assert.InRange(n, 0.5f, 20f));
        Assert.True(float.Parse(info[3].text) > 0, "points " + info[3].text);
        Assert.Contains("Enter", EngineHost.Triggers(summary.GetComponentInChildren<Animator>()));

        GameObject.Find("LeaveTraining").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.NoExceptions();
    }
}
