/*
 * Drives the hotseat setup screen. Start caches the player-count buttons, the hill miniatures and
 * the hill count from the INI file. init marks the chosen player count, draws a random set of hill
 * ids and fills each miniature with that hill's name, K point and sprite. onClickStart turns the
 * count and ids into a new hotseat GameInfo on Globals. init relies on the lists and hillsCounter
 * that Start fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HotSeatController : MonoBehaviour {
    private int hillsCounter;
	private Globals globals;

    public int howManyHills = 6;
    public int numberOfPlayers = 2;
    /// <summary>
    /// Hill ids drawn by randomizeNewHills; entry i is shown on miniature i and passed to GameInfo
    /// in this order.
    /// </summary>
    public List<int> chosedHills = new List<int>();

    private Animator anim;

    private List<GameObject> buttons = new List<GameObject>();
    private List<GameObject> miniatures = new List<GameObject>();

    void Start ()
	{
		globals = FindObjectOfType<Globals> ();

        anim = GameObject.Find("UI_Canvas_Overlay").GetComponent<Animator>();

        // find all buttons
        for (int i = 2; i <= 8; i++)
        {
            // Buttons are named Button2 to Button8, one per selectable player count.
            GameObject tempGameObject = GameObject.Find("Button" + i);
            buttons.Add(tempGameObject);
        }

        for (int i = 0; i < howManyHills; i++ )
        {
            GameObject tempGameObject = GameObject.Find("UI_Hill_Miniature_" + i);
            miniatures.Add(tempGameObject);
        }

        INIParser ini = new INIParser();
        TextAsset textAsset = Resources.Load("Hills/hills") as TextAsset;
        ini.Open(textAsset);
        hillsCounter = int.Parse(ini.ReadValue("info", "hillsCounter", "0"));
        ini.Close();
    }

    public void setPlayersNumber(int number)
    {
        numberOfPlayers = number;

        for (int i = 0; i < buttons.Count; i++)
        {
            string s = buttons[i].name;
            // The count comes from the last character of the button name, so this matching only
            // works for single-digit counts.
            if (int.Parse(s[s.Length - 1].ToString()) == numberOfPlayers)
            {
                setClickedStateButton(buttons[i]);
            }
            else
            {
                setUnclickedStateButton(buttons[i]);
            }
        }
    }

    public void playSound()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
    }

    private void setUnclickedStateButton(GameObject g)
    {
        g.GetComponent<RectTransform>().Find("clicked").gameObject.SetActive(false);
    }

    private void setClickedStateButton(GameObject g)
    {
        g.GetComponent<RectTransform>().Find("clicked").gameObject.SetActive(true);
    }

    public void onClickStart()
    {
        LanguageController languageController = FindObjectOfType<LanguageController>();
        string playerName = languageController.GetLocalizedString ("PlayerNameHotSeat");

        List<string> playersNames = new List<string> ();
        // Names are the localized base name plus 1..numberOfPlayers; GameInfo gives each one a
        // unique_id equal to its index here.
        for (int i = 0; i < numberOfPlayers; i++) {
            playersNames.Add (playerName + " " + (i + 1));
        }

        List<string> chosedHillsId = new List<string> ();

        for (int i = 0; i < chosedHills.Count; i++) {
            chosedHillsId.Add (chosedHills[i].ToString());
        }

        globals.gameInfo = new GameInfo(GameType.HOTSEAT, chosedHillsId, playersNames);
    }

    public void onClickBack()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
        anim.SetTrigger("MainMenuOverlaySlideIn");
        GetComponent<Animator>().SetTrigger("FadeOut");
    }

    public void init()
    {
        setPlayersNumber(numberOfPlayers);
        randomizeNewHills();

        for (int i = 0; i < chosedHills.Count; i++)
        {
            loadHillData(i, chosedHills[i]);
        }       
    }

    /// <summary>
    /// Reads name, K point and sprite from the INI section "skocznia_" plus id and writes them into
    /// miniature i, so i must be below howManyHills.
    /// </summary>
    public void loadHillData(int i, int id)
    {
        string sectionTag = "skocznia_" + id;

		INIParser ini = new INIParser();
		TextAsset textAsset = Resources.Load ("Hills/hills") as TextAsset;
        ini.Open(textAsset);
        
        string name = ini.ReadValue(sectionTag, "name", string.Empty);
        int kPoint = int.Parse(ini.ReadValue(sectionTag, "constructionPoint", "0"));
        string sprite = ini.ReadValue(sectionTag, "sprite", string.Empty);

		ini.Close();

        Transform child = miniatures[i].GetComponent<RectTransform>().transform.Find("Image").GetComponent<RectTransform>().transform;
        child.Find("HillName").GetComponent<Text>().text = name.ToUpper();
        child.Find("HillKPoint").GetComponent<Text>().text = "K " + kPoint;

        Image img = miniatures[i].GetComponent<RectTransform>().transform.Find("hill").GetComponent<Image>();
        img.sprite = Resources.Load<Sprite>("HillsMiniature/" + sprite);
    }

    private void randomizeNewHills()
    {
        List<int> possibilities = new List<int>();

        // Appends the whole id range until it holds at least howManyHills entries, so ids repeat
        // when hills are fewer than slots: with 4 hills and 6 slots, 0-3 appears twice before the
        // shuffle takes the first 6.
        while (true)
        {
            for (int i = 0; i < hillsCounter; ++i)
            {
                possibilities.Add(i);
            }
            if (possibilities.Count >= howManyHills) { break; }
        }

        shuffleList(possibilities);

        chosedHills.Clear();
        for (int i = 0; i < howManyHills; ++i)
        {
            chosedHills.Add(possibilities[i]);
        }
    }

    /// <summary>
    /// Swaps each position d up to the second-to-last with a random index from d to the end (the
    /// int upper bound of Random.Range is exclusive), giving each ordering equal chance.
    /// </summary>
    private void shuffleList<T>(List<T> list)
    {
        int n = list.Count;
        for (int i = n - 1, d = 0; d < i; d++)
        {
            int k = Random.Range(d, n);
            T value = list[d];
            list[d] = list[k];
            list[k] = value;
        }
    }


    /// <summary>
    /// Hides the screen by disabling its Canvas while the object stays active.
    /// </summary>
    public void endAnimation()
    {
        GetComponent<Canvas>().enabled = false;
    }
}
