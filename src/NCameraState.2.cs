/*
 * Seven camera states, numbered 0 to 6 from CameraState_None.
 */
using UnityEngine;

public enum NCameraState
{
    CameraState_None = 0,
    CameraState_Idle,
    CameraState_Move,
    CameraState_Focus,
    CameraState_Chase,
    CameraState_PathChase,
    CameraState_Fit,
};
