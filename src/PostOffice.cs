/*
 * PostOfficeConnection connects on a background thread, reads newline-separated JSON into a locked
 * queue and writes outgoing lines; PostOffice and DroidPostOffice each own one and drain it in
 * Update. PostOffice.onMessage routes each message by its type to GameCenter handlers, most first
 * passing through isDoneOrShown so that errors reach the user and only successes act. Fishing-room
 * messages are gated by isInRoom and isRoomReady. Fish and tides that arrive before the Game scene
 * is ready are held in SceneFishStore or SceneStartWithFormaiton. The client field ties each
 * reader thread to its line, so a thread left over from a stopped line does not touch isConnected
 * or isConnecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// One socket line to the game server, shared by PostOffice and DroidPostOffice. Every message is
/// one JSON object on one line (UTF-8, MiniJSON): out {"type":"&lt;NetMessageType&gt;","args":[...]},
/// in {"type":"&lt;name&gt;","code":&lt;ErrorDefine&gt;,...fields}. A thread reads the lines and queues them;
/// the owner takes them on the main thread.
/// </summary>
public class PostOfficeConnection
{
    /// <summary>
    /// The current line's client; each reader thread compares it with its own to know whether it
    /// still owns the connection.
    /// </summary>
    private TcpClient client;
    /// <summary>
    /// Assigned by the reader thread once connected; Send writes to it from the main thread.
    /// </summary>
    private Stream stream;
    /// <summary>
    /// volatile because the reader thread sets these flags while the main thread reads them through
    /// Start, Send and the properties.
    /// </summary>
    private volatile bool isConnected;
    private volatile bool isConnecting;
    private volatile bool isClosedOnTimeOut;
    /// <summary>
    /// Lines read but not yet handled; every access locks the queue itself, because the reader
    /// thread and Dispatch share it.
    /// </summary>
    private readonly Queue<string> inBox = new Queue<string>();

    public bool IsConnected
    {
        get { return isConnected; }
    }

    /// <summary>
    /// Stays set after a read timed out until the next Start clears it, so the owner can tell a
    /// timeout from another kind of close.
    /// </summary>
    public bool IsClosedOnTimeOut
    {
        get { return isClosedOnTimeOut; }
    }

    /// <summary>
    /// Connects in the background. A call while connected or while connecting does nothing, so the
    /// callers' retries do not open a second line.
    /// </summary>
    public void Start(string host, int port)
    {
        if (isConnected || isConnecting)
        {
            return;
        }
        // Set before the thread starts, so a second Start in the same frame returns early.
        isConnecting = true;
        isClosedOnTimeOut = false;
        TcpClient newClient = new TcpClient();
        // client points to the new instance before the thread runs; run compares against it to
        // notice a Stop or a newer Start.
        client = newClient;
        Thread thread = new Thread(() => run(newClient, host, port));
        // A background thread does not keep the process alive when the game exits.
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        // Clearing client first lets the running reader thread see that it is no longer current,
        // so it leaves the flags alone when it ends.
        TcpClient oldClient = client;
        client = null;
        isConnected = false;
        isConnecting = false;
        if (oldClient != null)
        {
            // Closing the client makes the reader thread's pending read fail or end; the loop's
            // check on client stops it in any case.
            oldClient.Close();
        }
        lock (inBox)
        {
            // Lines of the old connection still queued are dropped, so a later connection never
            // dispatches them.
            inBox.Clear();
        }
    }

    /// <summary>
    /// Sends {"type":"&lt;type&gt;","args":[...]} (enums go out as their numbers) and returns it; a
    /// message while not connected is dropped.
    /// </summary>
    public Hashtable Send(NetMessageType type, object[] args)
    {
        ArrayList list = new ArrayList();
        if (args != null)
        {
            foreach (object arg in args)
            {
                // Enums go out as their numbers, e.g. a member of value 2 is sent as 2; every
                // other argument is passed to MiniJSON unchanged.
                list.Add(arg is Enum ? (object)Convert.ToInt32(arg) : arg);
            }
        }
        Hashtable message = new Hashtable();
        message["type"] = type.ToString();
        message["args"] = list;
        // The message is still returned, so PostOffice.MsgOut can log the request even when it was
        // not sent.
        if (!isConnected)
        {
            return message;
        }
        // The trailing newline ends the message; run splits incoming messages by lines the same
        // way.
        byte[] bytes = Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(message) + "\n");
        try
        {
            stream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception)
        {
            // A failed write only marks the line as down; the owner's GetNetStatus then reports
            // false.
            isConnected = false;
        }
        return message;
    }

    /// <summary>
    /// Hands every received message to handle (type, code, the decoded message, the line itself), on
    /// the caller's thread.
    /// </summary>
    public void Dispatch(Action<string, ErrorDefine, Hashtable, string> handle)
    {
        // Loops until the queue is empty, so lines that arrive while handlers run are handled in
        // the same call.
        while (true)
        {
            string json;
            // The lock covers only the dequeue; the handler runs outside it, so a slow handler
            // does not block the reader thread.
            lock (inBox)
            {
                if (inBox.Count == 0)
                {
                    return;
                }
                json = inBox.Dequeue();
            }
            // Convert.ToInt32 turns a missing code (null) into 0, so such a line reads as the
            // ErrorDefine of value 0.
            Hashtable message = (Hashtable)MiniJSON.jsonDecode(json);
            handle((string)message["type"], (ErrorDefine)Convert.ToInt32(message["code"]), message, json);
        }
    }

    public static string[] ToStrings(object list)
    {
        // Every element must be a string or ToArray throws; an ArrayList of three ids gives a
        // string[3] in the same order.
        return (string[])((ArrayList)list).ToArray(typeof(string));
    }

    void run(TcpClient own, string host, int port)
    {
        try
        {
            // The blocking connect runs on this thread, which lets Start return at once.
            own.Connect(host, port);
        }
        catch (Exception e)
        {
            // Only the current client clears isConnecting; a stale thread leaves the flag of a
            // newer Start untouched.
            if (client == own)
            {
                isConnecting = false;
            }
            Debug.Log("[POSTOFFICE] Connect to " + host + ":" + port + " failed: " + e.Message);
            return;
        }
        // Stop or a newer Start replaced this client during the connect, so the fresh socket is
        // closed and no state is set.
        if (client != own)
        {
            own.Close();
            return;
        }
        // stream is assigned before isConnected turns true, and Send checks that flag before
        // writing to it.
        stream = own.GetStream();
        isConnected = true;
        isConnecting = false;
        Debug.Log("[POSTOFFICE] Connected to " + host + ":" + port);
        try
        {
            // Reads the lines as UTF-8, the encoding Send writes with.
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            string line;
            // Stops at end of stream (null), or after Stop or a newer Start, which is checked
            // after each line.
            while ((line = reader.ReadLine()) != null && client == own)
            {
                lock (inBox)
                {
                    // Lines are queued raw; decoding waits for Dispatch on the owner's thread.
                    inBox.Enqueue(line);
                }
            }
        }
        catch (IOException e)
        {
            // A read timeout arrives as an IOException wrapping a SocketException with TimedOut;
            // only that case sets the flag.
            SocketException socketError = e.InnerException as SocketException;
            if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut)
            {
                isClosedOnTimeOut = true;
            }
        }
        catch (Exception)
        {
        }
        // Only the current client reports the line closed, so a thread left over from Stop or a
        // restart cannot clear a newer connection's flag.
        if (client == own)
        {
            isConnected = false;
            Debug.Log("[POSTOFFICE] Connection closed");
        }
    }
}

/// <summary>
/// The game's socket client (GameCenter.POST). Update takes the received messages on the main
/// thread and hands each to the GameCenter handlers by its "type".
/// </summary>
public class PostOffice : MonoBehaviour
{
    /// <summary>
    /// Each PostOffice owns its own connection; nothing is shared with the connection of a
    /// DroidPostOffice.
    /// </summary>
    private PostOfficeConnection connection = new PostOfficeConnection();

    void Awake()
    {
        // Lives across scene loads, as GameCenter.POST is set only once.
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Closing the socket when the object goes away ends the reader thread's loop.
        connection.Stop();
    }

    public void StartNet(ServerInfo server)
    {
        connection.Start(server.serverHost, server.port);
    }

    public void StopNet()
    {
        // Stop also empties the queue, so messages not yet dispatched are lost.
        connection.Stop();
    }

    public bool GetNetStatus()
    {
        return connection.IsConnected;
    }

    public bool IsSocketClosedOnTimeOut()
    {
        // Read after the line dropped, to tell a read timeout from other closes.
        return connection.IsClosedOnTimeOut;
    }

    public void MsgOut(NetMessageType type, params object[] args)
    {
        // Send returns the message even when not connected, so every outgoing request is logged.
        GameCenter.LOG.WriteLog(connection.Send(type, args), LogType.PostOutBox);
    }

    void Update()
    {
        // Runs every frame, so all handlers run on the main thread, where Unity objects may be
        // touched.
        connection.Dispatch(onMessage);
    }

    /// <summary>
    /// Hands one message to its handler by the message's "type". message is the decoded line; json
    /// is the line itself, for JsonUtility.FromJson&lt;T&gt; where a [Serializable] struct has the
    /// message's shape. Each area keeps its cases in its own region, and its handler methods in
    /// the matching region below.
    /// </summary>
    void onMessage(string type, ErrorDefine code, Hashtable message, string json)
    {
        // Every incoming message is logged before its handler runs, including types that have no
        // case.
        GameCenter.LOG.WriteLog(message, LogType.PostInBox);
        switch (type)
        {
        #region >> ==================== Login
        case "TokenLogin":
            onTokenLogin(code, message);
            break;
        case "ItemList":
            // The list is set before the flag, so once userItemInited is true the list from this
            // reply is already in place.
            if (isDoneOrShown(NetMessageType.ItemList, code, message))
            {
                GameCenter.NowUser.SetItemList(JsonUtility.FromJson<ServerUserItemList>(json));
                GameCenter.userItemInited = true;
            }
            break;
        case "SkillInfo":
            if (isDoneOrShown(NetMessageType.SkillInfo, code, message))
            {
                GameCenter.SetSkillInfoFromServer(JsonUtility.FromJson<ServerSkillInfoList>(json));
            }
            break;
        #endregion
        #region >> ==================== Lobby: money, items, mail, friends, ranking
        case "CoinChange":
            // Not gated by isDoneOrShown: balance pushes carry a userId and are passed on for
            // whichever user they name.
            GameCenter.UserOnCoinChange((string)message["userId"], Convert.ToInt32(message["coin"]));
            break;
        case "DiamondChange":
            GameCenter.UserOnDiamondChange((string)message["userId"], Convert.ToInt32(message["diamond"]));
            break;
        case "VipChange":
            GameCenter.UserOnVipChange(Convert.ToInt32(message["charge"]), Convert.ToInt32(message["vip"]));
            break;
        case "EvroTixOrder":
            // Only diamonds bought with coins (pay type 6) wait for this answer; an error ends any charge's loading.
            if ((string)message["payType"] == "6" || code != ErrorDefine.SUCCESS)
            {
                // The third argument tells UserOnErrorRespones whether the reply was an error; for
                // a successful pay-type-6 order it is false.
                GameCenter.UserOnErrorRespones(NetMessageType.Buy, code, code != ErrorDefine.SUCCESS);
            }
            break;
        case "EvroTixBuy":
            // Either way the order id is passed on; a failed check also passes iosOrder.
            if (code == ErrorDefine.SUCCESS)
            {
                GameCenter.onCheckOrderSuccess((string)message["order"]);
            }
            else
            {
                GameCenter.onCheckOrderFail((string)message["order"], (string)message["iosOrder"]);
            }
            break;
        case "ItemSale":
            if (isDoneOrShown(NetMessageType.ItemSale, code, message))
            {
                GameCenter.UserOnSaleItem((string)message["itemId"], Convert.ToInt32(message["count"]));
            }
            break;
        case "ItemGive":
            if (isDoneOrShown(NetMessageType.ItemGive, code, message))
            {
                GameCenter.UserOnGiveItem((string)message["itemId"], Convert.ToInt32(message["count"]));
            }
            break;
        case "UserGiveList":
            if (isDoneOrShown(NetMessageType.UserGiveList, code, message))
            {
                onUserGiveList((ArrayList)message["list"]);
            }
            break;
        case "UserInfoUpdate":
            if (isDoneOrShown(NetMessageType.UserInfoUpdate, code, message))
            {
                GameCenter.UserOnUpdateUserInfo((string)message["name"], Convert.ToInt32(message["avatar"]));
            }
            break;
        case "OpenPackage":
            if (isDoneOrShown(NetMessageType.OpenPackage, code, message))
            {
                GameCenter.UserOnOpenPackage();
            }
            break;
        case "MailList":
            if (isDoneOrShown(NetMessageType.MailList, code, message))
            {
                // The whole mailbox (at login) replaces what an earlier login left.
                if ((bool)message["all"])
                {
                    GameCenter.NowUserMailList.Clear();
                }
                // Each server mail becomes a MailInfo, which folds the mail's coin and diamond
                // into its items.
                foreach (ServerMailInfo info in JsonUtility.FromJson<ServerMailList>(json).mail_list)
                {
                    GameCenter.StoreUserMail(new MailInfo(info));
                }
            }
            break;
        case "MailRead":
            if (isDoneOrShown(NetMessageType.MailRead, code, message))
            {
                GameCenter.UserOnReadMail((string)message["id"]);
            }
            break;
        case "MailGet":
            if (isDoneOrShown(NetMessageType.MailGet, code, message))
            {
                GameCenter.UserOnGetMailItem((string)message["id"]);
            }
            break;
        case "MailDelete":
            if (isDoneOrShown(NetMessageType.MailDelete, code, message))
            {
                GameCenter.UserOnDeleteMail((string)message["id"]);
            }
            break;
        case "MailSend":
            if (isDoneOrShown(NetMessageType.MailSend, code, message))
            {
                GameCenter.UserOnSendMail();
            }
            break;
        case "UserFriendsList":
            if (isDoneOrShown(NetMessageType.UserFriendsList, code, message))
            {
                // Each ServerFriendInfo is turned into a FriendInfo before the list is handed on.
                GameCenter.UserOnGetFriendsList(Array.ConvertAll(JsonUtility.FromJson<ServerFriendsList>(json).friendsList, info => new FriendInfo(info)));
            }
            break;
        case "UserRequestList":
            if (isDoneOrShown(NetMessageType.UserRequestList, code, message))
            {
                GameCenter.UserOnGetRequestList(Array.ConvertAll(JsonUtility.FromJson<ServerRequestList>(json).requestList, info => new RequestInfo(info)));
            }
            break;
        case "UserAddFriend":
            if (isDoneOrShown(NetMessageType.UserAddFriend, code, message))
            {
                GameCenter.UserOnAddFriend();
            }
            break;
        case "UserRequestDeal":
            if (isDoneOrShown(NetMessageType.UserRequestDeal, code, message))
            {
                GameCenter.UserOnDealRequest((string)message["id"], (bool)message["isConfirm"]);
            }
            break;
        case "UserRemoveFriend":
            if (isDoneOrShown(NetMessageType.UserRemoveFriend, code, message))
            {
                GameCenter.UserOnRemoveFriend((string)message["id"]);
            }
            break;
        case "TopBoardDay":
            if (isDoneOrShown(NetMessageType.TopBoardDay, code, message))
            {
                onTopBoardDay(message, json);
            }
            break;
        case "RoomCount":
            // counts[i] is the player count of SceneDetailType i + 1, as GetRoomPlayerCount reads it.
            ArrayList counts = (ArrayList)message["counts"];
            // Bounded by both lengths: with three counts and a list of five, only the first three
            // entries change and the other two keep earlier values.
            for (int i = 0; i < counts.Count && i < GameCenter.RoomCountList.Length; i++)
            {
                GameCenter.RoomCountList[i] = Convert.ToInt32(counts[i]);
            }
            break;
        #endregion
        #region >> ==================== Lobby: notices, events, bank, PVP, batteries, prizes
        case "SystemBroadcast":
            GameCenter.SystemOnBroadcast((string)message["userName"], (string)message["content"]);
            break;
        case "SystemWorldSpeaker":
            GameCenter.SystemOnWorldSpeaker((string)message["userName"], (string)message["content"]);
            break;
        case "SystemScreenBarrage":
            // desc may be missing; the as cast then gives null instead of throwing.
            GameCenter.SystemOnScreenBarrage((string)message["userName"], Convert.ToInt32(message["barrageType"]), (string)message["itemId"], Convert.ToInt32(message["count"]), message["desc"] as string);
            break;
        case "WorldSpeaker":
            if (isDoneOrShown(NetMessageType.WorldSpeaker, code, message))
            {
                GameCenter.UserOnWorldSpeaker();
            }
            break;
        case "DailyDialStatus":
            // No error check: the status is taken as sent, and the flag marks that the server
            // answered.
            GameCenter.DailyDialStatus = JsonUtility.FromJson<DailyDialInfo>(json);
            GameCenter.IsDailyDialResponsed = true;
            break;
        case "DailyDialRoll":
            if (isDoneOrShown(NetMessageType.DailyDialRoll, code, message))
            {
                GameCenter.UserOnDailyDialResult((string)message["id"]);
            }
            break;
        case "PromoEventsInit":
            if (isDoneOrShown(NetMessageType.PromoEventsInit, code, message))
            {
                GameCenter.InitPromoEvents((string)message["events"]);
            }
            break;
        case "PromoEventUpdate":
            if (isDoneOrShown(NetMessageType.PromoEventUpdate, code, message))
            {
                foreach (Hashtable brief in (ArrayList)message["briefs"])
                {
                    // Each brief updates the status of one event.
                    GameCenter.UpdatePromoEvent(promoEventBrief(brief));
                }
            }
            break;
        case "PromoEventDraw":
            if (isDoneOrShown(NetMessageType.PromoEventDraw, code, message))
            {
                // The event's status is updated before the drawn prizes are shown.
                GameCenter.UpdatePromoEvent(promoEventBrief(message));
                // The prizes drawn come as {items: [{id, count}]}, the shape of ServerMailItemList.
                GameCenter.UILOBBY.ShowEventsGetItems(JsonUtility.FromJson<ServerMailItemList>(json).items);
            }
            break;
        case "BankCheckPassStatus":
            if (isDoneOrShown(NetMessageType.BankCheckPassStatus, code, message))
            {
                // A data value of 1 means the password must be changed; any other value means it
                // need not be.
                GameCenter.IsBankNeedModifyPassword = Convert.ToInt32(message["data"]) == 1;
                GameCenter.IsBankCheckedPassStatus = true;
            }
            break;
        case "BankQuickModifyPass":
            // Either way the bank asks the server again: a changed password lets the user in, a refused one asks for the change again.
            isDoneOrShown(NetMessageType.BankQuickModifyPass, code, message);
            GameCenter.SetState(SystemBankStatus.CheckPassStatus);
            break;
        case "BankQuery":
            if (isDoneOrShown(NetMessageType.BankQuery, code, message))
            {
                Hashtable assets = (Hashtable)message["data"];
                // score is the wallet, insurescore the bank balance.
                GameCenter.UIBANK.SetUserAssets(Convert.ToInt32(assets["score"]), Convert.ToInt32(assets["insurescore"]));
            }
            break;
        case "BankDeposit":
        case "BankDraw":
            // The request type is taken from the case, so an error is reported against the request
            // that was actually made.
            if (isDoneOrShown(type == "BankDraw" ? NetMessageType.BankDraw : NetMessageType.BankDeposit, code, message))
            {
                onBankOperation((Hashtable)message["data"], type == "BankDraw");
            }
            break;
        case "BankLeave":
            if (isDoneOrShown(NetMessageType.BankLeave, code, message))
            {
                // The wallet coin from the reply becomes the local user's balance; the lobby loads
                // only if the bank is still the current state.
                GameCenter.UserOnCoinChange(GameCenter.NowUser.userId, Convert.ToInt32(message["coin"]));
                if (GameCenter.IsState(SystemStatus.Bank))
                {
                    GameCenter.GotoLobbySceneSimple();
                }
            }
            break;
        case "SignUpPvp":
        case "SignUpCancel":
        case "SignUpGrand":
            // Parses the NetMessageType named like the case; only an error has an effect here, and
            // a success does nothing in this handler.
            isDoneOrShown((NetMessageType)Enum.Parse(typeof(NetMessageType), type), code, message);
            break;
        case "PvpSignUpCount":
            GameCenter.WINDOW.UpdatePvpSignUpUserCount(Convert.ToInt32(message["count"]));
            break;
        case "PvpReady":
            GameCenter.UserOnSignedUpPvpReady();
            break;
        case "PvpFinish":
            GameCenter.UserOnFinishPvpScene();
            break;
        case "PvpGrandQuery":
            if (isDoneOrShown(NetMessageType.PvpGrandQuery, code, message))
            {
                GameCenter.WINDOW.ResultForPVPGrandInfo(JsonUtility.FromJson<PvpGrandQueryInfo>(json));
            }
            break;
        case "BatteryUpgrade":
            if (isDoneOrShown(NetMessageType.BatteryUpgrade, code, message))
            {
                GameCenter.UserOnBatteryUpgrade(Convert.ToInt32(message["gunValue"]));
            }
            break;
        case "BatteryBuy":
            if (isDoneOrShown(NetMessageType.BatteryBuy, code, message))
            {
                GameCenter.UserOnBuyBattery(Convert.ToInt32(message["index"]));
            }
            break;
        case "BatteryExchange":
            // On an error, the break skips both battery changes.
            if (!isDoneOrShown(NetMessageType.BatteryExchange, code, message))
            {
                break;
            }
            // The local user's change uses the overload without a userId; another player's change
            // is passed with that player's userId.
            if (GameCenter.IsUserMainUser((string)message["userId"]))
            {
                GameCenter.UserOnChangeBattery(Convert.ToInt32(message["index"]));
            }
            else
            {
                GameCenter.UserOnChangeBattery((string)message["userId"], Convert.ToInt32(message["index"]));
            }
            break;
        case "MarketExchange":
            if (isDoneOrShown(NetMessageType.MarketExchange, code, message))
            {
                // Loading ends before the market window refreshes.
                GameCenter.WINDOW.LoadingEnd();
                GameCenter.WINDOW.OnRefreshSpecial(WindowType.MartWindow);
            }
            break;
        case "OnlinePrizeStart":
            GameCenter.UserOnOnlinePrizeStart((OnlinePrizeStatus)Convert.ToInt32(message["status"]), Convert.ToInt32(message["coin"]), Convert.ToInt32(message["ms"]));
            break;
        case "OnlinePrizeReady":
            GameCenter.UserOnOnlinePrizeReady((string)message["prizeId"]);
            break;
        case "GetOnlinePrize":
            if (isDoneOrShown(NetMessageType.GetOnlinePrize, code, message))
            {
                GameCenter.UserOnOnlinePrizeGet();
            }
            break;
        case "BriberyPrizeStatus":
            GameCenter.UserOnBriberyPrizeStatus((OnlinePrizeStatus)Convert.ToInt32(message["status"]), Convert.ToInt32(message["nowBullet"]), Convert.ToInt32(message["maxBullet"]), Convert.ToInt32(message["ms"]));
            break;
        case "GetBriberyPrize":
            if (isDoneOrShown(NetMessageType.GetBriberyPrize, code, message))
            {
                GameCenter.UserOnBriberyPrizeGet();
            }
            break;
        #endregion
        #region >> ==================== Fishing room
        case "IntoShip":
            onIntoShip(code, message);
            break;
        case "ShipUserJoin":
            // Joins and leaves also count during the transfer into the Game scene, so seats are
            // filled before the scene is ready.
            if (isInRoom())
            {
                // A UserData is built from the joining player's record.
                GameCenter.ShipUserJoin(Convert.ToInt32(message["seat"]), new UserData((Hashtable)message["user"]));
            }
            break;
        case "ShipUserLeft":
            if (isInRoom())
            {
                GameCenter.ShipUserLeft((string)message["userId"]);
            }
            break;
        case "FishCreate":
            onFishCreate(message);
            break;
        case "FormationStart":
            onFormationStart(message);
            break;
        case "FormationEnd":
            onFormationEnd();
            break;
        case "Shoot":
            if (isRoomReady((string)message["userId"]))
            {
                // fireTo is mapped to this screen's point for the viewer's seat before the shot is
                // shown.
                GameCenter.UserOnFire((string)message["userId"], fromFireTo((string)message["fireTo"]), Convert.ToInt32(message["gunValue"]), (string)message["bulletId"]);
            }
            break;
        case "LockFish":
            if (isRoomReady((string)message["userId"]))
            {
                GameCenter.UserOnLockFish((string)message["userId"], (string)message["fishId"]);
            }
            break;
        case "SkillUse":
            onSkillUse(code, message);
            break;
        case "ShootTorpedo":
            if (code == ErrorDefine.SUCCESS && isRoomReady((string)message["userId"]))
            {
                // No sign: only the shooter's own client reports the torpedo's hits.
                GameCenter.UserOnFireTorpedo((string)message["userId"], fromFireTo((string)message["fireTo"]), (TorpedoType)Convert.ToInt32(message["torpedoType"]), null);
            }
            break;
        case "FishDead":
            if (isRoomReady((string)message["userId"]))
            {
                GameCenter.UserOnFishDead((string)message["userId"], (string)message["fishId"], Convert.ToInt32(message["coin"]), Convert.ToInt32(message["diamond"]), toItems(message["items"]));
            }
            break;
        case "TorpedoHit":
            if (isRoomReady((string)message["userId"]))
            {
                // A torpedo kill reports every fish id with one total coin.
                GameCenter.UserOnTorpedoFishDead((string)message["userId"], PostOfficeConnection.ToStrings(message["fishIds"]), Convert.ToInt32(message["coin"]));
            }
            break;
        case "Chat":
            if (isRoomReady((string)message["userId"]))
            {
                GameCenter.UserOnChat((string)message["userId"], (string)message["content"]);
            }
            break;
        case "Lottery":
            if (isDoneOrShown(NetMessageType.Lottery, code, message))
            {
                GameCenter.UserOnOpenedLottery(Convert.ToInt32(message["coin"]), Convert.ToInt32(message["diamond"]), (string)message["item"]);
            }
            break;
        case "LotteryProgress":
            // The lottery data is stored whenever this message comes; the button changes only when
            // the room is ready for the local user.
            GameCenter.NowUser.UpdateUserLotteryData(Convert.ToInt32(message["hit"]), Convert.ToInt32(message["prize"]), Convert.ToInt32(message["limit"]));
            if (isRoomReady(GameCenter.NowUser.userId))
            {
                GameCenter.UserOnUpdateLotteryButton();
            }
            break;
        case "LevelUp":
            if (isRoomReady((string)message["userId"]))
            {
                // exp is read as a 64-bit number, matching the long experience values of levels.
                GameCenter.UserOnLevelUp(Convert.ToInt32(message["level"]), Convert.ToInt64(message["exp"]), (string)message["userId"], toItems(message["prize"]));
            }
            break;
        case "LevelProgress":
            if (isRoomReady((string)message["userId"]))
            {
                GameCenter.UserOnLevelProgress(Convert.ToInt32(message["exp"]), (string)message["userId"]);
            }
            break;
        #endregion
        default:
            // Unknown types are logged and otherwise ignored.
            Debug.Log("[POSTOFFICE] No handler for " + type);
            break;
        }
    }

    /// <summary>True on success; otherwise the server's msg (or the error's text) goes to UserOnErrorRespones and false.</summary>
    bool isDoneOrShown(NetMessageType type, ErrorDefine code, Hashtable message)
    {
        if (code == ErrorDefine.SUCCESS)
        {
            return true;
        }
        // A msg from the server takes the place of the text for the code.
        string desc = message["msg"] as string;
        if (string.IsNullOrEmpty(desc))
        {
            GameCenter.UserOnErrorRespones(type, code);
        }
        else
        {
            GameCenter.UserOnErrorRespones(type, desc);
        }
        return false;
    }

    #region >> ==================== Login
    void onTokenLogin(ErrorDefine code, Hashtable message)
    {
        if (code == ErrorDefine.SUCCESS)
        {
            // A successful login replaces NowUser with a new UserData built from the reply.
            GameCenter.NowUser = new UserData((Hashtable)message["user"]);
            GameCenter.userLogined = true;
        }
        else if (code == ErrorDefine.NEED_SMS_LOGIN)
        {
            // This error leads to SMS login instead of the token timeout path.
            GameCenter.SystemConnectionStatus.triggerEvroTixNeedSMSLogin();
        }
        else
        {
            string desc = message["desc"] as string;
            // Any other error goes through the token timeout path, with the server's desc or, when
            // that is empty, the text for the code.
            GameCenter.SystemConnectionStatus.triggerTokenTimeout(code, string.IsNullOrEmpty(desc) ? GameCenter.DD.GetErrorText(code) : desc);
        }
    }
    #endregion
    #region >> ==================== Lobby: money, items, mail, friends, ranking
    /// <summary>The gift records: [{userName, isGiveOut, sendDate, itemId, itemCount}].</summary>
    void onUserGiveList(ArrayList rows)
    {
        // Rows keep their order, and each row fills one array slot.
        GiveRecorderInfo[] list = new GiveRecorderInfo[rows.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            Hashtable row = (Hashtable)rows[i];
            list[i].userName = (string)row["userName"];
            list[i].isGiveOut = (bool)row["isGiveOut"];
            // An unreadable date leaves sendDate as DateTime.MinValue, which TryParse sets on
            // failure.
            DateTime.TryParse((string)row["sendDate"], out list[i].sendDate);
            list[i].itemId = (string)row["itemId"];
            list[i].itemCount = Convert.ToInt32(row["itemCount"]);
        }
        GameCenter.UserOnGetGiveRecorder(list);
    }

    /// <summary>One board: {boardType, infos:[ServerTopBoardInfo], self: ServerTopBoardInfo}.</summary>
    void onTopBoardDay(Hashtable message, string json)
    {
        // infos is read from the whole line, whose shape matches ServerTopBoardInfoList.
        TopBoardInfo[] list = Array.ConvertAll(JsonUtility.FromJson<ServerTopBoardInfoList>(json).infos, info => new TopBoardInfo(info));
        // self is encoded again with MiniJSON so that JsonUtility can read this sub-object on its
        // own.
        TopBoardInfo self = new TopBoardInfo(JsonUtility.FromJson<ServerTopBoardInfo>(MiniJSON.jsonEncode(message["self"])));
        GameCenter.UserOnGetTopDayList((TopBoardDayType)Convert.ToInt32(message["boardType"]), list, self);
    }
    #endregion
    #region >> ==================== Lobby: notices, events, bank, PVP, batteries, prizes
    /// <summary>{eventId, isReady, nowTarget, nowProgress}.</summary>
    static PromoEventStatusBrief promoEventBrief(Hashtable brief)
    {
        return new PromoEventStatusBrief((string)brief["eventId"], (bool)brief["isReady"], Convert.ToInt32(brief["nowTarget"]), Convert.ToInt32(brief["nowProgress"]));
    }

    /// <summary>A deposit or withdrawal done: {userid, score (wallet), insurescore (bank)}. The bank cools down from here.</summary>
    void onBankOperation(Hashtable data, bool isDraw)
    {
        int coin = Convert.ToInt32(data["score"]);
        // The same wallet value goes both to the user's coin and to the bank view.
        GameCenter.UserOnCoinChange(GameCenter.NowUser.userId, coin);
        GameCenter.UIBANK.SetUserAssets(coin, Convert.ToInt32(data["insurescore"]));
        GameCenter.UIBANK.ShowCounter(isDraw);
        // With a BankCoolDownDuration of 5, the ETA is five minutes from now.
        GameCenter.BankCoolDownETA = DateTime.Now.AddMinutes(GameCenter.GS.BankCoolDownDuration);
    }
    #endregion
    #region >> ==================== Fishing room
    /// <summary>
    /// The seat, the players already seated (the local seat gets NowUser itself), whether a fish
    /// tide is on, the level limit; fish sent before the Game scene is ready wait in SceneFishStore.
    /// </summary>
    void onIntoShip(ErrorDefine code, Hashtable message)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            // A refused entry is passed to SystemMessageStatus, and no room state changes.
            GameCenter.SystemMessageStatus.AssignMessage(NetMessageType.IntoShip, code);
            return;
        }
        // The scene info is looked up for the room type that NowDetailSceneType holds when the
        // reply comes.
        GameCenter.NowSceneInfo = GameCenter.GD.GetSceneInfo(GameCenter.NowDetailSceneType);
        GameCenter.ShipNowUserIndex = Convert.ToInt32(message["seat"]);
        // A fresh store for each room, so no fish of an earlier room are kept; it must exist
        // before intoShipReady lets onFishCreate add to it.
        GameCenter.SceneFishStore = new List<Hashtable>();
        GameCenter.SceneOnFormaiton = (bool)message["formation"];
        // The scene starts in tide mode when a tide is already on at entry.
        GameCenter.SceneStartWithFormaiton = GameCenter.SceneOnFormaiton;
        // With formationSeconds 30, the ETA is thirty seconds from now.
        GameCenter.FormationETA = DateTime.Now.AddSeconds(Convert.ToDouble(message["formationSeconds"]));
        Hashtable maxLevel = (Hashtable)message["maxLevel"];
        LevelMaxDefineInfo define = new LevelMaxDefineInfo();
        define.maxLevel = Convert.ToInt32(maxLevel["maxLevel"]);
        define.isOpenBones = (bool)maxLevel["isOpenBones"];
        define.bounsMaxExp = Convert.ToInt64(maxLevel["bounsMaxExp"]);
        GameCenter.MaxLevelDefine = define;
        foreach (Hashtable seated in (ArrayList)message["users"])
        {
            UserData user = new UserData((Hashtable)seated["user"]);
            // The local seat gets the NowUser instance itself, so changes to it also show in the
            // room.
            GameCenter.ShipUserJoin(Convert.ToInt32(seated["seat"]), GameCenter.IsUserMainUser(user.userId) ? GameCenter.NowUser : user);
        }
        // Set last: isInRoom reads this flag, and by then the seats and the fish store are in
        // place.
        GameCenter.intoShipReady = true;
    }

    /// <summary>In the Game scene, or between the IntoShip reply and the Game scene.</summary>
    bool isInRoom()
    {
        // During a transfer, both the system state and the transfer state must be Transfer, and
        // the IntoShip reply must have come.
        return GameCenter.IsState(SystemStatus.Game) || (GameCenter.IsState(SystemStatus.Transfer) && GameCenter.IsState(SystemTransferStatus.Transfer) && GameCenter.intoShipReady);
    }

    /// <summary>The Game scene is set up and the user sits in this room.</summary>
    bool isRoomReady(string userId)
    {
        // Every message that comes before the Game scene is set up is dropped here.
        if (!GameCenter.IsState(SystemStatus.Game) || !GameCenter.gameSceneReady)
        {
            return false;
        }
        foreach (UserData user in GameCenter.ShipUserList)
        {
            // Empty seats are null and skipped; a user who sits in no seat gives false.
            if (user != null && user.userId == userId)
            {
                return true;
            }
        }
        return false;
    }

    void onFishCreate(Hashtable message)
    {
        string[] ids = PostOfficeConnection.ToStrings(message["ids"]);
        string[] signs = PostOfficeConnection.ToStrings(message["signs"]);
        // Fish are created at once only in a ready Game scene.
        if (GameCenter.IsState(SystemStatus.Game) && GameCenter.gameSceneReady)
        {
            GameCenter.FM.CreateFish((string)message["fishType"], (string)message["pathId"], ids, signs);
        }
        else if (isInRoom())
        {
            // Between the IntoShip reply and the ready scene the fish wait here, under fishId
            // (holding the fishType), pathId, idList and signList; outside the room they are
            // dropped.
            Hashtable fish = new Hashtable();
            fish["fishId"] = message["fishType"];
            fish["pathId"] = message["pathId"];
            fish["idList"] = ids;
            fish["signList"] = signs;
            GameCenter.SceneFishStore.Add(fish);
        }
    }

    /// <summary>The fish tide: warning, the fish now swimming hurry away, the background changes, torpedoes wait, the tide's fish come.</summary>
    void onFormationStart(Hashtable message)
    {
        // The flag and ETA are set even before the scene is ready, so they are current whenever
        // the scene reads them.
        GameCenter.SceneOnFormaiton = true;
        GameCenter.FormationETA = DateTime.Now.AddSeconds(Convert.ToDouble(message["seconds"]));
        if (GameCenter.IsState(SystemStatus.Game) && GameCenter.gameSceneReady)
        {
            GameCenter.UIGAME.FishTideCome();
            GameCenter.FM.SpeedUpAllFish();
            GameCenter.BG.ChangeBackground(true);
            // Skills are switched off both when a tide starts and when it ends.
            GameCenter.UserOnSetSkillStatus(false);
            GameCenter.FFM.StartFormation((string)message["formationId"], Convert.ToInt32(message["fishIdStart"]));
        }
        else
        {
            // Without a ready scene, the tide is only recorded in SceneStartWithFormaiton.
            GameCenter.SceneStartWithFormaiton = true;
        }
    }

    void onFormationEnd()
    {
        // Both flags clear even when the scene is not ready, so no tide remains recorded after the
        // end.
        GameCenter.SceneOnFormaiton = false;
        GameCenter.SceneStartWithFormaiton = false;
        if (GameCenter.IsState(SystemStatus.Game) && GameCenter.gameSceneReady)
        {
            GameCenter.FFM.EndFormation();
            GameCenter.UIGAME.OutFishTide();
            GameCenter.BG.ChangeBackground(false);
            GameCenter.UserOnSetSkillStatus(false);
        }
    }

    /// <summary>SkillUse 1 lock, 2 auto, 3 rage: the local user's skill starts (or ends); other players show only their rage.</summary>
    void onSkillUse(ErrorDefine code, Hashtable message)
    {
        // An error is shown even when the room is not ready.
        if (!isDoneOrShown(NetMessageType.SkillUse, code, message))
        {
            return;
        }
        string userId = (string)message["userId"];
        int skill = Convert.ToInt32(message["skill"]);
        // Any skill value other than 1 or 2 reads as Rage, so 3 gives Rage.
        SkillType type = skill == 1 ? SkillType.Lock : skill == 2 ? SkillType.Auto : SkillType.Rage;
        if (!isRoomReady(userId))
        {
            return;
        }
        if (GameCenter.IsUserMainUser(userId))
        {
            GameCenter.UserOnUseSkill(type, (bool)message["on"]);
        }
        else if (type == SkillType.Rage)
        {
            // Another player's lock or auto skill is not shown.
            GameCenter.UserOnRage(userId, (bool)message["on"]);
        }
    }

    /// <summary>A shooter's "x,y" in the design resolution, as seen from seats 0 and 1, turned into this screen's point.</summary>
    Vector3 fromFireTo(string fireTo)
    {
        string[] xy = fireTo.Split(',');
        // InvariantCulture parses "12.5" the same way under every device locale.
        float x = float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture);
        float y = float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture);
        // Seats 2 and 3 see the screen turned around, so the point is mirrored: with a ScreenWidth
        // of 1280, an x of 300 becomes 980.
        if (GameCenter.ShipNowUserIndex > 1)
        {
            x = GameCenter.GS.ScreenWidth - x;
            y = GameCenter.GS.ScreenHeight - y;
        }
        // The point is then scaled from design units to this screen by screenScaleX and
        // screenScaleY.
        return new Vector3(x * GameCenter.screenScaleX, y * GameCenter.screenScaleY, 0);
    }

    static IdWithCount[] toItems(object list)
    {
        ArrayList items = (ArrayList)list;
        IdWithCount[] result = new IdWithCount[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            Hashtable item = (Hashtable)items[i];
            // Each entry is {id, count}, and the order is kept.
            result[i] = new IdWithCount((string)item["id"], Convert.ToInt32(item["count"]));
        }
        return result;
    }
    #endregion
}
