/*
 * Holds the player's PlayerData, read from PlayerPrefs JSON in Awake or made new with
 * Globals.startMoney; changes persist only through Save.
 */
using UnityEngine;

public class UserPreferences : MonoBehaviour
{
    //Karta gracza zapisywana w PlayerPrefs jako JSON
    public PlayerData playerData;

    private string playerDataKey = "playerData";

    void Awake()
    {
        if (PlayerPrefs.HasKey(playerDataKey))
        {
            playerData = JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString(playerDataKey));
        }
        else
        {
            //Pierwsze uruchomienie - nowy gracz
            playerData = new PlayerData();
            // Needs a Globals on this GameObject, else GetComponent gives null and this throws.
            playerData.money = GetComponent<Globals>().startMoney;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString(playerDataKey, JsonUtility.ToJson(playerData));
        PlayerPrefs.Save();
    }
}
