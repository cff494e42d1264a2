/*
 * Friend view types, from Friend at 0 through ItemBox at 4.
 */
using UnityEngine;

public enum FriendViewType
{
    Friend,
    Message,
    Request,
    AddFriend,
    ItemBox,
}
