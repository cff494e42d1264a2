/*
 * Callback that returns a fish Transform and hands back its id through an out parameter; onRemove
 * defaults to null.
 */
using UnityEngine;

public delegate Transform FormationControlGetFish(string fishType, int itemSign, out string fishId, FishOnRemoveDelegate onRemove = null);
