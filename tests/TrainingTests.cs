/*
 * Builds a training room from the hill, jumper, options and summary prefabs and a camera carrying
 * TrainingController, then plays it end to end. The options button is pressed at three points of
 * the inroad; each time, time must stop and the jumper must hold still until resume. Then reset
 * returns the jumper to the start beam. Two jumps follow: the first checks the summary's distance,
 * points and retry, and the second leaves for the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    // The TrainingScene's controller builds the room; options pause and reset; the summary retries or leaves.
    [Fact]
    public void TrainingOptionsRetryAndLeave()
    {
        Host.CareerGame();
        Host.Globals.gameInfo = new GameInfo(GameType.SINGLEPLAYER, new List<string> { "3" }, new List<string> { "ADAM" }); // Innsbruck HS128 K120
        string hill = Host.Globals.gameInfo.hillPrefab;
        Host.HillPrefab(hill);
        Host.JumperPrefab<JumperController>();
        Host.Prefab("Overlay/UI_TrainingOptionsButton", typeof(RectTransform), typeof(Button));
        var options = Host.Prefab("Overlay/UI_TrainingOptions", typeof(Canvas), typeof(Animator));
        Host.JumpSummaryPrefab<JumpSummaryTraining>("UI/UI_JumpSummaryTraining");
        // The prefabs are registered before the scene loads, and the two frames below let the
        // scene load and the controller build the room.
        SceneManager.LoadScene("TrainingScene");
        var camera = new GameObject("PlayerCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        var training = camera.AddComponent<TrainingController>();
        Host.Frames(2);
        Host.Calm();

        var jumper = GameObject.Find("Jumper").GetComponent<JumperController>();
        Assert.NotNull(GameObject.Find(hill));
        var optionsButton = GameObject.Find("UI_GameCanvas").transform.Find("TrainingOptions").GetComponent<Button>();
        var panel = GameObject.Find("UI_TrainingPanel").GetComponent<Animator>();
        var summary = GameObject.Find("UI_JumpSumaryTraining");
        Assert.False(summary.GetComponent<Canvas>().enabled);
        Assert.Null(GameObject.Find("FirstPlace"));

        // options at several points of the inroad: time stops, the panel appears, the jumper stays; its reset puts
        // the jumper back on the start beam
        Host.Frames(30);
        Host.Tap();
        var at = jumper.transform.position;
        // The frame counts add up, so the pauses come 2, 15 and 55 running frames after the tap,
        // each followed by 30 frozen frames.
        foreach (int frames in new[] { 2, 13, 40 })
        {
            Host.Frames(frames);
            Assert.Equal(JumperState.OnInroad, jumper.jumperState);
            Assert.True(jumper.transform.position.x > at.x); // resumed, the inroad goes on
            optionsButton.onClick.Invoke();
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("Apear", EngineHost.Triggers(panel));
            at = jumper.transform.position;
            Host.Frames(30);
            // Thirty frames at time scale 0 must move the jumper less than 0.01; on failure the
            // message names the frame count that was being tested.
            Assert.True(Vector3.Distance(at, jumper.transform.position) < 0.01f, frames + ": " + jumper.transform.position);
            training.OnGameResume(); // the panel's resume button
        }
        optionsButton.onClick.Invoke();
        training.OnGameResumeWithStateReset(); // the panel's reset button
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(JumperState.OnStartBeam, jumper.jumperState);
        Assert.Equal(new Vector3(0, 0.2f, 0), jumper.transform.position);

        // a jump shows the training summary, no ranking; retry puts the jumper back on the start beam
        Host.Jump();
        Host.Until(() => summary.GetComponent<Canvas>().enabled);
        var info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>();
        Assert.Equal(jumper.jumpDistance + " m", info[1].text);
        // The notes are sorted in ascending order, so indexes 1 to 3 are the middle values; with
        // five notes this drops the lowest and the highest. The total is then matched, to one
        // decimal, against the K-point result for 128 and 120 plus those notes.
        var notes = GameObject.FindGameObjectsWithTag("Note").Select(n => float.Parse(n.GetComponentInChildren<Text>().text)).OrderBy(v => v).ToArray();
        Assert.Equal((CalculateKPoints.getKPoints(128, 120, jumper.jumpDistance) + notes[1] + notes[2] + notes[3]).ToString("F1"), info[3].text);
        Assert.Null(GameObject.Find("UI_SeriesSummary(Clone)") ?? GameObject.Find("UI_JumpSummary(Clone)"));
        // Only one player score exists after this first jump.
        Assert.Single((List<PlayerScore>)Host.Get(Host.Globals.gameInfo, "playersData"));
        GameObject.Find("Retry").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(JumperState.OnStartBeam, jumper.jumperState);
        Assert.Equal(new Vector3(0, 0.2f, 0), jumper.transform.position);
        // For sixty frames after retry, with no jump made, the summary stays hidden.
        Host.Frames(60);
        Assert.False(summary.GetComponent<Canvas>().enabled);

        // another jump, then leave
        Host.Jump();
        Host.Until(() => summary.GetComponent<Canvas>().enabled);
        GameObject.Find("LeaveTraining").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.NoExceptions();
    }
}
