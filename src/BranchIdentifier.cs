/*
 * Lists four branch identifiers; with no explicit values they number 0 to 3.
 */
using UnityEngine;

public enum BranchIdentifier
{
    Sollaren,
    EvroTix,
    SelteLor,
    Torteza
}
