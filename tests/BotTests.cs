using UnityEngine;
using Xunit;

namespace Tests;

public class BotTests
{
    /// <summary>
    /// The bot scene: a count that is not a number leaves the form up; the form's counts start one bot
    /// firing every 0.25 s; it logs in over HTTP as a visitor, logs in on the socket, sits in the newbie
    /// room, shoots and reports its hits on the room's fish; the tally shows it in game with its coins
    /// and torpedoes; after the server drops it, the 30-second check brings it back into the room.
    /// </summary>
    [Fact]
    public void BotsFromTheFormShootTheRoomsFishAndComeBackAfterFallingOut()
    {
        using var run = new GameRun(Start.DroidScene.Name);
        run.Server.State.FishSeconds = 0;
        run.Server.State.Draw = () => 0;
        var center = UnityEngine.Object.FindObjectOfType<DroidCenter>();
        center.serverSetting.loginServer = center.serverSetting.loginServer.Replace("127.0.0.1:18080", "127.0.0.1:" + GameRun.HttpPort);
        run.Frames(2);
        Assert.Equal(new[] { "TextField[0]: 0", "TextField[1]: 0", "TextField[2]: 0", "TextField[3]: 0", "Button: 开始创建" }, GUILayout.LastFrame.Where(l => !l.StartsWith("Label")));

        run.Do("gui 3 x", "press 开始创建");
        run.Frames(2);
        Assert.Contains("TextField[3]: x", GUILayout.LastFrame);
        run.Do("gui 3 1", "press 开始创建");
        run.Until(() => center.droidList.Count == 1, what: "bot made");
        DroidControl droid = center.droidList[0];
        GameServer.Account account = null;
        run.Until(() => (account = run.Server.State.FindAccount((int)LoginPlatType.Visitor, droid.myUUID)) != null, what: "visitor login");
        lock (run.Server.Sync)
        {
            account.Items["TORPEDO_5"] = 1;
            account.Items["TORPEDO_3"] = 2;
        }
        run.Until(() => droid.myState == DroidStatus.InGame && droid.startShoot && droid.bulletList.Count > 0, what: "bot in the room");
        Assert.Equal(0.25f, droid.shootDuration);
        GameServer.Room room = run.Server.State.Rooms.Single(r => r.Seats.Any(s => s?.Account == account));
        Assert.Equal((int)SceneDetailType.PVENewbie, room.SceneType);

        GameServer.Fish fish;
        lock (run.Server.Sync)
        {
            fish = room.Spawn("F001", "S01", 1)[0];
        }
        run.Until(() => droid.targetList.Contains(fish.Id), what: "fish seen");
        run.Until(() => !room.Fishes.ContainsKey(fish.Id) && droid.targetList.Count == 0, what: "fish shot");
        run.Until(() => droid.myUserInfo.coin == account.Coin, what: "coins told");
        GameServer.Message[] received = run.Server.Socket.Received().Where(m => m.Session.Account == account).ToArray();
        Assert.Contains(received, m => m.Type == "TokenLogin" && m.Str(1) == "12");
        Assert.Contains(received, m => m.Type == "IntoShip" && m.Int(0) == (int)SceneDetailType.PVENewbie);
        Assert.Contains(received, m => m.Type == "Shoot" && m.Int(0) == 1 && m.Str(1) == "0,0");
        Assert.Contains(received, m => m.Type == "BulletHit" && m.Str(0) == fish.Id);

        // A fish tide holds the fire until it ends.
        lock (run.Server.Sync)
        {
            room.StartFormation();
        }
        run.Until(() => !droid.startShoot, what: "fire held for the fish tide");
        run.Frames(5);
        int shots = run.Received("Shoot");
        run.Frames(30);
        Assert.Equal(shots, run.Received("Shoot"));
        lock (run.Server.Sync)
        {
            room.EndFormation();
        }
        run.Until(() => run.Received("Shoot") > shots, what: "fire after the tide");

        run.Until(() => GUILayout.LastFrame.Contains("Label: 正常用户：" + droid.myUserInfo.coin + "  === 1 === " + (droid.myUserInfo.coin / 100000f).ToString("F2") + "%======鱼雷： 核子:1   白金:0   黄金:2  ^^60.00%"), 8, "tally");
        Assert.Contains(GUILayout.LastFrame, l => l.StartsWith("Label: 所有用户：" + droid.myUserInfo.coin + "  === 1 === "));
        Assert.Contains(GUILayout.LastFrame, l => l.StartsWith("Label: 2秒用户：0  === 0 === 100.00%"));

        run.Server.Socket.Sessions().Single(s => s.Account == account).Close();
        run.Until(() => room.Seats.All(s => s?.Account != account), what: "bot dropped");
        Time.timeScale = 30;
        run.Until(() => room.Seats.Any(s => s?.Account == account && !s.Closed) && droid.myState == DroidStatus.InGame, what: "bot back in the room");
        Assert.Equal(2, run.Server.Socket.Received().Count(m => m.Type == "TokenLogin" && m.Session.Account == account));
    }

    /// <summary>A bot whose login fails (login server down, then refused) waits idle without connecting until the 30-second check tries again.</summary>
    [Fact]
    public void BotWhoseLoginFailsWaitsIdle()
    {
        using var run = new GameRun(Start.DroidScene.Name);
        var center = UnityEngine.Object.FindObjectOfType<DroidCenter>();
        center.serverSetting.loginServer = center.serverSetting.loginServer.Replace("127.0.0.1:18080", "127.0.0.1:" + GameRun.HttpPort);
        center.serverSetting.loginPlatType = (int)LoginPlatType.EvroTix;
        run.Server.Http.Stop();
        run.Frames(2);
        run.Do("gui 3 1", "press 开始创建");
        run.Until(() => center.droidList.Count == 1 && center.droidList[0].myState == DroidStatus.Idle, what: "idle after the failed request");
        DroidControl droid = center.droidList[0];

        run.Server.Http.Start(GameRun.HttpPort);
        Time.timeScale = 30;
        run.Until(() => droid.loginServerDesc != null, what: "refusal of the unknown account");
        run.Frames(5);
        Assert.Equal(DroidStatus.Idle, droid.myState);
        Assert.Empty(run.Server.Socket.Sessions());
    }
}
