/*
 * Declares a socket message kind and the callback delegate type that receives messages.
 */
using System.Net.Sockets;

namespace Zalretec
{
    public enum TRSocketMessageType
    {
        StartNetTimeOut,
    }

    public delegate void TRSocketOnTriggerMessageDelegate(TRSocketMessage msg);


}
