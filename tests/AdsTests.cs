using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    // What the game logs while the action runs (the ads stand-in only logs that an interstitial would show).
    internal static string Logged(System.Action action)
    {
        var console = System.Console.Out;
        bool was = EngineHost.LogToConsole;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        EngineHost.LogToConsole = true;
        try { action(); }
        finally { System.Console.SetOut(console); EngineHost.LogToConsole = was; }
        return log.ToString();
    }

    const string Interstitial = "an interstitial ad would show";

    // The end of a career competition counts the game; by Globals' frequencies (ads from the 2nd game on, every game;
    // the rate-app panel from the 3rd, every 2nd, until rated) it shows an interstitial or flags the rate-app panel.
    [Fact]
    public void FinishedCompetitionShowsAnAdOrFlagsTheRateAppPanel()
    {
        Host.CareerGame();
        var prefs = Host.Prefs;
        var globals = Host.Globals;
        prefs.playerData.completedGamesNumber = 1;
        Host.GameRoom();
        new GameObject("Ads").AddComponent<AdsController>();

        // the last series' jump (the ones before as CompetitionTests plays them): 230 m, telemark
        var game = globals.gameInfo;
        game.setNextRound(); game.setNextRound();
        var jumper = Object.FindObjectOfType<JumperController>();
        jumper.jumpStrength = 1f;
        Host.Set(jumper, "<jumpDistance>k__BackingField", 230f);
        jumper.landType = LandType.Telemark;
        jumper.OnPlayerLanded();
        GameObject.Find("Panel").GetComponent<Animator>().Play("Enter");
        var decide = Object.FindObjectOfType<DecideNextScreen>();
        decide.GetComponent<Button>().onClick.Invoke();
        if (GameObject.Find("UI_Waiting_For_Others(Clone)") != null) decide.showRanking();
        var window = GameObject.Find("UI_SeriesSummary(Clone)").GetComponentInChildren<PlayersOrder>();
        Assert.Equal(RoundType.END_GAME, game.roundType);

        // the second game: an interstitial
        string log = Logged(window.OnNextButtonClick);
        Assert.Contains(Interstitial, log);
        Assert.True(decide.commercial);
        Assert.False(decide.rateApp);
        Assert.False(globals.showRateAppPanel);
        Assert.NotNull(GameObject.Find("UI_EndGame(Clone)"));
        Assert.Equal(2, JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("playerData")).completedGamesNumber);

        // the third: the rate-app panel instead of the ad
        var next = new GameObject("Next").AddComponent<DecideNextScreen>();
        log = Logged(next.WhatNext);
        Assert.True(next.rateApp);
        Assert.True(globals.showRateAppPanel);
        Assert.DoesNotContain(Interstitial, log);

        // once the game is rated, the fifth game shows only the ad
        globals.showRateAppPanel = false;
        prefs.playerData.gameRated = true;
        prefs.playerData.completedGamesNumber = 4;
        next = new GameObject("Next").AddComponent<DecideNextScreen>();
        Assert.Contains(Interstitial, Logged(next.WhatNext));
        Assert.False(globals.showRateAppPanel);
        Assert.Equal(5, prefs.playerData.completedGamesNumber);
        Host.NoExceptions();
    }
}
