/*
 * Lets a guild member view and change the guild tax rate with a slider whose 0 to 1 range maps
 * onto 0 to TAX_RATIO_MAX percent. Start sets the slider and the current-rate label from the
 * guild's TaxRatio, and OnSlider_Tex shows the proposed rate as the slider moves. OnClick_TexApply
 * converts the slider back to a byte. It refuses when the player lacks gold authority or the rate
 * is unchanged; otherwise it sends a guild-info edit and closes.
 */
using UnityEngine;

public class NPanelGuildTexDlg : NGuiBase
{
	public static NPanelGuildTexDlg sm_Instance = null;


	
	public UISlider m_TexSlider;
	public UILabel m_txTexCurrent;
	public UILabel m_txTexChange;
	public UILabel m_txTexMax;
	
	
	
	
	#region Init Gui

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateGuildTexDlg();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}
	#endregion






	#region UI Gui 

	private void UpdateGuildTexDlg()
	{
		NGuildInstance myGuild = null;

		if (NGuildInven.sm_Instance != null)
		{
			myGuild = NGuildInven.sm_Instance.MyGuildInst;
		}


		byte ntax = 0;
		if (myGuild != null)
		{
			ntax = myGuild.TaxRatio;
		}


		if (m_TexSlider != null)
		{
			// Shows the current ratio as a fraction of the maximum, clamped so that a stored ratio
			// above the maximum still pins the slider at its end.
			m_TexSlider.value = Mathf.Clamp((float)ntax / (float)NConstantsCS.GuildDefine.TAX_RATIO_MAX, 0f, 1f);
		}

		if (m_txTexCurrent != null)
		{
			int ntaxMax = NConstantsCS.GuildDefine.TAX_RATIO_MAX;
			m_txTexCurrent.text = string.Format("{0}%", Mathf.Clamp(Mathf.FloorToInt(ntax), 0, ntaxMax));
		}

		if (m_txTexMax != null)
		{
			m_txTexMax.text = string.Format(NUtil.Localize("Format_Guild_TaxRateMax"), NConstantsCS.GuildDefine.TAX_RATIO_MAX);
		}
	}

	public void OnSlider_Tex()
	{
		float fTax = 0f;

		if (m_TexSlider != null)
		{
			fTax = Mathf.Clamp(m_TexSlider.value, 0f, 1f);
			m_TexSlider.value = fTax;
		}


		if (m_txTexChange != null)
		{
			int nTaxMax = NConstantsCS.GuildDefine.TAX_RATIO_MAX;
			// Floors rather than rounds. With a maximum of 20, a slider at 0.37 shows 7%, the same
			// value OnClick_TexApply would send.
			m_txTexChange.text = string.Format("{0}%", Mathf.Clamp(Mathf.FloorToInt(fTax * nTaxMax), 0, nTaxMax));
		}
	}

	#endregion // UI Gui



	#region ClickEvent

	// 세율 변경하기 버튼 클릭시 세율 변경하기 관련 패킷 전송
	//! 세금 비율 변경 요청
	public void OnClick_TexApply()
	{
		// 권한 체크
		if (NGuildInven.sm_Instance != null && false == NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Gold))
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		NetGuildInfo net = new NetGuildInfo();

		int nTaxMax = NConstantsCS.GuildDefine.TAX_RATIO_MAX;
		// Same conversion as OnSlider_Tex, so the applied rate matches the one displayed.
		byte taxratio = (byte)Mathf.Clamp(Mathf.FloorToInt(m_TexSlider.value * nTaxMax), 0, nTaxMax);

		if (NGuildInven.sm_Instance.MyGuildInst != null)
		{
			if (NGuildInven.sm_Instance.MyGuildInst.TaxRatio == taxratio)
			{	// 변경 값 없다고 안내 멘트
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION_NO_CHANGE"));
				return;
			}

			// guild_taxratio is the only field of the request set in this method.
			net.guild_taxratio = taxratio;
		}
		
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInfoEdit(net, false, false, true));
		}

		OnClick_Close();
	}
	
	//! HelpDlg 열기
	public void OnClick_OpenHelp()
	{
		if (NHelpInven.sm_Instance != null)
		{
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Guild); 
		}
	}
	#endregion // ClickEvent
}
