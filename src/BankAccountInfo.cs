/*
 * Holds two integers for a bank account: score and insurescore.
 */
using UnityEngine;

public struct BankAccountInfo
{
    public int score;
    public int insurescore;
}
