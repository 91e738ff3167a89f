using UnityEngine;

/// <summary>
/// Gate kinds 1 to 4, then their Max markers 5 to 8 in order.
/// </summary>
public enum NGuildGate
{
    GateNone = 0,
    GateDoor,
    GateWall,
    GateTower,
    GateRoom,

    GateDoorMax,
    GateWallMax,
    GateTowerMax,
    GateRoomMax,

    Max,
}
