/*
 * Both tests build MainMenu scene objects by hand, with the names the controllers look up, then
 * drive them with frames, button clicks and direct handler calls. Each test first calls Host.Begin
 * and Host.Utilities, then sets the player's prefs and globals before building its objects, so
 * what the map or overlay shows on its first frame comes from those values. Map() builds the
 * region grid and hill info window that MainMenuMapController reads. Overlay() builds the rivalry,
 * options and overlay objects for MainMenuOverlayController. After a scene reload the hand-built
 * objects are gone, so Map() must be called again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // The MainMenu scene's map: six regions of nine level buttons (hill ids "0".."53"), the scroll view,
    // the locked-hill panel and the character development canvas that the map fades to.
    static MainMenuMapController Map()
    {
        // Every level button is given this instance as its hillInfoWindow, so a click on an
        // unlocked level fills its Name text; hill "0" shows "Lahti".
        var info = EngineHost.CreatePrefab("UI_HillInfo");
        var window = Host.Child(info, "Window");
        foreach (var name in new[] { "Name", "ConstructionPoint", "LocalValue" }) Host.Text(window, name);
        Host.Image(window, "SkiImage"); Host.Image(window, "MedalImage");
        window.AddComponent<HillInfo>();

        var root = new GameObject("MainMenuMap");
        // The root stays inactive while its children and components are added and is activated at
        // the end, so Unity runs the controllers' Awake and OnEnable only once the whole tree
        // exists.
        root.SetActive(false);
        Host.Child(root, "Map", typeof(ScrollRect));
        var grid = Host.Child(root, "MapGrid", typeof(HorizontalLayoutGroup));
        for (int r = 1; r <= 6; r++)
        {
            var region = Host.Child(grid, "Region_" + r);
            var levels = Host.Child(region, "Levels");
            for (int l = 0; l < 9; l++)
            {
                var level = Host.Child(levels, "Level_" + (l + 1), typeof(Image), typeof(Button));
                // Medal and SnowLock start hidden; the map turns them on from the player's
                // records.
                Host.Image(level, "Medal").gameObject.SetActive(false);
                Host.Image(level, "SnowLock").gameObject.SetActive(false);
                var button = level.AddComponent<MapLevelButton>();
                // Ids run across regions: region r with zero-based index l gives (r-1)*9+l, so
                // Region_2/Level_5 is hill "13".
                button.idSkoczni = ((r - 1) * 9 + l).ToString();
                button.hillInfoWindow = info;
            }
            var fog = Host.Child(region, "Fog");
            Host.Text(Host.Child(fog, "Notification"), "NotificationGoldMedalsNumber");
            // The fog starts hidden; the test expects the map to show it on region 3, with the
            // count of gold medals still missing in the notification text.
            fog.SetActive(false);
        }
        var first = grid.transform.Find("Region_1/Levels/Level_1").gameObject;
        // The shine starts fully transparent; the test later expects a visible alpha, so the shine
        // script must raise it before the first click.
        Host.Image(first, "LevelShine").color = new Color(1, 1, 1, 0);
        first.AddComponent<FirstLevelShine>();
        // The click listener is wired here, so invoking the first level's button both opens the
        // hill info and stops the shine.
        first.GetComponent<Button>().onClick.AddListener(first.GetComponent<FirstLevelShine>().OnFirstLevelClick);

        Host.Child(root, "UI_HillJumpLocked", typeof(Animator), typeof(HillJumpInfoLocked));
        var development = Host.Child(root, "CharacterDevelopment", typeof(Canvas), typeof(Animator));
        development.GetComponent<Canvas>().enabled = false;
        var map = root.AddComponent<MainMenuMapController>();
        map.characterDevelopmentObject = development;
        root.SetActive(true);
        // One frame lets the controllers' Start methods run before the caller asserts anything.
        Host.Frames();
        return map;
    }

    static Transform Level(int region, int level) { return GameObject.Find("Region_" + region).transform.Find("Levels/Level_" + level); }
    static bool Active(Transform level, string child) { return level.Find(child).gameObject.activeSelf; }

    [Fact]
    public void MapUnlocksRegionsByGoldMedalsAndLevelsByProgress()
    {
        Host.Begin();
        Host.Utilities();
        var player = Host.Prefs.playerData;
        var records = player.recordsManager;
        // Position 1 gives gold, 2 silver and 3 bronze; 12 and 25 give no medal. Hills 0, 1, 2, 4
        // and 6 make five golds.
        foreach (var hill in new[] { "0", "1", "2", "4", "6" }) records.setBestRankingPosition(hill, 1);
        records.setBestRankingPosition("3", 2);
        records.setBestRankingPosition("5", 3);
        records.setBestRankingPosition("7", 12);
        records.setBestRankingPosition("8", 25);
        records.setBestRankingPosition("9", 40);      // 9 levels passed, 10th unlocking, 5 gold medals
        // These values are checked before the map exists; the map later clears
        // animateNewLevelUnlock, so the thaw plays once.
        Assert.Equal(10, player.levelsUnlocked);
        Assert.True(player.animateNewLevelUnlock);

        var map = Map();
        var music = Object.FindObjectOfType<AudioController>().GetBackground().GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.clip.name == "background_music");

        // 5 gold medals: regions 1 and 2 open, region 3 in fog needing 3 more, 4 to 6 hidden
        Assert.Equal(new[] { true, true, true, false, false, false },
            Enumerable.Range(1, 6).Select(r => GameObject.Find("MainMenuMap").transform.Find("MapGrid/Region_" + r).gameObject.activeSelf));
        Assert.True(GameObject.Find("Region_3").transform.Find("Fog").gameObject.activeSelf);
        Assert.Equal("3", GameObject.Find("NotificationGoldMedalsNumber").GetComponent<Text>().text);
        Assert.Equal(-1200, Object.FindObjectOfType<HorizontalLayoutGroup>().padding.right);

        // medals by best position; the 10th level thaws, the 11th on stay locked
        Assert.Equal(new[] { "gold_medal", "gold_medal", "gold_medal", "silver_medal", "gold_medal", "bronze_medal", "gold_medal", null, null },
            Enumerable.Range(1, 9).Select(l => Active(Level(1, l), "Medal") ? Level(1, l).Find("Medal").GetComponent<Image>().sprite.name : null));
        // All nine levels of region 1 are unlocked (levels 1 to 9), so none of them shows a snow
        // lock.
        Assert.All(Enumerable.Range(1, 9), l => Assert.False(Active(Level(1, l), "SnowLock")));
        // Level 1 of region 2 is hill "9", the tenth level: its lock is still shown but fades out.
        // Its alpha is about half after 30 frames and gone by 70.
        var thawing = Level(2, 1).Find("SnowLock").GetComponent<Image>();
        Assert.True(thawing.gameObject.activeSelf && !player.animateNewLevelUnlock);
        Assert.All(Enumerable.Range(2, 8), l => Assert.True(Active(Level(2, l), "SnowLock")));
        Host.Frames(30);
        Assert.InRange(thawing.color.a, 0.4f, 0.6f);
        Host.Frames(40);
        Assert.True(thawing.color.a <= 0);

        // the first level shines until it is clicked
        var shine = Level(1, 1).Find("LevelShine").GetComponent<Image>();
        Assert.True(shine.color.a > 0);
        // The scroll position is set before the click, so the click stores it in
        // currentMapTransition; after the reload it is restored at 343.
        GameObject.Find("Map").GetComponent<ScrollRect>().normalizedPosition = new Vector2(0.6f, 0);
        Level(1, 1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, shine.color.a);
        Assert.False(player.firstLevelShineAnimation);
        Assert.Equal(new Vector2(0.6f, 0), Host.Globals.currentMapTransition);
        Assert.Equal("Lahti", Object.FindObjectOfType<HillInfo>().transform.Find("Name").GetComponent<Text>().text);

        // a locked level shows the locked-hill panel
        Level(2, 5).GetComponent<Button>().onClick.Invoke();
        Assert.Contains("ShowLockedHillPanel", EngineHost.Triggers(GameObject.Find("UI_HillJumpLocked").GetComponent<Animator>()));

        // the map's fade-out event opens the character development canvas
        map.MapFadeOutAnimationEnd();
        Assert.True(map.characterDevelopmentObject.GetComponent<Canvas>().enabled);
        Assert.Contains("FadeIn", EngineHost.Triggers(map.characterDevelopmentObject.GetComponent<Animator>()));
        Host.NoExceptions();

        // back in the menu: the scroll position is kept, the thawed level stays open
        SceneManager.LoadScene("MainMenu");
        Map();
        Host.Frames(10);
        Assert.Equal(new Vector2(0.6f, 0), GameObject.Find("Map").GetComponent<ScrollRect>().normalizedPosition);
        Assert.False(Active(Level(2, 1), "SnowLock"));
        Assert.True(Active(Level(2, 2), "SnowLock"));
        Assert.Equal(0, Level(1, 1).Find("LevelShine").GetComponent<Image>().color.a);
        Host.NoExceptions();
    }

    // The MainMenu scene's overlay.
    static MainMenuOverlayController Overlay()
    {
        var rivalry = new GameObject("UI_Rivalry");
        rivalry.AddComponent<Canvas>().enabled = false;
        // The rivalry animator starts in Idle1. The overlay refuses the career click until this
        // animator plays Idle2, which the test sets at 397.
        rivalry.AddComponent<Animator>().Play("Idle1");
        var options = new GameObject("UI_OptionsPanel");
        options.AddComponent<Canvas>().enabled = false;
        options.AddComponent<Animator>();
        var overlay = new GameObject("MainMenuOverlay");
        Host.Text(overlay, "PlayerName");
        overlay.AddComponent<Animator>();
        // The controller is added last so that, on its first frame, it finds the rivalry and
        // options objects by name.
        var controller = overlay.AddComponent<MainMenuOverlayController>();
        Host.Frames();
        return controller;
    }

    [Fact]
    public void OverlayShowsNamePanelsOptionsRateAppAndLevelUp()
    {
        Host.Begin();
        Host.Utilities();
        Host.Prefs.playerData.playerName = "ADAM";
        // Prefabs are registered under the paths the overlay loads; the rate-app one is
        // instantiated on start because showRateAppPanel is true, which also clears the flag.
        var rateAppPrefab = Host.Prefab("UI/UI_RateApp", typeof(Canvas), typeof(RateAppPanelController));
        var prizes = Host.Prefab("UI/UI_PrizesLevelPanel", typeof(Canvas));
        var popUp = Host.Child(prizes, "NewLevelPopUp", typeof(Animator), typeof(NewLevelPopUp));
        Host.Text(popUp, "Text_PlaceNumber"); Host.Text(popUp, "CountMoney"); Host.Text(popUp, "CountExp");
        Host.Globals.showRateAppPanel = true;
        Host.Globals.playerExpInfo.addExp(1, false);      // a won competition: 100 exp, level 2

        var overlay = Overlay();
        Assert.Equal("ADAM", GameObject.Find("PlayerName").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("UI_RateApp(Clone)"));
        Assert.False(Host.Globals.showRateAppPanel);
        // The level-up pop-up is filled from the pending exp gain, and levelGained is then reset
        // to 0 so the pop-up does not show again.
        Assert.Equal(new[] { "2", "100", "1" }, new[] { "Text_PlaceNumber", "CountMoney", "CountExp" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));
        Assert.Equal(0, Host.Globals.playerExpInfo.levelGained);
        // The new_level sound starts after a delay, so the test steps 0.8 s of engine time before
        // checking it.
        EngineHost.StepSeconds(0.8f);
        Assert.True(Object.FindObjectOfType<AudioController>().Exist("new_level").GetComponent<AudioSource>().isPlaying);

        var animator = overlay.GetComponent<Animator>();
        var rivalry = GameObject.Find("UI_Rivalry");
        overlay.OnRivalryPanelClick();
        Assert.Equal(new[] { "RivalryPanelClick" }, EngineHost.Triggers(animator));
        Assert.True(rivalry.GetComponent<Canvas>().enabled);
        Assert.Equal(new[] { "FadeIn" }, EngineHost.Triggers(rivalry.GetComponent<Animator>()));
        // The rivalry animator is still in Idle1 here, so the animator keeps only the earlier
        // trigger.
        overlay.OnCareerPanelClick();       // not while the rivalry panel is still fading in
        Assert.Equal(new[] { "RivalryPanelClick" }, EngineHost.Triggers(animator));
        rivalry.GetComponent<Animator>().Play("Idle2");
        overlay.OnCareerPanelClick();
        Assert.Equal(new[] { "CareerPanelClick" }, EngineHost.Triggers(animator));
        Assert.Contains("FadeOut", EngineHost.Triggers(rivalry.GetComponent<Animator>()));
        overlay.OnTournamentPanelClick();
        Assert.Equal(new[] { "TournamentPanelClick" }, EngineHost.Triggers(animator));
        Assert.False(rivalry.GetComponent<Canvas>().enabled);

        overlay.OnOptionsButtonPressed();
        var options = GameObject.Find("UI_OptionsPanel");
        Assert.True(options.GetComponent<Canvas>().enabled);
        Assert.Contains("Apear", EngineHost.Triggers(options.GetComponent<Animator>()));

        // the options panel's switches: music mutes the background, sound stops the clips; saved across a restart
        var audio = Object.FindObjectOfType<AudioController>();
        var background = audio.GetBackground().GetComponent<AudioSource>();
        // Each press toggles: music mutes and unmutes the background source, and with sound off
        // Play returns null instead of a source.
        overlay.OnMusicButtonPressed();
        Assert.True(background.mute);
        overlay.OnMusicButtonPressed();
        Assert.False(background.mute);
        overlay.OnSoundButtonPressed();
        Assert.Null(audio.Play("snd_button"));
        overlay.OnSoundButtonPressed();
        Assert.NotNull(audio.Play("snd_button"));
        // Both are switched off again and left off, so the saved prefs checked after the restart
        // hold false for music and sound.
        overlay.OnMusicButtonPressed(); overlay.OnSoundButtonPressed();

        // the rate-app panel: later closes it and it comes again when due; rate saves, opens the store and ends it
        GameObject.Find("UI_RateApp(Clone)").GetComponent<RateAppPanelController>().OnLaterButtonPressed();
        Assert.Null(GameObject.Find("UI_RateApp(Clone)"));
        // With two completed games, WhatNext treats the third as due and sets showRateAppPanel;
        // with four at 434 it leaves the flag false.
        Host.Prefs.playerData.completedGamesNumber = 2; // the third game is due
        new GameObject("Next").AddComponent<DecideNextScreen>().WhatNext();
        Assert.True(Host.Globals.showRateAppPanel);
        Host.Globals.rateAppLink = Host.Globals.rateAppLink_Android; // as Globals gives it on an Android phone
        var rateApp = Object.Instantiate(rateAppPrefab).GetComponent<RateAppPanelController>();
        // Logged runs the handler and collects the log lines it writes, so the store link can be
        // checked without opening it; the rate button also destroys the panel.
        Assert.Contains("OpenURL: " + Host.Globals.rateAppLink_Android, AdsTests.Logged(rateApp.OnRateButtonPressed));
        Assert.Null(GameObject.Find("UI_RateApp(Clone)"));
        Host.Globals.showRateAppPanel = false;
        Host.Prefs.playerData.completedGamesNumber = 4; // the fifth game would be due
        new GameObject("Next").AddComponent<DecideNextScreen>().WhatNext();
        Assert.False(Host.Globals.showRateAppPanel);
        Host.NoExceptions();

        // Starting again from the persistent data path reloads the saved prefs, so gameRated from
        // the rate button and the switched-off audio must have been written to disk.
        Host.Begin(EngineHost.PersistentDataPath);
        Host.Utilities();
        Assert.True(Host.Prefs.playerData.gameRated);
        Assert.False(Host.Prefs.playerData.music || Host.Prefs.playerData.sound);
    }
}
