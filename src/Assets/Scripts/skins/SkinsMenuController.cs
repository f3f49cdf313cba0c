/*
 * Builds the helmet, suit and ski grids from INI text assets and marks each tile locked, unlocked
 * or in use from purchased items and equipped parts. Highlighting a tile previews it on the main
 * character and shows the buy button with its price. It also stores the tile and its part in
 * activeSkin and activeSkinPart, which OnSkinBuy reads to pick what to buy. Buying spends money,
 * moves the in-use mark from the previously equipped tile to the new one, applies and saves the
 * part; too little money opens the purchase panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsMenuController : MonoBehaviour
{

    private SpineAttachmentController spineAttachmentController;
    private SpineAttachmentController avatarHeadSpineAttachmentController;
    private UserItems userItems;
    private UserPreferences userPreferences;

    private SkinParts activeSkinPart;
    private GameObject activeSkin;

    private GameObject helmetInUse;
    private GameObject suitInUse;
    private GameObject skisInUse;

    public GameObject buySkinButton;

    // Use this for initialization
    void Start()
    {
        // References are resolved first because every grid reads userItems and userPreferences.
        DefineConnections();

        InitializeHelmetsGrid();
        InitializeSuitsGrid();
        InitializeSkisGrid();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Find all neccessary references to other game parts.
    /// </summary>
    private void DefineConnections()
    {
        // Scene objects named SpineCharacter, SpineCharacterHead and Utilities must exist; a
        // missing one makes Find return null and GetComponent throw.
        spineAttachmentController = GameObject.Find("SpineCharacter").GetComponent<SpineAttachmentController>();
        avatarHeadSpineAttachmentController = GameObject.Find("SpineCharacterHead").GetComponent<SpineAttachmentController>();
        userPreferences = GameObject.Find("Utilities").GetComponent<UserPreferences>();

        userItems = userPreferences.playerData.purchaseItemsData;

    }

    public void InitializeHelmetsGrid()
    {
        Transform grid = GameObject.Find("HelmetsGrid").GetComponent<Transform>();

        INIParser ini = new INIParser();
        TextAsset ta = Resources.Load("Skins/Helmets") as TextAsset;
        ini.Open(ta);
        // The tile count comes from General/helmets_number; 0 or a missing key builds no tiles.
        int count = ini.ReadValue("General", "helmets_number", 0);

        Debug.Log(userItems);
        for (int i = 1; i <= count; i++)
        {
            string section = "helmet_" + i.ToString();
            GameObject go = Instantiate(Resources.Load("SkinsMenu/Helmet")) as GameObject;
            go.transform.SetParent(grid);
            // SetParent keeps the world transform by default, so local scale is reset to one to
            // fit the grid.
            go.transform.localScale = Vector3.one;

            // A missing price defaults to 100 and a missing id defaults to 0.
            int price = ini.ReadValue(section, "price", 100);
            go.GetComponentInChildren<Text>().text = price.ToString();
            HelmetPick helmetPick = go.GetComponent<HelmetPick>();
            helmetPick.skinId = ini.ReadValue(section, "id", 0);
            helmetPick.skinPrice = price;

            // A tile is in use only when it is both purchased and the equipped head; if no
            // purchased helmet matches, helmetInUse stays null.
            if (userItems.isSkinPartPurchased(helmetPick.skinId, SkinParts.Helmet))
            {
                if (userPreferences.playerData.jumperData.head == helmetPick.skinId)
                {
                    helmetPick.SetInUse(true);
                    helmetInUse = go;
                }
                else
                {
                    helmetPick.SetUnlocked(true);
                }

            }
            else
            {
                helmetPick.SetLocked(true);
            }

            string img = ini.ReadValue(section, "image", string.Empty);
            // Only helmet images take a gender suffix, e.g. an image named red becomes red_male;
            // other gender values keep the bare name.
            if (userPreferences.playerData.playerGender == Globals.GENDER.MALE)
            {
                img += "_male";
            }
            else if (userPreferences.playerData.playerGender == Globals.GENDER.FEMALE)
            {
                img += "_female";
            }
            helmetPick.SetSkinImage(img);

        }
        ini.Close();
    }

    /// <summary>
    /// Follows the helmet pattern with its own count key and section prefix; suit images take no
    /// gender suffix.
    /// </summary>
    public void InitializeSuitsGrid()
    {
        Transform grid = GameObject.Find("SuitsGrid").GetComponent<Transform>();

        INIParser ini = new INIParser();
        TextAsset ta = Resources.Load("Skins/Suits") as TextAsset;
        ini.Open(ta);
        int count = ini.ReadValue("General", "torso_number", 0);

        for (int i = 1; i <= count; i++)
        {
            string section = "torso_" + i.ToString();
            GameObject go = Instantiate(Resources.Load("SkinsMenu/Suit")) as GameObject;
            go.transform.SetParent(grid);
            go.transform.localScale = Vector3.one;

            int price = ini.ReadValue(section, "price", 100);
            go.GetComponentInChildren<Text>().text = price.ToString();
            SuitPick suitPick = go.GetComponent<SuitPick>();
            suitPick.skinId = ini.ReadValue(section, "id", 0);
            suitPick.skinPrice = price;

            if (userItems.isSkinPartPurchased(suitPick.skinId, SkinParts.Torso))
            {
                if (userPreferences.playerData.jumperData.torso == suitPick.skinId)
                {
                    suitPick.SetInUse(true);
                    // Stays null when no purchased suit is equipped, and the same holds for the
                    // other in-use fields.
                    suitInUse = go;
                }
                else
                {
                    suitPick.SetUnlocked(true);
                }

            }
            else
            {
                suitPick.SetLocked(true);
            }

            string img = ini.ReadValue(section, "image", string.Empty);
            suitPick.SetSkinImage(img);

        }
        ini.Close();
    }
    /// <summary>
    /// Same pattern as the suit grid, using foot_ sections and foot_number.
    /// </summary>
    public void InitializeSkisGrid()
    {
        Transform grid = GameObject.Find("SkisGrid").GetComponent<Transform>();

        INIParser ini = new INIParser();
        TextAsset ta = Resources.Load("Skins/Skis") as TextAsset;
        ini.Open(ta);
        int count = ini.ReadValue("General", "foot_number", 0);

        for (int i = 1; i <= count; i++)
        {
            string section = "foot_" + i.ToString();
            GameObject go = Instantiate(Resources.Load("SkinsMenu/Skis")) as GameObject;
            go.transform.SetParent(grid);
            go.transform.localScale = Vector3.one;

            int price = ini.ReadValue(section, "price", 100);
            go.GetComponentInChildren<Text>().text = price.ToString();
            SkisPick skisPick = go.GetComponent<SkisPick>();
            skisPick.skinId = ini.ReadValue(section, "id", 0);
            skisPick.skinPrice = price;

            if (userItems.isSkinPartPurchased(skisPick.skinId, SkinParts.Foot))
            {
                if (userPreferences.playerData.jumperData.foot == skisPick.skinId)
                {
                    skisPick.SetInUse(true);
                    skisInUse = go;
                }
                else
                {
                    skisPick.SetUnlocked(true);
                }

            }
            else
            {
                skisPick.SetLocked(true);
            }

            string img = ini.ReadValue(section, "image", string.Empty);
            skisPick.SetSkinImage(img);

        }
        ini.Close();
    }

    /// <summary>
    /// Always applies the part to the main character, mirrors helmet and torso onto the head
    /// avatar, stores the id as equipped and saves; skis appear on the main character only.
    /// </summary>
    public void SetSkinAttachment(int skinId, SkinParts skinPart)
    {
        spineAttachmentController.SetAttachment(skinId, skinPart);

        switch (skinPart)
        {
            case SkinParts.Helmet:
                avatarHeadSpineAttachmentController.SetAttachment(skinId, skinPart);
                userPreferences.playerData.jumperData.head = skinId;
                break;
            case SkinParts.Torso:
                avatarHeadSpineAttachmentController.SetAttachment(skinId, skinPart);
                userPreferences.playerData.jumperData.torso = skinId;
                break;
            case SkinParts.Foot:
                userPreferences.playerData.jumperData.foot = skinId;
                break;

        }

        userPreferences.Save();
    }

    public void OnHelmetHighlight(GameObject helmet)
    {
        activeSkinPart = SkinParts.Helmet;

        HelmetPick helmetPick = helmet.GetComponent<HelmetPick>();

        // The previous tile is told by message to drop its highlight; the buy button is shown only
        // on the first selection because it stays visible until ResetHighlight hides it.
        if (activeSkin != null)
        {
            activeSkin.SendMessage("SetHighlight", false);
            activeSkin = helmet;

        }
        else
        {
            activeSkin = helmet;
            buySkinButton.SetActive(true);
        }

        var texts = buySkinButton.GetComponentsInChildren<Text>();
        // texts[1] is the second Text found under the button in hierarchy order and shows the
        // price, so the button needs at least two Text children.
        texts[1].text = helmetPick.skinPrice.ToString();

        // Preview only: the head avatar and the saved data are left unchanged until a purchase or
        // unlock.
        spineAttachmentController.SetAttachment(helmetPick.skinId, SkinParts.Helmet);
    }

    /// <summary>
    /// The previously equipped tile returns to unlocked before the new tile is tracked; helmetInUse
    /// is dereferenced here, so a helmet must have been marked in use when the grid was built.
    /// </summary>
    public void OnHelmetUnlocked(GameObject newHelmet)
    {
        helmetInUse.GetComponent<HelmetPick>().SetUnlocked(true);
        helmetInUse = newHelmet;

        HelmetPick helmetPick = helmetInUse.GetComponent<HelmetPick>();
        SetSkinAttachment(helmetPick.skinId, SkinParts.Helmet);
    }

    /// <summary>
    /// Suit and ski handlers mirror the helmet ones and differ only in pick component and part.
    /// </summary>
    public void OnSuitHighlight(GameObject suit)
    {
        activeSkinPart = SkinParts.Torso;

        SuitPick suitPick = suit.GetComponent<SuitPick>();

        if (activeSkin != null)
        {
            activeSkin.SendMessage("SetHighlight", false);
            activeSkin = suit;

        }
        else
        {
            activeSkin = suit;
            buySkinButton.SetActive(true);
        }

        var texts = buySkinButton.GetComponentsInChildren<Text>();
        texts[1].text = suitPick.skinPrice.ToString();

        spineAttachmentController.SetAttachment(suitPick.skinId, SkinParts.Torso);
    }

    public void OnSuitUnlocked(GameObject newSuit)
    {
        suitInUse.GetComponent<SuitPick>().SetUnlocked(true);
        suitInUse = newSuit;

        SuitPick suitPick = suitInUse.GetComponent<SuitPick>();
        SetSkinAttachment(suitPick.skinId, SkinParts.Torso);
    }

    public void OnSkisHighlight(GameObject skis)
    {
        activeSkinPart = SkinParts.Foot;

        SkisPick skisPick = skis.GetComponent<SkisPick>();

        if (activeSkin != null)
        {
            activeSkin.SendMessage("SetHighlight", false);
            activeSkin = skis;

        }
        else
        {
            activeSkin = skis;
            buySkinButton.SetActive(true);
        }

        var texts = buySkinButton.GetComponentsInChildren<Text>();
        texts[1].text = skisPick.skinPrice.ToString();

        spineAttachmentController.SetAttachment(skisPick.skinId, SkinParts.Foot);
    }

    public void OnSkisUnlocked(GameObject newSkis)
    {
        skisInUse.GetComponent<SkisPick>().SetUnlocked(true);
        skisInUse = newSkis;

        SkisPick skisPick = skisInUse.GetComponent<SkisPick>();
        SetSkinAttachment(skisPick.skinId, SkinParts.Foot);
    }

    /// <summary>
    /// Does nothing without a selection; otherwise it clears the highlight through the pick type
    /// that matches activeSkinPart, drops the selection and hides the buy button.
    /// </summary>
    public void ResetHighlight()
    {
        if (activeSkin != null)
        {
            switch (activeSkinPart)
            {
                case SkinParts.Helmet:
                    activeSkin.GetComponent<HelmetPick>().SetHighlight(false);
                    break;
                case SkinParts.Torso:
                    activeSkin.GetComponent<SuitPick>().SetHighlight(false);
                    break;
                case SkinParts.Foot:
                    activeSkin.GetComponent<SkisPick>().SetHighlight(false);
                    break;
            }

            activeSkin = null;
            buySkinButton.SetActive(false);
        }
    }

    public void OnSkinBuy()
    {
        // Relies on an earlier highlight call having set activeSkin and activeSkinPart to the same
        // part.
        switch (activeSkinPart)
        {
            case SkinParts.Helmet:

                BuyHelmet();
                break;

            case SkinParts.Torso:

                BuyTorso();
                break;

            case SkinParts.Foot:

                BuyFoot();
                break;
        }

    }

    private void BuyHelmet()
    {
        HelmetPick helmetPick = activeSkin.GetComponent<HelmetPick>();
        int skinId = helmetPick.skinId;
        int skinPrice = helmetPick.skinPrice;
        // A balance equal to the price is enough, e.g. 100 money buys a 100 tile and leaves 0.
        if (userPreferences.playerData.money >= skinPrice)
        {
            Object.FindObjectOfType<AudioController>().Play("money_spend", null, true, false);
            userItems.buyItem(skinId, SkinParts.Helmet);
            // The bought tile loses its highlight and is marked in use before the old tile is
            // reverted.
            helmetPick.SetHighlight(false);
            helmetPick.SetInUse(true);
            // Must run before ResetHighlight, which sets activeSkin to null; this call also moves
            // the in-use mark, applies the helmet and saves.
            OnHelmetUnlocked(activeSkin);
            ResetHighlight();
            buySkinButton.SetActive(false);
            activeSkin = null;
            // The equip and money changes are saved again after the deduction.
            userPreferences.playerData.jumperData.head = helmetPick.skinId;
            userPreferences.playerData.money-=skinPrice;
            userPreferences.Save();
        }
        else
        {
            // On a shortfall nothing changes, so the selection and buy button stay as they were.
            Instantiate(Resources.Load("UI/IAPpanel"));
        }
    }

    /// <summary>
    /// Same sequence as BuyHelmet for the torso slot; the suit is applied to both the main
    /// character and the head avatar.
    /// </summary>
    private void BuyTorso()
    {
        SuitPick suitPick = activeSkin.GetComponent<SuitPick>();
        int skinId = suitPick.skinId;
        int skinPrice = suitPick.skinPrice;
        if (userPreferences.playerData.money >= skinPrice)
        {
            Object.FindObjectOfType<AudioController>().Play("money_spend", null, true, false);
            userItems.buyItem(skinId, SkinParts.Torso);
            suitPick.SetHighlight(false);
            suitPick.SetInUse(true);
            OnSuitUnlocked(activeSkin);
            ResetHighlight();
            buySkinButton.SetActive(false);
            activeSkin = null;
            userPreferences.playerData.jumperData.torso = suitPick.skinId;
            userPreferences.playerData.money -= skinPrice;
            userPreferences.Save();
        }
        else
        {
            Instantiate(Resources.Load("UI/IAPpanel"));
        }
    }
    /// <summary>
    /// Same sequence for skis, which only the main character shows.
    /// </summary>
    private void BuyFoot()
    {
        SkisPick skisPick = activeSkin.GetComponent<SkisPick>();
        int skinId = skisPick.skinId;
        int skinPrice = skisPick.skinPrice;
        if (userPreferences.playerData.money >= skinPrice)
        {
            Object.FindObjectOfType<AudioController>().Play("money_spend", null, true, false);
            userItems.buyItem(skinId, SkinParts.Foot);
            skisPick.SetHighlight(false);
            skisPick.SetInUse(true);
            OnSkisUnlocked(activeSkin);
            ResetHighlight();
            buySkinButton.SetActive(false);
            activeSkin = null;
            userPreferences.playerData.jumperData.foot = skisPick.skinId;
            userPreferences.playerData.money -= skinPrice;
            userPreferences.Save();
        }
        else
        {
            Instantiate(Resources.Load("UI/IAPpanel"));
        }
    }
}
