/*
 * Lists charge platforms numbered 0 to 5 in declared order, Direct first.
 */
using UnityEngine;

public enum ChargePlatType
{
    Direct,
    WeChat,
    Ali,

    IOS,
    PCCOin,
    Baidu,
}
