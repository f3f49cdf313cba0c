using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTests
{
    // The sections and keys that the game reads from a Resources text file and that are not there.
    static List<string> Missing(string file, IEnumerable<(string section, string key)> read)
    {
        var missing = new List<string>();
        var asset = Resources.Load<TextAsset>(file);
        if (asset == null) return new List<string> { file };
        var ini = new INIParser();
        ini.Open(asset);
        foreach (var (section, key) in read)
            if (!ini.IsKeyExists(section, key)) missing.Add(file + ": [" + section + "] " + key);
        ini.Close();
        return missing;
    }

    static IEnumerable<(string, string)> Keys(IEnumerable<string> sections, params string[] keys)
    {
        return sections.SelectMany(s => keys.Select(k => (s, k)));
    }

    static int Sections(string file, string prefix)
    {
        return Regex.Matches(Resources.Load<TextAsset>(file).text, @"^\[" + prefix + @"\d+\]", RegexOptions.Multiline).Count;
    }

    static IEnumerable<string> Numbered(string prefix, int from, int to)
    {
        return Enumerable.Range(from, to - from + 1).Select(i => prefix + i);
    }

    [Fact]
    public void GameDataHasEveryFileSectionAndKeyTheGameReads()
    {
        Host.Begin();
        Host.Utilities();
        var missing = new List<string>();

        // Globals' PlayerExp: levels 2.. and the position bonuses, none skipped
        var exp = Host.Globals.playerExpInfo;
        int levels = Sections("PlayerExp", "level_"), places = Sections("PositionBonus", "place_");
        Assert.Equal(levels, ((IList<LevelExp>)Host.Get(exp, "levelExp")).Count);
        Assert.Equal(places, exp.positionBonus.Count);
        Assert.True(levels >= 19 && places >= 30);
        missing.AddRange(Missing("PlayerExp", Keys(Numbered("level_", 2, levels + 1), "exp", "money")));
        missing.AddRange(Missing("PositionBonus", Keys(Numbered("place_", 1, places), "normalExp", "bossExp", "money")));

        // a hill for each of the map's levels (5 regions of 9), with every key that the game reads of it
        int hills = Sections("Hills/hills", "skocznia_");
        Assert.Equal(Host.Globals.regionsNumber * Host.Globals.levelsPerRegion, hills);
        missing.AddRange(Missing("Hills/hills", Keys(Numbered("skocznia_", 0, hills - 1), "name", "prefab", "hillSize", "constructionPoint",
            "zone1", "zone2", "zone3", "zone4", "zone5", "worldRecord", "worldRecordName", "sprite").Prepend(("info", "hillsCounter"))));

        // GameInfo for hill 0: no value is the default of a missing key
        var game = new GameInfo(GameType.SINGLEPLAYER, new List<string> { "0" }, new List<string> { "ADAM" });
        Assert.Equal(("Lahti", 90, 100, "Lahti_K90"), (game.hillName, game.kPoint, game.hillSize, game.hillPrefab));

        // the bots for hill 0: 74 names, zones from the hill, judges' notes, the player's difficulty
        var generator = new GenerateBotData("0", "skocznia_0");
        var bots = generator.generateNewBotsData();
        Assert.Equal(74, bots.Count);
        Assert.Equal(74, bots.Select(b => b.playerName).Distinct().Count(n => !string.IsNullOrEmpty(n)));
        var zones = bots.GroupBy(b => (b.zone.start, b.zone.end, b.judges.min, b.judges.max)).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(new Dictionary<(float, float, float, float), int> {
            [(70, 80, 13, 16)] = 19, [(80, 87, 15, 17)] = 20, [(87, 93, 16, 18)] = 20, [(93, 100, 17, 19)] = 15 }, zones);
        var difficulty = (DifficultLevelInfo)Host.Get(generator, "difficultLevelInfo");
        Assert.Equal(0.9f, difficulty.global);
        Assert.Equal(new[] { 1, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f }, difficulty.zones);
        missing.AddRange(Missing("Judges", Keys(Numbered("zone_", 1, 5), "min", "max")));
        missing.AddRange(Missing("difficultyLevel", Keys(Numbered("level_", 1, 20), "global", "difficulty_0")
            .Concat(Keys(new[] { "very_easy", "easy", "normal", "hard" }, Numbered("zone_", 1, 5).ToArray()))));

        // the skins: every helmet's colours, and each grid's items with an image for the menu
        foreach (var (file, count, prefix, keys) in new[] {
            ("Skins/Helmets", "helmets_number", "helmet_", new[] { "id", "image", "price", "gender", "a_colour", "b_colour" }),
            ("Skins/Suits", "torso_number", "torso_", new[] { "id", "image", "price" }),
            ("Skins/Skis", "foot_number", "foot_", new[] { "id", "image", "price" }) })
        {
            int items = Sections(file, prefix);
            var ini = new INIParser();
            ini.Open(Resources.Load<TextAsset>(file));
            Assert.Equal(items, ini.ReadValue("General", count, 0));
            for (int i = 1; i <= items; i++)
            {
                string image = ini.ReadValue(prefix + i, "image", "");
                foreach (var suffix in prefix == "helmet_" ? new[] { "_male", "_female" } : new[] { "" })
                    if (Resources.Load<Sprite>("SkinsMenu/" + image + suffix) == null) missing.Add("SkinsMenu/" + image + suffix);
                if (prefix == "helmet_")
                    Assert.True(ColorUtility.TryParseHtmlString(ini.ReadValue(prefix + i, "a_colour", ""), out _)
                        && ColorUtility.TryParseHtmlString(ini.ReadValue(prefix + i, "b_colour", ""), out _), prefix + i);
            }
            ini.Close();
            missing.AddRange(Missing(file, Keys(Numbered(prefix, 1, items), keys).Prepend(("General", count))));
        }

        // the Polish strings the game asks for
        missing.AddRange(Missing("Languages/Strings_" + Object.FindObjectOfType<LanguageController>().userLanguageString,
            Keys(new[] { "PlayerName", "PlayerNameHotSeat", "YourPlaceMen", "YourPlaceWoman", "Weak_1", "Average_1", "Good_1", "Excellent_1" }, "text")));

        Assert.Empty(missing);
        Host.NoExceptions();
    }
}
