/// <summary>
/// Serializable player record: name, gender, money, jumper data, records, owned skins, map
/// progress, rating and sound flags; UserPreferences keeps one and saves it as JSON.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public string playerName = string.Empty;
    public Globals.GENDER playerGender = Globals.GENDER.MALE;
    public int money;

    public JumperData jumperData = new JumperData();
    public RecordsManager recordsManager = new RecordsManager();
    public UserItems purchaseItemsData = new UserItems();

    //Liczba odblokowanych poziomów na mapie, liczona od 1
    public int levelsUnlocked = 1;
    public bool animateNewLevelUnlock = false;
    public bool allLevelsUnlocked_IAP = false;
    public bool firstLevelShineAnimation = true;

    public int completedGamesNumber = 0;
    public bool gameRated = false;

    public bool music = true;
    public bool sound = true;
}
