/*
 * Serializable daily dial reply with a status, error text and an array of prize items.
 */
using UnityEngine;

[System.Serializable]
public struct DailyDialInfo
{
    public int status;
    public string errorText;

    public DailyDialItemInfo[] prizeList;
}
