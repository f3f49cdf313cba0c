using UnityEngine;


public class RateAppPanelController : MonoBehaviour
{
    //Panel oceny gry (UI_RateApp): przycisk oceny otwiera sklep i więcej nie pokazuje panelu, przycisk "później" tylko go zamyka
    public void OnRateButtonPressed()
    {
        UserPreferences userPreferences = FindObjectOfType<UserPreferences>();
        userPreferences.playerData.gameRated = true;
        userPreferences.Save();

        Application.OpenURL(FindObjectOfType<Globals>().rateAppLink);
        Destroy(gameObject);
    }

    public void OnLaterButtonPressed()
    {
        Destroy(gameObject);
    }
}
