/*
 * Drives the character development screen as a small state machine of boolean flags. The back
 * button walks up three levels: from a helmets, suits or skis grid to the clothes buttons, from
 * there to the main view, and from that view out to the map. Equipment and skills panels change
 * during a FadeOut whose end is handled by FadeOutAnimationEnd, which acts on the pending flag and
 * fades back in. A grid's canvas group blocks raycasts only while that grid is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDevelopmentController : MonoBehaviour {
    /// <summary>
    /// Identifies which grid the next back press must hide.
    /// </summary>
    enum MENUS { HELMETS, SUITS, SKIS };

    public Animator mainMenuMapAnimator;
    public Animator mainMenuOverlayAnimator;
    public Transform equipmentPanel;
    public Transform skillsPanel;

    private Canvas canvas;
    private Animator characterDevelopmentAnimator;
    private CanvasGroup helmetsGridCanvasGroup;
    private CanvasGroup suitsGridCanvasGroup;
    private CanvasGroup skisGridCanvasGroup;

    /// <summary>
    /// Only this flag starts true, so a back press on the first view leaves for the map.
    /// </summary>
    private bool goBackToMap = true;
    private bool goBackToCharacterDevelopment;
    private bool goBackToClothes;
    /// <summary>
    /// Set by each grid click and read in OnBackButtonPressed.
    /// </summary>
    private MENUS menuToHide;

    /// <summary>
    /// Pending fade actions consumed by FadeOutAnimationEnd; each is cleared once handled.
    /// </summary>
    private bool goToEquipmentMenu;
    private bool goToSkillsMenu;
    private bool goBackFromEquipmentMenu;
    private bool goBackFromSkillsMenu;

    private SpineAttachmentController spineCharacterAttachmentController;
    private SpineAttachmentController spineCharacterHeadAttachmentController;
    private JumperSpineAnimationsController jumperSpineAnimationController;
    private SkinsMenuController skinMenuController;

    public GameObject buySkinButton;


    // Use this for initialization
    void Start() {

        DefineConnections();

        jumperSpineAnimationController.PlayAnimation("shop_idle", true);
    }

    private void DefineConnections() {
        canvas = GetComponent<Canvas>();
        characterDevelopmentAnimator = GetComponent<Animator>();

        helmetsGridCanvasGroup = GameObject.Find("PickHelmetPanel").GetComponent<CanvasGroup>();
        suitsGridCanvasGroup = GameObject.Find("PickSuitsPanel").GetComponent<CanvasGroup>();
        skisGridCanvasGroup = GameObject.Find("PickSkisPanel").GetComponent<CanvasGroup>();

        spineCharacterAttachmentController = GameObject.Find("SpineCharacter").GetComponent<SpineAttachmentController>();
        spineCharacterHeadAttachmentController = GameObject.Find("SpineCharacterHead").GetComponent<SpineAttachmentController>();

        jumperSpineAnimationController = GameObject.Find("SpineCharacter").GetComponent<JumperSpineAnimationsController>();

        skinMenuController = GameObject.Find("SkinsMenuController").GetComponent<SkinsMenuController>();
    }

    /// <summary>
    /// Checks the pending flags in a fixed order and handles only the first one set, e.g. after
    /// OnSkillsButtonClicked the skills panel is activated and FadeIn plays. With no pending flag
    /// and goBackToMap true, the map and main overlay fade in and this canvas is disabled.
    /// </summary>
    public void FadeOutAnimationEnd() {

        if (goToEquipmentMenu) {
            equipmentPanel.gameObject.SetActive(true);
            characterDevelopmentAnimator.SetTrigger("FadeIn");
            goToEquipmentMenu = false;
        }
        else if (goBackFromEquipmentMenu) {
            equipmentPanel.gameObject.SetActive(false);
            characterDevelopmentAnimator.SetTrigger("FadeIn");
            goBackFromEquipmentMenu = false;
        }
        else if (goToSkillsMenu) {
            skillsPanel.gameObject.SetActive(true);
            characterDevelopmentAnimator.SetTrigger("FadeIn");
            goToSkillsMenu = false;
        }
        else if (goBackFromSkillsMenu) {
            skillsPanel.gameObject.SetActive(false);
            characterDevelopmentAnimator.SetTrigger("FadeIn");
            goBackFromSkillsMenu = false;
        }

        else if (goBackToMap) {
            mainMenuMapAnimator.SetTrigger("FadeIn");
            mainMenuOverlayAnimator.SetTrigger("MainMenuOverlaySlideIn");
            canvas.enabled = false;
        }
    }

    public void OnBackButtonPressed() {

        // At the top level only a FadeOut starts here; FadeOutAnimationEnd completes the exit to
        // the map.
        if (goBackToMap) {
            characterDevelopmentAnimator.SetTrigger("FadeOut");
        }
        else if (goBackToCharacterDevelopment) {
            // From the clothes buttons one step up returns to the top level.
            goBackToMap = true;
            goBackToCharacterDevelopment = false;
            characterDevelopmentAnimator.SetTrigger("ClothesButtonsFadeOut");

        }
        else if (goBackToClothes) {

            // Closing a grid stops it catching raycasts, resets the preview to the player's
            // current skin and clears the highlight. The skis case resets only the body preview,
            // not the head.
            switch (menuToHide) {
                case MENUS.HELMETS:
                    characterDevelopmentAnimator.SetTrigger("HideHelmetsMenu");
                    helmetsGridCanvasGroup.blocksRaycasts = false;
                    spineCharacterAttachmentController.SetCurrentPlayerSkin();
                    spineCharacterHeadAttachmentController.SetCurrentPlayerSkin();
                    skinMenuController.ResetHighlight();
                    break;

                case MENUS.SUITS:
                    characterDevelopmentAnimator.SetTrigger("HideSuitsMenu");
                    suitsGridCanvasGroup.blocksRaycasts = false;
                    spineCharacterAttachmentController.SetCurrentPlayerSkin();
                    spineCharacterHeadAttachmentController.SetCurrentPlayerSkin();
                    skinMenuController.ResetHighlight();
                    break;

                case MENUS.SKIS:
                    characterDevelopmentAnimator.SetTrigger("HideSkisMenu");
                    skisGridCanvasGroup.blocksRaycasts = false;
                    spineCharacterAttachmentController.SetCurrentPlayerSkin();
                    skinMenuController.ResetHighlight();
                    break;
                    
            }

            // After any grid closes, the next back press leaves the clothes buttons.
            goBackToClothes = false;
            goBackToCharacterDevelopment = true;
            goBackToMap = false;
        }

        // The click sound plays on every back press, whatever level is active.
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnClothesButtonClicked() {
        characterDevelopmentAnimator.SetTrigger("ButtonsSlideOut");

        // Once clothes are open, the next back press returns to the main view instead of the map.
        goBackToMap = false;
        goBackToCharacterDevelopment = true;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnEquipmentButtonClicked() {
        characterDevelopmentAnimator.SetTrigger("FadeOut");
        // The equipment panel is activated only when the fade-out ends.
        goToEquipmentMenu = true;
        goBackToCharacterDevelopment = true;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnEquipmentBackButtonClicked() {
        characterDevelopmentAnimator.SetTrigger("FadeOut");
        // The equipment panel is deactivated only when the fade-out ends.
        goBackFromEquipmentMenu = true;
        goBackToCharacterDevelopment = true;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnSkillsButtonClicked() {
        characterDevelopmentAnimator.SetTrigger("FadeOut");
        // The skills panel is activated only when the fade-out ends.
        goToSkillsMenu = true;
        goBackToCharacterDevelopment = true;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnSkillsBackButtonClicked() {
        characterDevelopmentAnimator.SetTrigger("FadeOut");
        // The skills panel is deactivated only when the fade-out ends.
        goBackFromSkillsMenu = true;
        goBackToCharacterDevelopment = true;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnHelmetsPanelClicked() {
        // Opening a grid slides the clothes buttons out and shows the grid, which now accepts
        // raycasts.
        characterDevelopmentAnimator.SetTrigger("ClothesButtonsSlideOut");

        characterDevelopmentAnimator.SetTrigger("ShowHelmetsMenu");
        helmetsGridCanvasGroup.blocksRaycasts = true;

        // The next back press closes this grid.
        goBackToMap = false;
        goBackToCharacterDevelopment = false;
        goBackToClothes = true;

        menuToHide = MENUS.HELMETS;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnSuitsPanelClicked() {
        characterDevelopmentAnimator.SetTrigger("ClothesButtonsSlideOut");

        characterDevelopmentAnimator.SetTrigger("ShowSuitsMenu");
        suitsGridCanvasGroup.blocksRaycasts = true;

        goBackToMap = false;
        goBackToCharacterDevelopment = false;
        goBackToClothes = true;

        menuToHide = MENUS.SUITS;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnSkisPanelClicked() {
        characterDevelopmentAnimator.SetTrigger("ClothesButtonsSlideOut");

        characterDevelopmentAnimator.SetTrigger("ShowSkisMenu");
        skisGridCanvasGroup.blocksRaycasts = true;

        goBackToMap = false;
        goBackToCharacterDevelopment = false;
        goBackToClothes = true;

        menuToHide = MENUS.SKIS;
        FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
    }

    public void OnCoinsCounterClick() {
        // Instantiates the UI/IAPpanel resource anew on every click.
        Instantiate(Resources.Load("UI/IAPpanel"));
    }

    public void PlaySoundOnAvatarClick() {
        // Plays a different clip from the menu buttons' snd_button.
        FindObjectOfType<AudioController>().Play("button_and_swipe", null, true, false);
    }
}
