/*
 * Pairs a network message type with a display text for it.
 */
using UnityEngine;

[System.Serializable]
public struct MessageTypeWithDesc
{
    public NetMessageType message;
    public string desc;
}
