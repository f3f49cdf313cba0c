using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HotSeatTests
{
    // A jump through the jumper's own controls: start, a take-off of the given strength at the perfect point,
    // landing low over the slope; then the summary's Next (its panel in "Enter", as its animation leaves it).
    static void Jump(float takeOff)
    {
        var jumper = Object.FindObjectOfType<JumperController>();
        // The start is only taken once the input controller has stopped waiting for a touch to be
        // released, so the start press isn't swallowed.
        Host.Until(() => jumper.jumperState == JumperState.OnStartBeam && !(bool)Host.Get(jumper.GetComponent<JumperInputController>(), "waitForTouchRelease"), 60);
        jumper.OnStartSkiController();
        float perfect = Object.FindObjectOfType<SkiHillController>().getSlopPerfectPoint().x;
        // The take-off comes half a unit before the perfect point, so the jump is strong without
        // relying on hitting the point exactly.
        Host.Until(() => jumper.transform.position.x >= perfect - 0.5f);
        jumper.OnSkiController(takeOff);
        var body = jumper.GetComponent<Rigidbody2D>();
        // The jumper must be falling, well past the take-off and under 4 m above the slope, so the
        // landing touch gives a landing rather than a fall.
        Host.Until(() => body.velocity.y < 0 && jumper.transform.position.x > Host.TakeOffX + 20 && Host.Height(jumper) < 4);
        jumper.OnControllLanding();
        Host.SummaryShown();
        // Next moves the turn on to the other player or closes the series.
        Object.FindObjectOfType<DecideNextScreen>().GetComponent<Button>().onClick.Invoke();
    }

    static string Turn() { return GameObject.Find("HotSeatPlayerName").GetComponentInChildren<Text>().text; }
    static string Torso() { return Object.FindObjectOfType<Spine.Unity.SkeletonAnimation>().skeleton.FindSlot("b_torso").Attachment.Name; }

    // One hill: two series of two jumps, the second in reverse order of score (Gracz 2 trails). Returns the last ranking window.
    static PlayersOrder Hill(string[] firstSeries, Dictionary<string, float> takeOff)
    {
        var game = Host.Globals.gameInfo;
        // The second series always runs Gracz 2 first, because its order is the reverse of the
        // ranking and Gracz 2's weaker take-off puts it last.
        foreach (var (round, order) in new[] { (RoundType.SERIES1, firstSeries), (RoundType.SERIES2, new[] { "Gracz 2", "Gracz 1" }) })
        {
            Assert.Equal(round, game.roundType);
            foreach (var player in order)
            {
                Assert.Equal(player, Turn());
                Assert.Equal(player == "Gracz 1" ? "01/b_torso" : "19/b_torso", Torso()); // the player's own skin, the second a set one
                Jump(takeOff[player]);
            }
            var window = GameObject.Find("UI_SeriesSummary(Clone)").GetComponentInChildren<PlayersOrder>();
            // Each ranking row is five texts, and only the first two, place and name, are checked.
            var rows = window.GetComponentsInChildren<Text>().Select(t => t.text).Chunk(5).ToArray();
            Assert.Equal(new[] { "1", "Gracz 1" }, rows[0].Take(2)); // the stronger take-off leads
            Assert.Equal(new[] { "2", "Gracz 2" }, rows[1].Take(2));
            // After the second series the window stays open, so the caller can check the global
            // score before choosing the next hill or the menu.
            if (round == RoundType.SERIES2) return window;
            window.OnNextButtonClick();
            // One frame lets the second series set itself up before its turn is read.
            Host.Frames();
        }
        return null;
    }

    // The rivalry panel opens the hot seat; two players, two hills, turns, reversed order, global score, menu.
    [Fact]
    public void TwoPlayersOverTwoHills()
    {
        Host.Begin();
        Host.Utilities();
        var overlay = new GameObject("UI_Canvas_Overlay");
        var overlayAnimator = overlay.AddComponent<Animator>();
        var rivalry = Host.Child(overlay, "UI_Rivalry", typeof(Canvas), typeof(Animator), typeof(RivalryController));
        var hotSeat = Host.Child(overlay, "UI_HotSeat", typeof(Canvas), typeof(Animator));
        // The hot seat canvas starts disabled, so the assertion after the rivalry click shows that
        // the click enables it.
        hotSeat.GetComponent<Canvas>().enabled = false;
        // Buttons 2 to 8 pick the number of players, and each one's "clicked" child marks the
        // chosen count.
        for (int i = 2; i <= 8; i++)
            Host.Child(Host.Child(hotSeat, "Button" + i, typeof(RectTransform), typeof(Button)), "clicked");
        var miniatures = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var miniature = Host.Child(hotSeat, "UI_Hill_Miniature_" + i, typeof(RectTransform));
            var image = Host.Child(miniature, "Image", typeof(RectTransform));
            Host.Text(image, "HillName"); Host.Text(image, "HillKPoint");
            Host.Image(miniature, "hill");
            miniatures.Add(miniature);
        }
        var controller = hotSeat.AddComponent<HotSeatController>();
        controller.howManyHills = 2; // as the scene's settings could
        Host.Frames();

        var rivalryAnimator = rivalry.GetComponent<Animator>();
        rivalryAnimator.Play("Idle2");
        rivalry.GetComponent<RivalryController>().onClickHotSeat();
        Assert.Contains("MainMenuOverlaySlideOut", EngineHost.Triggers(overlayAnimator));
        Assert.True(hotSeat.GetComponent<Canvas>().enabled);
        Assert.Contains("FadeIn", EngineHost.Triggers(hotSeat.GetComponent<Animator>()));
        var hills = controller.chosedHills;
        Assert.Equal(2, hills.Distinct().Count());
        var ini = new INIParser();
        ini.Open(Resources.Load("Hills/hills") as TextAsset);
        for (int i = 0; i < 2; i++)
        {
            string section = "skocznia_" + hills[i];
            Assert.Equal(ini.ReadValue(section, "name", "").ToUpper(), miniatures[i].transform.Find("Image/HillName").GetComponent<Text>().text);
            Assert.Equal("K " + ini.ReadValue(section, "constructionPoint", ""), miniatures[i].transform.Find("Image/HillKPoint").GetComponent<Text>().text);
            Assert.Equal(ini.ReadValue(section, "sprite", ""), miniatures[i].transform.Find("hill").GetComponent<Image>().sprite.name);
        }
        ini.Close();

        // Choosing 3 and then 2 checks that the marker moves rather than piling up: only Button2's
        // stays active.
        controller.setPlayersNumber(3);
        controller.setPlayersNumber(2);
        Assert.Equal(new[] { true, false, false, false, false, false, false },
            Enumerable.Range(2, 7).Select(i => GameObject.Find("Button" + i).transform.Find("clicked").gameObject.activeSelf));

        // the start button: the HOTSEAT game and the GameRoom scene
        controller.onClickStart();
        var game = Host.Globals.gameInfo;
        // The hill id is the first chosen hill as a string, and the game runs two maps.
        Assert.Equal((GameType.HOTSEAT, RoundType.SERIES1, hills[0].ToString(), 2), (game.gameType, game.roundType, game.hillId, game.getMaxMaps()));
        var changer = new GameObject("ChangeScene").AddComponent<ChangeSceneScript>();
        Host.Frames();
        changer.ChangeScene("GameRoom");
        Assert.Equal("GameRoom", SceneManager.GetActiveScene().name);

        // hill 1: Gracz 1 takes off fully, Gracz 2 at 80%
        Host.GameRoomPrefabs(game.hillPrefab);
        Host.GameRoom();
        var takeOff = new Dictionary<string, float> { { "Gracz 1", 1f }, { "Gracz 2", 0.8f } };
        var window = Hill(new[] { "Gracz 1", "Gracz 2" }, takeOff);

        // the hill's places add the position bonus (100 and 97) to the global score; the next hill starts with the last
        Assert.Equal(new[] { ("Gracz 1", 100f), ("Gracz 2", 97f) }, game.globalScore.OrderBy(p => p.unique_id).Select(p => (p.playerName, p.score)));
        window.OnNextButtonClick();
        Assert.Equal("GameRoom", SceneManager.GetActiveScene().name);
        // Map 2 of 2 is the second chosen hill.
        Assert.Equal((hills[1].ToString(), 2), (game.hillId, game.getCurrentMap()));
        Host.GameRoomPrefabs(game.hillPrefab);
        Host.GameRoom();
        // On the second hill the first series is expected to open with Gracz 2.
        window = Hill(new[] { "Gracz 2", "Gracz 1" }, takeOff);
        Assert.Equal(RoundType.END_GAME, game.roundType);
        // Each score is the first hill's score doubled: 100 + 100 = 200 and 97 + 97 = 194.
        Assert.Equal(new[] { 200f, 194f }, game.globalScore.OrderBy(p => p.unique_id).Select(p => p.score)); // the last hill counts too

        // the end goes to the menu, which opens on the rivalry panel
        window.OnNextButtonClick();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The new scene holds none of the hand-built objects, so the menu overlay is rebuilt for
        // MainMenuOverlayController to find.
        overlay = new GameObject("UI_Canvas_Overlay");
        overlayAnimator = overlay.AddComponent<Animator>();
        Host.Text(overlay, "PlayerName");
        rivalry = Host.Child(overlay, "UI_Rivalry", typeof(Canvas), typeof(Animator));
        // The rivalry canvas starts off, so enabling it and its FadeIn can only come from the
        // overlay controller.
        rivalry.GetComponent<Canvas>().enabled = false;
        rivalry.GetComponent<Animator>().Play("Idle1");
        overlay.AddComponent<MainMenuOverlayController>();
        Host.Frames();
        Assert.True(rivalry.GetComponent<Canvas>().enabled);
        Assert.Contains("FadeIn", EngineHost.Triggers(rivalry.GetComponent<Animator>()));
        Assert.Contains("RivalryPanelClick", EngineHost.Triggers(overlayAnimator));
        Host.NoExceptions();
    }
}
