/*
 * Holds one parsed permission result; JsonUtility fills only public fields, and Status casts
 * RawStatus.
 */
using System;

[System.Serializable]
public class NPermissionRequestResult
{
    public string   Permission;
    public int      RawStatus;
    
    public NNativeAndroidPermissionStatus Status
    {
        get { return (NNativeAndroidPermissionStatus)RawStatus; }
    }
    public bool NeverAskAgain { get; set; }
}
