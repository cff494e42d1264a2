/*
 * Runs whole game sessions through GameRun and checks fishing-room behaviour on both ends: the
 * client's scene objects and what its server received. A test sets up accounts and server data,
 * enters a room, then changes the server's room through OnRoom or talks to it through Peer
 * connections. It then polls the client with run.Until and counts what the server received with
 * run.Received or Socket.Received. Server objects are read and changed under run.Server.Sync, and
 * OnRoom takes the same lock. OnRoom needs exactly one room, so it is called only after EnterRoom.
 * Aim and Catch shoot at a moving fish by leading it with its measured speed.
 */
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests;

/// <summary>The fishing room: entering, fish and tides, shots and hits, gun value, skills, torpedoes, other players, robots, lottery, levels, leaving.</summary>
public class RoomTests
{
    [Fact]
    public void EnteringARoomSeatsThePlayer()
    {
        using var run = new GameRun();
        // Scenes take a few frames to load, as on a device.
        SceneManager.AsyncLoadFrames = 3;
        // EnterRoom returns the account object the server seats. The reference check at the end of
        // this test compares it with the room's seat, so the coin label below is checked against
        // the server's own figure.
        var account = run.EnterRoom();

        Assert.Equal(SceneDetailType.PVENewbie, GameCenter.NowSceneInfo.type);
        // Assert.Same checks reference identity: the local user must be the very object in the
        // seat list, not an equal copy.
        Assert.Same(GameCenter.NowUser, GameCenter.ShipUserList[GameCenter.ShipNowUserIndex]);
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        Assert.True(seat.userHolder.activeSelf);
        Assert.Equal("alice", seat.nameLabel.text);
        Assert.Equal(account.Coin.ToString(), seat.coinLabel.text);
        Assert.Equal("1", seat.levelControl.LevelNumLabel.text);
        Assert.Equal(20, GameCenter.MaxLevelDefine.maxLevel);
        // Only the local player and no robots are in this room, so seat 1 must show its waiting
        // marker.
        Assert.True(GameCenter.BatteryAll[1].waitJoin.activeSelf);
        Assert.Same(GameObject.Find("System").transform, GameCenter.ROBOT.transform.parent);
        lock (run.Server.Sync)
        {
            // Single() throws unless exactly one room exists, so this also checks that entering
            // made one room and no more.
            Assert.Same(account, run.Server.State.Rooms.Single().Seats[GameCenter.ShipNowUserIndex].Account);
        }
    }

    [Fact]
    public void ARoomTheServerRefusesLeadsBackToTheLobbyWithAWarning()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby("alice");
        lock (run.Server.Sync)
        {
            // The account is changed under the lock before the room is clicked. The test expects a
            // maximum gun value of 0 to make the server refuse the room.
            account.MaxGunValue = 0;
        }
        run.Do("send PVENewbie OnClick");
        run.Until(() => GameCenter.ALERT.isShowing, what: "warning");

        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.INROOM_EVROTIX_ERROR), GameCenter.ALERT.content);
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
        // The refusal must leave the client in the lobby with no half-entered room, so a later
        // entry starts from scratch.
        Assert.False(GameCenter.intoShipReady);
    }

    /// <summary>Runs an action on the server's only room, under the server's lock.</summary>
    static T OnRoom<T>(GameRun run, Func<Room, T> action)
    {
        // Both the read of Rooms and the action run inside one lock, so the room cannot change
        // between finding it and acting on it. Actions that give back nothing return 0 so that
        // they still fit Func<Room, T>.
        lock (run.Server.Sync)
        {
            return action(run.Server.State.Rooms.Single());
        }
    }

    [Fact]
    public void FishSwimAlongPathsAndATideComesAndGoes()
    {
        using var run = new GameRun();
        // The torpedo item is given only so that the torpedo buttons can be pressed during the
        // tide further down.
        run.EnterRoom(a => a.Items["TORPEDO_2"] = 1);
        var fish = OnRoom(run, room => room.Spawn("F001", "S01", 2));
        // Spawn returns the fish in order, so waiting for the second one also leaves time for the
        // first to be built.
        run.Until(() => GameCenter.FM.GetFish(fish[1].Id) != null, what: "fish made");
        var first = GameCenter.FM.GetFish(fish[0].Id);
        var start = first.transform.position;
        // Thirty frames are enough for a swimming fish to move away from its spawn point.
        run.Frames(30);
        Assert.NotEqual(start, first.transform.position);
        Assert.Equal("FishPool", first.transform.parent.name);

        OnRoom(run, room => { room.StartFormation(); return 0; });
        run.Until(() => GameCenter.SceneOnFormaiton, what: "tide");
        Assert.True(GameCenter.UIGAME.fishTideTag.gameObject.activeSelf);
        Assert.Equal("fishtide-01", GameCenter.UIGAME.fishTideTag.spriteName);
        // Starting a tide speeds up the fish already on screen. The next wait relies on this,
        // because the sped-up fish must reach its path's end within 5 seconds.
        Assert.True(first.isSpeedUp);
        run.Until(() => GameCenter.FM.GetFish(fish[0].Id) == null && !first.gameObject.activeSelf, 5, "sped-up fish gone at the path's end");
        // The tide's fish is expected to take the id after the last spawned fish. If fish[1].Id is
        // "7", tideFish is "8". int.Parse throws if the ids are not numeric.
        string tideFish = (int.Parse(fish[1].Id) + 1).ToString();
        Assert.NotNull(GameCenter.FM.GetFish(tideFish));
        run.Until(() => GameObject.Find("FormationBG") != null && GameObject.Find("NormalBG") == null, 5, "tide background");

        // No torpedo during a tide.
        run.Do("send SkillTorpedo OnClick");
        // Two frames let the torpedo panel open before its level button is pressed.
        run.Frames(2);
        run.Do("send Torpedo1 OnClick");
        Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);

        OnRoom(run, room => { room.EndFormation(); return 0; });
        run.Until(() => !GameCenter.SceneOnFormaiton, what: "tide end");
        // Ending the tide removes its fish at once, not at their paths' end.
        Assert.Null(GameCenter.FM.GetFish(tideFish));
        Assert.False(GameCenter.UIGAME.fishTideTag.gameObject.activeSelf);
        run.Until(() => GameObject.Find("NormalBG") != null && GameObject.Find("FormationBG") == null, 5, "normal background");
    }

    /// <summary>Points at where the fish will be when a bullet from the local seat gets there (bullets fly 60 units a second).</summary>
    static void Aim(GameRun run, FishControl fish)
    {
        // The velocity comes from two positions three frames apart. Math.Max keeps the division
        // finite if no game time has passed.
        var before = fish.transform.position;
        var time = Time.time;
        run.Frames(3);
        var velocity = (fish.transform.position - before) / Math.Max(0.001f, Time.time - time);
        // The muzzle is a UI object, so its position goes through the UI camera to screen space
        // and then through the main camera back to world space, the space the fish swim in.
        var muzzle = Camera.main.ScreenToWorldPoint(UICamera.mainCamera.WorldToScreenPoint(GameCenter.BatteryAll[GameCenter.ShipNowUserIndex].muzzle.transform.position));
        var target = fish.transform.position;
        // Three fixed-point passes: each estimates the flight time to the last target (distance /
        // 60 + 0.05 s) and moves the fish ahead by that time. A fish 30 units away moving 10 units
        // a second gives 0.55 s and a target 5.5 units ahead.
        for (int i = 0; i < 3; i++)
        {
            target = fish.transform.position + velocity * (new Vector3(target.x - muzzle.x, target.y - muzzle.y, 0).magnitude / 60f + 0.05f);
        }
        var screen = Camera.main.WorldToScreenPoint(target);
        // The screen point is rounded to whole pixels for the point command.
        run.Do($"point {screen.x:0} {screen.y:0}");
    }

    [Fact]
    public void ABulletKillsAFishAndItsCoinsAndDiamondFlyToTheSeat()
    {
        using var run = new GameRun();
        // This fish's prefab has no drop item sprite.
        ((GameObject)Resources.Load("Prefab/Fish/F004")).GetComponent<FishControl>().dropItem = null;
        var account = run.EnterRoom();
        // Draw is pinned to 0, the value under which these tests expect a hit fish to die. The
        // asserts below count exactly one BulletHit.
        run.Server.State.Draw = () => 0;
        var fish = OnRoom(run, room => room.Spawn("F004", "S01", 1, 1))[0];
        Catch(run, fish.Id);

        int shots = run.Received("Shoot");
        Assert.Equal(1, run.Received("BulletHit"));
        // The coin starts at 10000, loses 1 per shot at gun value 1 and gains 8 for the fish.
        // Three shots give 10000 - 3 + 8 = 10005.
        Assert.Equal(10000 - shots + 8, account.Coin);
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        // The labels are polled because the client learns the new coin and diamond only after the
        // server's answer arrives.
        run.Until(() => seat.coinLabel.text == account.Coin.ToString() && seat.diamondLabel.text == "101", what: "coin and diamond labels");
        Assert.Equal(101, account.Diamond);
        // Coins and diamonds fly as pooled objects. Only active ones count, because the pool also
        // keeps inactive leftovers.
        Assert.Contains(GameObject.Find("AnimationPool").GetComponentsInChildren<flyObject>(), coin => coin.gameObject.activeSelf && coin.name.StartsWith("Coin"));
        Assert.Contains(GameObject.Find("AnimationPool").GetComponentsInChildren<flyObject>(), coin => coin.gameObject.activeSelf && coin.name.StartsWith("Diamond"));
        run.Until(() => GameCenter.FM.GetFish(fish.Id) == null, 5, "dead fish removed");
    }

    [Fact]
    public void FiringWithoutEnoughCoinsOpensTheShopInstead()
    {
        using var run = new GameRun();
        // With a single coin, the first shot is allowed and spends all of it.
        var account = run.EnterRoom(a => a.Coin = 1);
        run.Do("point 640 400", "call FireControl OnClick");
        run.Until(() => run.Received("Shoot") == 1 && account.Coin == 0, what: "the last coin's shot");
        // The shop must stay shut after the last coin's shot; it opens only when a shot cannot be
        // paid.
        Assert.False(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        // The second tap waits until the client itself shows 0 coins, so the shop decision rests
        // on the client's count and not on a message still in flight.
        run.Until(() => GameCenter.NowUser.coin == 0, what: "coins told");
        run.Frames(20);
        run.Do("call FireControl OnClick");
        run.Frames(5);

        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        // The shop tap sends no Shoot, so the count stays at the first shot.
        Assert.Equal(1, run.Received("Shoot"));
    }

    [Fact]
    public void HoldingFiresUntilTheLiveBulletCap()
    {
        using var run = new GameRun();
        // The cap is set before entering the room, so the room starts with a limit of three live
        // bullets.
        GameCenter.GS.UserMaxBulletCount = 3;
        run.EnterRoom();
        run.Do("point 640 500", "call FireControl OnPress true");
        run.Frames(8);
        // Eight frames into the press nothing is fired yet: holding does not shoot on the first
        // frames.
        Assert.Equal(0, run.Received("Shoot"));
        run.Frames(90);
        run.Do("call FireControl OnPress false");
        run.Frames(30);

        // No fish: the three bullets bounce about and stay alive, so the fourth is never fired.
        Assert.Equal(3, run.Received("Shoot"));
        // All three bullets are still active after release, which is why the cap blocked a fourth.
        Assert.Equal(3, GameObject.Find("BulletPool").GetComponentsInChildren<BulletControl>().Count(b => b.gameObject.activeSelf));
    }

    [Fact]
    public void LockAutoAndRageSkillsArePaidAndWork()
    {
        using var run = new GameRun();
        var account = run.EnterRoom();
        // With Draw at 0 the homing hit kills the big fish, which makes the lock move on to the
        // small one further down.
        run.Server.State.Draw = () => 0;
        var small = OnRoom(run, room => room.Spawn("F005", "M01", 1))[0];
        var big = OnRoom(run, room => room.Spawn("F007", "M02", 1))[0];
        // Both fish must be on screen, because lock chooses only among visible fish.
        run.Until(() => GameCenter.FM.GetFish(small.Id)?.isInScreen() == true && GameCenter.FM.GetFish(big.Id)?.isInScreen() == true, what: "fish on screen");

        // Lock: the heavier fish is chosen, framed and hit by a homing bullet.
        run.Do("send SkillLock OnClick");
        run.Until(() => run.Server.Socket.Received().Any(m => m.Type == "LockFish"), what: "lock");
        // Str(0) is the message's first argument, here the locked fish's id.
        Assert.Equal(big.Id, run.Server.Socket.Received().First(m => m.Type == "LockFish").Str(0));
        Assert.Equal(2, account.Items["TOOLSLOCK"]);
        var locked = GameCenter.FM.GetFish(big.Id);
        run.Until(() => locked.targetFrame.gameObject.activeSelf, what: "lock frame");
        // The tap points far from the fish on purpose: only a homing bullet can hit the locked
        // fish from there.
        run.Do("point 200 600", "call FireControl OnClick");
        run.Until(() => run.Received("BulletHit") == 1, what: "homing hit");
        Assert.Equal(big.Id, run.Server.Socket.Received().First(m => m.Type == "BulletHit").Str(0));
        // After the big fish dies, the lock is expected to move to the remaining small fish
        // without another tap.
        run.Until(() => run.Server.Socket.Received().Count(m => m.Type == "LockFish" && m.Str(0) == small.Id) > 0, what: "next lock");

        // Auto fire: shots go on without a tap.
        run.Do("send SkillAuto OnClick");
        run.Until(() => GameCenter.NowFireStatus.isAutoFire, what: "auto fire");
        int shots = run.Received("Shoot");
        run.Frames(40);
        // Forty frames of auto fire must add at least two shots; one more could still come from
        // the earlier tap.
        Assert.True(run.Received("Shoot") > shots + 1);

        // Rage: a shot costs double and the gun shows it.
        run.Do("send SkillRage OnClick");
        run.Until(() => GameCenter.NowFireStatus.isRageFire, what: "rage");
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        Assert.True(seat.rageEffect.activeSelf);
        Assert.Equal(Color.red, seat.gunValueLabel.color);
        // Thirty frames let earlier shots settle before the coin is read.
        run.Frames(30);
        int coin;
        lock (run.Server.Sync) coin = account.Coin;
        run.Until(() => { lock (run.Server.Sync) return account.Coin < coin; }, what: "rage shot");
        // A rage shot costs double, so any number of them takes an even amount. At gun value 1,
        // three rage shots take 6.
        lock (run.Server.Sync) Assert.Equal(0, (coin - account.Coin) % 2);
        Assert.Equal(2, account.Items["TOOLSAUTO"]);
        Assert.Equal(2, account.Items["TOOLSRAGE"]);
    }

    [Fact]
    public void ALockedBulletPassingItsSpedUpTargetHitsNothingBehindIt()
    {
        using var run = new GameRun();
        run.EnterRoom();
        // Draw is 1 here, so the test does not rely on a hit killing its fish. Only the number of
        // BulletHit messages matters.
        run.Server.State.Draw = () => 1;
        // Three fish on one lane, one over the other.
        var ids = OnRoom(run, room => Enumerable.Range(0, 3).Select(i => room.Spawn("F005", "M01", 1)[0].Id).ToArray());
        run.Until(() => ids.All(id => GameCenter.FM.GetFish(id)?.isInScreen() == true), what: "fish on screen");
        run.Do("send SkillLock OnClick");
        run.Until(() => run.Server.Socket.Received().Any(m => m.Type == "LockFish"), what: "lock");
        var target = GameCenter.FM.GetFish(run.Server.Socket.Received().First(m => m.Type == "LockFish").Str(0));
        // The locked fish, first on the bullet's ray, speeds off as in a tide; the two behind it do not.
        Assert.Same(GameCenter.FM.GetFish(ids[0]), target);
        // Setting isSpeedUp by hand makes the target behave as in a tide, without starting one.
        target.isSpeedUp = true;
        run.Do("point 200 600", "call FireControl OnClick");
        run.Frames(60);

        Assert.Equal(1, run.Received("Shoot"));
        // At most one hit is allowed: the bullet may still hit its target, but none of the fish
        // behind it.
        Assert.True(run.Received("BulletHit") <= 1);
    }

    [Fact]
    public void ASkillWithoutItemOrDiamondsAsksForTheShop()
    {
        using var run = new GameRun();
        // With no items and only 5 diamonds, the rage skill cannot be paid either way.
        run.EnterRoom(account => { account.Items.Clear(); account.Diamond = 5; });
        run.Do("send SkillRage OnClick");
        run.Until(() => GameCenter.ALERT.isShowing, what: "alert");

        Assert.Contains(GameCenter.DD.GetErrorText(ErrorDefine.SKILL_USE_LESS_DIAMOND), GameCenter.ALERT.content);
        Assert.False(GameCenter.NowFireStatus.isRageFire);
        run.Do("call AlertBox OnOk");
        // Two frames let the shop open after OK is pressed on the alert.
        run.Frames(2);
        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
    }

    [Fact]
    public void ATorpedoBlastsTheFishAndPaysItsWorth()
    {
        using var run = new GameRun();
        // The item key TORPEDO_2 backs the button Torpedo1 and TorpedoType.Level1; the counts
        // below check this pairing.
        var account = run.EnterRoom(a => a.Items["TORPEDO_2"] = 1);
        var fish = OnRoom(run, room => room.Spawn("F001", "S01", 3));
        run.Until(() => GameCenter.FM.GetFish(fish[2].Id) != null, what: "fish");

        // A level without torpedoes cannot be chosen: the next tap stays a bullet.
        run.Do("send SkillTorpedo OnClick");
        run.Frames(2);
        run.Do("send Torpedo2 OnClick");
        // Torpedo2 has no stock, so choosing it leaves the next shot a bullet.
        Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);

        run.Do("send Torpedo1 OnClick");
        Assert.Equal(FireAmmoType.Torpedo, GameCenter.NowFireStatus.nextShoot);
        Assert.Equal(TorpedoType.Level1, GameCenter.NowFireStatus.torpedoType);
        run.Do("point 640 400", "call FireControl OnClick");
        run.Until(() => run.Received("TorpedoHit") == 1, what: "torpedo hit");
        // `?.isDeadFish != false` is true when the fish is dead and also when it is already
        // removed (null).
        run.Until(() => GameCenter.FM.GetFish(fish[0].Id)?.isDeadFish != false, what: "blasted fish");

        Assert.Equal(0, run.Received("Shoot"));
        Assert.Equal(0, account.Items["TORPEDO_2"]);
        // The torpedo pays 50000 on top of the starting 10000 and costs no coins, because no Shoot
        // was sent.
        Assert.Equal(10000 + 50000, account.Coin);
        Assert.Equal("50000", GameCenter.ANI.award.awardLabel.text);
        run.Until(() => GameCenter.NowUser.GetOneTorpedoCount(TorpedoType.Level1) == 0, what: "torpedo count");
        // With the last torpedo used, the next tap falls back to a bullet.
        Assert.Equal(FireAmmoType.Bullet, GameCenter.NowFireStatus.nextShoot);
    }

    [Fact]
    public void OtherPlayersJoinShootRageTorpedoChatSpinAndLeave()
    {
        using var run = new GameRun();
        run.EnterRoom();
        using var bob = new Peer(run, "bob");
        // The item is given under the lock because the server reads the account from its own code.
        lock (run.Server.Sync) bob.Account.Items["TORPEDO_1"] = 1;
        bob.Send("IntoShip", 1);
        var seat = GameCenter.BatteryAll[1];
        run.Until(() => seat.nameLabel.text == "bob" && seat.userHolder.activeSelf, what: "bob seated");

        bob.Send("Shoot", 1, "640,360", "b1");
        // Bob's first shot at gun value 1 costs 1, so his label should read 9999.
        run.Until(() => seat.coinLabel.text == (10000 - 1).ToString(), what: "bob's coins");
        Assert.Contains(GameObject.Find("BulletPool").GetComponentsInChildren<BulletControl>(), b => b.gameObject.activeSelf);

        bob.Send("SkillUse", 3);
        run.Until(() => seat.rageEffect.activeSelf, what: "bob's rage");

        var fish = OnRoom(run, room => room.Spawn("F005", "M01", 1))[0];
        run.Until(() => GameCenter.FM.GetFish(fish.Id)?.isInScreen() == true, what: "fish");
        bob.Send("LockFish", fish.Id);
        run.Until(() => seat.lockBarControl.gameObject.activeSelf, what: "bob's lock bar");
        // The lock is recorded against bob's user id, so it can be looked up per player.
        Assert.Same(GameCenter.FM.GetFish(fish.Id), GameCenter.FM.GetUserLockFish(bob.Account.UserId));

        bob.Send("ShootTorpedo", "t1", 0, "640,360");
        run.Until(() => GameObject.Find("ParticlePool")?.GetComponentsInChildren<aboveUIParticle>().Any(p => p.gameObject.activeSelf) == true, what: "bob's torpedo");
        run.Frames(5);
        // Five frames after bob's torpedo the local client has sent no TorpedoHit: another
        // player's torpedo is not reported by this client.
        Assert.Equal(0, run.Received("TorpedoHit"));

        run.Do("call GameWindowControl openWindowChat", "set WindowChat.chatInputLabel hello", "call WindowChat onUserChat");
        // Got matches raw text in what bob received, here the chat JSON's content field.
        run.Until(() => bob.Got("\"content\":\"hello\""), what: "chat to bob");
        run.Until(() => GameCenter.BatteryAll[GameCenter.ShipNowUserIndex].chatLabel.text == "hello", what: "own bubble");
        bob.Send("Chat", "hi alice");
        run.Until(() => seat.chatLabel.text == "hi alice" && seat.chatHolder.activeSelf, what: "bob's bubble");

        bob.Send("DailyDialRoll");
        var barrage = GameCenter.WINDOW.worldMessage.danmakuPanel;
        run.Until(() => barrage.GetComponentInChildren<danmakuObject>() != null, what: "bob's prize barrage");

        bob.Send("LeftShip");
        run.Until(() => seat.waitJoin.activeSelf && !seat.userHolder.activeSelf, what: "bob gone");
        // Bob's departure must clear his entry in the seat list, not only hide his seat.
        Assert.Null(GameCenter.ShipUserList[1]);
    }

    [Fact]
    public void RobotsTakeEmptySeatsShootAndGiveWayToPlayers()
    {
        using var run = new GameRun();
        // Robots aim at the big fish; this one dies at its first hit, decided on the client alone.
        var dead = GameCenter.GD.fishDeadInfoes.FindIndex(d => d.fishId == "F008");
        // The entry is copied out, changed and written back. Writing it back keeps the change
        // whether the entry is a struct or a class.
        var info = GameCenter.GD.fishDeadInfoes[dead];
        info.deadRate = 1;
        GameCenter.GD.fishDeadInfoes[dead] = info;
        // deadRate is changed before entering the room, so the robots' kill is already pinned when
        // they start shooting.
        run.EnterRoom(robots: true);
        Assert.NotNull(GameCenter.ShipUserList[3]);
        Assert.True(GameCenter.BatteryAll[3].userHolder.activeSelf);
        Assert.Equal(GameCenter.ShipUserList[3].userNickname, GameCenter.BatteryAll[3].nameLabel.text);

        var fish = OnRoom(run, room => room.Spawn("F008", "L01", 1))[0];
        // The 20-second wait covers robots picking the fish and hitting it.
        run.Until(() => GameCenter.FM.GetFish(fish.Id)?.isDeadFish == true, 20, "robot's catch");
        int winner = Array.FindIndex(GameCenter.BatteryAll, seat => seat.bingo.holder.activeSelf);
        // The catch must belong to a robot seat, not to the local seat or seat 1.
        Assert.True(winner > 1);
        Assert.Equal((100 * 30).ToString(), GameCenter.BatteryAll[winner].bingo.coinLabel.text);
        Assert.Equal(GameCenter.ShipUserList[winner].coin.ToString(), GameCenter.BatteryAll[winner].coinLabel.text);
        Assert.Equal(0, run.Received("Shoot"));
        // The local client sent no shots, so the catch came from the robots alone.
        Assert.Equal(0, run.Received("BulletHit"));

        var robot = GameCenter.ShipUserList[3];
        using var bob = new Peer(run, "bob");
        using var carol = new Peer(run, "carol");
        using var dave = new Peer(run, "dave");
        // Each peer is seated before the next joins, so the seats fill in order and dave, the
        // last, takes the robot's seat 3.
        foreach (var peer in new[] { bob, carol, dave })
        {
            peer.Send("IntoShip", 1);
            run.Until(() => peer.Got("\"type\":\"IntoShip\""), what: "peer seated");
        }
        run.Until(() => GameCenter.BatteryAll[3].nameLabel.text == "dave", what: "robot gives way");
        // The replaced robot must leave the seat list entirely, not move to another seat.
        Assert.DoesNotContain(GameCenter.ShipUserList, user => user == robot);
    }

    [Fact]
    public void ALockEndsWhenItsFishDiesOrItsHolderLeaves()
    {
        using var run = new GameRun();
        run.EnterRoom();
        run.Server.State.Draw = () => 0;
        using var bob = new Peer(run, "bob");
        bob.Send("IntoShip", 1);
        run.Until(() => GameCenter.ShipUserList[1] != null, what: "bob seated");
        var ids = OnRoom(run, room => room.Spawn("F005", "M01", 2)).Select(f => f.Id).ToArray();
        // first and second are assigned inside the Until condition, so they hold the fish objects
        // once both are on screen.
        FishControl first = null, second = null;
        run.Until(() => (first = GameCenter.FM.GetFish(ids[0]))?.isInScreen() == true && (second = GameCenter.FM.GetFish(ids[1]))?.isInScreen() == true, what: "fish on screen");

        bob.Send("LockFish", ids[0]);
        run.Until(() => first.IsLock(), what: "bob's lock");
        bob.Send("Shoot", 1, "640,360", "b1");
        // Bob's hit on his locked fish kills it because Draw is 0.
        bob.Send("BulletHit", ids[0], "b1");
        run.Until(() => first.isDeadFish, what: "bob's catch");
        // Two frames let the client clear the lock after the death.
        run.Frames(2);
        Assert.False(first.IsLock());

        bob.Send("LockFish", ids[1]);
        run.Until(() => second.IsLock(), what: "bob's second lock");
        bob.Send("LeftShip");
        run.Until(() => GameCenter.ShipUserList[1] == null, what: "bob gone");
        run.Frames(2);
        // The fish must still be on screen, so the lock ended because bob left and not because the
        // fish left.
        Assert.True(second.isInScreen());
        Assert.False(second.IsLock());
    }

    /// <summary>Shoots at the fish, leading it, until it is caught.</summary>
    static void Catch(GameRun run, string fishId)
    {
        FishControl target = null;
        // The wait goes on until the fish is within 45 units of the centre on x, so shots do not
        // chase a fish leaving the screen.
        run.Until(() => (target = GameCenter.FM.GetFish(fishId)) != null && target.isInScreen() && Math.Abs(target.transform.position.x) < 45, what: "fish on screen");
        // Each try aims anew, fires once and waits 40 frames for the result. The whole loop may
        // take up to 20 seconds.
        run.Until(() =>
        {
            Aim(run, target);
            run.Do("call FireControl OnClick");
            run.Frames(40);
            return target.isDeadFish;
        }, 20, "fish caught");
    }

    [Fact]
    public void GunValueStepsWithinTheLimitsAndTheCannonUpgradesInTheRoom()
    {
        using var run = new GameRun();
        var account = run.EnterRoom();
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];

        // Below the room's lowest value nothing changes; above the player's own, the upgrade window opens.
        run.Do("call BatteryControl MinusGunValue");
        // 1 is both the room's lowest and the player's highest gun value, so stepping down keeps
        // 1.
        Assert.Equal("1", seat.gunValueLabel.text);
        run.Do("call BatteryControl AddGunValue");
        Assert.Equal(1, GameCenter.NowUser.nowGunValue);
        // Stepping above the player's maximum keeps the value and opens the upgrade window
        // instead.
        Assert.True(GameCenter.WINDOW.windowUpgrade.gameObject.activeSelf);

        run.Do("call GameWindowControl UpgradeBattery");
        // The client's maximum changes only when the server's answer arrives, hence the wait.
        run.Until(() => GameCenter.NowUser.maxGunValue == 2, what: "upgrade");
        Assert.Equal(2, account.MaxGunValue);
        Assert.Equal("2", seat.gunValueLabel.text);
        Assert.Equal(2, GameCenter.NowUser.nowGunValue);

        run.Do("call BatteryControl MinusGunValue");
        Assert.Equal("1", seat.gunValueLabel.text);
        run.Do("call BatteryControl AddGunValue");
        Assert.Equal("2", seat.gunValueLabel.text);
        run.Do("point 640 500", "call FireControl OnClick");
        run.Until(() => run.Received("Shoot") == 1, what: "shot");
        // Int(0) is the Shoot message's first argument, the gun value it was fired with.
        Assert.Equal(2, run.Server.Socket.Received().Single(m => m.Type == "Shoot").Int(0));
    }

    [Fact]
    public void AShotsExperienceFillsTheBarInAShortSweep()
    {
        using var run = new GameRun();
        // With gun value 50, one shot gives 50 experience.
        run.EnterRoom(a => a.MaxGunValue = 50);
        var bar = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex].levelControl.LevelProgress;
        run.Do("point 640 500", "call FireControl OnClick");
        run.Until(() => bar.value > 0, what: "exp bar moves");
        run.Frames(30);
        // A level here takes 500 experience, as the level-up test shows with 499 + 1. So 50 / 500
        // = 0.1 fills a tenth of the bar.
        Assert.Equal(50 / 500f, bar.value);
    }

    [Fact]
    public void AnUpgradeInTheRoomChangesTheCannonAtOnce()
    {
        using var run = new GameRun();
        run.EnterRoom(a => { a.MaxGunValue = 50; a.Diamond = 100; });
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        run.Until(() => seat.gunValueLabel.text == "50", what: "gun value 50");
        // The gun animator's name shows which cannon model is in use: Gun01 at value 50.
        Assert.StartsWith("Gun01", seat.gunAnimator.name);

        run.Do("call GameWindowControl openWindowUpgrade", "call GameWindowControl UpgradeBattery");
        run.Until(() => seat.gunValueLabel.text == "100", what: "upgrade to 100");
        Assert.StartsWith("Gun02", seat.gunAnimator.name);
    }

    [Fact]
    public void AnOwnedCannonSkinIsPutInUseInTheRoom()
    {
        using var run = new GameRun();
        // The armory string lists owned skins 0 and 1, so skin 1 can be chosen.
        var account = run.EnterRoom(a => a.Armory = "0,1");
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        var gun = seat.gunAnimator;
        run.Do("call GameWindowControl OpenBattery");
        // One frame lets the battery window build its items before one is clicked.
        run.Frames(1);
        run.Do("send BatterySelect1 OnClick");
        // The seat's animator object must be replaced, not only the user's battery index.
        run.Until(() => GameCenter.NowUser.batteryIndex == 1 && seat.gunAnimator != gun, what: "skin on the seat");
        Assert.Equal(1, account.BatteryIndex);
        Assert.True(GameCenter.WINDOW.windowBattery.items[1].selectTag.activeSelf);
    }

    [Fact]
    public void BigFishFillTheLotteryWhoseDrawPaysAndShotsBringLevels()
    {
        using var run = new GameRun();
        // The top level has no prize: the server sends it as an empty text.
        run.Server.Data.Row("levelUpgradeInfoes", "index", 20)["prize"] = new JsonArray();
        // The lottery is one big-fish hit short (4 of 5), and 499 experience is one point short of
        // level 2.
        var account = run.EnterRoom(a => { a.CoinFishHit = 4; a.CoinFishPrize = 990; a.Exp = 499; });
        Assert.Empty(GameCenter.GD.levelUpgradeInfoes[19].prize);
        run.Server.State.Draw = () => 0;
        Assert.True(GameCenter.UIGAME.buttonCheck.activeSelf);
        Assert.Equal("4/5", GameCenter.UIGAME.hitProgressLabel.text);

        // A shot's exp passes 500: level 2, its effect and its prize.
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        run.Do("point 640 600", "call FireControl OnClick");
        run.Until(() => seat.levelEffect.holder.activeSelf && seat.levelEffect.lvLabel.text == "2", what: "level-up effect");
        run.Until(() => seat.levelControl.LevelNumLabel.text == "2", what: "level bar");
        // The coin is 10000, minus 1 for the shot, plus 2000 as level 2's prize.
        Assert.Equal((2, 2, 10000 - 1 + 2000), (account.Level, GameCenter.NowUser.level, account.Coin));

        var fish = OnRoom(run, room => room.Spawn("F008", "L01", 1))[0];
        // Catching F008 is the fifth hit, which fills the lottery.
        Catch(run, fish.Id);
        run.Until(() => GameCenter.UIGAME.buttonOpen.gameObject.activeSelf, what: "lottery ready");
        Assert.Equal("5/5", GameCenter.UIGAME.hitProgressLabel.text);
        Assert.Equal("Tier 1", GameCenter.UIGAME.lotteryLabel.text);
        // The client shows an item prize as one item: every tier the server lists gives item prizes singly.
        Assert.All(GameCenter.GD.lotteryInfoes.SelectMany(t => t.prizeList).Where(p => p.id != "COIN" && p.id != "DIAMOND"), p => Assert.Equal(1, p.count));

        run.Do("call GameWindowControl openWindowLuckyDraw");
        Assert.Equal("Tier 1", GameCenter.WINDOW.gameObject.GetComponent<GameWindowControl>().windowLuckyDraw.nameLabel.text);
        run.Do("call WindowLuckyDraw OpenLottey");
        var result = ((GameWindowControl)GameCenter.WINDOW).windowDrawResult;
        run.Until(() => result.items[0].canClick, what: "cards ready");
        run.Do("send card0 OnClick");
        run.Until(() => result.buttonSure.activeSelf, what: "prize shown");
        var prize = run.Server.Socket.Received().Single(m => m.Type == "Lottery");
        // Int(0) is the tier the draw was made at, matching "Tier 1".
        Assert.Equal(1, prize.Int(0));
        Assert.Contains(result.items[0].nameLabel.text, GameCenter.GD.itemInfoes.Select(i => i.name));
        Assert.Equal(0, account.CoinFishHit);
        // The draw spends the hits, so the progress goes back to 0/5.
        run.Until(() => GameCenter.UIGAME.buttonCheck.activeSelf && GameCenter.UIGAME.hitProgressLabel.text == "0/5", what: "lottery reset");

        // With the pool spent, the draw button does nothing.
        run.Do("call WindowDrawResult CloseLottery", "call GameWindowControl openWindowLuckyDraw", "call WindowLuckyDraw OpenLottey");
        run.Frames(5);
        // The spent pool leaves the result window shut, and the server received only the first
        // Lottery.
        Assert.False(result.gameObject.activeSelf);
        Assert.Equal(1, run.Received("Lottery"));
    }

    [Fact]
    public void LeavingGoesBackToTheLobbyAndAGunPastTheRoomMovesOn()
    {
        using var run = new GameRun();
        // A maximum gun value of 1000 in the middle room, whose top value the label shows as 500.
        var account = run.EnterRoom(a => a.MaxGunValue = 1000, middle: true);
        var seat = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        Assert.Equal("500", seat.gunValueLabel.text);

        // Past the room's highest value the game offers the next room; cancelled, the player stays.
        run.Do("call BatteryControl AddGunValue");
        Assert.True(GameCenter.ALERT.isShowing);
        Assert.Contains(GameCenter.DD.GetText("S_GunVauleOverSceneLimit"), GameCenter.ALERT.content);
        run.Do("call AlertBox OnCancel");
        // Five frames after cancelling, the player is still in the middle room.
        run.Frames(5);
        Assert.Equal(SceneDetailType.PVEMiddle, GameCenter.NowSceneInfo.type);

        run.Do("call BatteryControl AddGunValue", "call AlertBox OnOk");
        run.Until(() => GameCenter.gameSceneReady && GameCenter.NowSceneInfo.type == SceneDetailType.PVEPro, what: "next room");
        // Moving on leaves the middle room first, so one LeftShip is expected before the new room.
        Assert.Equal(1, run.Received("LeftShip"));
        lock (run.Server.Sync)
        {
            // Only the room that still has players counts, because the left room may remain on the
            // server.
            Assert.Equal(3, run.Server.State.Rooms.Single(r => r.Players.Any()).SceneType);
        }
        run.Until(() => GameObject.Find("SkillRage") != null, what: "room shown");

        // Back in the lobby, the middle room's entry counts the other player sitting there.
        using var bob = new Peer(run, "bob");
        // Bob's gun value is set under the lock before he joins the middle room, so the server
        // lets him in.
        lock (run.Server.Sync) bob.Account.MaxGunValue = 100;
        bob.Send("IntoShip", 2);
        run.Do("call UIGameScene GotoLobby");
        run.Until(() => GameCenter.IsState(SystemStatus.Lobby) && GameCenter.UILOBBY != null, what: "lobby");
        // The lobby's room list is polled until bob is counted in the middle room.
        run.Until(() => GameCenter.UILOBBY.scenes[1].peopleNumLabel.text == "1", what: "room count");
        Assert.Equal(2, run.Received("LeftShip"));
        lock (run.Server.Sync)
        {
            Assert.DoesNotContain(run.Server.State.Rooms, r => r.Players.Any(p => p.Account == account));
        }
        // Back in the lobby, the coin label matches the server's account.
        Assert.Equal(account.Coin.ToString(), GameCenter.UILOBBY.coinLabel.text);
    }

    [Fact]
    public void AScrollingBackgroundOfTwoImagesKeepsItsTilesEdgeToEdge()
    {
        // This test uses no GameRun, so the engine loop is reset and stepped by hand.
        EngineLoop.Reset();
        EngineLoop.Frame();
        // Two tiles 10 units wide. The test expects them to stay exactly 10 apart while they
        // scroll.
        var info = new MovingBackgroundInfo { id = "Two", width = 10, speed = 50, direction = 1, images = new[] { new GameObject("A"), new GameObject("B") }, enable = true };
        var layer = new MovingBackground(info);
        layer.init(new GameObject("Holder").transform);
        for (int i = 0; i < 15; i++)
        {
            // Fifteen moves give the tiles time to wrap around at least once.
            layer.move();
        }

        var xs = layer.insts.Select(t => t.transform.position.x).OrderBy(x => x).ToArray();
        // Zip pairs each sorted x with the one before it. Each gap must be 10 within three decimal
        // places, so the tiles neither overlap nor leave holes.
        Assert.All(xs.Skip(1).Zip(xs), pair => Assert.Equal(10, pair.First - pair.Second, 3));
        // The reset leaves no hand-made objects behind for the next test.
        EngineLoop.Reset();
    }
}
