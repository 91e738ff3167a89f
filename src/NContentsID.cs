/*
 * Content identifiers numbered from InfinityTower at 0 to Guild at 5.
 */
using UnityEngine;

public enum NContentsID
{
    InfinityTower = 0,
    Pvp,
    Invade,
    Raid,
    Daily,
    Guild,
}
