/*
 * Guild join dialog that keeps a static handle to itself while alive. On Start it requests the
 * recommended guild list. When that request call returns false, it refreshes the recommend frame
 * right away.
 */
using UnityEngine;

public class NPanelGuildJoinDlg : NGuiBase
{
	public static NPanelGuildJoinDlg sm_Instance = null;

	void Awake()
	{
		sm_Instance = this;
	}

    protected override void Start()
    {
        base.Start();

        if (NGuildInven.sm_Instance != null)
        {
            if (NGuildInven.sm_Instance.Request_GuildRecommendList() == false)
            {
                if (NGuildRecommendFrameGui.sm_Instance != null)
                    NGuildRecommendFrameGui.sm_Instance.UpRecommendFrameGui();
            }
        }
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
}
