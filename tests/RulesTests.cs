using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    // Distance points: 60 at K (120 on ski-flying hills, K over 170), plus or minus the class's points a metre (FIS);
    // the distance for a score is the one scoring it.
    [Fact]
    public void KPointsByHillClass()
    {
        // Each tuple is hill size, K, points a metre and points at K. For (100, 90, 2.0, 60), 80 m
        // gives 60 - 20 = 40 and 100.5 m gives 81.
        var hills = new (int size, int k, float perMetre, float atK)[] {
            (34, 30, 4.0f, 60), (28, 25, 4.4f, 60), // small: K 25-29 and 30-34
            (70, 62, 2.4f, 60), (100, 90, 2.0f, 60), (128, 120, 1.8f, 60), (240, 200, 1.2f, 120) };
        foreach (var (size, k, perMetre, atK) in hills)
        {
            Assert.Equal(atK, CalculateKPoints.getKPoints(size, k, k), 3);
            Assert.Equal(atK - 10 * perMetre, CalculateKPoints.getKPoints(size, k, k - 10), 3);
            Assert.Equal(atK + 10.5 * perMetre, CalculateKPoints.getKPoints(size, k, k + 10.5f), 3);
            Assert.Equal(k + 10.5, CalculateKPoints.getJumpLengthFromPoints(size, k, CalculateKPoints.getKPoints(size, k, k + 10.5f)), 3);
        }
        // Zero points gives 0 m, never a negative distance.
        Assert.Equal(0f, CalculateKPoints.getJumpLengthFromPoints(240, 200, 0));
    }

    // Five judges (Judges.txt: factors 0.9-1.1) note the jump's points (take-off 0-5, flight 0-5, landing 0-10) in halves,
    // clamped to 0..20; the best and the worst are dropped.
    [Fact]
    public void JudgesNotes()
    {
        Host.Begin();
        var judges = new GameObject("UI_Notes_Group").AddComponent<CalculateNotes>();
        // judgesPoints is a private field, read through Host.Get.
        List<float> Notes() { return (List<float>)Host.Get(judges, "judgesPoints"); }
        void MiddleThree(float result)
        {
            var sorted = Notes().OrderBy(n => n).ToArray();
            Assert.Equal(sorted[1] + sorted[2] + sorted[3], result);
            // A note doubled has no fraction, so every note is a whole or a half point.
            Assert.All(sorted, n => Assert.Equal(0, n * 2 % 1));
        }

        // a perfect jump: 20 points times up to 1.1 stays at 20
        var all = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            MiddleThree(judges.calculateNotes(1f, 0f, LandType.Telemark));
            all.AddRange(Notes());
        }
        // The lowest judge factor, 0.9, times 20 gives 18.
        Assert.InRange(all.Min(), 18f, 20f);
        Assert.Equal(20f, all.Max());

        // take-off and flight figures beyond their ranges count as their limits: 5 + 5 + a fall's 0
        MiddleThree(judges.calculateNotes(3f, -20f, LandType.FallDown));
        // 10 points times factors 0.9-1.1 gives notes of 9 to 11.
        Assert.All(Notes(), n => Assert.InRange(n, 9f, 11f));

        // the weakest take-off, a 50° flight and a fall: nothing
        Assert.Equal(0f, judges.calculateNotes(0.5f, 50f, LandType.FallDown));
        Assert.All(Notes(), n => Assert.Equal(0f, n));
    }

    static List<PlayerScore> Players(GameInfo game) { return game.getScore(); }

    // Ranking by score, then distance; equal score and distance share a place and the next place follows it (1, 2, 2, 3),
    // so a tie above the cut keeps one more; cuts at 50, 30, then all 75; a single hill ends after the second series.
    [Fact]
    public void CareerRankingCutsAndRounds()
    {
        Host.Begin();
        Host.Utilities();
        var game = new GameInfo(GameType.SINGLEPLAYER, new List<string> { "9" }, new List<string> { "ADAM" });
        game.generateBotData();
        var bots = Players(game).OfType<BotScore>().ToList();
        // Scores fall by 1 from 200 and distances by 0.5 from 220, so without the lines below no
        // two bots tie.
        for (int i = 0; i < bots.Count; i++) { bots[i].score = 200 - i; bots[i].dist1 = 220 - i * 0.5f; }
        // Bots 1 and 2 are equal in score and distance, so they share place 2.
        bots[2].score = bots[1].score; bots[2].dist1 = bots[1].dist1;
        // Bot 3 has the same score but less distance, so it gets place 3, not 2.
        bots[3].score = bots[1].score; bots[3].dist1 = 190;

        Assert.Empty(game.getGlobalData()); // no hill ended yet
        // to be first: 200 points less the judges' 52.5 is 147.5 distance points, 222.9 m, in halves
        Assert.Equal(223f, game.predictFirstPlace());
        // 185 points at 170.5 m places the player 30th among the bots.
        Assert.Equal(30, game.predictHumanPosition(185, 170.5f));
        Assert.True(game.setHumanScore(185, 170.5f));
        Assert.Equal(0f, game.predictFirstPlace()); // 200 - 170.5 - 52.5 < 0: nothing shown

        var players = Players(game);
        Assert.Equal(new[] { 1, 2, 2, 3, 4 }, players.Take(5).Select(p => p.position));
        Assert.Equal((bots[3], 3), (players[3], players[3].position));
        Assert.Equal(("ADAM", 30), (players[30].playerName, players[30].position));
        // Of 75 players, the shared place makes the last position 74, not 75.
        Assert.Equal(74, players.Last().position);

        Assert.Equal(50, game.getMaxWiningPosition());
        game.deletePlayersFromList();
        Assert.Equal(51, Players(game).Count); // the tie above keeps one more

        Assert.Equal(RoundType.SERIES1, game.setNextRound());
        Assert.Equal(30, game.getMaxWiningPosition());
        // Breaking the tie pushes every player below bot 2 down one place.
        bots[2].dist1 = 219; // the tie broken by distance: the player is 31st, out
        Assert.Equal(31, Players(game).Single(p => !(p is BotScore)).position);
        game.deletePlayersFromList();
        Assert.Equal(30, Players(game).Count);
        Assert.All(Players(game), p => Assert.IsType<BotScore>(p));

        Assert.Equal(RoundType.SERIES2, game.setNextRound());
        Assert.Equal(75, game.getMaxWiningPosition());
        bots[1].dist2 = bots[2].dist2 = 200; // the second series: the second distance decides a tie of score
        Assert.Equal(new[] { 1, 2, 2, 3 }, Players(game).Take(4).Select(p => p.position));
        game.deletePlayersFromList();
        Assert.Equal(30, Players(game).Count);
        Assert.Equal(RoundType.END_GAME, game.setNextRound());
    }

    // 74 bots: 19, 20, 20 and 15 in the hill's zones 1-4 with those zones' judges; their jumps are scaled by the player's
    // level (global) and difficulty (zone factor for the zone the player's jump fell in), the difficulty cycling per game.
    [Fact]
    public void BotsByZonesAndDifficulty()
    {
        Host.Begin();
        Host.Utilities();
        var jumper = Host.Prefs.playerData.jumperData;
        void Jumps(GenerateBotData bots, BotScore bot, float playerJump, float factor)
        {
            for (int i = 0; i < 20; i++)
            {
                bots.getNextScoreForBot(bot, playerJump, RoundType.ELIMINATIONS);
                // The 0.05 margin allows for distances rounded to halves.
                Assert.InRange(bot.dist1, 160 * factor - 0.05f, 185 * factor + 0.05f);
                Assert.InRange(bot.score - CalculateKPoints.getKPoints(240, 200, bot.dist1), 39 - 0.2f, 48 + 0.2f); // 3 × 13-16
            }
        }

        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone(); // a phone set to a decimal comma reads the data's dots all the same
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        // The culture is changed only while the constructor reads the hill data.
        var level1 = new GenerateBotData("9", "skocznia_9"); // level 1 (global 0.9), difficulty 0: very easy
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var bots = level1.generateNewBotsData();
        Assert.Equal(74, bots.Count);
        // Each group is a zone's start and end in metres, its judges' minimum and maximum note,
        // and its bot count.
        Assert.Equal(new[] { (218f, 249.5f, 17f, 19f, 15), (200f, 218f, 16f, 18f, 20), (185f, 200f, 15f, 17f, 20), (160f, 185f, 13f, 16f, 19) },
            bots.GroupBy(b => (b.zone.start, b.zone.end, b.judges.min, b.judges.max)).Select(g => (g.Key.start, g.Key.end, g.Key.min, g.Key.max, g.Count())));
        var bot = bots.Last();
        Jumps(level1, bot, 170, 0.9f * 0.6f);  // the player in zone 1 (160-185): very easy's 0.6
        // A player jump of -2 means there is no jump yet.
        Jumps(level1, bot, -2, 0.9f);          // no jump yet: zone 0's factor, 1
        float before = bot.score;
        level1.getNextScoreForBot(bot, 170, RoundType.SERIES2);
        // The second series adds to the score and uses dist2.
        Assert.InRange(bot.score - before - CalculateKPoints.getKPoints(240, 200, bot.dist2), 39 - 0.2f, 48 + 0.2f);

        Assert.Equal(1, jumper.difficultyLevel);
        // Each new GenerateBotData moves the difficulty on by one, wrapping after 2 at level 1.
        new GenerateBotData("9", "skocznia_9"); // difficulty 1: very easy again
        Assert.Equal(2, jumper.difficultyLevel);
        Jumps(new GenerateBotData("9", "skocznia_9"), bot, 170, 0.9f * 0.7f); // difficulty 2: easy
        Assert.Equal(0, jumper.difficultyLevel); // level 1 has difficulties 0-2

        // Level 11 raises the global factor to 1.0.
        jumper.characterLevel = 11;
        Jumps(new GenerateBotData("9", "skocznia_9"), bot, 170, 1.0f * 0.7f); // level 11 (global 1.0), difficulty 0: easy
        Assert.Equal(1, jumper.difficultyLevel);
    }

    // Places 1-30 give experience (double for a boss) and money; experience may pass several levels at once,
    // each adding its money; at the last level experience only adds up.
    [Fact]
    public void ExperienceAndLevels()
    {
        Host.Begin();
        Host.Utilities();
        var data = Host.Prefs.playerData;
        var exp = Host.Globals.playerExpInfo;
        (int, int, int, int) Gained() { return (exp.expGained, exp.moneyGainedFromPosition, exp.moneyGainedFromLevel, exp.levelGained); }

        data.jumperData.currentExp = 250;
        exp.addExp(1, true); // 200 (boss) → 450: level 2 (100), level 3 (170), 180 left of level 4's 260
        Assert.Equal((200, 200, 100 + 150, 2), Gained());
        // The player starts with 100 money. 100 + 200 for first place + 250 for the two levels
        // gives 550.
        Assert.Equal((3, 180, 100 + 200 + 250), (data.jumperData.characterLevel, data.jumperData.currentExp, data.money));

        exp.addExp(30, false);
        Assert.Equal((13, 26, 0, 0), Gained());
        // 30th place gives 13 exp and 26 money: 180 + 13 = 193, and 550 + 26 = 576.
        Assert.Equal((3, 193, 576), (data.jumperData.characterLevel, data.jumperData.currentExp, data.money));

        exp.addExp(31, false);
        // Places beyond 30 give nothing.
        Assert.Equal((0, 0, 0, 0), Gained());

        data.jumperData.characterLevel = 20;
        exp.addExp(1, false);
        // At level 20, exp grows to 193 + 100 = 293 and no level is gained.
        Assert.Equal((20, 293, 0), (data.jumperData.characterLevel, data.jumperData.currentExp, exp.levelGained));
    }

    // The local record only grows; the best score counts the hill's world record; the next level unlocks once,
    // at the first place of 30th or better on a hill.
    [Fact]
    public void RecordsAndUnlocks()
    {
        Host.Begin();
        Host.Utilities();
        var data = Host.Prefs.playerData;
        var records = data.recordsManager;
        foreach (var jump in new[] { 120f, 110f, 125.5f }) records.setNewLocalRecord("3", jump);
        Assert.Equal(125.5f, records.getRecord("3").localRecord);
        Assert.Equal(133.5f, records.getBestScore("3")); // Innsbruck's world record
        records.setNewLocalRecord("3", 140f);
        // A local record above the world record becomes the best score.
        Assert.Equal(140f, records.getBestScore("3"));

        var unlocked = new List<int>();
        foreach (var (hill, place) in new[] { ("3", 31), ("3", 30), ("3", 40), ("3", 1), ("4", 12) })
        {
            records.setBestRankingPosition(hill, place);
            unlocked.Add(data.levelsUnlocked);
        }
        // 31st unlocks nothing and 30th unlocks level 2. Later places on "3" unlock nothing more,
        // and the first 30th-or-better on "4" unlocks level 3.
        Assert.Equal(new[] { 1, 2, 2, 2, 3 }, unlocked);
        Assert.Equal(1, records.getBestRankingPosition("3"));
        Assert.True(data.animateNewLevelUnlock);
    }
}
