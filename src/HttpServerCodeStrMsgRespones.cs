/*
 * Serializable reply of the same shape as the code-message one, but with the code held as a
 * string.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerCodeStrMsgRespones
{
    public string code;
    public string msg;
}
