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
        connection.Send(PostOfficeConnection.MakeMessage(type, args));
    }

    void Update()
    {
        string json;
        while ((json = connection.Receive()) != null)
        {
            Hashtable message = (Hashtable)MiniJSON.jsonDecode(json);
            onMessage((string)message["type"], (ErrorDefine)Convert.ToInt32(message["code"]), message, json);
        }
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
    #endregion
}
