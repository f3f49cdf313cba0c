/*
 * Drives one skis entry in the skins menu. SetLocked, SetUnlocked and SetInUse toggle the matching
 * background, frame, price and coin images and store the item's state. OnItemClicked branches on
 * that state and reports to the SkinsMenuController fetched in Start. A locked item gets
 * highlighted once, an unlocked item becomes in use, and an in-use item is attached to the
 * player's foot slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkisPick : MonoBehaviour {
	private enum ITEM_STATE
    {
        LOCKED,
        UNLOCKED,
        IN_USE
    }

    //Colliders's canvas
	public Image skisHighlight;
    public Image skisLockedBackground;
    public Image skisUnlockedBackground;
    public Image skisInUseBackground;
    public Image skisImage;
	public Image skisLockedFrame;
    public Image skisUnlockedFrame;
    public Image skisInUseFrame;
    public Text skisPriceText;
    public Image skisCoin;
    //Skin data
    public int skinId;
    public int skinPrice;
    //Current item state
    private bool itemHighlighted;
    /// <summary>
    /// Only the three Set* methods change this, regardless of their argument. Before any of them
    /// runs, it holds LOCKED.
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
        // The scene must contain an object named SkinsMenuController with that component. The
        // lookup happens once, at Start.
        skinsController = GameObject.Find("SkinsMenuController").GetComponent<SkinsMenuController>();
    }

    public void SetHighlight(bool active)
    {
        skisHighlight.enabled = active;
        
        this.itemHighlighted = active;
    }

    /// <summary>
    /// Passing true leaves just the locked images, the price and the coin visible. Passing false
    /// turns on both the unlocked and in-use images.
    /// </summary>
    public void SetLocked(bool active) {
        skisLockedBackground.enabled = active;
        skisUnlockedBackground.enabled = !active;
        skisInUseBackground.enabled = !active;

        skisLockedFrame.enabled = active;
        skisUnlockedFrame.enabled = !active;
        skisInUseFrame.enabled = !active;

        skisPriceText.enabled = active;     
        skisCoin.enabled = active;     

        this.itemState = SkisPick.ITEM_STATE.LOCKED;
    }

    public void SetUnlocked(bool active) {
        skisLockedBackground.enabled = !active;
        skisUnlockedBackground.enabled = active;
        skisInUseBackground.enabled = !active;

        skisLockedFrame.enabled = !active;
        skisUnlockedFrame.enabled = active;
        skisInUseFrame.enabled = !active;

        skisPriceText.enabled = !active;
        skisCoin.enabled = !active;
        
        this.itemState = SkisPick.ITEM_STATE.UNLOCKED;
    }

    public void SetInUse(bool active) {
        skisLockedBackground.enabled = !active;
        skisUnlockedBackground.enabled = !active;
        skisInUseBackground.enabled = active;

        skisLockedFrame.enabled = !active;
        skisUnlockedFrame.enabled = !active;
        skisInUseFrame.enabled = active;

        skisPriceText.enabled = !active;     
        skisCoin.enabled = !active;     
        
        this.itemState = SkisPick.ITEM_STATE.IN_USE;
    }

    public void OnItemClicked()
    {
        //Highlight the item
        if (this.itemState == ITEM_STATE.LOCKED && !this.itemHighlighted)
        {
            this.SetHighlight(true);
            skinsController.OnSkisHighlight(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up_locked");
        }    
        //Unlock the item
        else if (this.itemState == ITEM_STATE.UNLOCKED)
        {
            // Marks the skis in use and clears other highlights before notifying the controller. A
            // later click attaches them.
            this.SetInUse(true);
            skinsController.ResetHighlight();
            skinsController.OnSkisUnlocked(gameObject);
            FindObjectOfType<AudioController>().Play("suit_up");
        }    
        //Select to use the skin
        else if (this.itemState == ITEM_STATE.IN_USE)
        {
            skinsController.ResetHighlight();
            skinsController.SetSkinAttachment(this.skinId,SkinParts.Foot);
        }            
    }

    public void SetSkinImage(string imageName)
    {
        skisImage.sprite = Resources.Load<Sprite> ("SkinsMenu/"+imageName);
    }       
}
