/*
 * Serializable server choices, from LocalServer at 0 to PublicTestServer at 3.
 */
using UnityEngine;

[System.Serializable]
public enum BranchServerType
{
    LocalServer,
    PublicServer,
    LocalTestServer,
    PublicTestServer,
}
