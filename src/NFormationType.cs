using UnityEngine;

// 진형 종류
// Formation = (값 : 전열)(값 : 후열)
public enum NFormationType
{
    /// <summary>
    /// Each name reads front count then back count. 32 means three in front and two behind, five in
    /// all.
    /// </summary>
    FormationType_None = 0,                        // 진형 없음 
    
    FormationType_32,                             // 3-2 진형
    FormationType_23,                             // 2-3 진형
    FormationType_41,                             // 4-1 진형
    FormationType_14,                             // 1-4 진형
    
    /// <summary>
    /// Max is 5, which is four formations plus None.
    /// </summary>
    FormationType_Max,                             // 진형 최대 갯수
}
