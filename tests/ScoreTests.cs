using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests
{
    // A career landing on Planica (HS240, K200) is scored by the summary: distance, the five judges' notes
    // with the best and worst set apart, the total and the predicted position among the bots.
    [Fact]
    public void LandingIsScoredInTheSummary()
    {
        Host.CareerGame();
        Host.GameRoom();
        // The bots' scores are read before the landing, so the predicted place is computed against
        // them.
        var bots = Host.Globals.gameInfo.getScore().OfType<BotScore>().ToList();

        // the flight leaves a weak take-off (0.5: no points), a 50° average tilt (no points) and a telemark (10 points) at 225 m
        var jumper = Object.FindObjectOfType<JumperController>();
        jumper.jumpStrength = 0.5f;
        // These are set through their property backing fields because the test cannot assign them
        // directly.
        Host.Set(jumper, "<jumpQuality>k__BackingField", 50f);
        Host.Set(jumper, "<jumpDistance>k__BackingField", 225f);
        jumper.landType = LandType.Telemark;
        jumper.OnPlayerLanded(); // as at the crowd

        Assert.True(GameObject.Find("UI_JumpSummary(Clone)").GetComponent<Canvas>().enabled);
        var info = GameObject.Find("PlayerInfo").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Equal(new[] { "ADAM", "225 m", "" }, info.Take(3));

        var notes = GameObject.FindGameObjectsWithTag("Note").Select(n => n.GetComponentInChildren<Text>()).ToArray();
        var values = notes.Select(n => float.Parse(n.text)).ToArray();
        Assert.Equal(5, values.Length);
        foreach (var v in values)
        {
            Assert.InRange(v, 9f, 11f); // 10 points times the judge's 0.9-1.1
            Assert.Equal(0, v * 2 % 1);  // in halves
        }
        Assert.All(notes, n => Assert.NotNull(n.transform.parent.Find("Image_flag").GetComponent<Image>().sprite));
        var sorted = values.OrderBy(v => v).ToArray();
        // Only the best and worst notes are drawn in a colour whose red is below 0.5.
        var marked = notes.Where(n => n.color.r < 0.5f).Select(n => float.Parse(n.text)).OrderBy(v => v);
        Assert.Equal(new[] { sorted[0], sorted[4] }, marked);

        // 120 points at K plus 1.2 a metre for 25 m, and the middle three notes
        float total = 150f + sorted[1] + sorted[2] + sorted[3];
        Assert.Equal(total.ToString("F1"), info[3]);

        // A bot ranks ahead on a higher score, or on the same score with a longer first jump.
        // Equal (score, distance) pairs count once, so tied bots share a place.
        int expected = 1 + bots.Where(b => b.score > total || (b.score == total && b.dist1 > 225))
            .Select(b => (b.score, b.dist1)).Distinct().Count();
        Assert.InRange(expected, 1, 49);
        Assert.Equal(expected.ToString(), info[4]);
        Assert.Contains("Enter", EngineHost.Triggers(GameObject.Find("Panel").GetComponent<Animator>()));
        Host.NoExceptions();
    }
}
