/*
 * Serializable login server address data, with every port kept as a string.
 */
using UnityEngine;

[System.Serializable]
public struct LoginServerInfo
{
    public string jettyPort;
    public string serverName;
    public string socketIp;
    public string socketPort;
	public string webSocketPort;
}
