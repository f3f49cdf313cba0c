/*
 * Awards experience and money for a finishing position, using level thresholds from the PlayerExp
 * text asset and per-place bonuses from PositionBonus. addExp resets the award tallies and adds
 * the matching place bonus, boss or normal, to the saved experience. checkIfLevelUp then spends
 * that experience on successive levels found by getNextLevel, after which the place and level
 * money are credited and preferences saved. The public gain fields keep the last award's result
 * until the next call clears them.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerExp
{
    public int expGained;
    public int moneyGainedFromPosition;
    public int moneyGainedFromLevel;
    public int levelGained;
    List<LevelExp> levelExp = new List<LevelExp>();
    public List<PositionBonus> positionBonus = new List<PositionBonus>();
    public int position;
    Globals globals;
    UserPreferences userPreferences;

    public PlayerExp()
    {
        findGlobals();
        loadLevelExp();
        loadPositionBonus();
    }

    private void loadLevelExp()
    {
        INIParser ini = new INIParser();
        TextAsset ta = Resources.Load("PlayerExp") as TextAsset;
        // Levels are read from level_2 upward in order; the first missing section ends the list,
        // so a gap at level_5 hides every later level.
        int i = 2;
        ini.Open(ta);

        while (true)
        {
            string section = "level_" + i.ToString();
            if (ini.IsSectionExists(section))
            {
                // A level without an exp key gets a very large threshold; int.Parse throws on
                // non-numeric text.
                int exp = int.Parse(ini.ReadValue(section, "exp", "10000000"));
                int money = int.Parse(ini.ReadValue(section, "money", "0"));
                levelExp.Add(new LevelExp(i, exp, money));
                i++;

            }
            else
            {
                break;
            }
        }
        ini.Close();
    }
    private void loadPositionBonus()
    {
        INIParser ini = new INIParser();
        TextAsset ta = Resources.Load("PositionBonus") as TextAsset;
        int i = 1;
        ini.Open(ta);

        while (true)
        {
            string section = "place_" + i.ToString();
            if (ini.IsSectionExists(section))
            {
                int nexp = int.Parse(ini.ReadValue(section, "normalExp", "0"));
                int bexp = int.Parse(ini.ReadValue(section, "bossExp", "0"));
                int money = int.Parse(ini.ReadValue(section, "money", "0"));
                positionBonus.Add(new PositionBonus(i, nexp, bexp, money));
                i++;

            }
            else
            {
                break;
            }
        }
        ini.Close();
    }

    private void findGlobals()
    {
        if (globals == null)
        {
            globals = Object.FindObjectOfType<Globals>();
        }
        if (userPreferences == null)
        {
            userPreferences = Object.FindObjectOfType<UserPreferences>();
        }
    }

    public void clearData()
    {
        moneyGainedFromLevel = 0;
        expGained = 0;
        moneyGainedFromPosition = 0;
        levelGained = 0;
    }
    public void addExp(int position, bool isBoss)
    {
        findGlobals();

        this.position = position;
        // Tallies are zeroed first so the public fields describe only this award.
        clearData();
        // Only the first entry for this position counts; an unknown position adds no experience or
        // place money, but the level check still runs on the saved experience.
        for (int i = 0; i < positionBonus.Count; i++)
        {
            if (positionBonus[i].position == position)
            {
                if (isBoss)
                {
                    expGained += positionBonus[i].bossExp;
                }
                else
                {
                    expGained += positionBonus[i].normalExp;
                }
                moneyGainedFromPosition = positionBonus[i].money;
                break;
            }
        }
        userPreferences.playerData.jumperData.currentExp += expGained;
        checkIfLevelUp();
        // Credited after the level check because moneyGainedFromLevel is filled there.
        userPreferences.playerData.money += moneyGainedFromPosition + moneyGainedFromLevel;
        userPreferences.Save();

    }
    private void checkIfLevelUp()
    {

        int currentLevel = userPreferences.playerData.jumperData.characterLevel;
        int currentExp = userPreferences.playerData.jumperData.currentExp;

        // Worked case: with 150 saved exp, a next level needing 100 and paying 50, and the one
        // after needing 120, one level is gained and 50 exp remains. Since 50 < 120 the loop
        // stops, with levelGained 1 and moneyGainedFromLevel 50. getNextLevel is called afresh
        // each pass, so the loop advances only as unlockNextLevel changes characterLevel.
        while (true)
        {
            LevelExp next;
            if ((next = getNextLevel()) != null)
            {
                if (currentExp >= next.exp)
                {
                    userPreferences.playerData.jumperData.unlockNextLevel();
                    currentExp -= next.exp;
                    userPreferences.playerData.jumperData.currentExp = currentExp;
                    moneyGainedFromLevel += next.money;
                    levelGained++;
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
    }
    /// <summary>
    /// Linear search for the entry one level above the saved characterLevel; returns null past the
    /// last loaded level, which ends the level-up loop.
    /// </summary>
    public LevelExp getNextLevel()
    {
        findGlobals();
        LevelExp next = null;
        int currentLevel = userPreferences.playerData.jumperData.characterLevel;
        for (int i = 0; i < levelExp.Count; i++)
        {
            if (levelExp[i].level == currentLevel + 1)
            {
                return levelExp[i];
            }
        }
        return next;
    }


}
