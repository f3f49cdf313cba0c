/*
 * Creates computer-controlled competitors and their per-round results for a hill, reading
 * everything from INI text assets in Resources. The constructor loads and shuffles the name pool
 * and builds six distance zones with matching judge ranges for the hill section. It then reads
 * score multipliers for the player's character level and advances the saved difficulty rotation.
 * generateNewBotsData gives each bot a zone and a judge range. getNextScoreForBot draws a distance
 * in that zone, scales the result by the multiplier of the zone the player's own jump fell into,
 * and writes distance and points into the bot for the given round.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GenerateBotData
{
    /// <summary>
    /// Index of the next name to hand out. It wraps to 0 at the end of the list, so names repeat
    /// once more bots are made than there are names.
    /// </summary>
    int nextNameId = 0;

    private List<string> names = new List<string>();

    private string jumpHillSection;
    private string hillId;

    private List<ZoneInfo> zones = new List<ZoneInfo>();
    private List<JudgesInfo> judges = new List<JudgesInfo>();

    /// <summary>
    /// Multipliers used by modifyPoints; entries stay at 1 unless getDifficultyLevel reads a value
    /// for them.
    /// </summary>
    DifficultLevelInfo difficultLevelInfo = new DifficultLevelInfo();

    /// <summary>
    /// Hill size and construction point from the hill section, filled in by getZonesData and passed
    /// to CalculateKPoints for every distance.
    /// </summary>
    int hillSize = 0;
    int kPoint = 0;

    public GenerateBotData(string hillId, string jumpHillSection)
    {
        this.jumpHillSection = jumpHillSection;
        this.hillId = hillId;

        // Names must be loaded before they are shuffled. Zones and judges are filled in the same
        // index order, so index i of one list matches index i of the other.
        loadNames();
        shuffleNames();

        getZonesData();
        getJudgesData();

        getDifficultyLevel();

    }

    /// <summary>
    /// Reads the global multiplier and the per-zone multipliers for the player's character level,
    /// then moves the saved difficulty id on by one, so each new generator uses the next difficulty
    /// of that level.
    /// </summary>
    private void getDifficultyLevel()
    {
        UserPreferences userPreferences = Object.FindObjectOfType<UserPreferences>();
        int difficultyLevelId = userPreferences.playerData.jumperData.difficultyLevel;
        string levelSection = "level_" + userPreferences.playerData.jumperData.characterLevel;

        INIParser ini = new INIParser();

        TextAsset textAsset = Resources.Load("difficultyLevel") as TextAsset;

        ini.Open(textAsset);

        if (ini.IsSectionExists(levelSection))
        {
            string globalKey = "global";
            if (ini.IsKeyExists(levelSection, globalKey))
            {
                difficultLevelInfo.global = float.Parse(ini.ReadValue(levelSection, globalKey, "1.0"), CultureInfo.InvariantCulture);
                Debug.Log("Global: " + difficultLevelInfo.global);
            }

            // Example: difficulty id 2 looks up key difficulty_2, and its integer value picks
            // which named section supplies zone_1 to zone_5.
            string difficultyKey = "difficulty_" + difficultyLevelId;

            if (ini.IsKeyExists(levelSection, difficultyKey))
            {
                int difficultyType = int.Parse(ini.ReadValue(levelSection, difficultyKey, "0"));

                DifficultyLevel difficultyLevel = (DifficultyLevel)difficultyType;
                string difficultyLevelSection = string.Empty;

                switch (difficultyLevel)
                {

                    case DifficultyLevel.VERY_EASY:
                        difficultyLevelSection = "very_easy";
                        break;
                    case DifficultyLevel.EASY:
                        difficultyLevelSection = "easy";
                        break;
                    case DifficultyLevel.NORMAL:
                        difficultyLevelSection = "normal";
                        break;
                    case DifficultyLevel.HARD:
                        difficultyLevelSection = "hard";
                        break;
                    default:
                        break;
                }

                Debug.Log("DifficultyLevel: " + difficultyLevelSection + " id=" + difficultyLevelId);

                // Only indices 1 to 5 are written here, so zones[0] keeps its default of 1.
                for (int i = 1; i < 6; i++)
                {
                    string zone_key = "zone_" + i;
                    float zoneValue = float.Parse(ini.ReadValue(difficultyLevelSection, zone_key, "1.0"), CultureInfo.InvariantCulture);
                    difficultLevelInfo.zones[i] = zoneValue;
                }

            }


            // Rotation example: if the level section has difficulty_0 to difficulty_2 and the
            // current id is 2, difficulty_3 is missing and the id goes back to 0; from id 1 it
            // would become 2. Save runs below whether or not the level section exists.
            if (ini.IsKeyExists(levelSection, "difficulty_" + (difficultyLevelId + 1)))
            {
                userPreferences.playerData.jumperData.difficultyLevel++;
            } else 
            {
                userPreferences.playerData.jumperData.difficultyLevel = 0;
            }

        }

        ini.Close();

        userPreferences.Save();

    }

    /// <summary>
    /// Reads name_0, name_1 and so on from the names section in order, stopping at the first
    /// missing key, so a gap in the numbering drops every later name.
    /// </summary>
    private void loadNames()
    {
        INIParser ini = new INIParser();

        TextAsset textAsset = Resources.Load("names") as TextAsset;

        ini.Open(textAsset);
        int i = 0;
        string base_key = "names";
        while (true)
        {
            if (ini.IsSectionExists(base_key))
            {
                string baseNameKey = "name_" + i;
                if (ini.IsKeyExists(base_key, baseNameKey))
                {
                    names.Add(ini.ReadValue(base_key, baseNameKey, string.Empty));
                    i++;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        ini.Close();
    }

    /// <summary>
    /// Fisher–Yates shuffle: each slot i is swapped with a random slot from i to the end. The int
    /// overload of Random.Range excludes its upper bound.
    /// </summary>
    private void shuffleNames()
    {
        int nameCount = names.Count;

        for (int i = 0, length = nameCount - 1; i < length; i++)
        {
            int j = Random.Range(i, nameCount);
            string temp = names[i];
            names[i] = names[j];
            names[j] = temp;
        }
    }

    private string getNextName()
    {
        if (nextNameId >= names.Count)
        {
            nextNameId = 0;
        }
        string name = names[nextNameId];
        nextNameId++;
        return name;
    }

    private string getNextAvatar()
    {
        return string.Empty;
    }

    /// <summary>
    /// Builds six zones from four read boundaries and a record-based fifth: [0,z1), [z1,z2),
    /// [z2,z3), [z3,z4), [z4,z5) and [z5, float.MaxValue). Missing keys read as 0.
    /// </summary>
    private void getZonesData()
    {
        INIParser ini = new INIParser();

        TextAsset textAsset = Resources.Load("Hills/hills") as TextAsset;

        ini.Open(textAsset);

        float zone1 = float.Parse(ini.ReadValue(jumpHillSection, "zone1", "0.0"), CultureInfo.InvariantCulture);
        float zone2 = float.Parse(ini.ReadValue(jumpHillSection, "zone2", "0.0"), CultureInfo.InvariantCulture);
        float zone3 = float.Parse(ini.ReadValue(jumpHillSection, "zone3", "0.0"), CultureInfo.InvariantCulture);
        float zone4 = float.Parse(ini.ReadValue(jumpHillSection, "zone4", "0.0"), CultureInfo.InvariantCulture);

        float zone5Offset = float.Parse(ini.ReadValue(jumpHillSection, "zone5", "0.0"), CultureInfo.InvariantCulture);

        float localRecord = Object.FindObjectOfType<UserPreferences>().playerData.recordsManager.getRecord(hillId).worldRecord;
        hillSize = int.Parse(ini.ReadValue(jumpHillSection, "hillSize", "0"));
        kPoint = int.Parse(ini.ReadValue(jumpHillSection, "constructionPoint", "0"));

        ini.Close();

        // The fifth boundary is at least hillSize and moves out with the stored record. Example
        // with hillSize 140 and offset 10: a record of 145 gives max(145,150)-10 = 140, and a
        // record of 160 gives 160-10 = 150.
        float zone5 = Mathf.Max(
            localRecord, hillSize + zone5Offset
            ) - zone5Offset;

        Debug.Log("localRecord:" + localRecord);
        Debug.Log("z4: " + zone4 + " z5:" + zone5 + " z5Offset:" + zone5Offset);

        zones.Add(new ZoneInfo(0, zone1));
        zones.Add(new ZoneInfo(zone1, zone2));
        zones.Add(new ZoneInfo(zone2, zone3));
        zones.Add(new ZoneInfo(zone3, zone4));
        zones.Add(new ZoneInfo(zone4, zone5));
        zones.Add(new ZoneInfo(zone5, float.MaxValue));
    }

    /// <summary>
    /// Builds seven judge ranges. Index 0 and the last are (0,0), and indices 1 to 5 come from
    /// sections zone_1 to zone_5. JudgesInfo clamps each range into 0 to 20.
    /// </summary>
    private void getJudgesData()
    {
        INIParser ini = new INIParser();
        TextAsset textAsset = Resources.Load("Judges") as TextAsset;

        ini.Open(textAsset);

        judges.Add(new JudgesInfo(0, 0));

        for (int i = 1; i < 6; i ++)
        {
            string zone = "zone_" + i;

            float judgeMin = float.Parse(ini.ReadValue(zone, "min", "0.0"), CultureInfo.InvariantCulture);
            float judgeMax = float.Parse(ini.ReadValue(zone, "max", "0.0"), CultureInfo.InvariantCulture);

            judges.Add(new JudgesInfo(judgeMin, judgeMax));
        }

        judges.Add(new JudgesInfo(0, 0));

        ini.Close();


    }

    public List<BotScore> generateNewBotsData()
    {
        // Bots per zone index, matching the six zones. Zones 0 and 5 get none, so 74 bots in all
        // are spread over zones 1 to 4.
        int[] counts = { 0, 19, 20, 20, 15, 0 };

        List<BotScore> bots = new List<BotScore>();

        // Zones are walked from the farthest down, so far-zone bots come first in the list. Ids
        // run -1, -2 and so on, restarting at -1 for each zone.
        for (int i = zones.Count - 1; i >= 0; --i)
        {
            for (int j = 0; j < counts[i]; j++)
            {
                // Utrórz nowego
                string name = getNextName();
                BotScore newBot = new BotScore(
                    (-1 - j), name, getNextAvatar(), zones[i], judges[i]
                    );

                bots.Add(newBot);
            }
        }

        return bots;
    }

    /// <summary>
    /// Updates each bot in place and returns the same list.
    /// </summary>
    public List<BotScore> getNextScoreForBots(List<BotScore> bots, float playerJumpLength, RoundType roundType)
    {
        for (int i = 0; i < bots.Count; i++)
        {
            getNextScoreForBot(bots[i], playerJumpLength, roundType);
        }

        return bots;
        
    }

    /// <summary>
    /// Draws a distance inside the bot's zone and scores it. The score is scaled by the difficulty
    /// multipliers and converted back to a distance, and that distance is rescored with the same
    /// judge points.
    /// </summary>
    public void getNextScoreForBot(BotScore bot, float playerJumpLength, RoundType roundType)
    {
       
        float jumpLength = Random.Range(bot.zone.start, bot.zone.end);

        float jumpPoints = getJumpPoints(jumpLength);
        float judgesPoints = getJudgesPoints(bot);


        float original_points = jumpPoints + judgesPoints;

        float modifiedPoints = modifyPoints(original_points, playerJumpLength);
        // Distance scales by the same ratio as the points. Example: 120 m for 110 points, scaled
        // to 99 points, becomes 120*99/110 = 108 m.
        jumpLength = (modifiedPoints * jumpLength) / original_points;

        if (jumpLength <= 30)
        {
            // The int overload of Random.Range is used, so a too-short jump becomes a whole number
            // from 30 to 49.
            jumpLength = 30 + Random.Range(0, 20);
        }

        jumpPoints = getJumpPoints(jumpLength);
        modifiedPoints = jumpPoints + judgesPoints;



        // Both values are stored to one decimal place.
        jumpLength = (float)System.Math.Round(jumpLength, 1);
        modifiedPoints = (float) System.Math.Round(modifiedPoints, 1);


        if (modifiedPoints <= 0)
        {
            modifiedPoints = 0;
        }


        // ELIMINATIONS and SERIES1 overwrite the score. SERIES2 adds to the first-series score and
        // fills the second distance. Other round types leave the bot unchanged.
        switch (roundType)
        {
            case RoundType.ELIMINATIONS:
                bot.dist1 = jumpLength;
                bot.score = modifiedPoints;
                break;
            case RoundType.SERIES1:
                bot.dist1 = jumpLength;
                bot.score = modifiedPoints;
                break;
            case RoundType.SERIES2:
                bot.dist2 = jumpLength;
                bot.score += modifiedPoints;
                break;
        }

    }

    /// <summary>
    /// Finds the zone holding the player's distance (start inclusive, end exclusive), falling back
    /// to zone 0 when none matches. It then multiplies by that zone's factor and the global factor.
    /// Example: factor 0.9 and global 1.1 turn 100 points into 99.
    /// </summary>
    private float modifyPoints(float orginal_points, float playerJumpLength)
    {
        int zoneId = 0;
        for (int i = 0; i < zones.Count; i++)
        {
            if (playerJumpLength >= zones[i].start && playerJumpLength < zones[i].end)
            {
                zoneId = i;
                break;
            }
        }

        orginal_points = (orginal_points * difficultLevelInfo.zones[zoneId] * difficultLevelInfo.global);

        return orginal_points;
    }

    private float getJumpPoints(float botJumpLength)
    {

        return CalculateKPoints.getKPoints(hillSize, kPoint, botJumpLength);
    }

    /// <summary>
    /// Sums three judges, each drawn from the bot's range, rounded to the nearest half point with
    /// quarters going away from zero, and clamped to 0 to 20. The total therefore lies between 0
    /// and 60. Example: 17.3 becomes 17.5.
    /// </summary>
    private float getJudgesPoints(BotScore bot)
    {
        float judgesPoints = 0;
        for (int i = 0; i < 3; i++)
            {
            float judgePoints = Random.Range(bot.judges.min, bot.judges.max);
            judgePoints = (float) (System.Math.Round(judgePoints * 2f, System.MidpointRounding.AwayFromZero) / 2);
        
            if (judgePoints <= 0)
            {
                judgePoints = 0;
            }

            if (judgePoints >= 20)
            {
                judgePoints = 20;
            }

            judgesPoints += judgePoints;
        }

        return judgesPoints;
    }

}
