using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CounterTests
{
    // A counter as the menu's top bar holds it: the component on a panel, its Text below.
    static Text Counter<T>(string name) where T : MonoBehaviour
    {
        var panel = new GameObject(name);
        var text = Host.Text(panel, "Value");
        panel.AddComponent<T>();
        return text;
    }

    static float Number(Text text, string unit = "")
    {
        return float.Parse(unit == "" ? text.text : text.text.Replace(unit, ""), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void CountersLevelBarJumperFieldsTranslatedTextsSpeedStatisticsAndFades()
    {
        Host.CareerGame();
        Host.GameRoom();
        var jumper = Object.FindObjectOfType<JumperController>();
        var player = Host.Prefs.playerData.jumperData;
        player.currentExp = 50;
        player.flightLevel = 3;

        var exp = new GameObject("PlayerExp", typeof(RectTransform));
        var level = Host.Text(Host.Child(exp, "LevelCounter"), "Text");
        var bar = Host.Child(exp, "LevelBar", typeof(RectTransform)).transform;
        bar.position = new Vector3(0, 40, 0);
        exp.AddComponent<GetPlayerExp>();
        var flight = Host.Child(null, "FlightLevel", typeof(Text)).GetComponent<Text>();
        flight.gameObject.AddComponent<GetJumperInfoField>().fieldName = "flightLevel";
        var woman = Host.Child(null, "YourPlace", typeof(Text)).GetComponent<Text>();
        woman.gameObject.AddComponent<GetTranslatedText>().sectionName = "YourPlaceWoman";
        var speedPanel = new GameObject("SpeedPanel");
        var speed = Host.Text(speedPanel, "SpeedValue");
        speedPanel.AddComponent<CurrentCharacterSpeedController>();
        var stats = new GameObject("Statistics").AddComponent<PlayerStatisticsController>();
        stats.speedXValue = Host.Text(stats.gameObject, "X"); stats.speedYValue = Host.Text(stats.gameObject, "Y");
        stats.speedValue = Host.Text(stats.gameObject, "Speed"); stats.distance = Host.Text(stats.gameObject, "Distance");
        stats.jumpQuality = Host.Text(stats.gameObject, "Quality");
        var fps = new GameObject("FPS").AddComponent<FPSDisplay>();
        var clothes = new GameObject("ClothesPanel", typeof(CanvasGroup)).AddComponent<ClothesController>();
        Host.Frames();

        Assert.Equal("Polish", Object.FindObjectOfType<LanguageController>().userLanguageString);
        Assert.Equal("Zajęłaś miejsce", woman.text);
        Assert.Equal("1", level.text);
        Assert.Equal(new Vector3(353 * 50 / 100 - 155, 40, 0), bar.position);     // half way to level 2 (100 exp)
        Assert.Equal("3", flight.text);
        Assert.Equal("0.0 km/h", speed.text);

        // a second later the counters follow the player's data
        player.characterLevel = 20;     // the last level: the bar is full
        player.flightLevel = 4;
        EngineHost.StepSeconds(1);
        Assert.Equal("20", level.text);
        Assert.Equal(198, bar.position.x);
        Assert.Equal("4", flight.text);

        // the jumper on the inroad: speed in km/h, the statistics' velocity
        Host.Until(() => !(bool)Host.Get(jumper.GetComponent<JumperInputController>(), "waitForTouchRelease"), 60);
        Host.Tap();
        Assert.Equal(JumperState.OnInroad, jumper.jumperState);
        EngineHost.StepSeconds(1.2f);
        Assert.EndsWith(" km/h", speed.text);
        Assert.InRange(Number(speed, " km/h"), 1, 200);
        Assert.InRange(Number(speed, " km/h") / 3.6f - jumper.onInroadSpeed, -2, 0.02f);
        Assert.InRange(Number(stats.speedValue), 1, 60);
        Assert.True(Number(stats.speedXValue) > 0);
        Assert.InRange(Number(stats.speedValue) - new Vector2(Number(stats.speedXValue), Number(stats.speedYValue)).magnitude, -0.01f, 0.01f);
        Assert.Equal("0", stats.distance.text);
        Assert.Equal("0.00", stats.jumpQuality.text);
        Assert.InRange((float)Host.Get(fps, "deltaTime"), 1 / 61f, 1 / 59f);

        // the canvas starts hidden, fades in at 2 alpha a second, fades out and deactivates
        var group = clothes.GetComponent<CanvasGroup>();
        Assert.Equal(0, group.alpha);
        clothes.Show();
        Host.Frames(15);
        Assert.InRange(group.alpha, 0.49f, 0.51f);
        Host.Frames(20);
        Assert.Equal(1, group.alpha);
        clothes.Hide();
        Host.Frames(29);
        Assert.True(clothes.gameObject.activeSelf);
        Host.Until(() => !clothes.gameObject.activeSelf, 3);
        Assert.Equal(0, group.alpha);
        clothes.Show();
        Host.Frames(32);
        Assert.Equal(1, group.alpha);
        Host.NoExceptions();
    }

    [Fact]
    public void MoneyAndPointsAreSpacedByThousands()
    {
        Host.Begin();
        Host.Utilities();
        var player = Host.Prefs.playerData;
        var cases = new[] { (7, "7"), (999, "999"), (1000, "1 000"), (65432, "65 432"), (100000, "100 000"), (1234567, "1 234 567") };
        player.money = 0;
        var money = Counter<GetMoney>("CoinsCounter");
        var points = Counter<GetPoints>("PointsCounter");
        Host.Frames();
        Assert.Equal("0", money.text);
        Assert.Equal("0", points.text);
        foreach (var (value, text) in cases)
        {
            player.money = value;
            player.jumperData.unusedPoints = value;
            EngineHost.StepSeconds(1);
            Assert.Equal(text, money.text);
            Assert.Equal(text, points.text);
        }
        Host.NoExceptions();
    }
}
