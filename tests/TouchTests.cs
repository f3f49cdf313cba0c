using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TouchTests
{
    // The jumper as the game room holds it, recording the take-off strength that its input controller gives.
    class RecordingJumper : JumperController
    {
        public List<float> takeOffs = new List<float>();
        /// <summary>
        /// The value is recorded, then the base call still makes the jump.
        /// </summary>
        public override void OnSkiController(float jumpTimeWsp) { takeOffs.Add(jumpTimeWsp); base.OnSkiController(jumpTimeWsp); }
    }

    static void Fingers(float deltaTime, params TouchPhase[] phases)
    {
        Host.Touch(phases);
        EngineHost.Step(1, deltaTime);
    }

    // A finger: press, drag (whole path and last frame's vertical move), release seen once, reset; a new press starts afresh.
    [Fact]
    public void TouchStatePressDragReleaseReset()
    {
        Host.Begin();
        Host.Frames();
        var touch = new TouchState();
        Assert.False(touch.IsTouched());
        touch.SetNewTouchState(new Vector2(100, 300));
        Assert.True(touch.IsTouched());
        touch.SetNewTouchState(new Vector2(130, 340));
        touch.SetNewTouchState(new Vector2(130, 330));
        // The whole path counts: (100,300) to (130,340) is 50, then 10 more gives 60.
        Assert.Equal(60, touch.moveDistance, 3);
        // Only the vertical move of the last frame counts: 330 - 340 = -10.
        Assert.Equal(-10, touch.lastFrameDistance, 3);
        // Two frames at 1/60 s after the first press.
        Assert.Equal(2 / 60f, touch.touchTime, 5);
        Assert.False(touch.WasPressed());

        touch.EndTouch();
        Assert.True(touch.WasPressed());
        Assert.False(touch.IsTouched());
        Assert.Equal(60, touch.moveDistance, 3); // the press's path and time are kept, not the last frame's move
        Assert.Equal(0, touch.lastFrameDistance);
        touch.EndTouch();
        // A release is reported once only.
        Assert.False(touch.WasPressed());

        touch.SetNewTouchState(new Vector2(0, 0));
        // A new press after a release starts from zero.
        Assert.Equal(0, touch.moveDistance + touch.lastFrameDistance + touch.touchTime);
        touch.SetNewTouchState(new Vector2(0, 50));
        touch.EndTouch();
        touch.ResetTouch();
        Assert.False(touch.WasPressed() || touch.IsTouched());
        Assert.Equal(0, touch.moveDistance + touch.lastFrameDistance + touch.touchTime);
    }

    // The take-off strength on the inroad: two touches at once 1, 0.1 s apart 0.8, further apart than 0.25 s
    // clamped to 0.5; a single touch held 0.25 s or a tap 0.5.
    [Fact]
    public void TakeOffStrengthFromTouchTiming()
    {
        Host.CareerGame();
        Host.GameRoom<RecordingJumper>();
        var jumper = Object.FindObjectOfType<RecordingJumper>();
        const float frame = 1 / 60f;

        // Reset, tap to start, then 20 frames put the jumper on the inroad.
        void OnInroad()
        {
            Host.Touch();
            GameObject.Find("ResetButton").GetComponent<Button>().onClick.Invoke();
            Host.Frames(2);
            Host.Tap();
            Host.Frames(20);
            Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        }

        OnInroad();
        // Two fingers in the same frame give 1.
        Fingers(frame, TouchPhase.Began, TouchPhase.Began);

        OnInroad();
        Fingers(frame, TouchPhase.Began);
        for (int i = 0; i < 5; i++) Fingers(frame, TouchPhase.Stationary);
        // The second finger arrives 6 frames later, i.e. 0.1 s, giving 0.8.
        Fingers(frame, TouchPhase.Stationary, TouchPhase.Began);

        OnInroad();
        Fingers(frame, TouchPhase.Began);
        // The fingers are 0.3 s apart, beyond 0.25 s, so the strength is clamped to 0.5.
        Fingers(0.3f, TouchPhase.Stationary, TouchPhase.Began);

        OnInroad();
        Fingers(frame, TouchPhase.Began);
        // One finger held 14 frames (about 0.233 s) is not yet a take-off. The three frames after
        // it pass 0.25 s.
        for (int i = 0; i < 13; i++) Fingers(frame, TouchPhase.Stationary);
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        for (int i = 0; i < 3; i++) Fingers(frame, TouchPhase.Stationary);

        OnInroad();
        Fingers(frame, TouchPhase.Began);
        // A tap gives 0.5.
        Fingers(frame, TouchPhase.Ended);

        // Values are rounded to thousandths so float error in summed frame times cannot fail the
        // check.
        Assert.Equal(new[] { 1f, 0.8f, 0.5f, 0.5f, 0.5f }, jumper.takeOffs.ConvertAll(v => System.MathF.Round(v * 1000) / 1000));
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        Host.NoExceptions();
    }
}
