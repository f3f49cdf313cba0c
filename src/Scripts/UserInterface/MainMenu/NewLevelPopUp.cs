/*
 * Fills a level-up popup with the character level, the money from the level and the number of
 * levels gained, then clears the experience info in Globals. It stops other sounds and plays a
 * jingle after 0.7 seconds. A tap closes it through FadeOut, and an animation event calls
 * EndAnimation to destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewLevelPopUp : MonoBehaviour
{

    void Start()
    {
        Globals globals = FindObjectOfType<Globals>();
        UserPreferences userPreferences = FindObjectOfType<UserPreferences>();

        //Poziom postaci
        Text characterLevel = GameObject.Find("Text_PlaceNumber").GetComponent<Text>();
        characterLevel.text = userPreferences.playerData.jumperData.characterLevel.ToString();

        //Kasa na konto
        Text moneyGained = GameObject.Find("CountMoney").GetComponent<Text>();
        moneyGained.text = globals.playerExpInfo.moneyGainedFromLevel.ToString();

        //Ilość zdobytych poziomów
        Text expGained = GameObject.Find("CountExp").GetComponent<Text>();
        expGained.text = globals.playerExpInfo.levelGained.ToString();

        // Runs after all three texts are set, because they read the values being cleared.
        globals.playerExpInfo.clearData();

        StartCoroutine(PlaySoundOnStart());
    }

    protected IEnumerator PlaySoundOnStart()
    {
        FindObjectOfType<AudioController>().StopAllSounds();
        yield return new WaitForSeconds(0.7f);
        FindObjectOfType<AudioController>().Play("new_level");
    }

    //Wywoływane ze zdarzenia 
    public void EndAnimation()
    {
        Destroy(gameObject);
    }

    public void OnButtonClick()
    {
        // Taps outside Idle2 only play the button sound, so the popup can't be closed during its
        // animation.
        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle2"))
        {
            GetComponent<Animator>().SetTrigger("FadeOut");
        }

        FindObjectOfType<AudioController>().Play("snd_button");
    }
}
