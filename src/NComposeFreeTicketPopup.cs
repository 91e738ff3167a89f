/*
 * Shows how many reborn tickets the player holds and asks for confirmation before a compose,
 * either with a ticket or without one. UpdateGui runs once from Start and reads the count from the
 * item inventory, falling back to zero when there is no inventory. Both click handlers open a
 * yes/no box that names a method on the compose manager by string, so the compose itself runs
 * there.
 */
using UnityEngine;

public class NComposeFreeTicketPopup : NGuiBase {

	public static NComposeFreeTicketPopup sm_Instance;

	public UILabel m_lbTicketCount;
	public UILabel m_lbUseTicket;

	private int m_MyTicketCount;

	public void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void UpdateGui()
	{
		m_MyTicketCount = 0;

		//보유 티켓 수를 받아온다. 
		if(NItemInven.sm_Instance != null)
		{
			int count = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.RebornTicket);
			m_MyTicketCount = count;
		}
		
		if (m_lbTicketCount != null)
			m_lbTicketCount.text = string.Format("X {0}", NUtil.GetMoneyString(m_MyTicketCount.ToString()));
		
		// Each use always costs one ticket, so this label is fixed.
		if (m_lbUseTicket != null)
			m_lbUseTicket.text = "1";
	}

	//티켓 사용 컴포보지 
	public void OnClick_UseTicket()
	{
		NYNMessageBox.OpenMessageBox(
			NUtil.Localize("Message_Reborn_Name"),
			NUtil.Localize("Message_Reborn_Chk"),
			NHeroComposeManager.sm_Instance, "SendPacketCardComposeByUseTicket", null, string.Empty);
	}

	public void OnClick_NoTicket()
	{
		NYNMessageBox.OpenMessageBox
			(NUtil.Localize("Message_Reborn_Name"),
			NUtil.Localize("Message_Reborn_Chk"),
			NHeroComposeManager.sm_Instance, "SendPacketCardCompose", null, string.Empty);
	}
}
