/*
 * Collection kinds: None 0, TroopIn 1, Collect 2, then Max 3.
 */
using UnityEngine;

public enum NCollect
{
    None = 0,
    TroopIn = 1,
    Collect,

    Max,
};
