using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class JumpTests
{
    // A career hill's game room, as HillInfo's start button leaves it.
    static GameController CareerRoom(string hill = "9")
    {
        Host.Begin();
        Host.Utilities();
        Host.Globals.gameInfo = new GameInfo(GameType.SINGLEPLAYER, new List<string> { hill }, new List<string> { "ADAM" });
        Host.GameRoomPrefabs(Host.Globals.gameInfo.hillPrefab);
        return Host.GameRoom();
    }

    [Fact]
    public void JumpFromStartBeamToCrowd()
    {
        CareerRoom();
        var jumper = Host.Jump();
        System.Console.WriteLine("X " + jumper.jumperState + " " + jumper.landType + " " + jumper.transform.position);
        Host.Until(() => jumper.jumperState == JumperState.Landed);
        System.Console.WriteLine("X " + jumper.jumperState + " " + jumper.landType + " " + jumper.transform.position + " d=" + jumper.jumpDistance);
        var summary = GameObject.Find("UI_JumpSummary(Clone)");
        Host.Until(() => summary.GetComponent<Canvas>().enabled);
        System.Console.WriteLine("X " + jumper.transform.position + " " + string.Join(",", System.Linq.Enumerable.Select(GameObject.Find("PlayerInfo").GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text)));
        Host.NoExceptions();
    }
}
