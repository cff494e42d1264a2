/*
 * PvP travel states: not going, on the way and already in; NotGoingPVP is the default.
 */
using UnityEngine;

public enum GoToPvpStatus
{
    NotGoingPVP,
    OnGotoPVP,
    AlreadyInPVP,
}
