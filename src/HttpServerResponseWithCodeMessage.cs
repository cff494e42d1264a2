/*
 * Serializable reply whose respones field is a nested code-and-message pair.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseWithCodeMessage
{
    public string type;
    public HttpServerCodeMsgRespones respones;
}
