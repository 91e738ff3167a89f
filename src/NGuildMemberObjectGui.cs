/*
 * Drives one row of the member list. It shows a member's name, grade, level, card icon, tax,
 * contribution and attendance, and refreshes the last-login text every frame from server time when
 * a session exists. Its click handlers open the visit, message, option and storage dialogs for the
 * member. The owning list assigns m_MemberInfo before calling UpdateGuildMemberObjectGui, and
 * grade changes alter that same object.
 */
using UnityEngine;

public class NGuildMemberObjectGui : MonoBehaviour
{
	/// <summary>
	/// Every display and click path reads this; only UpdateGuildMemberObjectGui and
	/// OnClick_SendMessge return early when it is null.
	/// </summary>
	public NetGuildMemberInfo m_MemberInfo;

	public UILabel mMemberName;
	public UILabel mMemberGrade;
	public UILabel mMemberLevel;
	public UILabel mMemberContribute;
	public UILabel mMemberTroopBattle;
	public UILabel mMemberConnectTime;
	public UILabel mMemberTax;
	public UILabel m_RemaindSendCount;

	public UISprite mMemberIcon;
	public UISprite mMemberIconFrame;
	public UISprite mInvite;
	public UISprite mOpition;
    public UISprite m_ItemSend;

	public GameObject mAttendObj;
	public GameObject mPostSend;
	public GameObject mContributeObj;
	public GameObject mTaxObj;
	public UISprite m_Grade;

	[HideInInspector]
	public bool m_ShowTax;

	protected virtual void Start()
	{

	}

	void Update()
	{
		if (mMemberConnectTime != null && m_MemberInfo != null)
		{
			System.DateTime now = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
			// Example buckets: 30 minutes gives "moment ago"; 5h20m gives H_M with 5 and 20; 30
			// hours gives D_H with 1 and 6; 72 hours gives D_Ago with 3.
			System.TimeSpan diff = now - m_MemberInfo.last_login_time;
			string timeString = string.Empty;
			if (diff.TotalMinutes < 60.0)	//1시간 이내
			{
				timeString = string.Format("{0} {1}", NUtil.Localize("Label_Common_LastAccessTime"), NUtil.Localize("Label_Common_MomentAgo"));
			}
			else if (diff.TotalHours < 24.0)	//일
			{
				timeString = string.Format("{0} {1}", NUtil.Localize("Label_Common_LastAccessTime"), string.Format(NUtil.Localize("Fomat_Time_H_M"), diff.Hours, diff.Minutes));
			}
			else if (diff.TotalHours < 48.0)	//이틀 이내
			{
				timeString = string.Format("{0} {1}", NUtil.Localize("Label_Common_LastAccessTime"), string.Format(NUtil.Localize("Fomat_Time_D_H"), diff.Days, diff.Hours));
			}
			else	//n일뒤
			{
				timeString = string.Format("{0} {1}", NUtil.Localize("Label_Common_LastAccessTime"), string.Format(NUtil.Localize("Fomat_Time_D_Ago"), diff.Days));
			}
			mMemberConnectTime.text = timeString;
		}
	}

	public virtual void UpdateGuildMemberObjectGui()
	{
		if (m_MemberInfo == null)
			return;

		if (mMemberName != null)
		{
			mMemberName.text = m_MemberInfo.user_nickname;
		}
		
		string gradeStr = string.Empty;
		if (mMemberGrade != null)
		{
			// The key is built from the enum name, e.g. "Label_Guild_Master".
			gradeStr = NUtil.Localize("Label_Guild_" + m_MemberInfo.guild_member_grade.ToString());
			mMemberGrade.text = gradeStr;
		}
		
		if(m_Grade != null)
		{
			// The badge shows only for Master (yellow) and SubMaster (gray) and is hidden for
			// every other grade.
			bool bActive = true;
			switch (m_MemberInfo.guild_member_grade)
			{
			case NGuildGrade.Master:
				m_Grade.color = Color.yellow;
				break;

			case NGuildGrade.SubMaster:
				m_Grade.color = Color.gray;
				break;
				
			default :
				bActive =false;
				break;
			}
			m_Grade.gameObject.SetActive(bActive);
		}

		if (mMemberLevel != null)
		{
			mMemberLevel.text = string.Format("Lv.{0}", m_MemberInfo.user_level);
		}

		NCardData card_data = null;
		if (NDataManager.sm_Instance != null)
		{
			// When no card data is found, the icon and frame keep whatever they showed before.
			card_data = NDataManager.sm_Instance.FindCardData(m_MemberInfo.master_card_index);
		}

		if (mMemberIcon != null && card_data != null)
		{
			mMemberIcon.atlas = card_data.GetCardAtlas();
			mMemberIcon.spriteName = card_data.GetCardSpriteName();
		}

		if (mMemberIconFrame != null && card_data != null)
		{
			mMemberIconFrame.color = card_data.GetCardAttributeColor(1.0f);
		}

		if (mMemberTax != null)
		{
			mMemberTax.text = NUtil.GetMoneyString(m_MemberInfo.tax.ToString());
		}

		if (mAttendObj != null)
		{
			if (IsAttendence())
				mAttendObj.SetActive(true);
			else
				mAttendObj.SetActive(false);
		}

		if (mPostSend != null)
		{
			// The post button is shown on every row except the one whose nickname matches the
			// local user.
			mPostSend.SetActive(true);
			if (NUserInstance.sm_Instance != null)
			{
				if (m_MemberInfo.user_nickname.Equals(NUserInstance.sm_Instance.m_NickName))
				{
					mPostSend.SetActive(false);
				}
			}
		}

		if (mMemberContribute != null)
		{
			mMemberContribute.text = NUtil.GetMoneyString(m_MemberInfo.contributiveness.ToString());
		}

		if (mMemberTroopBattle != null)
		{
			mMemberTroopBattle.text = NUtil.GetMoneyString(m_MemberInfo.battle_point.ToString());
		}
		
		if (mInvite != null)
		{
			if (NUserInstance.sm_Instance != null)
			{
				// The invite sprite is grayed on the local user's own row and white otherwise.
				if (string.Equals(NUserInstance.sm_Instance.m_NickName, m_MemberInfo.user_nickname))
				{
					mInvite.color = Color.gray;
				}
				else
				{
					mInvite.color = Color.white;
				}
			}
		}

		if (mOpition != null)
		{
			// The option sprite is white only when the local player is Master or SubMaster.
			if (NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master
				|| NGuildInven.sm_Instance.GuildGrade == NGuildGrade.SubMaster)
			{
				mOpition.color = Color.white;
			}
			else
			{
				mOpition.color = Color.gray;
			}
		}

        if (mContributeObj != null)
        {
            mContributeObj.SetActive(true);
        }

		if (mTaxObj != null)
		{
			mTaxObj.SetActive(m_ShowTax);
		}

		if (m_RemaindSendCount != null)
		{
			// Shows the member's remaining receive count against the daily maximum.
			m_RemaindSendCount.text = string.Format(NUtil.Localize("Guild_Storage_DailyLimit"),
				NGuildInven.GetRecvItemCnt(m_MemberInfo), NConstantsCS.GuildInven.MAX_RECV_ITEM_COUNT);
		}

		if (m_ItemSend != null)
		{
			// The send button is white only while the member can still receive items.
			if (NGuildInven.GetRecvItemCnt(m_MemberInfo) > 0)
				m_ItemSend.color = Color.white;
			else
				m_ItemSend.color = Color.gray;
		}
	}

	/// <summary>
	/// With no receive count left, it shows a notice and stops. Otherwise it closes the member
	/// frame, then opens guild storage in Out mode aimed at this member's user_seq.
	/// </summary>
	public void OnClick_ItemSend()
	{
		int recv_cnt = NGuildInven.GetRecvItemCnt(m_MemberInfo);
		if (recv_cnt <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_INVEN_RECV_ITEM_CNT"), null, string.Empty);
			return;
		}

		if (NGuildMemberFrameGui.sm_Instance != null)
			NGuildMemberFrameGui.sm_Instance.OnClick_Close();

		NGuildStorageDlg.OpenStorage(NGuildStorageDlg.NGuildStorageMode.Out, m_MemberInfo.user_seq);
	}

	/// <summary>
	/// Visits the member, then records the member tab as the menu to reopen and Guild_Member as the
	/// last guild screen.
	/// </summary>
	public void OnClick_VisitMemberTab()
	{
		OnClick_Visit();
		NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_MEMBER;
		if (NGuildInven.sm_Instance)
			NGuildInven.sm_Instance.GuildLastScreen = NGuildLastScreen.Guild_Member;
	}
	
	public void OnClick_Visit()
	{
		// Grays the invite sprite when the visited row is the local user's own.
		if (NUserInstance.sm_Instance != null)
		{
			if (string.Equals(NUserInstance.sm_Instance.m_NickName, m_MemberInfo.user_nickname))
			{
				mInvite.color = Color.gray;
			}
		}

		if (NGuildManager.sm_Instance != null)
		{
			
			NGuildManager.sm_Instance.ChangeToVisit(m_MemberInfo.user_seq, m_MemberInfo.user_nickname);
		}
	}

	/// <summary>
	/// The grade falls back to Normal when there is no guild inventory, which blocks the dialog.
	/// The dialog opens only when none is already open.
	/// </summary>
	public void OnClick_Option()
	{
		NGuildGrade grade = NGuildGrade.Normal;
		if (NGuildInven.sm_Instance != null)
			grade = NGuildInven.sm_Instance.GuildGrade;

		if (grade != NGuildGrade.Master && grade != NGuildGrade.SubMaster)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_NeedPowerErr"), null, string.Empty);
			return;
		}

		if (NPanelGuildMemberOptDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
		{
			GameObject childObj = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildMemberOptDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (childObj != null)
			{
				NPanelGuildMemberOptDlg dlg = childObj.GetComponent<NPanelGuildMemberOptDlg>();
				if (dlg != null)
					dlg.MemberInfo = m_MemberInfo;
			}
		}
	}

	/// <summary>
	/// Hands the member to the post dialog as an NetFriendInfo, with user_seq converted to a
	/// string.
	/// </summary>
	public void OnClick_SendMessge()
	{
		if (m_MemberInfo == null)
			return;

		GameObject childObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostSendBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);	
		if (childObj != null)
		{
			NPostSendMessage dlg = childObj.GetComponent<NPostSendMessage>();
			if (dlg != null)
			{
				NetFriendInfo netinfo = new NetFriendInfo();
				netinfo.user_seq = m_MemberInfo.user_seq.ToString();
				netinfo.nick_name = m_MemberInfo.user_nickname;
				netinfo.master_card_index = m_MemberInfo.master_card_index;
				dlg.UpdateSetPost(netinfo);
			}
		}
	}

	/// <summary>
	/// True when the attendance day parses and its date equals today's, using server time
	/// when there is a session.
	/// </summary>
	public bool IsAttendence()
	{
		System.DateTime outday;
		// An empty or unparsable attendence_day yields false.
		if (m_MemberInfo != null && System.DateTime.TryParse(m_MemberInfo.attendence_day, out outday))
		{
			System.DateTime now = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
			// The whole date is compared, so only an attendance date of today
			// counts.
			if (now.Date == outday.Date)
				return true;
		}

		return false;
	}
}
