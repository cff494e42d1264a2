using System;
using UnityEngine;

/// <summary>
/// A plain-text HTTP reply as the helper wraps it: type names the request (a ConnectionHTTPType;
/// an unknown name reads as Login, which asks nothing further of the handlers), and respones is
/// "code|text", where code 0 is success and text is the message for the user. A reply without a
/// code is a failure whose whole text is the message.
/// </summary>
public class HttpResponse
{
    public ConnectionHTTPType type;
    public bool success;
    public string responseText;

    public HttpResponse(HttpServerResponse response)
    {
        if (!Enum.TryParse<ConnectionHTTPType>(response.type, out type))
        {
            type = ConnectionHTTPType.Login;
        }
        string text = response.respones ?? string.Empty;
        int index = text.IndexOf('|');
        if (index >= 0)
        {
            success = text.Substring(0, index).Trim() == "0";
            responseText = text.Substring(index + 1);
        }
        else
        {
            success = false;
            responseText = text;
        }
    }
}
