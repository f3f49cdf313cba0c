/// <summary>
/// Serializable store of the jumper's skill levels, character level with experience and unspent
/// points, and worn skin ids; unlockNextLevel only raises characterLevel by one.
/// </summary>
[System.Serializable]
public class JumperData
{
    //Umiejętności skoczka
    public int styleLevel;
    public int skiSuitLevel;
    public int flightLevel;
    public int jumpLevel;
    public int helmetLevel;
    public int skiesLevel;
    public int landingLevel;
    public int difficultyLevel;

    public int characterLevel = 1;
    public int currentExp;
    public int unusedPoints;

    //Założone skiny
    public int head = 1;
    public int torso = 1;
    public int foot = 1;

    public void unlockNextLevel()
    {
        characterLevel++;
    }
}
