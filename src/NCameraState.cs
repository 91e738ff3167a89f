/*
 * Lists the modes that NMainCamera's LateUpdate switches between each frame.
 */
using UnityEngine;

public enum NCameraState
{
    CameraState_None,
    CameraState_Idle,
    CameraState_Move,
    CameraState_Chase,
    CameraState_PathChase,
    CameraState_Focus,
    CameraState_Fit,
}
