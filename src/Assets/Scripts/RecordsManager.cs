/*
 * Stores per-hill bests as serializable Record entries and only ever raises them, so each stored
 * score is a running maximum. Every lookup goes through findRecord, which creates and appends an
 * empty record for an unseen hill id, so getters never return null. getRecord also merges the
 * world record from the Hills/hills text asset on each call. A ranking position of 30 or better
 * unlocks the next level once per hill, raising the unlocked count and sending an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Analytics;

[System.Serializable]
public class Record
{
    public string hillId;
    public string worldRecordName = string.Empty;
    public string friendsRecordName = string.Empty;

    public float localRecord;
    public float worldRecord;
    public float friendsRecord;
    /// <summary>
    /// Starts at int.MaxValue so the first Mathf.Min accepts any real position.
    /// </summary>
    public int bestRankingPosition = int.MaxValue;
    public bool unlockedNextLevel = false;

    public Record(string hillId)
    {
        this.hillId = hillId;
    }
}

[System.Serializable]
public class RecordsManager
{
    [SerializeField]
	List<Record> records = new List<Record>();

	public Record getRecord(string hillId)
	{
		Record r = findRecord(hillId);
		checkHDDWorldRecord(r);
		return r;
	}
	public List<Record> GetRecordsList()
	{
		return records;
	}
	private void checkHDDWorldRecord(Record r)
	{
		// Missing keys give an empty name and 0, which cannot raise a world record already at 0 or
		// above.
		string section = "skocznia_" + r.hillId;
		INIParser ini = new INIParser();
		TextAsset ta = Resources.Load("Hills/hills") as TextAsset;
		ini.Open(ta);
		string wrName = ini.ReadValue(section, "worldRecordName", string.Empty);
		// InvariantCulture makes a value such as 123.5 parse the same whatever the device locale.
		float wr = float.Parse(ini.ReadValue(section, "worldRecord", "0.0"), CultureInfo.InvariantCulture);
		ini.Close();
		setNewWorldRecord(r.hillId, wrName, wr);
		return;
	}

    private Record findRecord(string hillId)
    {
        Record r = null;
        for (int i = 0; i < records.Count; i++)
        {
            if (records[i].hillId == hillId)
            {
                r = records[i];
                break;
            }
        }
        if (r == null)
        {
            r = new Record(hillId);
            records.Add(r);
        }
        return r;
    }

    public void setNewLocalRecord(string hillId, float newValue)
    {
        Record r = findRecord(hillId);
        if (newValue > r.localRecord)
        {
            r.localRecord = newValue;
        }
    }
    public void setNewWorldRecord(string hillId, string newName, float newValue)
    {
        Record r = findRecord(hillId);
        if (newValue > r.worldRecord)
        {
            r.worldRecord = newValue;
            r.worldRecordName = newName;
        }
    }
    public void setNewFriendsRecord(string hillId, string newName, float newValue)
    {
        Record r = findRecord(hillId);
        if (newValue > r.friendsRecord)
        {
            r.friendsRecord = newValue;
            r.friendsRecordName = newName;
        }
    }
    public float getBestScore(string hillId)
    {
        Record r = findRecord(hillId);
        float[] t = { r.localRecord, r.worldRecord, r.friendsRecord };
        // A hill with nothing recorded returns 0, the default of all three fields.
        return Mathf.Max(t);
    }

    public void setBestRankingPosition(string hillId, int rankingPosition)
    {
        Record r = findRecord(hillId);
        r.bestRankingPosition = Mathf.Min(r.bestRankingPosition, rankingPosition);

        // unlockedNextLevel makes the unlock fire once; a later, better placing lowers
        // bestRankingPosition but adds no second level.
        if (!r.unlockedNextLevel && r.bestRankingPosition <= 30)
        {
            r.unlockedNextLevel = true;
            // Requires a scene object named Utilities that carries UserPreferences; nothing is
            // saved here.
            var userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();
            userPreferences.playerData.levelsUnlocked++;
            userPreferences.playerData.animateNewLevelUnlock = true;
            Debug.Log("Analityka dla skoczni: " + r.hillId);
            Analytics.CustomEvent("Osiagniecie skoczni", new Dictionary<string, object>
          {
               {"Odblokowany poziom", userPreferences.playerData.levelsUnlocked }
               
         });
        }
    }
    public int getBestRankingPosition(string hillId)
    {
        Record r = findRecord(hillId);
        return r.bestRankingPosition;
    }

}
