using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The socket client of one simulated player, on the same object as its DroidControl. Same line and
/// wire format as PostOffice; Update hands each received message to the DroidControl by its "type".
/// </summary>
public class DroidPostOffice : MonoBehaviour
{
    private PostOfficeConnection connection = new PostOfficeConnection();
    private DroidControl control;

    void Awake()
    {
        control = GetComponent<DroidControl>();
    }

    void OnDestroy()
    {
        connection.Stop();
    }

    public void StartNet(ServerInfo server)
    {
        connection.Start(server.serverHost, server.port);
    }

    public bool GetNetStatus()
    {
        return connection.IsConnected;
    }

    public void MsgOut(NetMessageType type, params object[] args)
    {
        connection.Send(type, args);
    }

    void Update()
    {
        connection.Dispatch(onMessage);
    }

    /// <summary>
    /// Hands one message to its handler by the message's "type" (see PostOffice.onMessage). Each
    /// area keeps its cases in its own region, and its handler methods in the matching region below.
    /// </summary>
    void onMessage(string type, ErrorDefine code, Hashtable message, string json)
    {
        switch (type)
        {
        #region >> ==================== Login
        case "TokenLogin":
            onTokenLogin(code, message);
            break;
        #endregion
        #region >> ==================== Bots
        case "IntoShip":
            onIntoShip(code, message);
            break;
        case "FishCreate":
            control.AddFish((string)message["fishType"], (string)message["pathId"], PostOfficeConnection.ToStrings(message["ids"]), PostOfficeConnection.ToStrings(message["signs"]));
            break;
        case "FishDead":
            control.KillFish((string)message["fishId"]);
            break;
        case "TorpedoHit":
            foreach (string fishId in PostOfficeConnection.ToStrings(message["fishIds"]))
            {
                control.KillFish(fishId);
            }
            break;
        case "FormationStart":
            control.SceneOnFormaiton = true;
            control.FormationETA = DateTime.Now.AddSeconds(Convert.ToDouble(message["seconds"]));
            control.FormationStart();
            break;
        case "FormationEnd":
            control.SceneOnFormaiton = false;
            control.FormationEnd();
            break;
        case "CoinChange":
            if ((string)message["userId"] == userId)
            {
                control.myUserInfo.coin = Convert.ToInt32(message["coin"]);
            }
            break;
        case "ItemList":
            onItemList(code, message);
            break;
        #endregion
        }
    }

    #region >> ==================== Login
    void onTokenLogin(ErrorDefine code, Hashtable message)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            Debug.Log("[DROID] Token login failed: " + code);
            return;
        }
        Hashtable user = (Hashtable)message["user"];
        control.myUserInfo = new DroidUserInfo();
        control.myUserInfo.coin = Zalretec.Base.GetHashValue(user, "bullet", 0);
        control.isUserLogined = true;
    }
    #endregion
    #region >> ==================== Bots
    /// <summary>This bot's user id in the room (its own seat in the IntoShip answer); its coin changes carry it.</summary>
    private string userId;

    /// <summary>Seated: the bot shoots unless a fish tide is on (FormationEnd starts it then).</summary>
    void onIntoShip(ErrorDefine code, Hashtable message)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            Debug.Log("[DROID] Into ship failed: " + code);
            return;
        }
        foreach (Hashtable seated in (ArrayList)message["users"])
        {
            if (Convert.ToInt32(seated["seat"]) == Convert.ToInt32(message["seat"]))
            {
                userId = (string)((Hashtable)seated["user"])["user_id"];
            }
        }
        control.SceneOnFormaiton = (bool)message["formation"];
        control.FormationETA = DateTime.Now.AddSeconds(Convert.ToDouble(message["formationSeconds"]));
        control.startShoot = !control.SceneOnFormaiton;
        control.intoShipReady = true;
    }

    /// <summary>The torpedoes DroidCenter tallies: x the diamond torpedo (核子), y the platinum (白金), z the gold (黄金).</summary>
    void onItemList(ErrorDefine code, Hashtable message)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            return;
        }
        Vector4 torpedoCount = Vector4.zero;
        foreach (Hashtable item in (ArrayList)message["item_user"])
        {
            switch ((string)item["propId"])
            {
            case "TORPEDO_5":
                torpedoCount.x = Convert.ToInt32(item["count"]);
                break;
            case "TORPEDO_4":
                torpedoCount.y = Convert.ToInt32(item["count"]);
                break;
            case "TORPEDO_3":
                torpedoCount.z = Convert.ToInt32(item["count"]);
                break;
            }
        }
        control.myUserInfo.torpedoCount = torpedoCount;
    }
    #endregion
}
