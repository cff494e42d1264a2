/*
 * Mail kinds: SystemMail is 0 and FriendMail is 1.
 */
using UnityEngine;

public enum MailType
{
    SystemMail,
    FriendMail,
}
