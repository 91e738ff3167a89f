/*
 * Guild action and authority codes, each pinned to an explicit value.
 */
using UnityEngine;

public enum NGuildAction
{
    Guild = 1
}

public enum NGuildAuthority
{
    None = 0,
    Deportation = 1,
    Join = 2,
    Laboratory = 3,
    Notice = 4,
    JoinCondition = 5,
    SendTroop = 6,
    Dungeon = 7,
    Gold = 8,
}
