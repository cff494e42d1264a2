/*
 * Pairs an integer message type with its text for Android messages.
 */
using UnityEngine;

public struct AndroidTransMessage
{
    public int type;
    public string message;
}
