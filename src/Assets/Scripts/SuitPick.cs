/*
 * Drives one suit entry in the skins menu. The Set* methods pick which background, frame, price
 * and coin images show, and set the stored state. OnItemClicked uses that state to call into the
 * SkinsMenuController located in Start. The first click on a locked suit highlights it, a click on
 * an unlocked suit marks it in use, and a click on an in-use suit attaches it to the torso slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuitPick : MonoBehaviour {
	private enum ITEM_STATE
    {
        LOCKED,
        UNLOCKED,
        IN_USE
    }

    //Colliders's canvas
	public Image suitHighlight;
    public Image suitLockedBackground;
    public Image suitUnlockedBackground;
    public Image suitInUseBackground;
    public Image suitImage;
	public Image suitLockedFrame;
    public Image suitUnlockedFrame;
    public Image suitInUseFrame;
    public Text suitPriceText;
    public Image suitCoin;
    //Skin data
    public int skinId;
    public int skinPrice;
    //Current item state
    private bool itemHighlighted;
    /// <summary>
    /// Changed only through SetLocked, SetUnlocked and SetInUse, whichever argument they get. It
    /// starts as LOCKED.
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
        // Depends on a scene object named SkinsMenuController carrying this component. It is
        // resolved once.
        skinsController = GameObject.Find("SkinsMenuController").GetComponent<SkinsMenuController>();
    }

    public void SetHighlight(bool active)
    {
        suitHighlight.enabled = active;
        
        this.itemHighlighted = active;
    }

    /// <summary>
    /// True shows only the locked background and frame, the price and the coin. False enables the
    /// unlocked and in-use images together.
    /// </summary>
    public void SetLocked(bool active) {
        suitLockedBackground.enabled = active;
        suitUnlockedBackground.enabled = !active;
        suitInUseBackground.enabled = !active;

        suitLockedFrame.enabled = active;
        suitUnlockedFrame.enabled = !active;
        suitInUseFrame.enabled = !active;

        suitPriceText.enabled = active;     
        suitCoin.enabled = active;     
        
        this.itemState = SuitPick.ITEM_STATE.LOCKED;
    }

    public void SetUnlocked(bool active) {
        suitLockedBackground.enabled = !active;
        suitUnlockedBackground.enabled = active;
        suitInUseBackground.enabled = !active;

        suitLockedFrame.enabled = !active;
        suitUnlockedFrame.enabled = active;
        suitInUseFrame.enabled = !active;

        suitPriceText.enabled = !active;
        suitCoin.enabled = !active;

        this.itemState = SuitPick.ITEM_STATE.UNLOCKED;
    }

    public void SetInUse(bool active) {
        suitLockedBackground.enabled = !active;
        suitUnlockedBackground.enabled = !active;
        suitInUseBackground.enabled = active;

        suitLockedFrame.enabled = !active;
        suitUnlockedFrame.enabled = !active;
        suitInUseFrame.enabled = active;

        suitPriceText.enabled = !active;     
        suitCoin.enabled = !active;        

        this.itemState = SuitPick.ITEM_STATE.IN_USE;
    }

    public void OnItemClicked()
    {
        //Highlight the item
        if (this.itemState == ITEM_STATE.LOCKED && !this.itemHighlighted)
        {
            this.SetHighlight(true);
            skinsController.OnSuitHighlight(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up_locked");
        }    
        //Unlock the item
        else if (this.itemState == ITEM_STATE.UNLOCKED)
        {
            // The suit is set in use and highlights are reset before the controller hears of it.
            // Wearing it needs another click.
            this.SetInUse(true);
            skinsController.ResetHighlight();
            skinsController.OnSuitUnlocked(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up");
        }    
        //Select to use the skin
        else if (this.itemState == ITEM_STATE.IN_USE)
        {
            skinsController.ResetHighlight();
            skinsController.SetSkinAttachment(this.skinId, SkinParts.Torso);
        }            
    }

    public void SetSkinImage(string imageName)
    {
        suitImage.sprite = Resources.Load<Sprite> ("SkinsMenu/" + imageName);
    }       
}
