/*
 * Status values for a droid, from Idle (0) through InGame (6) in declared order.
 */
using UnityEngine;

public enum DroidStatus
{
    Idle,
    Startup,
    LoginServer,
    ConnectServer,
    GameServer,
    IntoShip,
    InGame,
}
