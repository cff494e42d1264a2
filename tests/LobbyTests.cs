/*
 * These tests drive the lobby of a running game client against a test server, both held by a
 * GameRun that each test creates and disposes. Accounts, items, mails, gifts and requests are
 * seeded into Server.State before LoginToLobby; the server-side account it returns is checked
 * beside the client's widgets. UI steps go through run.Do command strings ("call Type Method",
 * "send Object Message", "set Type.field value"), prompts are confirmed by run.Ok with their text,
 * and server replies are awaited with run.Until. Server state changed after login is changed
 * inside lock(run.Server.Sync).
 */
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>Lobby jobs, part 1: profile and rooms, shop and charge, bag and gifts, profile edits, mail, friends, ranking.</summary>
public class LobbyTests
{
    /// <summary>The lobby header, the badges, a locked room refused and an open room entered.</summary>
    [Fact]
    public void ProfileBadgesAndRooms()
    {
        using var run = new GameRun();
        // New-account defaults must be set before LoginToLobby creates the account; here it starts
        // with two TORPEDO_1, which lights the torpedo badge.
        run.Server.State.NewAccountItems["TORPEDO_1"] = 2;
        // LoginToLobby returns the server-side account, so asserts can compare its fields with
        // what the lobby shows.
        var alice = run.LoginToLobby("alice");
        var lobby = GameCenter.UILOBBY;
        // A fresh account shows level 1, 10000 coins, 100 diamonds, VIP0 and the first avatar;
        // later tests work out their coin totals from this 10000.
        Assert.Equal(("alice", "1", "10000", "100", "VIP0", "head-01"),
            (lobby.userNameLabel.text, lobby.userLvLabel.text, lobby.coinLabel.text, lobby.diamondLabel.text, lobby.vipTag.spriteName, lobby.userIcon.spriteName));

        // The welcome mail is unread, a torpedo is in the bag, 100 diamonds pay the next cannon upgrade.
        run.Until(() => lobby.notifyNewMail.activeSelf && lobby.notifyHasTorpedo.activeSelf && lobby.notifyBatteryUpgrade.activeSelf, 10, "badges");
        // Opening and closing the bag is what clears the torpedo badge.
        run.Do("call LobbyWindowControl openWindowBag", "call LobbyWindowControl closeWindowBag");
        run.Until(() => !lobby.notifyHasTorpedo.activeSelf, 10, "torpedo badge cleared");
        // The server keeps NewTask as a string of flag characters; position 1 turns to '1' once
        // the bag has been seen.
        Assert.Equal('1', alice.NewTask[1]);

        // The middle room needs a gun value of 100: centred and clicked, it is refused.
        run.Do("call UIScrollView MoveRelative -1.2,0,0");
        run.Frames(2);
        run.Do("send PVEMiddle OnClick");
        run.Frames(10);
        // Received counts the messages of a type the server got; no IntoShip and a Lobby state
        // show the room was refused on the client.
        Assert.Equal(0, run.Received("IntoShip"));
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));

        // Shifting back by the same 1.2 centres the newbie room again.
        run.Do("call UIScrollView MoveRelative 1.2,0,0");
        run.Frames(2);
        run.Do("send PVENewbie OnClick");
        run.Until(() => run.Received("IntoShip") == 1, 10, "IntoShip sent");
        // The IntoShip request's first integer argument is the chosen room, 1 for the newbie room.
        Assert.Equal(1, run.Server.Socket.Received().First(m => m.Type == "IntoShip").Int(0));
    }

    /// <summary>
    /// The shop's goods over HTTP, its tabs, diamonds bought with coins (once refused for want of
    /// coins), a coin charge the native pay leaves unpaid and its pending-order check, until the pay
    /// provider's notice credits it and raises the VIP level; the first-charge offer and the PC charge page.
    /// </summary>
    [Fact]
    public void ShopAndCharge()
    {
        using var run = new GameRun();
        // 20000 coins pay for exactly one 16000-coin diamond pack: 20000 − 16000 = 4000 remains,
        // too little for a second.
        run.Server.State.NewAccountCoin = 20000;
        var alice = run.LoginToLobby("alice");
        var lobby = GameCenter.UILOBBY;
        var windows = (LobbyWindowControl)GameCenter.WINDOW;
        var shop = windows.windowShop;

        // The first-charge offer can be shown and closed before any charge; after the first paid
        // charge its lobby button is hidden.
        run.Do("call UILobby ShowFirstPayView");
        Assert.True(lobby.firstPayView.activeInHierarchy);
        run.Do("call UILobby CloseFirstPayView");

        run.Do("call LobbyWindowControl OpenShopCoin");
        // The goods arrive over HTTP, so the wait needs both the third coin item's price text and
        // the loading cover gone.
        run.Until(() => shop.coinGeneralItems[2].rmbLabel.text == "98 RMB" && !windows.loading.activeSelf, 10, "goods shown");
        Assert.Equal(("60000 coins", "6 RMB", "16000金币", "10 diamonds"),
            (shop.coinGeneralItems[0].valueLabel.text, shop.coinGeneralItems[0].rmbLabel.text, shop.diamondItems[0].rmbLabel.text, shop.diamondItems[0].valueLabel.text));
        // Each tab switch sets its toggle and then calls the matching Show method; ShowPackage
        // leaves showViewType on Package.
        run.Do("set WindowShop.toggleIAP true", "call WindowShop ShowCoinIAP", "call WindowShop ShowPackage");
        Assert.Equal(ShopViewType.Package, shop.showViewType);
        run.Do("set WindowShop.toggleVip true", "call WindowShop ShowVip");
        // Progress 0/10 with 10 RMB left to VIP1; after a 30 RMB charge it reads 30/50 with 20
        // left, so moneyLabel is the next threshold minus the recharged sum.
        Assert.Equal(("0/10", "10", "VIP1"), (shop.progressLabel.text, shop.moneyLabel.text, shop.nextVipTag.spriteName));

        // 10 diamonds cost 16000 of the 20000 coins; a second buy lacks coins.
        run.Do("set WindowShop.toggleDiamond true", "call WindowShop ShowDiamond", "send DiamondItem1 OnClick");
        // Ok confirms the prompt that shows this text.
        run.Ok("Buy diamonds?");
        // 100 + 10 = 110 diamonds and 20000 − 16000 = 4000 coins, once the loading cover hides.
        run.Until(() => lobby.diamondLabel.text == "110" && lobby.coinLabel.text == "4000" && !windows.loading.activeSelf, 10, "diamonds bought");
        run.Do("send DiamondItem1 OnClick");
        run.Ok("Buy diamonds?");
        // The second buy passes the confirm prompt and is refused, leaving the account at 4000
        // coins and 110 diamonds.
        run.Ok("Not enough coins.");
        Assert.Equal((4000, 110), (alice.Coin, alice.Diamond));

        // 30 RMB of coins by Alipay: the pay answers cancelled, the order stays pending and is checked again.
        run.Do("set WindowShop.toggleCoin true", "call WindowShop ShowCoin", "send CoinItem2 OnClick");
        // CoinItem2 opens the payment panel for the 30 RMB coin package.
        Assert.Equal("30 RMB", shop.paymentMoneyLabel.text);
        // The native Alipay call answers cancelled in this run, while the order it created stays
        // on the server.
        run.Do("call WindowShop OnUserChargeMoneyByAlipay");
        run.Ok("Payment cancelled.");
        // The logged order carries the union_charge URL on the harness's HTTP port.
        Assert.Matches("Ali Pay Order : .*\"url\":\"http://127.0.0.1:" + GameRun.HttpPort + "/union_charge\"", run.Log);
        // Single asserts the attempt created exactly one charge order.
        var order = run.Server.State.ChargeOrders.Values.Single();
        // PayType "2" marks the order as paid by Alipay.
        run.Until(() => order.PayType == "2", 10, "Alipay chosen for the order");
        Assert.False(order.Paid);
        // Two or more EvroTixBuy requests show the client asked about the pending order again
        // after the cancel, while its id stays in the OrderCheckList pref.
        run.Until(() => run.Received("EvroTixBuy") >= 2, 10, "pending order checked");
        Assert.Contains(order.Id, PlayerPrefs.GetString("OrderCheckList"));
        Assert.Equal(4000, alice.Coin);

        // The pay provider's notice: the next check credits 330000 coins and 30 RMB (VIP1), once.
        lock (run.Server.Sync)
        {
            // Setting Paid under the server's lock stands for the provider's notice; the client's
            // next pending check is what credits it.
            order.Paid = true;
        }
        // 4000 + 330000 = 334000 coins.
        run.Until(() => lobby.coinLabel.text == "334000", 10, "coins credited");
        // Once credited, the id leaves OrderCheckList, so later checks do not credit it again.
        run.Until(() => !PlayerPrefs.GetString("OrderCheckList").Contains(order.Id), 10, "order no longer pending");
        // 30 RMB reaches VIP1; progress reads 30/50 with 50 − 30 = 20 left, and the first-charge
        // button is hidden.
        Assert.Equal(("VIP1", "30/50", "20", false), (lobby.vipTag.spriteName, shop.progressLabel.text, shop.moneyLabel.text, lobby.firstPayButton.activeSelf));
        Assert.Equal((334000, 1, 30), (alice.Coin, alice.Vip, alice.SumRecharge));

        // The PC charge page opens in the browser with the account's username; closing the shop
        // deactivates its window.
        run.Do("call WindowShop OnEvroTixUserPCCharge", "call LobbyWindowControl CloseShop");
        Assert.Contains("Application.OpenURL: https://pay.example/pay/Alipay.aspx?game=3DFish&username=alice", run.Log);
        Assert.False(shop.gameObject.activeSelf);
    }

    /// <summary>
    /// The bag's items; selling more torpedoes than owned is cut to the owned count, two are sold;
    /// a gift to an empty id is not offered (and refused), one to bob arrives; the gift records list both ways.
    /// </summary>
    [Fact]
    public void BagSaleGiftsAndRecords()
    {
        using var run = new GameRun();
        // bob exists before login so his Puid can be given to and his items read afterwards.
        var bob = run.Server.State.AddAccount(1, "bob", "secret2", "bob");
        // Three TORPEDO_1 join the three of each tool a new account gets, giving the four counts
        // checked below.
        run.Server.State.NewAccountItems["TORPEDO_1"] = 3;
        var alice = run.LoginToLobby("alice");
        // A gift from bob an hour ago gives the record tab a received entry beside the one sent
        // later.
        run.Server.State.Gifts.Add(new Gift { From = bob, To = alice, ItemId = "TOOLSLOCK", Count = 2, Time = DateTime.Now.AddHours(-1) });
        var bag = ((LobbyWindowControl)GameCenter.WINDOW).windowBag;

        run.Do("call LobbyWindowControl openWindowBag");
        Assert.Equal((alice.Puid, "10000"), (bag.idLabel.text, bag.coinLabel.text));
        // Only slots whose count label is visible hold items; both lists are sorted because slot
        // order is not asserted.
        var counts = bag.items.Where(i => i.countLabel.gameObject.activeSelf).Select(i => i.GetSelfIwc().id + "x" + i.countLabel.text);
        Assert.Equal(new[] { "TOOLSLOCKx3", "TOOLSAUTOx3", "TOOLSRAGEx3", "TORPEDO_1x3" }.OrderBy(s => s), counts.OrderBy(s => s));
        // Bag slots are named BagItem1 upward, so the 0-based index plus one gives the object
        // name.
        var torpedo = "BagItem" + (bag.items.FindIndex(i => i.GetSelfIwc().id == "TORPEDO_1") + 1);

        // CorrectInput cuts the typed 99 down to the 3 owned.
        run.Do("send " + torpedo + " OnClick", "call UIHandleItem OpenSaleItem", "set UIHandleItem.saleNumInputLabel 99", "call UIHandleItem CorrectInput");
        Assert.Equal("3", bag.handleItem.saleNumInputLabel.value);
        // Two sold for 20000 coins, 10000 each: 10000 + 20000 = 30000 coins and 3 − 2 = 1 torpedo
        // left.
        run.Do("set UIHandleItem.saleNumInputLabel 2", "call UIHandleItem CorrectInput", "call UIHandleItem SaleItem");
        run.Ok("Sell this item?");
        run.Ok("Sold for 20000 coins.");
        Assert.Equal(("30000", "1"), (bag.coinLabel.text, bag.items.Single(i => i.GetSelfIwc().id == "TORPEDO_1").countLabel.text));
        Assert.Equal((30000, 1), (alice.Coin, alice.Items["TORPEDO_1"]));

        // With a count of 1 but no player id, CorrectInput leaves the Give button disabled.
        run.Do("call UIHandleItem CloseSaleItem", "call UIHandleItem OpenGiveItem", "set UIHandleItem.giveNumInputLabel 1", "call UIHandleItem CorrectInput");
        Assert.False(bag.handleItem.buttonGive.isEnabled);
        // Calling GiveItem past the disabled button still shows the cost prompt and then the
        // server's refusal.
        run.Do("call UIHandleItem GiveItem");
        run.Ok("Giving costs 10 coins. Continue?");
        run.Ok("No player with this id.");
        // With bob's Puid the gift goes through: 30000 − 10 = 29990 coins, alice's torpedo 1 → 0
        // and bob's 0 → 1.
        run.Do("set UIHandleItem.giveInputLabel " + bob.Puid, "call UIHandleItem CorrectInput", "call UIHandleItem GiveItem");
        run.Ok("Giving costs 10 coins. Continue?");
        run.Ok("Gift sent.");
        Assert.Equal((29990, 0, 1), (alice.Coin, alice.Items["TORPEDO_1"], bob.Items["TORPEDO_1"]));
        // With none left, the torpedo slot shows no count.
        Assert.DoesNotContain(bag.items, i => i.countLabel.gameObject.activeSelf && i.GetSelfIwc().id == "TORPEDO_1");

        run.Do("call LobbyWindowControl closeWindowBag", "call LobbyWindowControl openWindowMail", "set WindowMail.toggleRecord true", "call WindowMail ClickRecordBox");
        var mail = ((LobbyWindowControl)GameCenter.WINDOW).windowMail;
        // The record rows are filled from a server reply, so the wait is for the second row's
        // title.
        run.Until(() => mail.recordItems[1].titleLabel.text != "", 10, "gift records");
        // Row 1 is the gift just sent to bob, row 2 the one received from him.
        Assert.Equal(("赠送礼物给<bob>", "收到来自<bob>的礼物"), (mail.recordItems[0].titleLabel.text, mail.recordItems[1].titleLabel.text));
        // Opening the received record shows bob as sender and the gift's item and count as its
        // attachment.
        run.Do("send RecordRow2 OnClick");
        Assert.Equal(("bob", "TOOLSLOCK", "2"), (mail.nameLabel.text, mail.annexItems[0].GetSelfIwc().id, mail.annexItems[0].countLabel.text));
    }

    /// <summary>Thirteen kinds of items: sold down to twelve, the thirteenth slot hides; it shows again once the welcome mail brings the kind back.</summary>
    [Fact]
    public void BagShowsItsThirteenthSlotAgain()
    {
        // beforeBoot runs before the client loads, adding SHELL_1 to SHELL_4 with indexes 101 to
        // 104 to the item database so the bag can show them.
        using var run = new GameRun(beforeBoot: () => ((GameDatabase)Resources.Load("Database/GameDatabase")).itemInfoes.AddRange(
            Enumerable.Range(1, 4).Select(i => new ItemInfo { id = "SHELL_" + i, index = 100 + i })));
        // setup changes the account at login: 6 torpedoes + 4 shells + 3 starting tools = 13
        // kinds, filling slot index 12.
        run.LoginToLobby("alice", setup: a =>
        {
            foreach (var id in new[] { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3", "TORPEDO_4", "TORPEDO_5", "TORPEDO_6", "SHELL_1", "SHELL_2", "SHELL_3", "SHELL_4" })
            {
                a.Items[id] = 1;
            }
        });
        var bag = ((LobbyWindowControl)GameCenter.WINDOW).windowBag;
        run.Do("call LobbyWindowControl openWindowBag");
        Assert.True(bag.items[12].gameObject.activeSelf);
        var torpedo = "BagItem" + (bag.items.FindIndex(i => i.GetSelfIwc().id == "TORPEDO_1") + 1);
        // Selling the only TORPEDO_1 for 10000 coins leaves twelve kinds, so slot index 12 hides.
        run.Do("send " + torpedo + " OnClick", "call UIHandleItem OpenSaleItem", "set UIHandleItem.saleNumInputLabel 1", "call UIHandleItem CorrectInput", "call UIHandleItem SaleItem");
        run.Ok("Sell this item?");
        run.Ok("Sold for 10000 coins.");
        Assert.False(bag.items[12].gameObject.activeSelf);

        run.Do("call UIHandleItem CloseSaleItem", "call LobbyWindowControl closeWindowBag", "call LobbyWindowControl openWindowMail");
        run.Frames(2);
        // The welcome mail's attachment includes a TORPEDO_1, so claiming it brings back the
        // thirteenth kind.
        run.Do("send MailRow1 OnClick", "call WindowMail GetMailAnnex");
        // NowUser is the client's copy of the account, updated once the claim reply arrives.
        run.Until(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 1, 10, "attachment claimed");
        run.Do("call LobbyWindowControl closeWindowMail", "call LobbyWindowControl openWindowBag");
        // Reopened, the bag shows slot index 12 again, holding SHELL_4.
        Assert.Equal((true, "SHELL_4"), (bag.items[12].gameObject.activeSelf, bag.items[12].GetSelfIwc().id));
    }

    /// <summary>
    /// Nickname (not while empty) and avatar; the second password, then the login password (once
    /// refused for a wrong old one); a phone bound with the code sent to it (not to a 10-digit
    /// number); a gift code opened (once refused as wrong).
    /// </summary>
    [Fact]
    public void ProfileEdits()
    {
        using var run = new GameRun();
        var alice = run.LoginToLobby("alice");
        var lobby = GameCenter.UILOBBY;
        var bag = ((LobbyWindowControl)GameCenter.WINDOW).windowBag;

        // With an empty name, CorrectInput disables the rename button.
        run.Do("call LobbyWindowControl openWindowBag", "call WindowBag openChangeName", "set WindowBag.nameInputLabel \"\"", "call WindowBag CorrectInput");
        Assert.False(bag.buttonChangeName.isEnabled);
        run.Do("set WindowBag.nameInputLabel Alicia", "call WindowBag CorrectInput", "call WindowBag OnCahangeUserName", "call WindowBag closeChangeName");
        run.Until(() => lobby.userNameLabel.text == "Alicia", 10, "new name");
        // Clicking userIcon3 stores AvatarIndex 2 and shows the head-03 sprite.
        run.Do("call WindowBag openChangeIcon", "send userIcon3 OnClick", "call WindowBag OnChangeUserIcon", "call WindowBag closeChangeIcon");
        run.Until(() => lobby.userIcon.spriteName == "head-03", 10, "new avatar");
        Assert.Equal(("Alicia", "head-03"), (bag.nickNameLabel.text, bag.userIcon.spriteName));
        Assert.Equal(("Alicia", 2), (alice.Nickname, alice.AvatarIndex));

        // The old value given for the second password is the login password secret1; the server
        // stores the MD5 of the new one.
        run.Do("call WindowBag OpenChangeSecondPass", "set WindowBag.oldPassInput secret1", "set WindowBag.newPassInput bankpass1", "set WindowBag.newPassRepInput bankpass1", "call WindowBag ChangePass");
        run.Ok("The second password is changed");
        Assert.Equal(Crypto.Md5("bankpass1"), alice.SecondPasswordMd5);
        // A wrong old password is refused; the panel stays open, so only oldPassInput is set again
        // for the retry.
        run.Do("call WindowBag OpenChangePass", "set WindowBag.oldPassInput wrongpass", "set WindowBag.newPassInput newpass1", "set WindowBag.newPassRepInput newpass1", "call WindowBag ChangePass");
        run.Ok("The old password is wrong");
        run.Do("set WindowBag.oldPassInput secret1", "call WindowBag ChangePass");
        run.Ok("The password is changed");
        run.Until(() => alice.Password == "newpass1", 10, "password stored");
        // A successful change closes the password panel.
        Assert.False(bag.changePassHolder.activeSelf);

        // The bind panel first asks the server for the binding state, so the wait is for the
        // not-bound holder with the waiting holder hidden.
        run.Do("call WindowBag openBindPhone");
        run.Until(() => bag.notBindHolder.activeSelf && !bag.checkBindWaitingHolder.activeSelf, 10, "not bound");
        // A 10-digit number keeps the send-code button disabled; the 11-digit one enables it.
        run.Do("set WindowBag.bindPhoneInput 1380013800", "call WindowBag CorrectInput");
        Assert.False(bag.buttonSendCode.isEnabled);
        run.Do("set WindowBag.bindPhoneInput 13800138000", "call WindowBag CorrectInput", "call WindowBag OnEvroTixUserSendPhoneCodeForBindingPhone");
        run.Ok("The code has been sent to 13800138000");
        // The code typed is the one the server recorded for the number.
        run.Do("set WindowBag.bindPhoneCaptchaInput " + run.Server.State.PhoneCodes["13800138000"], "call WindowBag CorrectInput");
        // Once a code is typed, the send-code button is disabled again.
        Assert.False(bag.buttonSendCode.isEnabled);
        run.Do("call WindowBag OnEvroTixUserBindPhone");
        run.Ok("The phone is bound");
        run.Until(() => bag.isBindHolder.activeSelf, 10, "bound");
        // The label masks all but the last four digits.
        Assert.Equal(("*******8000", "13800138000"), (bag.bindPhoneNumberLabel.text, alice.Phone));
        run.Do("call WindowBag closeBindPhone", "call LobbyWindowControl closeWindowBag");

        run.Do("call UILobby ShowExchangeView", "set UILobby.exchangeInput WELCOME", "call UILobby CorrectInput", "call UILobby OnUserOpenPackage");
        run.Ok("Wrong code.");
        // WELCOME is refused and WELCOME2U opens: 10000 + 5000 = 15000 coins and one torpedo.
        run.Do("call UILobby ShowExchangeView", "set UILobby.exchangeInput WELCOME2U", "call UILobby CorrectInput", "call UILobby OnUserOpenPackage");
        run.Ok("Package opened.");
        Assert.Equal(("15000", 1), (lobby.coinLabel.text, GameCenter.NowUser.GetItemCount("TORPEDO_1")));
        Assert.Equal((15000, 1), (alice.Coin, alice.Items["TORPEDO_1"]));
    }

    /// <summary>
    /// The welcome mail from login and a notice pushed later; the notice read and deleted; the
    /// welcome mail, whose attachment bars deleting it, claimed (coins and two torpedoes credited).
    /// </summary>
    [Fact]
    public void MailReadClaimDelete()
    {
        using var run = new GameRun();
        var alice = run.LoginToLobby("alice");
        var lobby = GameCenter.UILOBBY;
        lock (run.Server.Sync)
        {
            // SendMail pushes the mail to the logged-in client, so the lobby learns of it without
            // reloading.
            run.Server.SendMail(alice, new Mail { Title = "Notice", Content = "The sea is calm today." });
        }
        // Two mails: the welcome mail from login and the notice.
        run.Until(() => GameCenter.NowUserMailList.Count == 2 && lobby.notifyNewMail.activeSelf, 10, "two mails, unread");
        var mail = ((LobbyWindowControl)GameCenter.WINDOW).windowMail;

        run.Do("call LobbyWindowControl openWindowMail");
        // Row 1 is the welcome mail marked as having an attachment, row 2 the notice, row 3
        // hidden.
        Assert.Equal(("Welcome", "附件", "Notice", false), (mail.items[0].titleLabel.text, mail.items[0].annexLabel.text, mail.items[1].titleLabel.text, mail.items[2].gameObject.activeSelf));
        // Two frames let the mail list lay out before rows are clicked.
        run.Frames(2);
        run.Do("send MailRow2 OnClick");
        Assert.Equal(("System", "The sea is calm today."), (mail.nameLabel.text, mail.descLabel.text));
        // A black icon marks a row as read once the server confirms the read.
        run.Until(() => mail.items[1].icon.color == Color.black, 10, "notice read");
        // DelMail deletes the selected mail on the server as well as in the list.
        run.Do("call WindowMail DelMail");
        run.Until(() => !mail.items[1].gameObject.activeSelf, 10, "notice deleted");
        Assert.DoesNotContain(run.Server.State.MailsOf(alice), m => m.Title == "Notice");

        run.Do("send MailRow1 OnClick");
        // A mail with an attachment hides the delete button and shows the claim button.
        Assert.Equal((false, true), (mail.buttonDelOne.gameObject.activeSelf, mail.buttonGetOne.gameObject.activeSelf));
        Assert.Equal(("TORPEDO_1 1", "TORPEDO_2 1", "COIN 2000"), (Annex(mail, 0), Annex(mail, 1), Annex(mail, 2)));
        // Claiming adds 10000 + 2000 = 12000 coins and the two torpedoes, and hides the attachment
        // view.
        run.Do("call WindowMail GetMailAnnex");
        run.Until(() => !mail.scrollView.gameObject.activeSelf && lobby.coinLabel.text == "12000", 10, "attachment claimed");
        Assert.Equal((1, 1), (GameCenter.NowUser.GetItemCount("TORPEDO_1"), GameCenter.NowUser.GetItemCount("TORPEDO_2")));
        // The claimed mail is kept with IsGet set rather than deleted.
        Assert.Equal((12000, 1, 1, true), (alice.Coin, alice.Items["TORPEDO_1"], alice.Items["TORPEDO_2"], alice.Mails.Single().IsGet));
        run.Until(() => !lobby.notifyNewMail.activeSelf, 10, "no unread mail");
    }

    /// <summary>
    /// Formats one attachment row as its item id and count text, so the rows can be compared as
    /// plain strings.
    /// </summary>
    static string Annex(WindowMail mail, int index)
    {
        return mail.annexItems[index].GetSelfIwc().id + " " + mail.annexItems[index].countLabel.text;
    }

    /// <summary>
    /// Two friends, one removed, the other sent a message; two requests, one accepted, one refused;
    /// a friend added by id (not by an empty id nor one's own); two messages from a friend, one read,
    /// answered and deleted.
    /// </summary>
    [Fact]
    public void FriendsRequestsAndMessages()
    {
        using var run = new GameRun();
        var state = run.Server.State;
        var bob = state.AddAccount(1, "bob", "pw", "bob");
        var carol = state.AddAccount(1, "carol", "pw", "carol");
        var dave = state.AddAccount(1, "dave", "pw", "dave");
        var erin = state.AddAccount(1, "erin", "pw", "erin");
        var alice = run.LoginToLobby("alice");
        lock (run.Server.Sync)
        {
            // Friendships are set on both sides; two requests to alice and two Type 1 messages
            // from bob follow.
            alice.Friends.AddRange(new[] { bob, carol });
            bob.Friends.Add(alice);
            carol.Friends.Add(alice);
            state.AddFriendRequest(dave, alice);
            state.AddFriendRequest(erin, alice);
            run.Server.SendMail(alice, new Mail { Type = 1, Sender = bob, Title = "bob sent you a message", Content = "Hello!" });
            run.Server.SendMail(alice, new Mail { Type = 1, Sender = bob, Title = "bob sent you a message", Content = "Fishing tonight?" });
        }
        var friend = ((LobbyWindowControl)GameCenter.WINDOW).windowFriend;

        run.Do("call LobbyWindowControl openWindowFriend");
        // The label shows two friends against a cap of 10.
        run.Until(() => friend.numLabel.text == "2/10", 10, "friend list");
        Assert.Equal(("bob", bob.Puid, "carol"), (friend.friendItems[0].nameLabel.text, friend.friendItems[0].idLable.text, friend.friendItems[1].nameLabel.text));
        // Row 2 is carol; removing her also empties her own friend list.
        run.Do("send FriendRow2 RemoveFriend");
        run.Ok("Remove this friend?");
        run.Until(() => friend.numLabel.text == "1/10" && !friend.friendItems[1].gameObject.activeSelf, 10, "carol removed");
        Assert.Equal(("bob", 0), (string.Join(",", alice.Friends.Select(f => f.Nickname)), carol.Friends.Count));
        // A message to a friend reaches him as a Type 1 mail titled with alice's name.
        run.Do("send FriendRow1 OnUserSendMessage", "set WindowFriend.sendMsgInputLabel \"Hi bob\"", "call WindowFriend CorrectInput", "call WindowFriend OnUserSendMessage");
        // The null check covers bob's mail list before any mail reaches it.
        run.Until(() => bob.Mails != null && bob.Mails.Any(m => m.Content == "Hi bob"), 10, "message to bob");
        Assert.Equal(("alice sent you a message", 1), (bob.Mails.Last().Title, bob.Mails.Last().Type));

        run.Do("set WindowFriend.toggleRequest true", "call WindowFriend ShowRequest");
        run.Until(() => friend.requestItems[1].nameLabel.text == "erin", 10, "requests");
        Assert.Equal("dave", friend.requestItems[0].nameLabel.text);
        // Agreeing to dave in row 1 moves erin up and hides row 2.
        run.Do("send RequestRow1 Agree");
        run.Until(() => friend.requestItems[0].nameLabel.text == "erin" && !friend.requestItems[1].gameObject.activeSelf, 10, "dave accepted");
        // Refusing erin leaves no requests, so the no-data label appears.
        run.Do("send RequestRow1 Refuse");
        run.Until(() => friend.noDataLabel.text == "暂无请求记录", 10, "erin refused");
        // dave is now a friend and neither request remains on the server.
        Assert.Equal(("bob,dave", 0), (string.Join(",", alice.Friends.Select(f => f.Nickname)), state.FriendRequests.Count));

        // An empty id disables the add button.
        run.Do("set WindowFriend.toggleAdd true", "call WindowFriend ShowAdd", "set WindowFriend.idInputLable \"\"", "call WindowFriend CorrectInput");
        Assert.False(friend.buttenAdd.isEnabled);
        // alice's own id is refused with the same message as an unknown id.
        run.Do("set WindowFriend.idInputLable " + alice.Puid, "call WindowFriend CorrectInput", "call WindowFriend AddFriend");
        run.Ok("No player with this id.");
        run.Do("set WindowFriend.idInputLable " + erin.Puid, "call WindowFriend CorrectInput", "call WindowFriend AddFriend");
        run.Ok("Friend request sent.");
        // The new request to erin is recorded as coming from alice.
        Assert.Equal(alice, state.FriendRequests.Single(r => r.To == erin).From);

        run.Do("set WindowFriend.toggleMessage true", "call WindowFriend ShowMessage");
        // Both messages from bob are listed; row 3 stays hidden.
        Assert.Equal(("bob sent you a message", true, false), (friend.messageItems[0].titleLabel.text, friend.messageItems[1].gameObject.activeSelf, friend.messageItems[2].gameObject.activeSelf));
        run.Frames(2);
        run.Do("send MessageRow2 OnClick");
        Assert.Equal("Fishing tonight?", friend.descLabel.text);
        run.Until(() => friend.messageItems[1].icon.color == Color.black, 10, "message read");
        // The reply goes to the open message's sender, bob.
        run.Do("call WindowFriend OpenReturnMessageWindow", "set WindowFriend.sendMsgInputLabel Sure!", "call WindowFriend CorrectInput", "call WindowFriend OnUserSendMessage");
        run.Until(() => bob.Mails.Any(m => m.Content == "Sure!"), 10, "answer to bob");
        // Deleting the opened message leaves only "Hello!" among alice's Type 1 mails.
        run.Do("call WindowFriend DelMessage");
        run.Until(() => !friend.messageItems[1].gameObject.activeSelf, 10, "message deleted");
        Assert.Equal(new[] { "Hello!" }, alice.Mails.Where(m => m.Type == 1).Select(m => m.Content));
    }

    /// <summary>
    /// Long lists: a friend removed and a request refused while the list is scrolled to its end; a
    /// mail's five attachments scrolled through; a message and a mail deleted while the next unread
    /// one is opened, whose read comes back with nothing selected.
    /// </summary>
    [Fact]
    public void LongListsScrollAndShrink()
    {
        using var run = new GameRun();
        var state = run.Server.State;
        // Six friends and six fans; the fans are used only as senders of friend requests.
        var friends = new[] { "bob", "carol", "dave", "erin", "frank", "grace" }.Select(n => state.AddAccount(1, n, "pw", n)).ToArray();
        var fans = Enumerable.Range(1, 6).Select(i => state.AddAccount(1, "fan" + i, "pw", "fan" + i)).ToArray();
        // Seeding in setup puts every list on the account before the client logs in.
        run.LoginToLobby("alice", setup: a =>
        {
            a.Friends.AddRange(friends);
            Array.ForEach(friends, f => f.Friends.Add(a));
            Array.ForEach(fans, f => state.AddFriendRequest(f, a));
            // The Parts mail has five attachments, more than the three attachment rows can show at
            // once.
            state.AddMail(a, new Mail { Title = "Parts", Items = { { "TORPEDO_1", 1 }, { "TORPEDO_2", 1 }, { "TORPEDO_3", 1 }, { "TORPEDO_4", 1 }, { "TORPEDO_5", 1 } } });
            // Notices and friend messages are added in turns, six of each.
            for (int i = 1; i <= 6; i++)
            {
                state.AddMail(a, new Mail { Title = "Notice " + i, Content = "Notice " + i });
                state.AddMail(a, new Mail { Type = 1, Sender = friends[0], Title = "bob sent you a message", Content = "Message " + i });
            }
        });
        var friend = ((LobbyWindowControl)GameCenter.WINDOW).windowFriend;
        var mail = ((LobbyWindowControl)GameCenter.WINDOW).windowMail;

        // Scrolled down by 3.5 rows, rows 1 to 4 hold friends 5, 6, 3, 4; with erin (4) gone, grace moves up and the last row empties.
        run.Do("call LobbyWindowControl openWindowFriend");
        run.Until(() => friend.numLabel.text == "6/10", 10, "six friends");
        run.Frames(2);
        // The scroll is moved by calling the view directly; 350 is 3.5 rows.
        friend.friendScrollView.MoveRelative(new Vector3(0, 350, 0));
        // At this scroll FriendRow4 holds erin.
        run.Do("send FriendRow4 RemoveFriend");
        run.Ok("Remove this friend?");
        run.Until(() => friend.numLabel.text == "5/10", 10, "erin removed");
        // Row 1 now holds grace, row 2 is empty and row 4 holds frank.
        Assert.Equal(("grace", false, "frank"), (friend.friendItems[0].nameLabel.text, friend.friendItems[1].gameObject.activeSelf, friend.friendItems[3].nameLabel.text));

        run.Do("set WindowFriend.toggleRequest true", "call WindowFriend ShowRequest");
        run.Until(() => friend.requestItems[3].nameLabel.text == "fan4", 10, "six requests");
        run.Frames(2);
        // The same scroll on the request list puts fan4 in RequestRow4.
        friend.requestScrollView.MoveRelative(new Vector3(0, 350, 0));
        run.Do("send RequestRow4 Refuse");
        run.Until(() => state.FriendRequests.Count == 5 && friend.requestItems[3].nameLabel.text == "fan5", 10, "fan4 refused");
        // After the refusal fan6 moves to row 1 and row 2 empties.
        Assert.Equal(("fan6", false), (friend.requestItems[0].nameLabel.text, friend.requestItems[1].gameObject.activeSelf));

        // A message deleted while the next unread one is opened: its read comes back with nothing selected.
        run.Do("set WindowFriend.toggleMessage true", "call WindowFriend ShowMessage");
        run.Frames(2);
        run.Do("send MessageRow1 OnClick");
        run.Until(() => friend.messageItems[0].icon.color == Color.black, 10, "message 1 read");
        // Message 1 is deleted and row 2 opened in one step, so the read reply for message 2
        // arrives after the list has shrunk.
        run.Do("call WindowFriend DelMessage", "send MessageRow2 OnClick");
        // The read is checked on the client's mail list, where message 2 must be marked read.
        run.Until(() => GameCenter.NowUserMailList.Values.Single(m => m.content == "Message 2").isRead, 10, "message 2 read");

        run.Do("call LobbyWindowControl closeWindowFriend", "call LobbyWindowControl openWindowMail");
        run.Frames(2);
        // Mail rows run welcome, Parts, then notices, so MailRow2 opens Parts.
        run.Do("send MailRow2 OnClick");
        run.Frames(2);
        // Unscrolled, the three rows show attachments 1 to 3.
        Assert.Equal(("TORPEDO_1 1", "TORPEDO_2 1", "TORPEDO_3 1"), (Annex(mail, 0), Annex(mail, 1), Annex(mail, 2)));
        // Scrolled down by 4.5 rows, the three rows hold attachments 4, 5 and (wrapping no further than the last) 3.
        mail.annexScrollView.MoveRelative(new Vector3(0, 450, 0));
        Assert.Equal(("TORPEDO_4 1", "TORPEDO_5 1", "TORPEDO_3 1"), (Annex(mail, 0), Annex(mail, 1), Annex(mail, 2)));
        // The same for a mail.
        run.Do("send MailRow3 OnClick");
        run.Until(() => mail.items[2].icon.color == Color.black, 10, "notice 1 read");
        // Deleting Notice 1 and opening MailRow4 in one step repeats the message case for mails.
        run.Do("call WindowMail DelMail", "send MailRow4 OnClick");
        run.Until(() => GameCenter.NowUserMailList.Values.Single(m => m.content == "Notice 2").isRead, 10, "notice 2 read");
        run.Frames(2);
        // The sequence must leave no IndexOutOfRangeException in the client log.
        Assert.DoesNotContain("IndexOutOfRangeException", run.Log);
    }

    /// <summary>The four daily boards with their rewards and the player's own row, unranked (no reward) where it has no value.</summary>
    [Fact]
    public void RankingBoards()
    {
        using var run = new GameRun();
        var bob = run.Server.State.AddAccount(1, "bob", "pw", "bob");
        var carol = run.Server.State.AddAccount(1, "carol", "pw", "carol");
        var alice = run.LoginToLobby("alice");
        lock (run.Server.Sync)
        {
            (bob.Exp, bob.Coin, bob.Vip, carol.Exp, carol.Coin) = (800, 50000, 2, 300, 30000);
            // CountToday adds to today's count for the given board, here items sold.
            bob.CountToday(BagArea.BOARD_ITEM_USE_SALE, 5);
            carol.CountToday(BagArea.BOARD_ITEM_USE_SALE, 7);
            alice.CountToday(BagArea.BOARD_ITEM_GIVE, 4);
        }
        var rank = ((LobbyWindowControl)GameCenter.WINDOW).windowRank;

        // Opening the rank window shows the new-players board first.
        run.Do("call LobbyWindowControl openWindowRank");
        run.Until(() => rank.newItems[0].nameLabel.text == "bob", 10, "new players");
        // bob's 800 exp ranks first with VIP2, the first-place sprite and a 100 reward; carol is
        // second and row 3 stays hidden.
        Assert.Equal(("800", "VIP2", "PVPranking1", "100", "carol", false), (rank.newItems[0].valueLabel.text, rank.newItems[0].vipTag.spriteName, rank.newItems[0].rankSp.spriteName,
            rank.newItems[0].rewardValueLabel.text, rank.newItems[1].nameLabel.text, rank.newItems[2].gameObject.activeSelf));
        // alice's own row is unranked with no reward text.
        Assert.Equal(("alice", true, "无"), (rank.selfNewItem.nameLabel.text, rank.selfNewItem.noRank.activeSelf, rank.selfNewItem.rewardValueLabel.text));

        run.Do("set WindowRank.toggleUse true", "call WindowRank ClickItemUseBox");
        // Items sold: carol's 7 outranks bob's 5.
        run.Until(() => rank.useItems[0].nameLabel.text == "carol", 10, "items sold");
        Assert.Equal(("7", "bob", "5"), (rank.useItems[0].valueLabel.text, rank.useItems[1].nameLabel.text, rank.useItems[1].valueLabel.text));
        run.Do("set WindowRank.toggleGive true", "call WindowRank ClickItemGiveBox");
        // alice's 4 gifts rank her first, so her own row shows first place.
        run.Until(() => rank.giveItems[0].nameLabel.text == "alice", 10, "items given");
        Assert.Equal(("PVPranking1", false), (rank.selfGiveItem.rankSp.spriteName, rank.selfGiveItem.noRank.activeSelf));
        run.Do("set WindowRank.toggleCoin true", "call WindowRank ClickCoinBox");
        // Coins 50000, 30000, 10000 put alice third, whose reward is 30 diamonds.
        run.Until(() => rank.coinItems[2].nameLabel.text == "alice", 10, "coins");
        Assert.Equal(("bob", "50000", "PVPranking3", "diamond", "30"), (rank.coinItems[0].nameLabel.text, rank.coinItems[0].valueLabel.text,
            rank.selfCoinItem.rankSp.spriteName, rank.selfCoinItem.rewardIcon.spriteName, rank.selfCoinItem.rewardValueLabel.text));
        // One TopBoardDay request per board, with boards 1 to 4 in the order opened.
        Assert.Equal(new[] { 1, 2, 3, 4 }, run.Server.Socket.Received().Where(m => m.Type == "TopBoardDay").Select(m => m.Int(0)));
    }
}
