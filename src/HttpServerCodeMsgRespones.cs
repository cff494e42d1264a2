/*
 * Serializable reply with an integer code and a message string.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerCodeMsgRespones
{
    public int code;
    public string msg;
}
