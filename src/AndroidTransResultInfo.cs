/*
 * Reports an Android result as a name, an integer status and info text.
 */
using UnityEngine;

public struct AndroidTransResultInfo
{
    public string name;
    public int status;
    public string info;
}
