/*
 * Chat channel kinds: Room is 0 and World is 1.
 */
using UnityEngine;

public enum ChatChannelType
{
    Room,
    World,
}
