/*
 * Guild war result screen built on the shared reward panel. Set_Result adds the attacked gate's
 * name, total and earned war contribution, and gold from the guild inventory, then shows the
 * button container. Update runs every frame and shows the war-ended object whenever the guild war
 * state is not War; it then hides the repeat button and lays out the grid again. The next button
 * returns to the previous stage.
 */
using UnityEngine;

public class NPanelGuildRewardGui : NPanelRewardGui
{
    public UILabel m_lbGateName;
    public UISprite m_GroupEmblem;
    public UILabel m_TierNum;
    public NUINumberCounter m_AccContribution;		//누적 공헌도 카운터
	public NUINumberCounter m_CurContribution;		//획득 공헌도 카운터 
    public NUINumberCounter m_GetGold;              // 길드전 보상 획득량
	[SerializeField]public GameObject m_EndGuildWarObj;			// 길드전 종료시 활성
    protected void Update()
	{
		if(m_EndGuildWarObj == null)
			return;

		// Defaults to true, so with no guild inventory the war counts as running and the end
		// object stays hidden.
		bool bIsJoinGuildWar = true;
		if(NGuildInven.sm_Instance != null)
		{
			bIsJoinGuildWar = NGuildInven.sm_Instance.WarState == NGuildWarState.War;
		}

		m_EndGuildWarObj.SetActive(!bIsJoinGuildWar);
		if(!bIsJoinGuildWar && m_ButtonContainer != null && m_ButtonContainer.m_BtnRepeat != null)
		{
			m_ButtonContainer.m_BtnRepeat.SetActive(false);
			if(m_ButtonContainer.m_Grid != null)
				m_ButtonContainer.m_Grid.repositionNow = true;
		}
	}

    protected override void Set_Result()
    {
        base.Set_Result();
        // The gate enum's name doubles as a localization key; GateDoor is used when there is no
        // war instance.
        NGuildGate nGateType = NGuildGate.GateDoor;
        uint iGetWar_Contributiveness = 0;
        uint iTotalWar_contributiveness = 0;
        uint iGetGold = 0; 
        if (NGuildInven.sm_Instance != null)
        {
            iGetWar_Contributiveness = NGuildInven.sm_Instance.m_GetWar_Contributiveness;
            iTotalWar_contributiveness = NGuildInven.sm_Instance.m_TotalWar_contributiveness;
            iGetGold = NGuildInven.sm_Instance.m_LastGetGold;
            if(NGuildInven.sm_Instance.GuildWarInst != null)
                nGateType = NGuildInven.sm_Instance.GuildWarInst.TryGuildGate;
        }

        if (m_lbGateName != null)
        {
            m_lbGateName.text = string.Format(NUtil.Localize("Guild_War_GateAttack"), NUtil.Localize(nGateType.ToString()));
        }

		if(m_AccContribution)
		{
			m_AccContribution.Number = (int)iTotalWar_contributiveness; 
		}

		if(m_CurContribution)
		{
			m_CurContribution.Number = (int)iGetWar_Contributiveness; 
		}

        if ( m_GetGold )
        {
            m_GetGold.Number = (int)iGetGold;
        }
		
		SetActive_ButtonContainer(true);
		
	}

	public override void OnClick_RewardNext()
	{
		// Clicks are ignored while the button container is inactive.
		if(m_ButtonContainer != null && m_ButtonContainer.gameObject.active == true)
			if(NGameManager.sm_GameManager != null)
				NGameManager.sm_GameManager.ChangePreStage();		
	}	
}
