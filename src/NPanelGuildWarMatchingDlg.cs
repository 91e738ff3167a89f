/*
 * Shows the guild war matching panel. On Start it picks between the begin-matching and
 * cancel-matching views from the guild's war state, grays both buttons for non-masters and shows
 * the matching fee. The click handlers repeat the master and guild checks, and begin also checks
 * guild gold. Each then starts a matching or cancel request coroutine on the session and closes
 * the dialog. The nation toggles feed m_SelectNationIndex, which is the country sent with a
 * matching request.
 */
using UnityEngine;

public class NPanelGuildWarMatchingDlg : NGuiBase
{
	public static NPanelGuildWarMatchingDlg sm_Instance = null;

	public GameObject m_MatchingObj;
	public GameObject m_MatchingCancleObj;

	public GameObject m_MatchFrame;
	public GameObject m_MatchCancleFrame;

	public UISprite m_BtnMatchingBegin;
	public UISprite m_BtnMatchingCancle;

	public UIToggle[] m_tgSelectNations;

	public UILabel m_MatchingPrice;

	/// <summary>
	/// Country index sent with a matching request. It stays 0 until a selected nation toggle
	/// carries an NParamComp.
	/// </summary>
	protected int m_SelectNationIndex = 0;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateGuildWarMatchingDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Called from Start, so the view reflects the guild state at the moment the dialog opened.
	/// </summary>
	void UpdateGuildWarMatchingDlg()
	{
		NGuildInstance myGuild = null;
		if (NGuildInven.sm_Instance)
		{
			myGuild = NGuildInven.sm_Instance.MyGuildInst;
		}

		if (myGuild != null)
		{
			if (myGuild.War_State == NGuildWarState.Matching) // matching now.
			{
				if (m_MatchingObj) m_MatchingObj.SetActive(false);
				if (m_MatchingCancleObj) m_MatchingCancleObj.SetActive(true);

				if (m_MatchFrame) m_MatchFrame.SetActive(false);
				if (m_MatchCancleFrame) m_MatchCancleFrame.SetActive(true);
			}
			else // none matching
			{
				if (m_MatchingObj) m_MatchingObj.SetActive(true);
				if (m_MatchingCancleObj) m_MatchingCancleObj.SetActive(false);

				if (m_MatchFrame) m_MatchFrame.SetActive(true);
				if (m_MatchCancleFrame) m_MatchCancleFrame.SetActive(false);
			}
		}
		else // not have guild
		{
			// Without a guild both content roots are hidden, while the two frames keep whatever
			// state the prefab gave them.
			if (m_MatchingObj) m_MatchingObj.SetActive(false);
			if (m_MatchingCancleObj) m_MatchingCancleObj.SetActive(false);
				
		}

		if (m_BtnMatchingBegin != null)
		{
			// The gray color is only a visual hint; both click handlers check the master grade
			// again themselves.
			if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master)
				m_BtnMatchingBegin.color = Color.white;
			else
				m_BtnMatchingBegin.color = Color.gray;
		}

		if (m_BtnMatchingCancle != null)
		{
			if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master)
				m_BtnMatchingCancle.color = Color.white;
			else
				m_BtnMatchingCancle.color = Color.gray;
		}

		if (m_MatchingPrice != null)
		{
			m_MatchingPrice.text = NUtil.GetMoneyString(NConstantsCS.GuildWarDefine.GUILD_WAR_MATCHING_PRICE.ToString());
		}
	}

	public void OnClick_GuildWarMatching()
	{
		// When there is no guild inventory this check passes, and the null-guild check below then
		// reports NoneGuild.
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		NGuildInstance myGuild = null;
		if (NGuildInven.sm_Instance)
		{
			myGuild = NGuildInven.sm_Instance.MyGuildInst;
		}

		if(myGuild == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NoneGuild"));
			return;
		}

		if (myGuild.Gold < (ulong)NConstantsCS.GuildWarDefine.GUILD_WAR_MATCHING_PRICE)
		{
			// This cannot wrap below zero, because the branch runs only when gold is below the
			// price. For example, a price of 1000 and 300 gold reports a shortfall of 700.
			ulong shotGold = (ulong)NConstantsCS.GuildWarDefine.GUILD_WAR_MATCHING_PRICE - myGuild.Gold;
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Guild_ShotGold"), NUtil.GetMoneyString(shotGold.ToString())));
			return;
		}

		// The coroutine runs on the session object, so it is tied to that object's lifetime rather
		// than to this dialog, which closes right after.
		if(NSession.sm_Session)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarMatching((NCountry)m_SelectNationIndex));

		OnClick_Close();
	}

	public void OnClick_GuildWarMatchingCancle()
	{
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade != NGuildGrade.Master)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		NGuildInstance myGuild = null;
		if (NGuildInven.sm_Instance)
		{
			myGuild = NGuildInven.sm_Instance.MyGuildInst;
		}

		if(myGuild == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NoneGuild"));
			return;
		}

		if(NSession.sm_Session)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarMatchingCancle());

		OnClick_Close();
	}

	public void OnChange_SelectNation()
	{
		if (m_tgSelectNations == null)
			return;

		// The first toggle that is on decides the index. If that toggle has no NParamComp, the
		// search still ends but the previous index stays in place.
		for (int i = 0; i < m_tgSelectNations.Length; ++i)
		{
			if (m_tgSelectNations[i] == null)
				continue;

			if (m_tgSelectNations[i].value)
			{
				NParamComp paramComp = m_tgSelectNations[i].GetComponent<NParamComp>();

				if (paramComp != null)
					m_SelectNationIndex = paramComp.m_ParamA;

				break;
			}
		}

	}
}
