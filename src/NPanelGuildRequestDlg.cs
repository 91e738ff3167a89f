using UnityEngine;

public class NPanelGuildRequestDlg : NGuiBase
{
	// Guild Join Request 창

	public static NPanelGuildRequestDlg sm_Instance;

	/// <summary>
	/// Registers this panel as the shared instance.
	/// </summary>
	private void Awake()
	{
		sm_Instance = this;
	}
	protected override void Start()
	{
		base.Start();
        // Asks for a fresh join request list every time the panel opens.
        if (NGuildInven.sm_Instance != null)
        {
            // 중간에 길드 가입 신청자 정보 요청
            NGuildInven.sm_Instance.Request_GuildJoinReqList();
        }		
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
}
