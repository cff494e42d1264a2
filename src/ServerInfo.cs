using UnityEngine;

/// <summary>
/// The game server the socket connects to. usingIp tells whether serverHost is an address to use
/// as it is rather than a host name.
/// </summary>
[System.Serializable]
public class ServerInfo
{
    public string id;
    public bool usingIp;
    public string serverHost;
    public int port;

    public ServerInfo()
    {
    }

    /// <summary>
    /// From the login reply; the port arrives as text and must be a number.
    /// </summary>
    public ServerInfo(LoginServerInfo info)
    {
        id = info.serverName;
        usingIp = false;
        serverHost = info.socketIp;
        port = int.Parse(info.socketPort);
    }
}
