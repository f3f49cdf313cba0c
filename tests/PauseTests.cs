using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTests
{
    static JumperController OnInroad()
    {
        Host.GameRoom();
        var jumper = Object.FindObjectOfType<JumperController>();
        // The frames let the GameRoom settle, and the tap then starts the inroad.
        Host.Frames(30);
        Host.Tap();
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        return jumper;
    }

    // The back button opens the pause panel: time stops.
    static PausePanelController Pause()
    {
        EngineHost.PressButtonUp("Cancel");
        Host.Frames();
        Assert.Equal(0, Time.timeScale);
        var panel = GameObject.Find("PausePanel");
        Assert.NotNull(panel);
        return panel.GetComponent<PausePanelController>();
    }

    // Back opens the pause panel; resume, restart (game reset, scene reloaded), exit to MainMenu.
    [Fact]
    public void BackPausesThenResumeRestartExit()
    {
        Host.CareerGame();
        SceneManager.LoadScene("GameRoom");
        var jumper = OnInroad();

        // paused at several points of the inroad, the jumper stays where it was; resumed, it rides on
        var at = jumper.transform.position;
        // Pauses at several frame offsets cover different points of the ride. At each pause, at
        // keeps that pause's position.
        foreach (int frames in new[] { 4, 13, 40 })
        {
            Host.Frames(frames);
            var panel = Pause();
            at = jumper.transform.position;
            Host.Frames(30);
            // The message carries the frame offset and the position, so a failure shows which
            // pause drifted.
            Assert.True(Vector3.Distance(at, jumper.transform.position) < 0.01f, frames + ": " + jumper.transform.position);
            panel.resumeButton.onClick.Invoke();
            Assert.Equal(1, Time.timeScale);
            Assert.Null(GameObject.Find("PausePanel"));
        }
        Host.Frames(30);
        Assert.True(jumper.transform.position.x > at.x + 1);

        // restart: the competition starts over and the scene reloads
        Host.Globals.gameInfo.roundType = RoundType.SERIES1;
        Pause().restartButton.onClick.Invoke();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(RoundType.ELIMINATIONS, Host.Globals.gameInfo.roundType);
        Assert.Equal("GameRoom", SceneManager.GetActiveScene().name);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null's reference
        // check would not.
        Assert.True(jumper == null, "the old scene's jumper is gone");

        OnInroad();
        Pause().exitButton.onClick.Invoke();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.NoExceptions();
    }
}
