/*
 * Builds the IAP panel prefab in code, opens it from a locked hill's offer, and checks its tabs
 * and an unpaid purchase. Tab presses a tab's button by its path, and Log collects what the engine
 * logs to the console while an action runs. A tab press sets a trigger only when the animator is
 * not already in that tab's state. A purchase the billing does not pay is logged per product and
 * leaves the player's data unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests
{
    // UI/IAPpanel: its animator on the root, the tabs "MONETY" and "PUNKTY U.", the product buttons' BuyIap.
    static void IapPanelPrefab()
    {
        // Registered as UI/IAPpanel with Canvas, Animator and BuyIap on its root; the opened copy
        // is found later as IAPpanel(Clone).
        var panel = Host.Prefab("UI/IAPpanel", typeof(Canvas), typeof(Animator), typeof(BuyIap));
        var tabs = Host.Child(panel, "Tabs");
        foreach (var (name, label) in new[] { ("CoinsTab", "MONETY"), ("PointsTab", "PUNKTY U.") })
        {
            var tab = Host.Button(tabs, name);
            tab.GetComponentInChildren<Text>().text = label;
            // Tab finds tabs by the path Tabs/<name>, so these child names must stay as they are.
            tab.gameObject.AddComponent<IAPAnimations>();
        }
    }

    /// <summary>
    /// Invoke runs the button's listeners directly, with no input events involved.
    /// </summary>
    static void Tab(GameObject panel, string name) { panel.transform.Find("Tabs/" + name).GetComponent<Button>().onClick.Invoke(); }

    // What the game logs while the action runs.
    static string Log(System.Action action)
    {
        // The original writer is kept so that finally restores it even if the action throws;
        // otherwise later output would keep going into this StringWriter.
        var console = System.Console.Out;
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        EngineHost.LogToConsole = true;
        try { action(); }
        finally { EngineHost.LogToConsole = false; System.Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void IapPanelTabsAndAnUnpaidPurchase()
    {
        Host.Begin();
        Host.Utilities();
        IapPanelPrefab();
        new GameObject("IAPController").AddComponent<IAPController>();
        var locked = new GameObject("UI_HillJumpLocked", typeof(Animator), typeof(HillJumpInfoLocked));
        // Frames let start-up run before the locked hill's button is clicked.
        Host.Frames();
        locked.GetComponent<HillJumpInfoLocked>().OnButtonClick();      // the locked hill's offer opens the panel
        Host.Frames();
        var panel = GameObject.Find("IAPpanel(Clone)");
        var animator = panel.GetComponent<Animator>();

        // Play sets the animator's state by name, which is what the tab logic compares against.
        animator.Play("InitialState");
        Tab(panel, "CoinsTab");                       // coins are shown at first
        Assert.Empty(EngineHost.Triggers(animator));
        Tab(panel, "PointsTab");
        Assert.Equal(new[] { "SP" }, EngineHost.Triggers(animator));
        animator.Play("SPIdle");
        Tab(panel, "PointsTab");                      // already there
        Tab(panel, "CoinsTab");
        Assert.Equal(new[] { "Coins" }, EngineHost.Triggers(animator));
        // Cleared so that the empty check after the next press does not see the old trigger.
        animator.ResetTrigger("Coins");
        animator.Play("CoinIdle");
        Tab(panel, "CoinsTab");
        Assert.Empty(EngineHost.Triggers(animator));

        // the billing answers unpaid: nothing changes
        var player = Host.Prefs.playerData;
        // The JSON snapshot compares every serialized field in one check.
        string before = JsonUtility.ToJson(player);
        var log = Log(() =>
        {
            panel.GetComponent<BuyIap>().BuyIapRequest("coins_5000");
            panel.GetComponent<BuyIap>().BuyIapRequest("unlock_all_levels");
        });
        Assert.Contains("IAP: coins_5000 not paid", log);
        Assert.Contains("IAP: unlock_all_levels not paid", log);
        Assert.Equal(before, JsonUtility.ToJson(player));
        // 100 is what this fresh run starts with; the unpaid coins added nothing.
        Assert.Equal(100, player.money);
        Assert.False(player.allLevelsUnlocked_IAP);
        Host.NoExceptions();
    }
}
