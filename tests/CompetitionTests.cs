using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CompetitionTests
{
    // The summary's Next; when the waiting window opens, its animation's end shows the ranking.
    static PlayersOrder Ranking(out bool waited)
    {
        var decide = Object.FindObjectOfType<DecideNextScreen>();
        decide.GetComponent<Button>().onClick.Invoke();
        var waiting = GameObject.Find("UI_Waiting_For_Others(Clone)");
        waited = waiting != null;
        if (waited) { decide.showRanking(); Object.Destroy(waiting); }
        return GameObject.Find("UI_SeriesSummary(Clone)").GetComponentInChildren<PlayersOrder>();
    }

    static string[][] Rows(PlayersOrder window)
    {
        return window.GetComponentsInChildren<Text>().Select(t => t.text).Chunk(5).ToArray();
    }

    static string FirstPlace() { return GameObject.Find("FirstPlace").transform.Find("RightPanel").GetComponentInChildren<Text>().text; }

    // A level's HillInfo window starts a career competition on Planica (K200);
    // three series with cuts, experience, money, record and the next level at the end, the level-up popup in the menu.
    [Fact]
    public void CareerCompetitionFromHillInfoToMenu()
    {
        Host.Begin();
        Host.Utilities();
        var prefs = Host.Prefs;
        prefs.playerData.playerName = "ADAM";
        prefs.playerData.recordsManager.setNewLocalRecord("9", 150f);

        // the main menu's loading canvas and the level's info window
        var loading = new GameObject("LoadingCanvas");
        var loadingAnimator = loading.AddComponent<Animator>();
        loading.AddComponent<LoadingCanvasController>().animator = loadingAnimator;
        var window = new GameObject("UI_HillInfo");
        var name = Host.Text(window, "Name"); var k = Host.Text(window, "ConstructionPoint"); var local = Host.Text(window, "LocalValue");
        var ski = Host.Image(window, "SkiImage"); var medal = Host.Image(window, "MedalImage");
        var info = window.AddComponent<HillInfo>();
        // the map's later levels (45 in all) go round the ten venues again: hill 10 is Lahti's, 44 Wisła's
        foreach (var (id, venue, kText, sprite, prefab, size, kPoint) in new[] {
            ("10", "Lahti", "K 90", "lahti", "Lahti_K90", 100, 90), ("44", "Wisła", "K 120", "wisla", "Wisla_K120", 134, 120) })
        {
            info.ShowInfo(id, false, MEDAL_TYPE.NONE);
            Assert.Equal((venue, kText, sprite), (name.text, k.text, ski.sprite.name));
            info.setGameData();
            Assert.Equal((prefab, size, kPoint), (Host.Globals.gameInfo.hillPrefab, Host.Globals.gameInfo.hillSize, Host.Globals.gameInfo.kPoint));
        }
        info.ShowInfo("9", false, MEDAL_TYPE.BRONZE);
        Assert.Equal(("Planica", "K 200", "150 m"), (name.text, k.text, local.text));
        Assert.Equal("planica", ski.sprite.name);
        Assert.True(medal.enabled);
        Assert.Equal("medal_bronze_big", medal.sprite.name);

        // its start button
        info.setGameData();
        var game = Host.Globals.gameInfo;
        Assert.Equal((GameType.SINGLEPLAYER, RoundType.ELIMINATIONS, "9", "Planica_K200", 240, 200, false),
            (game.gameType, game.roundType, game.hillId, game.hillPrefab, game.hillSize, game.kPoint, game.isBossGame));
        Assert.Equal("ADAM", game.getHumanData().playerName);
        info.changeSceneGameRoom();
        Assert.Contains("LoadingCanvasSlideIn", EngineHost.Triggers(loadingAnimator));
        loading.GetComponent<LoadingCanvasController>().StartLoadingAsyncScene(); // the slide's animation event
        Assert.Equal("GameRoom", SceneManager.GetActiveScene().name);

        Host.GameRoomPrefabs(game.hillPrefab);
        Host.GameRoom();
        Assert.Equal(75, game.getScore().Count); // 74 bots and the player
        Assert.EndsWith(" m", FirstPlace());

        // the cuts go by position (ties share one, so a tie keeps one more)
        int[] cuts = { 50, 30, 75 };
        var rounds = new[] { RoundType.ELIMINATIONS, RoundType.SERIES1, RoundType.SERIES2 };
        float best = 0;
        int players = 75;
        for (int r = 0; r < 3; r++)
        {
            Assert.Equal(rounds[r], game.roundType);
            var jumper = Host.Jump();
            Host.SummaryShown();
            var ranking = Ranking(out bool waited);
            Assert.Equal(r == 0, waited); // only the eliminations wait for the others
            var rows = Rows(ranking);
            Assert.Equal(players, rows.Length);
            players = game.getScore().Count;
            Assert.Equal(rows.Count(row => int.Parse(row[0]) <= cuts[r]), players);
            Assert.True(players >= System.Math.Min(cuts[r], rows.Length)); // ties at the cut all stay
            var me = game.getScore().Single(p => !(p is BotScore));
            best = Mathf.Max(best, jumper.jumpDistance);
            Assert.Equal(jumper.jumpDistance, r < 2 ? me.dist1 : me.dist2);
            Assert.Equal(new[] { "1", "ADAM" }, rows[0].Take(2));
            // bots answer the player's zone (200-218 m): very easy (0.8) at level 1 (0.9) scales their 160-249.5 m to 0.72
            foreach (var bot in game.getScore().OfType<BotScore>())
                Assert.InRange(r < 2 ? bot.dist1 : bot.dist2, 115.2f, 179.7f);
            ranking.OnNextButtonClick();
            if (r < 2)
            {
                Assert.Null(GameObject.Find("UI_SeriesSummary(Clone)"));
                Host.Frames();
                Assert.EndsWith(" m", FirstPlace());
            }
        }
        Assert.Equal(RoundType.END_GAME, game.roundType);

        // 1st: 100 exp and 200 money, level 2 (100 exp) adds 100 money; the record and the next level saved
        Host.Frames();
        Assert.Equal(new[] { "Zająłeś miejsce", "1", "200", "100" },
            new[] { "Text_YourPlace", "Text_PlaceNumber", "CountMoney", "CountExp" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));
        var saved = JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("playerData"));
        Assert.Equal((400, 2, 0, 2, 1), (saved.money, saved.jumperData.characterLevel, saved.jumperData.currentExp, saved.levelsUnlocked, saved.completedGamesNumber));
        var record = saved.recordsManager.GetRecordsList().Single(r => r.hillId == "9");
        Assert.Equal(("9", best, 1, true), (record.hillId, record.localRecord, record.bestRankingPosition, record.unlockedNextLevel));

        // the end screen's button goes to the menu
        GameObject.Find("Next_End_Game").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.NoExceptions();
    }
}
