/*
 * Drives one helmet entry in the skins menu. The Set* methods choose which background, frame,
 * price text and coin images are visible, and record the item's state. OnItemClicked acts on that
 * state by calling into the SkinsMenuController found in Start. A locked item is highlighted on
 * its first click, an unlocked item is marked in use, and an in-use item is attached to the player
 * as the helmet.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelmetPick : MonoBehaviour {

	private enum ITEM_STATE
    {
        LOCKED,
        UNLOCKED,
        IN_USE
    }

    //Colliders's canvas
	public Image helmetHighlight;
    public Image helmetLockedBackground;
    public Image helmetUnlockedBackground;
    public Image helmetInUseBackground;
    public Image helmetImage;
	public Image helmetLockedFrame;
    public Image helmetUnlockedFrame;
    public Image helmetInUseFrame;
    public Text helmetPriceText;
    public Image helmetCoin;
    //Skin data
    public int skinId;
    public int skinPrice;
    //Current item state
    private bool itemHighlighted;
    /// <summary>
    /// Written only by SetLocked, SetUnlocked and SetInUse, whatever argument they get. It reads
    /// LOCKED until one of them runs.
    /// </summary>
    private ITEM_STATE itemState;
    //Controller
    private SkinsMenuController skinsController;
    

    void Start () {
        DefineConnections();        
        SetHighlight(false);
    }

    private void DefineConnections()
    {
        // Requires a scene object named SkinsMenuController that carries this component. It is
        // looked up once.
        skinsController = GameObject.Find("SkinsMenuController").GetComponent<SkinsMenuController>();
    }

    public void SetHighlight(bool active)
    {
        helmetHighlight.enabled = active;

        this.itemHighlighted = active;
    }

    /// <summary>
    /// With true, only the locked images, the price and the coin show. With false, the unlocked and
    /// in-use images are both enabled.
    /// </summary>
    public void SetLocked(bool active) {
        helmetLockedBackground.enabled = active;
        helmetUnlockedBackground.enabled = !active;
        helmetInUseBackground.enabled = !active;

        helmetLockedFrame.enabled = active;
        helmetUnlockedFrame.enabled = !active;
        helmetInUseFrame.enabled = !active;

        helmetPriceText.enabled = active;     
        helmetCoin.enabled = active;     

        this.itemState = HelmetPick.ITEM_STATE.LOCKED;
    }

    public void SetUnlocked(bool active) {
        helmetLockedBackground.enabled = !active;
        helmetUnlockedBackground.enabled = active;
        helmetInUseBackground.enabled = !active;

        helmetLockedFrame.enabled = !active;
        helmetUnlockedFrame.enabled = active;
        helmetInUseFrame.enabled = !active;

        helmetPriceText.enabled = !active;
        helmetCoin.enabled = !active;
        
        this.itemState = HelmetPick.ITEM_STATE.UNLOCKED;
    }

    public void SetInUse(bool active) {
        helmetLockedBackground.enabled = !active;
        helmetUnlockedBackground.enabled = !active;
        helmetInUseBackground.enabled = active;

        helmetLockedFrame.enabled = !active;
        helmetUnlockedFrame.enabled = !active;
        helmetInUseFrame.enabled = active;

        helmetPriceText.enabled = !active;     
        helmetCoin.enabled = !active;     
        
        this.itemState = HelmetPick.ITEM_STATE.IN_USE;
    }

    public void OnItemClicked()
    {
        //Highlight the item
        if (this.itemState == ITEM_STATE.LOCKED && !this.itemHighlighted)
        {
            this.SetHighlight(true);
            skinsController.OnHelmetHighlight(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up_locked");
        }    
        //Unlock the item
        else if (this.itemState == ITEM_STATE.UNLOCKED)
        {
            // The item switches to in use before the controller is notified. Attaching the skin
            // takes a further click.
            this.SetInUse(true);
            skinsController.ResetHighlight();
            skinsController.OnHelmetUnlocked(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up");
        }    
        //Select to use the skin
        else if (this.itemState == ITEM_STATE.IN_USE)
        {
            skinsController.ResetHighlight();
            skinsController.SetSkinAttachment(this.skinId,SkinParts.Helmet);
        }            
    }

    public void SetSkinImage(string imageName)
    {
        helmetImage.sprite = Resources.Load<Sprite> ("SkinsMenu/"+imageName);
	}
}
