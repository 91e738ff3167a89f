using System.ComponentModel;

/// <summary>
/// 주는 타입 ( 서버에서 DB 접근 여부 확인을 줄이기 위해 상수 추가 )
/// <br/>old) NORMAL
/// <br/>new) NORMAL, POST
/// </summary>
[DefaultValue(NGiveType.Normal)]
public enum NGiveType
{
    /// <summary>
    /// These are explicit values. The summary says Post was added so the server needs fewer
    /// database checks.
    /// </summary>
    Normal          = 0x0,          // 보통, 녹화대상 (주는 노드)
    Post            = 0x1,          // 우편 (읽기, 읽음 처리노드)
}
