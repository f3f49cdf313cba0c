/*
 * Builds the main menu's character development canvas in code and drives its skins shop.
 * PickPrefab registers the helmet, suit and skis pick prefabs and wires their parts into the
 * pick's prefixed fields. Shop builds the canvas, its panels and grids, the buy button and the
 * controllers, then runs frames and checks that the character idles. Item, Click, State and Slot
 * read the grids and the Spine skeletons, and Fired checks animator triggers and clears them. The
 * facts walk the menus, preview, buy and wear skins, and check that purchases and gender survive a
 * new run.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Each name becomes a child of the pick, except PriceText, which is a Text child named
    /// "Price"; State reads the children by these names.
    /// </summary>
    static readonly string[] PickParts = { "Highlight", "LockedBackground", "UnlockedBackground", "InUseBackground", "Image",
        "LockedFrame", "UnlockedFrame", "InUseFrame", "PriceText", "Coin" };

    // SkinsMenu/Helmet|Suit|Skis: the pick's images and price text are the prefab's children; its button calls OnItemClicked.
    static void PickPrefab<T>(string name, string prefix) where T : MonoBehaviour
    {
        var prefab = Host.Prefab("SkinsMenu/" + name, typeof(Button));
        // Values are typed as object so that the Text and the Images fit one dictionary.
        var parts = PickParts.ToDictionary(p => p, p => p == "PriceText" ? (object)Host.Text(prefab, "Price") : Host.Image(prefab, p));
        var pick = prefab.AddComponent<T>();
        // Host.Set writes the field named prefix plus part, for example "helmet" + "LockedFrame"
        // gives helmetLockedFrame.
        foreach (var part in parts) Host.Set(pick, prefix + part.Key, part.Value);
        // CreateDelegate binds the pick's OnItemClicked by name as the button's listener.
        prefab.GetComponent<Button>().onClick.AddListener((UnityEngine.Events.UnityAction)System.Delegate.CreateDelegate(
            typeof(UnityEngine.Events.UnityAction), pick, "OnItemClicked"));
    }

    // The MainMenu's character development canvas: character, grids, buy button, menus.
    static CharacterDevelopmentController Shop()
    {
        PickPrefab<HelmetPick>("Helmet", "helmet");
        PickPrefab<SuitPick>("Suit", "suit");
        PickPrefab<SkisPick>("Skis", "skis");
        // Buying without enough money opens a copy of this panel.
        Host.Prefab("UI/IAPpanel", typeof(Canvas));

        new GameObject("ItemsData").AddComponent<ItemsDataController>();
        // Two characters: the full one shows previews, while the head-only one keeps showing what
        // is worn.
        var character = new GameObject("SpineCharacter", typeof(SkeletonAnimation), typeof(SpineAttachmentController), typeof(JumperSpineAnimationsController));
        new GameObject("SpineCharacterHead", typeof(SkeletonAnimation), typeof(SpineAttachmentController));
        var canvas = new GameObject("CharacterDevelopment", typeof(Canvas), typeof(Animator));
        foreach (var (panel, grid) in new[] { ("PickHelmetPanel", "HelmetsGrid"), ("PickSuitsPanel", "SuitsGrid"), ("PickSkisPanel", "SkisGrid") })
        {
            var group = Host.Child(canvas, panel, typeof(CanvasGroup));
            // Panels start non-blocking; opening a menu sets blocksRaycasts and going back clears
            // it again.
            group.GetComponent<CanvasGroup>().blocksRaycasts = false;
            Host.Child(group, grid);
        }
        var buy = Host.Button(canvas, "BuySkinButton");
        Host.Text(buy.gameObject, "Price");
        // Hidden until a locked item is picked.
        buy.gameObject.SetActive(false);
        var skins = new GameObject("SkinsMenuController").AddComponent<SkinsMenuController>();
        skins.buySkinButton = buy.gameObject;
        // SkinsMenuController and CharacterDevelopmentController both hold this same button
        // object.
        buy.onClick.AddListener(skins.OnSkinBuy);

        var controller = canvas.AddComponent<CharacterDevelopmentController>();
        controller.buySkinButton = buy.gameObject;
        controller.mainMenuMapAnimator = new GameObject("MainMenuMap").AddComponent<Animator>();
        controller.mainMenuOverlayAnimator = new GameObject("MainMenuOverlay").AddComponent<Animator>();
        controller.equipmentPanel = Host.Child(canvas, "EquipmentPanel", typeof(CanvasGroup), typeof(EquipmentController)).transform;
        // Starts inactive; only the equipment flow activates it.
        controller.equipmentPanel.gameObject.SetActive(false);
        // The frames let the controllers fill the grids and dress the characters before the idle
        // check.
        Host.Frames();
        Assert.Equal("shop_idle", character.GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
        return controller;
    }

    /// <summary>
    /// Ids are 1-based: Item("HelmetsGrid", 3) is the third child.
    /// </summary>
    static GameObject Item(string grid, int id) { return GameObject.Find(grid).transform.GetChild(id - 1).gameObject; }

    static void Click(string grid, int id) { Item(grid, id).GetComponent<Button>().onClick.Invoke(); }

    // "locked", "unlocked" or "worn", read from the frames shown (and the price shown only when locked).
    static string State(string grid, int id)
    {
        // GetComponentsInChildren skips inactive objects, so a part on an inactive child is
        // missing here and indexing it throws; a repeated name makes ToDictionary throw.
        var images = Item(grid, id).GetComponentsInChildren<Graphic>().ToDictionary(g => g.name, g => g.enabled);
        // The first enabled frame decides the state, checked as locked, then unlocked, then in use
        // (shown as "worn"); "?" when none is enabled.
        var state = images["LockedFrame"] ? "locked" : images["UnlockedFrame"] ? "unlocked" : images["InUseFrame"] ? "worn" : "?";
        // The price counts only when the Price text and the Coin are both enabled.
        return state + (images["Price"] && images["Coin"] ? "+price" : "") + (images["Highlight"] ? "+highlight" : "");
    }

    /// <summary>
    /// The first six items of the grid, in order.
    /// </summary>
    static string[] States(string grid) { return Enumerable.Range(1, 6).Select(id => State(grid, id)).ToArray(); }

    static string Slot(string character, string slot)
    {
        // Attachment?.Name gives null for a slot with no attachment.
        return GameObject.Find(character).GetComponent<SkeletonAnimation>().skeleton.FindSlot(slot).Attachment?.Name;
    }

    /// <summary>
    /// Each trigger is cleared after it is checked, so a later check of the same trigger needs a
    /// new firing.
    /// </summary>
    static void Fired(Animator animator, params string[] triggers)
    {
        foreach (var trigger in triggers)
        {
            Assert.Contains(trigger, EngineHost.Triggers(animator));
            animator.ResetTrigger(trigger);      // the animation controller takes it
        }
    }

    static GameObject BuyButton => GameObject.Find("SkinsMenuController").GetComponent<SkinsMenuController>().buySkinButton;

    [Fact]
    public void ShopPreviewsBuysAndWearsHelmetsInItsMenus()
    {
        Host.Begin();
        Host.Utilities();
        // With 300 money and helmet 2 owned, helmet 1 is worn and 2 is unlocked; buying helmet 3
        // at 250 leaves 50.
        Host.Prefs.playerData.money = 300;
        Host.Prefs.playerData.purchaseItemsData.buyItem(2, SkinParts.Helmet);
        var shop = Shop();
        var animator = shop.GetComponent<Animator>();

        Assert.Equal(new[] { "0", "100", "250", "500", "900", "1500" }, Enumerable.Range(1, 6).Select(id => Item("HelmetsGrid", id).GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "worn", "unlocked", "locked+price", "locked+price", "locked+price", "locked+price" }, States("HelmetsGrid"));
        Assert.Equal("helmet_01_male", Item("HelmetsGrid", 1).transform.Find("Image").GetComponent<Image>().sprite?.name);
        foreach (var character in new[] { "SpineCharacter", "SpineCharacterHead" })
        {
            // Both characters start in the 01 skins.
            Assert.Equal(new[] { "01/a_head_male", "01/a_neck_male", "m_l_eyebrow", "01/b_torso", "01/b_r_hand", "01/c_l_ski", "01/c_r_foot" },
                new[] { "a_head", "a_neck", "l_eyebrow", "b_torso", "b_r_hand", "c_l_ski", "c_r_foot" }.Select(s => Slot(character, s)));
        }

        shop.OnClothesButtonClicked();
        Fired(animator, "ButtonsSlideOut");
        shop.OnHelmetsPanelClicked();
        Fired(animator, "ClothesButtonsSlideOut", "ShowHelmetsMenu");
        Assert.True(GameObject.Find("PickHelmetPanel").GetComponent<CanvasGroup>().blocksRaycasts);

        // a locked helmet previews on the body (with its eye colours) and its price goes on the buy button
        Click("HelmetsGrid", 3);
        Assert.Equal("locked+price+highlight", State("HelmetsGrid", 3));
        Assert.True(BuyButton.activeSelf);
        // The second Text under the button, which is the Price child added in Shop.
        Assert.Equal("250", BuyButton.GetComponentsInChildren<Text>()[1].text);
        Assert.Equal("03/a_head_male", Slot("SpineCharacter", "a_head"));
        // A preview leaves the head-only character unchanged.
        Assert.Equal("01/a_head_male", Slot("SpineCharacterHead", "a_head"));
        var skeleton = GameObject.Find("SpineCharacter").GetComponent<SkeletonAnimation>().skeleton;
        // The preview also applies the helmet's eye colours to the full character.
        Assert.Equal(new Color(1f, 0xF4 / 255f, 0xD6 / 255f), skeleton.FindSlot("l_eye_a").Color);
        Assert.Equal(new Color(0x6B / 255f, 0x3E / 255f, 0x1E / 255f), skeleton.FindSlot("r_eye_b").Color);

        BuyButton.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(50, Host.Prefs.playerData.money);
        // The bought helmet is worn, and the one worn before shows as unlocked.
        Assert.Equal(new[] { "unlocked", "unlocked", "worn", "locked+price", "locked+price", "locked+price" }, States("HelmetsGrid"));
        Assert.False(BuyButton.activeSelf);
        Assert.Equal(3, Host.Prefs.playerData.jumperData.head);
        Assert.Equal("03/a_head_male", Slot("SpineCharacterHead", "a_head"));

        // an owned helmet is worn at a click
        Click("HelmetsGrid", 2);
        Assert.Equal(new[] { "unlocked", "worn", "unlocked" }, States("HelmetsGrid").Take(3));
        Assert.Equal(2, Host.Prefs.playerData.jumperData.head);
        Assert.Equal(new Color(0x3C / 255f, 0x7A / 255f, 0x2E / 255f), skeleton.FindSlot("r_eye_b").Color);

        // back from a preview: the character wears the player's skins again
        Click("HelmetsGrid", 6);
        Assert.Equal("06/a_head_male", Slot("SpineCharacter", "a_head"));
        Click("SuitsGrid", 3); // a suit highlighted next takes the helmet's highlight
        Assert.Equal(("locked+price", "locked+price+highlight"), (State("HelmetsGrid", 6), State("SuitsGrid", 3)));
        shop.OnBackButtonPressed();
        Fired(animator, "HideHelmetsMenu");
        // Going back returns the full character to the worn helmet 2 and drops the preview's
        // highlight.
        Assert.Equal("02/a_head_male", Slot("SpineCharacter", "a_head"));
        Assert.Equal("locked+price", State("HelmetsGrid", 6));
        Assert.False(GameObject.Find("PickHelmetPanel").GetComponent<CanvasGroup>().blocksRaycasts);

        shop.OnBackButtonPressed();
        Fired(animator, "ClothesButtonsFadeOut");
        // The equipment flow: FadeOut, then FadeOutAnimationEnd (called by hand), FadeIn and the
        // panel shown; going back reverses it.
        shop.OnEquipmentButtonClicked();
        Fired(animator, "FadeOut");
        shop.FadeOutAnimationEnd();
        Fired(animator, "FadeIn");
        Assert.True(shop.equipmentPanel.gameObject.activeSelf);
        shop.OnEquipmentBackButtonClicked();
        shop.FadeOutAnimationEnd();
        Assert.False(shop.equipmentPanel.gameObject.activeSelf);
        Fired(animator, "FadeOut", "FadeIn");

        // A third Back leaves the shop: the map and the overlay slide in and the canvas is
        // disabled.
        shop.OnBackButtonPressed();
        Fired(animator, "FadeOut");
        shop.FadeOutAnimationEnd();
        Fired(shop.mainMenuMapAnimator, "FadeIn");
        Fired(shop.mainMenuOverlayAnimator, "MainMenuOverlaySlideIn");
        Assert.False(shop.GetComponent<Canvas>().enabled);
        Host.NoExceptions();
    }

    [Fact]
    public void SkinsAreBoughtOnlyWithEnoughMoneyAndStayBought()
    {
        // Shared by both runs, so the second Shop reads what was bought.
        var folder = System.IO.Directory.CreateTempSubdirectory("skijump").FullName;
        Host.Begin(folder);
        Host.Utilities();
        Host.Prefs.playerData.playerGender = Globals.GENDER.FEMALE;
        // 150 is not enough for suit 3, but the skis cost 100: 150 − 100 leaves 50.
        Host.Prefs.playerData.money = 150;
        var shop = Shop();

        // not enough: the IAP panel opens, nothing is bought
        shop.OnClothesButtonClicked();
        shop.OnSuitsPanelClicked();
        Click("SuitsGrid", 3);
        BuyButton.GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(GameObject.Find("IAPpanel(Clone)"));
        Assert.Equal(150, Host.Prefs.playerData.money);
        Assert.Equal(1, Host.Prefs.playerData.jumperData.torso);
        Assert.False(Host.Prefs.playerData.purchaseItemsData.isSkinPartPurchased(3, SkinParts.Torso));
        Assert.Equal("locked+price+highlight", State("SuitsGrid", 3));

        // enough: money spent, the skis owned, worn and saved
        shop.OnBackButtonPressed();
        // Leaving the suits menu takes the preview off the body, back to the worn 01 suit.
        Assert.Equal("01/b_torso", Slot("SpineCharacter", "b_torso"));
        shop.OnSkisPanelClicked();
        Click("SkisGrid", 2);
        Assert.Equal("02/c_r_ski", Slot("SpineCharacter", "c_r_ski"));
        BuyButton.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(50, Host.Prefs.playerData.money);
        // Skis are stored in the foot field.
        Assert.Equal(2, Host.Prefs.playerData.jumperData.foot);
        Assert.True(Host.Prefs.playerData.purchaseItemsData.isSkinPartPurchased(2, SkinParts.Foot));
        Assert.Equal(new[] { "unlocked", "worn", "locked+price" }, States("SkisGrid").Take(3));
        Host.NoExceptions();

        // A new run on the same folder; Shop is rebuilt from the saved data.
        Host.Begin(folder);
        Host.Utilities();
        Shop();
        Assert.Equal(50, Host.Prefs.playerData.money);
        Assert.Equal(new[] { "unlocked", "worn", "locked+price" }, States("SkisGrid").Take(3));
        Assert.Equal("locked+price", State("SuitsGrid", 3));
        Assert.Equal("02/c_l_ski", Slot("SpineCharacter", "c_l_ski"));
        // The saved female gender picks the female head and eyebrow.
        Assert.Equal(new[] { "01/a_head_female", "f_r_eyebrow" }, new[] { "a_head", "r_eyebrow" }.Select(s => Slot("SpineCharacterHead", s)));
        Assert.Equal("helmet_04_female", Item("HelmetsGrid", 4).transform.Find("Image").GetComponent<Image>().sprite?.name);
        Host.NoExceptions();
    }
}
