/*
 * Serializable login server reply: nested server info, an integer status, a description, a token
 * and login identity strings.
 */
using UnityEngine;

[System.Serializable]
public struct LoginServerStatus
{
    public LoginServerInfo info;
    public int status;
    public string desc;
    public string token;
    public string loginname;
    public string loginip;
    public string ipcheck;
    public string puid;
}
