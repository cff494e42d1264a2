/*
 * Serializable wrapper that holds an array of lottery entries.
 */
using UnityEngine;

[System.Serializable]
public struct LotteryInfoList
{
    public LotteryInfo[] lotteryInfoes;
}
