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
    private TcpClient client;
    private Stream stream;
    private volatile bool isConnected;
    private volatile bool isConnecting;
    private volatile bool isClosedOnTimeOut;
    private readonly Queue<string> inBox = new Queue<string>();

    public bool IsConnected
    {
        get { return isConnected; }
    }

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
        isConnecting = true;
        isClosedOnTimeOut = false;
        TcpClient newClient = new TcpClient();
        client = newClient;
        Thread thread = new Thread(() => run(newClient, host, port));
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        TcpClient oldClient = client;
        client = null;
        isConnected = false;
        isConnecting = false;
        if (oldClient != null)
        {
            oldClient.Close();
        }
        lock (inBox)
        {
            inBox.Clear();
        }
    }

    /// <summary>Sends one message; a message while not connected is dropped.</summary>
    public void Send(Hashtable message)
    {
        if (!isConnected)
        {
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(message) + "\n");
        try
        {
            stream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception)
        {
            isConnected = false;
        }
    }

    /// <summary>The next received line, or null when none is waiting.</summary>
    public string Receive()
    {
        lock (inBox)
        {
            return inBox.Count == 0 ? null : inBox.Dequeue();
        }
    }

    /// <summary>{"type":"&lt;type&gt;","args":[...]}; enums go out as their numbers.</summary>
    public static Hashtable MakeMessage(NetMessageType type, object[] args)
    {
        ArrayList list = new ArrayList();
        if (args != null)
        {
            foreach (object arg in args)
            {
                list.Add(arg is Enum ? (object)Convert.ToInt32(arg) : arg);
            }
        }
        Hashtable message = new Hashtable();
        message["type"] = type.ToString();
        message["args"] = list;
        return message;
    }

    void run(TcpClient own, string host, int port)
    {
        try
        {
            own.Connect(host, port);
        }
        catch (Exception e)
        {
            if (client == own)
            {
                isConnecting = false;
            }
            Debug.Log("[POSTOFFICE] Connect to " + host + ":" + port + " failed: " + e.Message);
            return;
        }
        if (client != own)
        {
            own.Close();
            return;
        }
        stream = own.GetStream();
        isConnected = true;
        isConnecting = false;
        Debug.Log("[POSTOFFICE] Connected to " + host + ":" + port);
        try
        {
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            string line;
            while ((line = reader.ReadLine()) != null && client == own)
            {
                lock (inBox)
                {
                    inBox.Enqueue(line);
                }
            }
        }
        catch (IOException e)
        {
            SocketException socketError = e.InnerException as SocketException;
            if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut)
            {
                isClosedOnTimeOut = true;
            }
        }
        catch (Exception)
        {
        }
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
    private PostOfficeConnection connection = new PostOfficeConnection();

    void Awake()
    {
        // Lives across scene loads, as GameCenter.POST is set only once.
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        connection.Stop();
    }

    public void StartNet(ServerInfo server)
    {
        connection.Start(server.serverHost, server.port);
    }

    public void StopNet()
    {
        connection.Stop();
    }

    public bool GetNetStatus()
    {
        return connection.IsConnected;
    }

    public bool IsSocketClosedOnTimeOut()
    {
        return connection.IsClosedOnTimeOut;
    }

    public void MsgOut(NetMessageType type, params object[] args)
    {
        Hashtable message = PostOfficeConnection.MakeMessage(type, args);
        GameCenter.LOG.WriteLog(message, LogType.PostOutBox);
        connection.Send(message);
    }

    void Update()
    {
        string json;
        while ((json = connection.Receive()) != null)
        {
            Hashtable message = (Hashtable)MiniJSON.jsonDecode(json);
            GameCenter.LOG.WriteLog(message, LogType.PostInBox);
            onMessage((string)message["type"], (ErrorDefine)Convert.ToInt32(message["code"]), message, json);
        }
    }

    /// <summary>
    /// Hands one message to its handler by the message's "type". message is the decoded line; json
    /// is the line itself, for JsonUtility.FromJson&lt;T&gt; where a [Serializable] struct has the
    /// message's shape. Each area keeps its cases in its own region, and its handler methods in
    /// the matching region below.
    /// </summary>
    void onMessage(string type, ErrorDefine code, Hashtable message, string json)
    {
        switch (type)
        {
        #region >> ==================== Login
        case "TokenLogin":
            onTokenLogin(code, message);
            break;
        case "ItemList":
            onItemList(code, json);
            break;
        case "SkillInfo":
            onSkillInfo(code, json);
            break;
        #endregion
        #region >> ==================== Lobby part 1
        #endregion
        #region >> ==================== Lobby part 2
        #endregion
        #region >> ==================== Fishing room
        #endregion
        default:
            Debug.Log("[POSTOFFICE] No handler for " + type);
            break;
        }
    }

    #region >> ==================== Login
    void onTokenLogin(ErrorDefine code, Hashtable message)
    {
        if (code == ErrorDefine.SUCCESS)
        {
            GameCenter.NowUser = new UserData((Hashtable)message["user"]);
            GameCenter.userLogined = true;
        }
        else if (code == ErrorDefine.NEED_SMS_LOGIN)
        {
            GameCenter.SystemConnectionStatus.triggerEvroTixNeedSMSLogin();
        }
        else
        {
            string desc = message["desc"] as string;
            GameCenter.SystemConnectionStatus.triggerTokenTimeout(code, string.IsNullOrEmpty(desc) ? GameCenter.DD.GetErrorText(code) : desc);
        }
    }

    void onItemList(ErrorDefine code, string json)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            GameCenter.UserOnErrorRespones(NetMessageType.ItemList, code);
            return;
        }
        GameCenter.NowUser.SetItemList(JsonUtility.FromJson<ServerUserItemList>(json));
        GameCenter.userItemInited = true;
    }

    void onSkillInfo(ErrorDefine code, string json)
    {
        if (code != ErrorDefine.SUCCESS)
        {
            GameCenter.UserOnErrorRespones(NetMessageType.SkillInfo, code);
            return;
        }
        GameCenter.SetSkillInfoFromServer(JsonUtility.FromJson<ServerSkillInfoList>(json));
    }
    #endregion
    #region >> ==================== Lobby part 1
    #endregion
    #region >> ==================== Lobby part 2
    #endregion
    #region >> ==================== Fishing room
    #endregion
}
