/*
 * Checks that a player's data saved by one run reads back unchanged in the next. Fields walks an
 * object recursively and flattens it into "path=value" strings, which gives a snapshot that arrays
 * can compare. The fact sets nearly every player field, saves, takes a snapshot, starts a new run
 * on the same folder, then compares the reloaded player's snapshot in order and checks a few
 * records directly.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

public class SaveTests
{
    // Every serialized field of the player, nested classes and lists included, as "path=value" lines.
    static string[] Fields(object value, string path = "")
    {
        // Leaves are written as path=value; a null value gives "path=" because concatenating null
        // adds nothing.
        if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            return new[] { path + "=" + value };
        // Each item gets an indexed path, followed by a Count line, so lost items show even in an
        // empty list: ".recordsManager.records.Count=2".
        if (value is IList list)
            return Enumerable.Range(0, list.Count).SelectMany(i => Fields(list[i], path + "[" + i + "]")).Append(path + ".Count=" + list.Count).ToArray();
        // Only public fields and fields marked SerializeField are walked; properties are skipped,
        // and GetFields does not return private fields declared in base classes.
        return value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField)))
            .SelectMany(f => Fields(f.GetValue(value), path + "." + f.Name)).ToArray();
    }

    [Fact]
    public void PlayerWithMoneyRecordsAndSkinsSurvivesANewRun()
    {
        // Both runs use this folder, so the second one loads what the first one saved.
        var folder = System.IO.Directory.CreateTempSubdirectory("skijump").FullName;
        Host.Begin(folder);
        Host.Utilities();
        var player = Host.Prefs.playerData;
        // A fresh folder gives the start money and helmet 1 owned.
        Assert.Equal(Host.Globals.startMoney, player.money);
        Assert.Equal(new[] { 1 }, player.purchaseItemsData.helmets);

        player.playerName = "ADAM";
        player.playerGender = Globals.GENDER.FEMALE;
        player.money = 4321;
        var jumper = player.jumperData;
        jumper.styleLevel = 1; jumper.skiSuitLevel = 2; jumper.flightLevel = 3; jumper.jumpLevel = 4; jumper.helmetLevel = 5;
        jumper.skiesLevel = 6; jumper.landingLevel = 7; jumper.difficultyLevel = 2;
        jumper.characterLevel = 5; jumper.currentExp = 77; jumper.unusedPoints = 3;
        // Skins are bought first and then worn through head, torso and foot.
        player.purchaseItemsData.buyItem(4, SkinParts.Helmet);
        player.purchaseItemsData.buyItem(3, SkinParts.Torso);
        player.purchaseItemsData.buyItem(2, SkinParts.Foot);
        jumper.head = 4; jumper.torso = 3; jumper.foot = 2;
        player.recordsManager.setNewLocalRecord("0", 101.5f);
        player.recordsManager.setNewFriendsRecord("0", "EWA", 110f);
        player.recordsManager.setBestRankingPosition("0", 2);      // unlocks the next level
        player.recordsManager.setNewWorldRecord("5", "Sigurd Pettersen", 143.5f);
        player.recordsManager.setBestRankingPosition("5", 1);
        player.allLevelsUnlocked_IAP = true;
        player.firstLevelShineAnimation = false;
        player.completedGamesNumber = 9;
        player.gameRated = true;
        player.music = false;
        player.sound = false;
        // The snapshot is taken after saving, so it holds exactly what was written.
        Host.Prefs.Save();
        var saved = Fields(player);
        Assert.Contains(".recordsManager.records.Count=2", saved);
        // 1 plus one unlock from the first ranking on each of hills "0" and "5".
        Assert.Contains(".levelsUnlocked=3", saved);
        Assert.Contains(".animateNewLevelUnlock=True", saved);

        Host.Begin(folder);
        Host.Utilities();
        // NotSame shows that the player was loaded again, not kept from the earlier run.
        Assert.NotSame(player, Host.Prefs.playerData);
        // Array equality checks order too, so every field path must come back in the same
        // sequence.
        Assert.Equal(saved, Fields(Host.Prefs.playerData));
        var records = Host.Prefs.playerData.recordsManager;
        Assert.Equal(101.5f, records.getRecord("0").localRecord);
        Assert.Equal("EWA", records.getRecord("0").friendsRecordName);
        Assert.Equal(2, records.getBestRankingPosition("0"));
        Assert.Equal(1, records.getBestRankingPosition("5"));
        Assert.True(Host.Prefs.playerData.purchaseItemsData.isSkinPartPurchased(4, SkinParts.Helmet));
        Host.NoExceptions();
    }
}
