/*
 * End-to-end tests of lobby and in-room features. Each fact builds a GameRun, which gives it fresh
 * engine and game statics, a server on the loopback ports and a prefs folder of its own. It logs
 * in, feeds the host typed lines ("call", "send", "set", "point") and runs frames with Until until
 * the client widgets or the server's Account reach the expected state, then asserts on both sides.
 * Peer plays another online player over the raw socket. When the test thread changes server state
 * that socket handling may also be touching, it takes Server.Sync first.
 */
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>Lobby jobs, part 2: broadcasts, daily dial, promo events, bank, PVP, cannons, mart, room prizes, sound settings.</summary>
public class Lobby2Tests
{
    /// <summary>
    /// Read through GameCenter on every use, so after Restart resets the statics it returns the new
    /// alert box, not the one from before.
    /// </summary>
    static AlertBox Alert => GameCenter.ALERT;

    /// <summary>
    /// The cast holds only while the lobby's window control is the current one. The in-room tests
    /// below read GameCenter.WINDOW and GameCenter.UIGAME directly instead.
    /// </summary>
    static LobbyWindowControl Windows => (LobbyWindowControl)GameCenter.WINDOW;

    /// <summary>Operator notices and other players' prizes run across every online player's lobby.</summary>
    [Fact]
    public void SystemNoticesAndPrizeBarrageShowInTheLobby()
    {
        // Disposing the run stops the client's networking, resets the engine loop, stops the
        // server and deletes the prefs folder, so the next fact starts clean.
        using var run = new GameRun();
        run.LoginToLobby();
        // The Peer constructor returns only after bob's socket has received its ItemList. This
        // means bob is online before the broadcast goes out.
        using var bob = new Peer(run, "bob");

        // Taken for the same reason Peer locks around AddAccount: the broadcast touches the
        // server's shared state from the test thread.
        lock (run.Server.Sync)
        {
            run.Server.Broadcast("Maintenance at midnight");
        }
        run.Until(() => Windows.worldMessage.SystemHolder.activeSelf, what: "system notice");
        Assert.Equal("Maintenance at midnight", Windows.worldMessage.SystemTitleLabel.text);

        bob.Send("DailyDialRoll");
        run.Until(() => bob.Got("\"type\":\"DailyDialRoll\""), what: "bob's spin");
        // The expected item comes from the slot the server actually drew for bob, so the assertion
        // holds whichever slot the roll picked.
        var item = run.Server.State.DialSlots.First(s => s.Id == bob.Account.DialSlot).ItemId;
        var panel = Windows.worldMessage.danmakuPanel;
        run.Until(() => panel.GetComponentInChildren<danmakuObject>() != null, what: "barrage");
        var line = panel.GetComponentInChildren<danmakuObject>().GetComponent<UILabel>().text;
        // Square-bracket codes are NGUI label colour markup: the player name and the item name
        // each sit between a colour code and "[-]".
        Assert.Equal("恭喜[00fcff]bob[-]获得[ff0000]" + GameCenter.GD.GetItemInfo(item).name + "[-]", line);

        // A long speaker line rolls off the screen at about 270 px a second, not at the pace of the line before it.
        bob.Send("WorldSpeaker", new string('x', 200));
        run.Until(() => Windows.worldMessage.PlayerHolder.activeSelf, what: "speaker line");
        var roll = Windows.worldMessage.PlayerTitleLabel.GetComponent<TweenPosition>();
        // The rate is distance over time. For example, a tween from x=700 to x=-1460 over 8 s
        // gives 2160 / 8 = 270, which is inside 250–300.
        Assert.InRange((roll.from.x - roll.to.x) / roll.duration, 250, 300);
    }

    /// <summary>The daily dial opens on entering the lobby; a spin draws a slot, whose prize reaches the bag; one spin a day.</summary>
    [Fact]
    public void DailyDialSpinsOnceAndThePrizeReachesTheBag()
    {
        using var run = new GameRun();
        // Setup runs before the login, so the client receives these two (id, item, count) slots
        // and never the default dial.
        var account = run.LoginToLobby(setup: a => run.Server.State.DialSlots = new() { ("D1", "TORPEDO_1", 2), ("D2", "TORPEDO_2", 1) });
        var dial = GameCenter.UILOBBY.turnTable;
        run.Until(() => dial.holder.activeSelf, what: "dial");
        Assert.Equal("2", dial.dialItems[0].lab.text);
        Assert.Equal("torpedo2", dial.dialItems[1].sp.spriteName);

        run.Do("send DialHolder OnClick", "send DialHolder OnClick");
        // Waits on both sides: the server has recorded a slot, and the client's bag holds either
        // torpedo.
        run.Until(() => account.DialSlot != null && GameCenter.NowUser.GetItemCount("TORPEDO_1") + GameCenter.NowUser.GetItemCount("TORPEDO_2") > 0, what: "prize in the bag");
        var (_, itemId, count) = run.Server.State.DialSlots.First(s => s.Id == account.DialSlot);
        // A fresh account holds no torpedoes, so the stored amount must equal exactly the slot's
        // count.
        Assert.Equal(count, account.Items[itemId]);
        Assert.Equal(count, GameCenter.NowUser.GetItemCount(itemId));
        Assert.Single(run.Server.Socket.Received(), m => m.Type == "DailyDialRoll");
        run.Do("call LobbyWindowControl openWindowBag");
        Assert.Contains(Windows.windowBag.items, i => i.icon.spriteName == GameCenter.GD.GetItemIcon(itemId) && i.countLabel.text == count.ToString());
        run.Do("call LobbyWindowControl closeWindowBag");
        // The reward panel can appear only after the bag window has been closed again, and the
        // wait allows up to 10 s.
        run.Until(() => dial.rewardHolder.activeSelf, 10, "reward shown");
        Assert.Equal(count.ToString(), dial.rewardItem.countLabel.text);

        // Restart keeps the device id, the prefs folder and the server, so LogIn reuses the same
        // alice account, whose spin is already recorded.
        run.Restart();
        run.LogIn();
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby again");
        // After the day's spin the status reads -2, and the dial stays closed.
        Assert.Equal(-2, GameCenter.DailyDialStatus.status);
        Assert.False(GameCenter.UILOBBY.turnTable.holder.activeSelf);
    }

    /// <summary>The events window: event and notice tabs, a reward drawn at each reached target, a shortcut that opens the upgrade window.</summary>
    [Fact]
    public void PromoEventsShowDrawAndAct()
    {
        using var run = new GameRun();
        // A cannon of 50 is what shows the first tab's progress as "50/100".
        var account = run.LoginToLobby(setup: a => a.MaxGunValue = 50);
        run.Until(() => GameCenter.IsGotPromoEvents && GameCenter.IsState(SystemLobbyStatus.InLobby), what: "events known");
        var window = Windows.windowEvent;
        var view = window.view;
        run.Do("call LobbyWindowControl openWindowEvent");
        run.Frames(2);
        // Buttons are pooled, so only the active ones count as tabs.
        Assert.Equal(new[] { "Cannon milestones", "Upgrade week", "Website" }, window.buttons.Where(b => b.gameObject.activeSelf).Select(b => b.buttonLabel.text));
        Assert.Equal("Cannon milestones", view.titleLabel.text);
        Assert.Equal(new[] { "10", "1000" }, view.items.Where(i => i.gameObject.activeSelf).Select(i => i.countLabel.text));
        Assert.Equal("50/100", view.progressLabel.text);
        Assert.True(view.actionButton.isEnabled);

        run.Do("send NoticeTab OnClick");
        run.Frames(2);
        Assert.Equal(new[] { "Welcome", "Service" }, window.buttons.Where(b => b.gameObject.activeSelf).Select(b => b.buttonLabel.text));
        Assert.Equal("Good fishing!", view.eventDescLabel.text);
        // Notices carry no action, so their view hides the draw button.
        Assert.False(view.actionButton.gameObject.activeSelf);

        run.Do("send EventTab OnClick");
        run.Frames(2);
        run.Do("call UIEventView onUserDealPromoEvent");
        var shown = GameCenter.UILOBBY.getItemControl.items;
        // The new account starts with 100 diamonds and 10000 coins, so the first draw leaves 110
        // and 11000. The wait also covers the reward row the client shows.
        run.Until(() => GameCenter.NowUser.diamond == 110 && shown[1].countLabel.text == "1000", what: "first reward");
        Assert.Equal((110, 11000, 1), (account.Diamond, account.Coin, account.PromoDrawn["GUN"]));
        Assert.Equal(("10", "diamond"), (shown[0].countLabel.text, shown[0].icon.spriteName));
        run.Frames(2);
        Assert.Equal("已领取", view.starLabels[0].text);

        run.Do("call UIEventView onUserDealPromoEvent");
        // The second draw adds 20 diamonds (110 → 130). After it the button is disabled.
        run.Until(() => GameCenter.NowUser.diamond == 130, what: "second reward");
        run.Frames(2);
        Assert.False(view.actionButton.isEnabled);
        // The call bypasses the disabled button. The server's refusal shows up as an alert, and
        // the drawn count stays at 2.
        run.Do("call UIEventView onUserDealPromoEvent");
        run.Until(() => Alert.isShowing, what: "refusal");
        Assert.Equal(2, account.PromoDrawn["GUN"]);
        run.Do("call AlertBox OnOk");

        run.Do("send EventButton2 OnClick", "call UIEventView onUserDealPromoEvent");
        Assert.True(Windows.windowUpgrade.gameObject.activeSelf);
        Assert.False(window.gameObject.activeSelf);
        run.Until(() => account.PromoActions.Contains("UPGRADE"), what: "action recorded");
    }

    /// <summary>Enters the bank from the lobby and sets the second password the bank asks for first.</summary>
    static void EnterBank(GameRun run, string bankPassword)
    {
        run.Do("call UILobby OnUserJoinBank");
        // A new account has no second password, so the bank first forces the player to set one and
        // explains why in this alert.
        run.Until(() => GameCenter.IsState(SystemBankStatus.ForceModifyPass) && Alert.isShowing, what: "forced password change");
        Assert.Equal(GameCenter.DD.GetText("S_BankSameSecondPass"), Alert.content);
        // The form is filled with set lines, then CorrectInput is called and only then the button
        // is clicked. Every form in these tests follows this order.
        run.Do("call AlertBox OnOk", "set UIBank.passwordInput " + bankPassword, "set UIBank.passwordInputRepeat " + bankPassword, "call UIBank CorrectInput", "send BankChangePass OnClick");
    }

    /// <summary>The bank: the forced second password, deposit and withdraw moving coins both ways, a wrong password refused, back to the lobby, the cool-down.</summary>
    [Fact]
    public void BankDepositsWithdrawsAndCoolsDown()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby();
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        EnterBank(run, "bankpw1");
        var bank = GameCenter.UIBANK;
        // A bank balance of "0" shows the password was accepted and the balances have arrived.
        run.Until(() => bank.bankCoinLabel.text == "0", what: "bank balances");
        Assert.Equal(("bankpw1", "10000"), (account.SecondPassword, bank.coinLabel.text));

        run.Do("set UIBank.depositCoinInput 3000", "call UIBank CorrectInput", "send BankDeposit OnClick");
        run.Until(() => bank.bankCoinLabel.text == "3000", what: "deposit");
        // Depositing 3000 moves 10000 → 7000 in the wallet and 0 → 3000 in the bank, both on
        // screen and on the server.
        Assert.Equal(("7000", 7000, 3000), (bank.coinLabel.text, account.Coin, account.BankCoin));

        run.Do("set UIBank.withdrawalCoinInput 1000", "set UIBank.withdrawalSecondPassInput secret1", "call UIBank CorrectInput", "send BankDraw OnClick");
        run.Until(() => Alert.isShowing, what: "wrong password refused");
        Assert.Equal(("Wrong bank password.", 3000), (Alert.content, account.BankCoin));
        // After the refusal the loading overlay must be gone again. Otherwise the player would be
        // left stuck.
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        run.Do("call AlertBox OnOk");

        run.Do("set UIBank.withdrawalCoinInput 1000", "set UIBank.withdrawalSecondPassInput bankpw1", "call UIBank CorrectInput", "send BankDraw OnClick");
        run.Until(() => bank.bankCoinLabel.text == "2000", what: "withdrawal");
        // Withdrawing 1000 moves the bank from 3000 to 2000 and the wallet from 7000 to 8000.
        Assert.Equal(("8000", 8000), (bank.coinLabel.text, account.Coin));

        run.Do("call UIBank ExitBank");
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby) && GameCenter.UILOBBY != null, what: "back in the lobby");
        Assert.Equal("8000", GameCenter.UILOBBY.coinLabel.text);
        run.Do("call UILobby OnUserJoinBank");
        // Asserted without waiting: the cool-down refusal appears as soon as the lobby button is
        // used right after leaving the bank.
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.BANK_ON_COOLDOWN), Alert.content);
        run.Frames(5);
        // Five frames later the client is still in the lobby, so the refused entry did not start a
        // bank visit.
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
    }

    /// <summary>The bank's rules: the login password is no bank password, at least 1000 coins a move, no more than the wallet holds.</summary>
    [Fact]
    public void BankRefusesTheLoginPasswordSmallAmountsAndMissingCoins()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby();
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        EnterBank(run, "secret1");
        // Waits for an alert other than the first prompt, which is the server's refusal of the
        // login password.
        run.Until(() => Alert.isShowing && Alert.content != GameCenter.DD.GetText("S_BankSameSecondPass"), what: "login password refused");
        Assert.Null(account.SecondPassword);
        run.Do("call AlertBox OnOk");
        run.Until(() => Alert.isShowing && GameCenter.IsState(SystemBankStatus.ForceModifyPass), what: "asked again");
        run.Do("call AlertBox OnOk", "set UIBank.passwordInput bankpw1", "set UIBank.passwordInputRepeat bankpw1", "call UIBank CorrectInput", "send BankChangePass OnClick");
        run.Until(() => GameCenter.UIBANK.bankCoinLabel.text == "0", what: "in the bank");

        run.Do("set UIBank.depositCoinInput 999", "call UIBank CorrectInput", "send BankDeposit OnClick");
        // 20000 passes the client's checks but is more than the wallet's 10000, so it is left to
        // the server to refuse.
        run.Do("set UIBank.depositCoinInput 20000", "call UIBank CorrectInput", "send BankDeposit OnClick");
        run.Until(() => Alert.isShowing, what: "more than the wallet refused");
        Assert.Equal("Not enough coins.", Alert.content);
        Assert.Equal(new[] { 20000 }, run.Server.Socket.Received().Where(m => m.Type == "BankDeposit").Select(m => m.Int(0)));
        // Neither refused deposit moved any coins.
        Assert.Equal((10000, 0), (account.Coin, account.BankCoin));
    }

    /// <summary>
    /// Fast PVP: a tier chosen, signed up (fee paid), cancelled (fee back), signed up again; the full tier starts the
    /// match, which ends back in the lobby; the results come by mail, the winner's with the tier's reward.
    /// </summary>
    [Fact]
    public void PvpFastSignsUpCancelsPlaysAndFinishes()
    {
        using var run = new GameRun();
        // Shortens the match, so it ends inside Until's default 15 s.
        run.Server.State.PvpMatchSeconds = 6;
        // A cannon of 100 meets the third tier's condition. That tier is key 2 in PvpWaiting.
        var account = run.LoginToLobby(setup: a => a.MaxGunValue = 100);
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        var fast = Windows.windowPVP.pvpfast;
        run.Do("call LobbyWindowControl openWindowPVP", "call WindowPVP OpenPVPFast");
        Assert.Equal(new[] { "条件：解锁10倍炮台", "条件：解锁50倍炮台", "条件：解锁100倍炮台", "条件：解锁300倍炮台" }, fast.buttons.Select(b => b.GetComponentInChildren<UILabel>().text));
        Assert.Equal("12:00-14:00", fast.timeLabels[0].text);
        run.Do("call UIPVPFast UpdatePVPInfo2");
        Assert.Equal(("5000", "25000", "2"), (fast.costLabel.text, fast.rewards[0].countLabel.text, fast.rewards[1].countLabel.text));
        Assert.True(fast.buttonJoin.isEnabled);

        run.Do("call UIPVPFast PVPStart");
        run.Until(() => fast.playerCountLabel.text == "加入人数： 1/4", what: "signed up");
        Assert.True(fast.waitJoinHolder.activeSelf);
        // Signing up takes the 5000 fee from 10000.
        Assert.Equal(5000, account.Coin);
        Assert.Equal(new[] { account }, run.Server.State.PvpWaiting[2]);
        run.Do("call UIPVPFast CancelJoinPVP");
        // Cancelling returns the fee and empties the waiting list.
        run.Until(() => GameCenter.NowUser.coin == 10000, what: "fee back");
        Assert.Empty(run.Server.State.PvpWaiting[2]);

        run.Do("call UIPVPFast PVPStart");
        run.Until(() => fast.playerCountLabel.text == "加入人数： 1/4", what: "signed up again");
        using var bob = new Peer(run, "bob");
        // Bob signs up through the server like the other two. Only his sign-up is waited for on
        // screen; carol and dave then fill the tier's four places, which starts the match.
        foreach (var other in new[] { bob.Account, run.Server.State.AddAccount(1, "carol", "secret1", "carol"), run.Server.State.AddAccount(1, "dave", "secret1", "dave") })
        {
            lock (run.Server.Sync)
            {
                other.MaxGunValue = 100;
                // 0 is the success result of SignUpPvp. Each player's cannon is raised first so
                // the tier's condition holds.
                Assert.Equal(0, run.Server.SignUpPvp(other, 2));
            }
            if (other == bob.Account)
            {
                run.Until(() => fast.playerCountLabel.text == "加入人数： 2/4", what: "second player");
            }
        }
        // The full tier moves alice into the match room without any input from the test.
        run.Until(() => GameCenter.IsState(SystemGameStatus.InGame) && GameCenter.gameSceneReady, what: "match room");
        Assert.Equal(SceneDetailType.PVPSpeedMiddle, GameCenter.NowSceneInfo.type);

        // Bob kills a fish in the match room (50 x 8 coins): his coins are his score.
        run.Server.State.Draw = () => 0;
        bob.Send("IntoShip", (int)SceneDetailType.PVPSpeedMiddle);
        run.Until(() => bob.Got("\"type\":\"IntoShip\""), what: "bob in the match room");
        bob.Send("Shoot", 50, "640,360", "b1");
        lock (run.Server.Sync)
        {
            // The fish is spawned under the lock straight into the match room, and its id is sent
            // as the hit target.
            bob.Send("BulletHit", run.Server.State.Rooms.Single(r => r.SceneType == (int)SceneDetailType.PVPSpeedMiddle).Spawn("F004", "S01", 1)[0].Id, "b1");
        }
        // The match ends on its own after PvpMatchSeconds, and the client shows the end alert.
        run.Until(() => Alert.isShowing, what: "match end");
        Assert.Equal("PVP结束", Alert.title);
        run.Do("call AlertBox OnOk");
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby) && GameCenter.UILOBBY != null, what: "back in the lobby");
        run.Until(() => GameCenter.NowUserMailList.Values.Any(m => m.title == "PVP results"), what: "results mail");
        // Alice scored nothing, so she is ranked below bob's 400.
        Assert.Equal("Your score: 0. Your rank: 2 of 4.", GameCenter.NowUserMailList.Values.Single(m => m.title == "PVP results").content);
        // Bob's result is read from the server's copy of his mail, since his client is only a raw
        // socket.
        var won = bob.Account.Mails.Last();
        Assert.Equal("Your score: 400. Your rank: 1 of 4.", won.Content);
        Assert.Equal((25000, 2), (won.Coin, won.Items["TOOLSRAGE"]));
    }

    /// <summary>Fast PVP refuses a tier above the player's cannon (no sign-up sent) and a fee the wallet cannot pay (the coin shop offered).</summary>
    [Fact]
    public void PvpRefusesWeakCannonsAndMissingFees()
    {
        using var run = new GameRun();
        // With a cannon of 100 and only 500 coins, tier 4 fails on the cannon and tier 1 fails on
        // the fee.
        var account = run.LoginToLobby(setup: a => { a.MaxGunValue = 100; a.Coin = 500; });
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        var fast = Windows.windowPVP.pvpfast;
        run.Do("call LobbyWindowControl openWindowPVP", "call WindowPVP OpenPVPFast", "call UIPVPFast UpdatePVPInfo4");
        Assert.False(fast.buttonJoin.isEnabled);
        run.Do("call UIPVPFast PVPStart");
        Assert.False(fast.waitJoinHolder.activeSelf);

        run.Do("call UIPVPFast UpdatePVPInfo1", "call UIPVPFast PVPStart");
        run.Until(() => Alert.isShowing, what: "fee refused");
        // On a fee refusal the alert's OK button becomes the charge button, which leads the player
        // to buying coins.
        Assert.Equal((GameCenter.DD.GetErrorText(ErrorDefine.SIGNUP_PVP_LESS_COIN), GameCenter.DD.GetText("B_Charge")), (Alert.content, Alert.okText));
        Assert.False(fast.waitJoinHolder.activeSelf);
        Assert.Equal(new[] { 1 }, run.Server.Socket.Received().Where(m => m.Type == "SignUpPvp").Select(m => m.Int(0)));
        // The refused sign-up took no coins.
        Assert.Equal(500, account.Coin);
    }

    /// <summary>The grand prix: today's standings (three rows), the week's champion, then a sign-up that charges the fee and enters the grand room; the match's result keeps the day's best.</summary>
    [Fact]
    public void PvpGrandShowsStandingsAndSignsUp()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby(setup: a => { a.MaxGunValue = 100; a.Coin = 50000; });
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        var scores = run.Server.State.GrandScores;
        // Entries are added after login but before the window asks for them, so the request sees
        // all three.
        scores.Add(new GrandScore { Account = run.Server.State.AddAccount(1, "bob", "x", "bob"), Day = DateTime.Today, Score = 300 });
        scores.Add(new GrandScore { Account = run.Server.State.AddAccount(1, "carol", "x", "carol"), Day = DateTime.Today, Score = 200 });
        // Dave's score is three days old, so it counts for the week's champion but not for today's
        // standings.
        scores.Add(new GrandScore { Account = run.Server.State.AddAccount(1, "dave", "x", "dave"), Day = DateTime.Today.AddDays(-3), Score = 900 });
        var grand = Windows.windowPVP.pvpgrand;
        run.Do("call LobbyWindowControl openWindowPVP", "call WindowPVP RequestForPVPGrandInfo");
        run.Until(() => grand.gameObject.activeSelf && grand.costLabel.text == "20000", what: "standings");
        // Alice has no entry yet, so she shows score 0 and no rank, and dave's 900 is the week's
        // top.
        Assert.Equal(("0", "未排名", "dave", "900", "报名参赛"), (grand.scoreLabel.text, grand.rankLabel.text, grand.topNameLabel.text, grand.topScoreLabel.text, grand.buttonJoinLabel.text));
        run.Frames(2);
        // Two rows of today's scores in descending order. The third row has no entry and shows
        // dashes.
        Assert.Equal(new[] { "bob 300", "carol 200", "-- --" }, grand.items.Select(row => row.nameLabel.text + " " + row.scoreLabel.text));

        // Alice played earlier today; a match scoring less keeps her day's best.
        scores.Add(new GrandScore { Account = account, Day = DateTime.Today, Score = 500 });
        run.Server.State.PvpMatchSeconds = 2;
        run.Do("call UIPVPGrand GotoPVPGrand");
        run.Until(() => run.Server.Socket.Received().Any(m => m.Type == "IntoShip"), what: "grand room");
        Assert.Equal((int)SceneDetailType.PVPGrandPrize, run.Server.Socket.Received().Last(m => m.Type == "IntoShip").Int(0));
        // The 20000 fee is taken from 50000.
        Assert.Equal(30000, account.Coin);
        // Alice is the only player in the grand room, so she ranks 1 of 1.
        run.Until(() => GameCenter.NowUserMailList.Values.Any(m => m.content == "Your score: 0. Your rank: 1 of 1."), what: "results mail");
        // The 0-point result is merged into her existing day entry, not added as a new one, and
        // the higher 500 remains.
        Assert.Equal(500, scores.Single(s => s.Account == account).Score);
    }

    /// <summary>Cannons: an upgrade paid in diamonds (the window, the coin prize, the lobby's room layout), a skin bought and put in use, an upgrade the diamonds cannot pay refused.</summary>
    [Fact]
    public void CannonUpgradesAndSkinsAreBoughtAndUsed()
    {
        using var run = new GameRun();
        // Cannon 50 with 250 diamonds: enough for the next upgrade and the skin, but not for the
        // upgrade after that.
        var account = run.LoginToLobby(setup: a => { a.MaxGunValue = 50; a.Diamond = 250; });
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        var upgrade = Windows.windowUpgrade;
        run.Do("call LobbyWindowControl openWindowUpgrade");
        Assert.Equal(new[] { "30", "50", "100", "200", "300" }, upgrade.items.Select(i => i.valueLabel.text));
        // Only the next step above the current cannon (100, the third item) can be unlocked.
        Assert.Equal(new[] { false, false, true, false, false }, upgrade.items.Select(i => i.buttonUnlock.isEnabled));
        Assert.Equal(("30", "10000"), (upgrade.items[2].costLabel.text, upgrade.items[2].coinLabel.text));

        run.Do("call LobbyWindowControl UpgradeBattery");
        run.Until(() => GameCenter.NowUser.maxGunValue == 100 && upgrade.upgradeEffect.activeSelf, what: "upgrade");
        // The upgrade costs 30 diamonds (250 → 220) and pays the 10000-coin prize (10000 → 20000).
        Assert.Equal((100, 220, 20000), (account.MaxGunValue, account.Diamond, account.Coin));
        // The lobby's room layout follows the cannon, and at 100 the grand prize room comes first.
        Assert.Equal(SceneDetailType.PVPGrandPrize, GameCenter.UILOBBY.scenes[0].type);
        // The window moves to the next step, so its third item now offers 200.
        run.Until(() => upgrade.items[2].valueLabel.text == "200", 5, "upgrade window moved on");
        run.Until(() => GameCenter.UILOBBY.diamondLabel.text == "220" && GameCenter.UILOBBY.coinLabel.text == "20000", what: "balances");

        run.Do("call LobbyWindowControl closeWindowUpgrade", "call LobbyWindowControl OpenBattery");
        var skins = Windows.windowBattery.items;
        run.Frames(1);
        // Skin 1 costs 200 and can be bought. Skin 0 is the one in use.
        Assert.Equal(("200", true, true), (skins[1].buyValueLable.text, skins[1].buttonBuy.gameObject.activeSelf, skins[0].selectTag.activeSelf));
        run.Do("send BatteryBuy1 OnClick");
        run.Until(() => skins[1].buttonSelect.gameObject.activeSelf, what: "skin bought");
        run.Do("send BatterySelect1 OnClick");
        run.Until(() => skins[1].selectTag.activeSelf && !skins[0].selectTag.activeSelf, what: "skin in use");
        // Buying skin 1 for 200 leaves 20 diamonds. Armory lists the owned skins, and BatteryIndex
        // the one in use.
        Assert.Equal(("0,1", 1, 20), (account.Armory, account.BatteryIndex, account.Diamond));

        run.Do("call LobbyWindowControl CloserBattery", "call LobbyWindowControl UpgradeBattery");
        run.Until(() => Alert.isShowing, what: "upgrade refused");
        // 20 diamonds cannot pay the next upgrade, so the cannon stays at 100.
        Assert.Equal((GameCenter.DD.GetErrorText(ErrorDefine.BATTERY_UPGRADE_LESS_DIAMOND), 100), (Alert.content, account.MaxGunValue));
        run.Do("call AlertBox OnOk");
        // After the refusal the shop window is open.
        Assert.True(Windows.windowShop.gameObject.activeSelf);
    }

    /// <summary>The mart: entries the torpedoes can pay open the contact form, which sends only when complete; the order is kept and the torpedoes taken.</summary>
    [Fact]
    public void MartExchangesTorpedoesForAPrize()
    {
        using var run = new GameRun();
        // Three diamond torpedoes are enough only for the first entry, which costs one.
        var account = run.LoginToLobby(setup: a => a.Items["TORPEDO_5"] = 3);
        run.Until(() => GameCenter.IsState(SystemLobbyStatus.InLobby), what: "lobby");
        var mart = Windows.windowMart;
        run.Do("call LobbyWindowControl openWindowMart");
        run.Frames(2);
        Assert.Equal(new[] { "Phone card 10", "Phone card 50", "Phone card 100", "Phone card 500" }, mart.items.Select(i => i.titleLabel.text));
        Assert.Equal(new[] { true, false, false, false }, mart.items.Select(i => i.GetComponent<UIButton>().isEnabled));
        Assert.Equal(("Diamond torpedox1", "Diamond torpedox3"), (mart.items[0].costLabel.text, mart.torpedo05Label.text));

        run.Do("send MartItem2 OnClick");
        // The second entry is disabled, so clicking it does not open the contact form.
        Assert.False(mart.connectHolder.activeSelf);
        run.Do("send MartItem1 OnClick", "set WindowMart.nameInput \"Li Lei\"", "set WindowMart.phoneInput 13800138000", "set WindowMart.qqInput 12345",
            "set WindowMart.cardInput 11010119900101123", "call WindowMart CorrectInput", "send MartConfirm OnClick");
        Assert.True(mart.connectHolder.activeSelf);
        // An 18-character card number completes the form, and the exchange goes through.
        run.Do("set WindowMart.cardInput 110101199001011234", "call WindowMart CorrectInput", "send MartConfirm OnClick");
        run.Until(() => mart.torpedo05Label.text == "Diamond torpedox2", what: "exchanged");
        var order = Assert.Single(run.Server.State.MartOrders);
        // The order keeps the entry index and contact details, and one torpedo is taken (3 → 2).
        Assert.Equal((account, 1, "Li Lei", "110101199001011234", 2), (order.Account, order.Index, order.Name, order.IdCard, account.Items["TORPEDO_5"]));
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Assert.Single(run.Server.Socket.Received(), m => m.Type == "MarketExchange");
    }

    /// <summary>Sound settings: the toggles show the switches, whose knobs slide; turning music off stops the lobby music, and both choices outlive a restart.</summary>
    [Fact]
    public void SoundSettingsAreKeptAndApplied()
    {
        using var run = new GameRun();
        run.LoginToLobby();
        var setting = Windows.windowSetting;
        run.Do("call LobbyWindowControl openWindowSetting");
        // Defaults for a fresh prefs folder: music and effects on, bullet sounds off. The lobby
        // music is playing.
        Assert.Equal((true, true, false), (setting.musicTog.value, setting.soundEffTog.value, setting.soundBulletTog.value));
        Assert.NotNull(SoundManager.getInstance().nowMusic);

        run.Frames(1);
        run.Do("set WindowSetting.musicTog false", "set WindowSetting.soundBulletTog true");
        // The knobs rest at x = -60 when off and x = 60 when on. The wait lets the slide finish.
        run.Until(() => setting.musicSwitch.transform.localPosition.x == -60 && setting.soundBulletSwitch.transform.localPosition.x == 60, what: "switches slid");
        Assert.Null(SoundManager.getInstance().nowMusic);
        // Choices are stored as 0/1 in PlayerPrefs, which live in the run's prefs folder and so
        // survive Restart.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("SoundMusicOn"), PlayerPrefs.GetInt("SoundBulletOn")));

        run.Restart();
        run.LogIn();
        run.Frames(1);
        // After the restart the lobby starts without music, because the stored choice is read
        // back.
        Assert.Null(SoundManager.getInstance().nowMusic);
        run.Do("call LobbyWindowControl openWindowSetting");
        Assert.Equal((false, true, true), (Windows.windowSetting.musicTog.value, Windows.windowSetting.soundEffTog.value, Windows.windowSetting.soundBulletTog.value));
        run.Frames(1);
        run.Do("set WindowSetting.musicTog true");
        run.Until(() => Windows.windowSetting.musicSwitch.transform.localPosition.x == 60, what: "music switch slid back on");
        // Turning music back on starts the lobby's own track again.
        Assert.Equal(SoundManager.getInstance().lobbyBGM, SoundManager.getInstance().nowMusic);
    }

    /// <summary>The world speaker: a world-channel message costs diamonds and runs across every online player's screen; without the diamonds it is refused.</summary>
    [Fact]
    public void WorldSpeakerReachesEveryOnlinePlayer()
    {
        using var run = new GameRun();
        // EnterRoom logs alice in and seats her in the newbie room. A Peer made afterwards is a
        // second online player who is not in that room.
        var account = run.EnterRoom();
        using var bob = new Peer(run, "bob");
        // Turning the channel toggle off and applying it switches the chat to the world channel,
        // whose messages cost diamonds.
        run.Do("call GameWindowControl openWindowChat", "set WindowChat.channelTog false", "call WindowChat SwitchChannelChange",
            "set WindowChat.chatInputLabel \"hello all\"", "call WindowChat CorrectInput", "call WindowChat onUserChat");
        run.Until(() => bob.Got("\"content\":\"hello all\""), what: "speaker to bob");
        run.Until(() => Alert.isShowing && GameCenter.WINDOW.worldMessage.PlayerHolder.activeSelf, what: "message sent and shown");
        Assert.Equal((GameCenter.DD.GetText("S_WorldSpeakerFinish"), "alice : hello all"), (Alert.content, GameCenter.WINDOW.worldMessage.PlayerTitleLabel.text));
        // One world message costs 10 diamonds (100 → 90).
        Assert.Equal(90, account.Diamond);
        run.Do("call AlertBox OnOk");

        lock (run.Server.Sync)
        {
            // Lowered under the lock so the server sees only 5 diamonds when the next message
            // arrives.
            account.Diamond = 5;
        }
        run.Do("set WindowChat.chatInputLabel again", "call WindowChat onUserChat");
        run.Until(() => Alert.isShowing, what: "refused");
        // The refused message takes nothing.
        Assert.Equal((GameCenter.DD.GetErrorText(ErrorDefine.WORLD_SPEAKER_LESS_DIAMOND), 5), (Alert.content, account.Diamond));
    }

    /// <summary>The online prize: a countdown while seated, then the coins taken, then the next step's countdown; a click before it is ready does nothing.</summary>
    [Fact]
    public void OnlinePrizeIsTakenWhenReady()
    {
        using var run = new GameRun();
        // Steps are (seconds, coins): the first prize is ready after 2 s, and the next one would
        // take 600 s.
        run.Server.State.OnlinePrizes = new() { (2, 100), (600, 500) };
        var account = run.EnterRoom();
        var prize = GameCenter.UIGAME.onlineReward;
        run.Until(() => prize.CoinLabel.text == "100", what: "countdown");
        Assert.False(prize.ButtonAward.isEnabled);
        run.Do("call OnlineRewards GetRewards");
        run.Until(() => prize.TimeLabel.text == "可领取", 5, "prize ready");
        Assert.True(prize.ButtonAward.isEnabled);

        run.Do("call OnlineRewards GetRewards");
        // The alert appears as soon as the click is made, and then the countdown moves to the
        // 500-coin step.
        Assert.Equal("获得100金币！", Alert.content);
        run.Until(() => prize.CoinLabel.text == "500", what: "next countdown");
        // 10000 + 100 = 10100 coins, and the account has moved to step 1.
        Assert.Equal((10100, 1), (account.Coin, account.OnlinePrizeStep));
        Assert.Single(run.Server.Socket.Received(), m => m.Type == "GetOnlinePrize");
    }

    /// <summary>The red packet: shots fill its progress, it is taken once ready (coins credited), and a click before that only shows the tip.</summary>
    [Fact]
    public void RedPacketIsTakenAfterEnoughShots()
    {
        using var run = new GameRun();
        // Two shots fill the packet, so one shot shows it half full.
        run.Server.State.BriberyTarget = 2;
        var account = run.EnterRoom();
        var packet = GameCenter.UIGAME.redpacketControl;
        run.Until(() => packet.holder.activeSelf, what: "red packet shown");
        run.Do("call UIRedPacketControl RedPacketBtnOnClick");
        // Before it is ready, a click only opens the tip.
        Assert.True(packet.tipHolder.activeSelf);

        // The pointer is placed on the screen before firing, and each FireControl click then fires
        // one shot.
        run.Do("point 640 400", "call FireControl OnClick");
        run.Until(() => packet.Progress.value == 0.5f, what: "progress");
        // Thirty frames pass before the second shot.
        run.Frames(30);
        run.Do("call FireControl OnClick");
        run.Until(() => packet.StatusLabel.text == "可领取", what: "ready");
        run.Do("call UIRedPacketControl RedPacketBtnOnClick");
        run.Until(() => packet.StatusLabel.text == "已领取", what: "taken");
        Assert.Equal(DateTime.Today, account.BriberyTakenDay);
        // The expected sum spells out the two shots (−2) and the packet's 2000 coins on top of the
        // starting 10000.
        Assert.Equal(10000 - 2 + 2000, account.Coin);
    }
}
