using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JumpTests
{
    // A career hill's game room, as HillInfo's start button leaves it.
    static GameController CareerRoom(JumperData skills = null)
    {
        Host.CareerGame();
        // Skills are replaced only when given; otherwise the career player's own data stays.
        if (skills != null) Host.Prefs.playerData.jumperData = skills;
        return Host.GameRoom();
    }

    // A jumper in flight, past the moment it may land (0.3 s).
    static JumperController Airborne(int framesInAir = 30)
    {
        var jumper = Object.FindObjectOfType<JumperController>();
        // Tapping before the input controller stops waiting for a release would not start the
        // jump.
        Host.Until(() => !(bool)Host.Get(jumper.GetComponent<JumperInputController>(), "waitForTouchRelease"), 60);
        Host.Tap();
        float perfect = Object.FindObjectOfType<SkiHillController>().getSlopPerfectPoint().x;
        Host.Until(() => jumper.transform.position.x >= perfect - 0.5f);
        // Two fingers half a unit before the perfect point are the take-off touch.
        Host.TwoFingers();
        // 30 frames keep the jumper in the air past the point where it may land; 0 leaves it
        // before that point.
        Host.Frames(framesInAir);
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        return jumper;
    }

    static void Restart() { GameObject.Find("ResetButton").GetComponent<Button>().onClick.Invoke(); }

    // The jumper put at a point, still, with its skis flat.
    static void Put(JumperController jumper, float x, float y)
    {
        jumper.transform.position = new Vector3(x, y, 0);
        jumper.transform.eulerAngles = Vector3.zero;
        jumper.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    /// <summary>
    /// DeltaAngle turns the 0 to 360 euler angle into -180 to 180, so an angle of 350 reads as -10.
    /// </summary>
    static float Tilt(JumperController jumper) => Mathf.DeltaAngle(0, jumper.transform.eulerAngles.z);

    // Start beam → inroad → take-off → tilted flight → landing picked by height → ride to the crowd → summary.
    [Fact]
    public void JumpFromStartBeamToCrowd()
    {
        CareerRoom();
        var jumper = Object.FindObjectOfType<JumperController>();
        Host.Frames(30);
        Assert.Equal(JumperState.OnStartBeam, jumper.jumperState);
        Host.Tap();
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);

        float perfect = Object.FindObjectOfType<SkiHillController>().getSlopPerfectPoint().x;
        // At 0.3 before the perfect point the jumper is still on the inroad, and the take-off is
        // made there.
        Host.Until(() => jumper.transform.position.x >= perfect - 0.3f);
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        // Two touches begin in one frame and are gone the next, which makes one two-finger tap.
        Host.Touch(TouchPhase.Began, TouchPhase.Began); Host.Frames();
        Host.Touch(); Host.Frames();
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        Assert.True(jumper.jumpStrength > 0.8f, "take-off at the perfect point is strong: " + jumper.jumpStrength);

        // one finger dragged up 40 px tilts the jumper by 10° (pixelToAngle 0.25), then back down
        Host.Finger(TouchPhase.Began, 300);
        float before = Tilt(jumper);
        Host.Finger(TouchPhase.Moved, 340);
        Assert.InRange(Tilt(jumper) - before, 9.5f, 10.5f);
        Host.Finger(TouchPhase.Moved, 300);
        Host.Finger(TouchPhase.Ended, 300);
        Host.Touch(); Host.Frames();
        Assert.InRange(Tilt(jumper) - before, -0.5f, 0.5f); // lifting the finger does not tilt
        Assert.Equal(JumperState.OnAir, jumper.jumperState);

        var body = jumper.GetComponent<Rigidbody2D>();
        // The band of 3.7 to 4.5 m sits inside a new player's telemark range of 3 to 5 m.
        Host.Until(() => body.velocity.y < 0 && jumper.transform.position.x > Host.TakeOffX + 20 && Host.Height(jumper) < 4.5f);
        Assert.True(Host.Height(jumper) > 3.7f);
        Host.Touch(TouchPhase.Began, TouchPhase.Began); Host.Frames();
        Host.Touch(); Host.Frames();
        Assert.Equal(LandType.Telemark, jumper.landType); // a new player's telemark: from 3 to 5 m above the slope
        float flightQuality = jumper.jumpQuality; // the flight's mean tilt, kept from the landing on

        Host.Until(() => jumper.jumperState == JumperState.Landed);
        // This is the straight-line distance from the take-off end to the landing point.
        float measured = Vector2.Distance(new Vector2(Host.TakeOffX, Host.TakeOffY), jumper.getLandPosition());
        Assert.True(jumper.jumpDistance > 100, "distance " + jumper.jumpDistance);
        // Doubling the distance gives a whole number, so it falls on a half metre.
        Assert.Equal(0, jumper.jumpDistance * 2 % 1);
        // Rounding to the nearest half metre moves the distance by at most 0.25.
        Assert.InRange(jumper.jumpDistance - measured, -0.25f, 0.25f);

        var summary = GameObject.Find("UI_JumpSummary(Clone)");
        Host.Until(() => summary.GetComponent<Canvas>().enabled);
        // Past x 419 the jumper has ridden to the crowd.
        Assert.True(jumper.transform.position.x > 419);
        Assert.Equal(jumper.jumpDistance + " m", GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>()[1].text);
        Assert.Equal(flightQuality, jumper.jumpQuality);
        Host.NoExceptions();
    }

    // The height above the slope when the two touches come picks the landing type (a new player's figures:
    // fall beyond 8 m or below 0.5 m, weak landfall below 1.3, landfall below 2.1, weak telemark below 3,
    // telemark below 5, landfall again up to 8); a fall type falls on touching down.
    [Fact]
    public void LandingTypeByHeight()
    {
        CareerRoom();
        var jumper = Airborne();
        var cases = new (float height, LandType type)[] {
            (0.3f, LandType.FallDown), (1f, LandType.LandfallWeak), (1.8f, LandType.Landfall), (2.5f, LandType.TelemarkWeak),
            (4f, LandType.Telemark), (6.5f, LandType.Landfall), (9f, LandType.FallDown) };
        foreach (var (height, type) in cases)
        {
            // Each call leaves the jumper in Landing, so the state is set back to OnAir for the
            // next height to be judged as a fresh landing.
            jumper.jumperState = JumperState.OnAir;
            Put(jumper, 200, -135 + height); // the slope is at y -135 there
            jumper.OnControllLanding();
            Assert.True(type == jumper.landType, height + " m: " + jumper.landType);
        }
        // The last case, 9 m, is a fall type, so touching down ends in lost control.
        Assert.Equal(JumperState.Landing, jumper.jumperState);
        Host.Until(() => jumper.jumperState != JumperState.Landing);
        Assert.Equal(JumperState.OnControllLost, jumper.jumperState);
        Host.NoExceptions();
    }

    // Touching down, the distance from the take-off end (60,-42) is rounded to half metres;
    // before the take-off end (on the inroad) it is 0, and the jumper falls.
    [Fact]
    public void DistanceRoundedToHalfMetres()
    {
        CareerRoom();
        var jumper = Airborne();
        Put(jumper, 200, -134);
        jumper.OnControllLanding(); // from 1 m: a safe landing
        foreach (var (x, y, distance) in new[] { (90f, -63.9f, 37f), (140f, -97.4f, 97.5f), (180f, -124.9f, 146f) })
        {
            // Only a jumper in Landing records a distance when it touches down.
            jumper.jumperState = JumperState.Landing;
            Put(jumper, x, y); // 0.1 above the slope: 37.14, 97.31 and 145.85 m from the take-off end
            Host.Frames();
            Assert.Equal(JumperState.Landed, jumper.jumperState);
            // Each distance is rounded to the nearest half metre: 37.14 → 37, 97.31 → 97.5, 145.85
            // → 146.
            Assert.Equal(distance, jumper.jumpDistance);
        }
        jumper.jumperState = JumperState.Landing;
        // x 55 lies before the take-off end at x 60.
        Put(jumper, 55, -38.4f);
        Host.Frames();
        Assert.Equal(0, jumper.jumpDistance);
        Assert.Equal(JumperState.OnControllLost, jumper.jumperState);
        Host.NoExceptions();
    }

    // Falls: the slope reached in flight with no landing touch, or riding off the take-off with no take-off touch
    // (distance kept, summary shown), the inroad touched once the jumper may land (not at the take-off), a tilt past 90°;
    // the slope touched while landing is a landing.
    [Fact]
    public void FallsOnGroundInFlightOrTiltPastLimit()
    {
        CareerRoom();
        var trigger = GameObject.Find("GroundTrigger");
        var hill = Object.FindObjectOfType<SkiHillController>().transform;
        var slope = hill.Find("Slope").GetComponent<Collider2D>();
        var inroad = hill.Find("Inroad").GetComponent<Collider2D>();
        var jumper = Object.FindObjectOfType<JumperController>();
        void Fell(float minDistance)
        {
            Assert.Equal(JumperState.OnControllLost, jumper.jumperState);
            Assert.Equal(LandType.FallDown, jumper.landType);
            Assert.True(jumper.jumpDistance > minDistance && jumper.jumpDistance * 2 % 1 == 0, "distance " + jumper.jumpDistance);
            Assert.Equal(jumper.jumpDistance + " m", GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>()[1].text); // summary
        }

        // Sixty frames in the air with no landing touch end in a fall on the slope, with the
        // distance kept.
        Airborne(60);
        Host.Until(() => jumper.jumperState != JumperState.OnAir);
        Fell(100);
        Restart();
        // A tap with no take-off touch rides the jumper off the take-off into a fall.
        Host.Until(() => !(bool)Host.Get(jumper.GetComponent<JumperInputController>(), "waitForTouchRelease"), 60);
        Host.Tap();
        Host.Until(() => jumper.jumperState != JumperState.OnInroad);
        Fell(0);

        Restart();
        Airborne(0);
        // At 0 frames in the air the jumper may not land yet, so touching the inroad changes
        // nothing.
        trigger.SendMessage("OnTriggerEnter2D", inroad);
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        Host.Frames(30);
        trigger.SendMessage("OnTriggerEnter2D", inroad);
        Assert.Equal(JumperState.OnControllLost, jumper.jumperState);

        Restart();
        Airborne();
        Host.Finger(TouchPhase.Began, 0);
        // Each 0.25° of tilt takes one pixel of drag, so this drag brings the tilt to 80°, still
        // under the limit.
        float y = (80 - Tilt(jumper)) / 0.25f; // pixelToAngle 0.25
        Host.Finger(TouchPhase.Moved, y);
        Host.Frames();
        Assert.Equal(JumperState.OnAir, jumper.jumperState);
        // A further drag brings the tilt to 95°, past 90°.
        Host.Finger(TouchPhase.Moved, y + (95 - Tilt(jumper)) / 0.25f);
        Host.Frames();
        Assert.Equal(JumperState.OnControllLost, jumper.jumperState);
        // Lifting the finger keeps it from carrying into the next case.
        Host.Touch(); Host.Frames();

        Restart();
        Airborne();
        // Under 3 m and falling, the touch starts a landing, and the slope trigger then finishes
        // it as Landed.
        Host.Until(() => jumper.GetComponent<Rigidbody2D>().velocity.y < 0 && Host.Height(jumper) < 3);
        Host.Touch(TouchPhase.Began, TouchPhase.Began); Host.Frames();
        Assert.Equal(JumperState.Landing, jumper.jumperState);
        trigger.SendMessage("OnTriggerEnter2D", slope);
        Host.Touch(); Host.Frames();
        Host.Until(() => jumper.jumperState != JumperState.Landing);
        Assert.Equal(JumperState.Landed, jumper.jumperState);
        Host.NoExceptions();
    }

    // JumperData's skills set the jumper's figures (here 5 style, 5 suit, 10 in the others).
    [Fact]
    public void SkillsChangeJumperFigures()
    {
        CareerRoom(new JumperData { styleLevel = 5, skiSuitLevel = 5, flightLevel = 10, jumpLevel = 10, helmetLevel = 10, skiesLevel = 10, landingLevel = 10 });
        var jumper = Object.FindObjectOfType<JumperController>();
        var figures = new Dictionary<string, float> {
            ["maxAngleChange"] = 6, ["carryForceScale"] = 1.8f, ["onJumpMaxForceScale"] = 0.3f, ["airForceScale"] = 0.68f,
            ["airSlowingForceScale"] = 0.4f, ["maxLandDistance"] = 9, ["maxTelemarkDistance"] = 4, ["maxWeakTelemarDistance"] = 2,
            ["maxLandfallDistance"] = 1, ["maxWeakLandfallDistance"] = 0.65f, ["minimalLandingDistance"] = 0.3f };
        foreach (var figure in figures)
            Assert.True(Mathf.Abs((float)Host.Get(jumper, figure.Key) - figure.Value) < 1e-4f, figure.Key + " " + Host.Get(jumper, figure.Key));
        // physicsScale is compared to 4 decimal places.
        Assert.Equal(1f, jumper.GetComponent<JumperPhysicOverride>().physicsScale, 4);

        Host.NoExceptions();
    }
}
