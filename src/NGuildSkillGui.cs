/*
 * Builds and runs the guild laboratory skill panel: one NGuildSkillGuiObj per parent slot, a
 * detail area for the selected skill, and develop, assist and open buttons. UpdateGuildSkillGui()
 * first asks NGuildInven for lab info and then skill info, and returns early whenever a request is
 * sent. When no request is needed, it refreshes the existing items or, the first time, creates
 * them and selects the Ad skill. Slot index i is paired with table entry i + 1 in NDataManager.
 * SelectGuildSkillGui stores the selected type, which the button handlers later use to find the
 * item and open a dialog with its skill info.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuildSkillGui : NGuiBase 
{
	/// <summary>
	/// Assigned in Awake and set back to null in OnDestroy.
	/// </summary>
	public static NGuildSkillGui sm_Instance = null;

	public GameObject m_GuildSkillGuiPrefab;

	/// <summary>
	/// 길드스킬을 담아둘 부모.
	/// </summary>
	public GameObject[] m_SkillParentList;
	/// <summary>
	/// Each created item's UIDragScrollView is pointed at this view, so dragging an item scrolls
	/// the list.
	/// </summary>
	public UIScrollView m_ScrollView;

	public UILabel m_TxCurLabAbilityLevel;	// 선택한 개발중인 연구 이름
	public UILabel m_TxLabAbility;			// 선택한 개발중인 연구 능력 및 완료후 변화 능력치
	public GameObject m_BtnAssistObj;		// 연구 지원 버튼 오브젝트
	public GameObject m_BtnDevelopObj;		// 연구 개발 버튼 오브젝트
	public GameObject m_BtnDevelopOpenObj;	// 연구 개방 버튼 오브젝트

	/// <summary>
	/// Stays null until the first build, and null is what tells UpdateGuildSkillGui to create items
	/// instead of refreshing them. Entries are null where the prefab had no NGuildSkillGuiObj.
	/// </summary>
	private List<NGuildSkillGuiObj> m_SkillGuiObjList = null;

	/// <summary>
	/// Set by SelectGuildSkillGui. The develop and assist handlers look up their item by this type.
	/// </summary>
	protected NGuildSkillType m_SelectGuildSkillType;

	void Awake()
	{
		sm_Instance = this;

		// The build starts in Awake, so the first request to NGuildInven goes out before Start.
		UpdateGuildSkillGui ();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// 길드 스킬 한개만 업데이트
	public void UpdateGuildSkillGui(int skillSeq)
	{
		// Refreshes one item and the buttons from stored skill info. Nothing happens when
		// NGuildInven is absent or has no info for skillSeq.
		NetGuildSkillInfo netInfo = null;
		if(NGuildInven.sm_Instance != null)
		{
			netInfo = NGuildInven.sm_Instance.FindGuildSkillinfo(skillSeq);
		}

		if (netInfo == null) 
		{
			return;
		}

		// Only the first item whose seq matches receives the new info.
		for(int i = 0 ; i < m_SkillGuiObjList.Count ; ++i)
		{
			if (m_SkillGuiObjList [i] != null) 
			{
				if (m_SkillGuiObjList [i].SkillInfo != null) 
				{
					if ((long)m_SkillGuiObjList [i].SkillInfo.skillSeq == skillSeq) 
					{
						m_SkillGuiObjList [i].SkillInfo = netInfo;
						break;
					}
				}
			}
		}

		// 연구 방어막이 지속시간이 있어서 변경 사항 UI표시
		if (netInfo.skillState == NGuildSkillState.Research) 
		{
			// While researching, only the assist button is visible.
			if (m_BtnAssistObj != null) 
			{
				m_BtnAssistObj.SetActive (true);
			}
			if (m_BtnDevelopObj != null) 
			{
				m_BtnDevelopObj.SetActive (false);
			}
			if (m_BtnDevelopOpenObj != null) 
			{
				m_BtnDevelopOpenObj.SetActive (false);
			}
		} 
		else 
		{
			// Outside research, develop shows for 0 < level < MAX_SKILL_LEVEL and open shows only
			// at level 0 or below, so a skill at the max level shows neither. Example: with a max
			// of 10, level 10 hides both buttons.
			if (m_BtnAssistObj != null) 
			{
				m_BtnAssistObj.SetActive (false);
			}
			if (m_BtnDevelopObj != null) 
			{
				m_BtnDevelopObj.SetActive (netInfo.skillLevel > 0 && netInfo.skillLevel < NConstantsCS.GuildSkill.MAX_SKILL_LEVEL);
			}
			if (m_BtnDevelopOpenObj != null) 
			{
				m_BtnDevelopOpenObj.SetActive (netInfo.skillLevel <= 0);
			}
		}
	}

	public void UpdateGuildSkillGui()
	{
		// 길드실험실 정보 요청
		if(NGuildInven.sm_Instance != null)
		{
			// Lab info is requested before skill info, and each true return ends this pass, so
			// items are built or refreshed only when neither request is sent.
			if(NGuildInven.sm_Instance.Request_GuildLabInfo(false, NGuildLaboratory.Max))
			{
				/// 요청후 UpdateGuildSkillGui() 다시 확인.
				return;
			}

			// 길드 스킬 정보 요청
			if (NGuildInven.sm_Instance.Request_GuildSkillInfo(false, 0) )
			{
				return;
			}
		}

		if (m_SkillGuiObjList != null) 
		{
			for (int i = 0; i < m_SkillGuiObjList.Count; ++i) 
			{
				if (m_SkillGuiObjList [i] == null) 
				{
					continue;
				}

				// The refresh pairs list position i with table entry i + 1.
				NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData (i + 1);
				if (gSkillData == null) 
				{
					continue;
				}

				NetGuildSkillInfo netInfo = NGuildInven.sm_Instance.FindGuildSkillinfo (gSkillData.m_GuildSkillType);

				// 받은 값이 있을 때 그 값을 넣어준다.
				if (netInfo != null) 
				{
					m_SkillGuiObjList [i].SkillInfo = netInfo;
				} 
				else 
				{
					// 값을 주지 않는다면 데이터테이블 계산을 한다.
					m_SkillGuiObjList[i].UpdateGuildSkillGuiObj();
				}
			}
		}
		else if(m_GuildSkillGuiPrefab != null && m_SkillParentList != null)
		{
			// First build: one item for each non-null parent slot that has table data, with slot i
			// using table entry i + 1.
			m_SkillGuiObjList = new List<NGuildSkillGuiObj>();

			// 받은 값이 없을 때
			for(int i = 0 ; i < m_SkillParentList.Length ; ++i)
			{
				if(m_SkillParentList[i] == null)
				{
					continue;
				}

				//데이터 테이블에서 가져온 길드스킬 정보.
				NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData(i+1);
				if (gSkillData == null) 
				{
					continue;
				}

				NetGuildSkillInfo netGuildSkill = NGuildInven.sm_Instance.FindGuildSkillinfo(gSkillData.m_GuildSkillType);
				if (netGuildSkill == null) 
				{
					// With no server info, a new NetGuildSkillInfo holds only the table's skill
					// index as skillSeq, which FindSkillGuiObj later matches against the same
					// index.
					netGuildSkill = new NetGuildSkillInfo ();
					netGuildSkill.skillSeq = (uint)gSkillData.m_GuildSkillIndex;
				}

				if(netGuildSkill == null)
				{
					continue;
				}

				GameObject guildSkillGui = AddChild(m_SkillParentList[i], m_GuildSkillGuiPrefab, false);

				NGuildSkillGuiObj itemObj = guildSkillGui.GetComponent<NGuildSkillGuiObj>();
				if(itemObj != null)
				{
					itemObj.SkillInfo = netGuildSkill;
				}

				/// 드래그 스크롤 뷰.
				UIDragScrollView scrollView = guildSkillGui.GetComponent<UIDragScrollView>();
				// Adds the drag component when the prefab lacks one, so every item forwards drags
				// to m_ScrollView.
				if (scrollView == null) 
				{
					scrollView = guildSkillGui.AddComponent<UIDragScrollView>();
				}

				if (scrollView != null) 
				{
					scrollView.scrollView = m_ScrollView;
				}

				// Added even when null, which is why later loops check each entry.
				m_SkillGuiObjList.Add (itemObj);
			}

			// Ad is selected after the first build, which fills the detail labels and buttons.
			SelectGuildSkillGui (NGuildSkillType.Ad);
		}
	}

	/// <summary>
	/// Marks the item of this type as selected, then fills the detail labels and the buttons from
	/// its skill info.
	/// </summary>
	public void SelectGuildSkillGui(NGuildSkillType guildSkillType)
	{
		m_SelectGuildSkillType = guildSkillType;

		NGuildSkillGuiObj obj = null;
		for (int i = 0; i < m_SkillGuiObjList.Count; ++i) 
		{
			obj = m_SkillGuiObjList [i];
			if (obj != null && obj.GetGuildSkillType () == guildSkillType && obj.m_TgSelected != null) 
			{
				obj.m_TgSelected.value = true;
				break;
			}
		}

		if (obj == null || obj.SkillInfo == null) 
		{
			return;
		}

		// Current info from NGuildInven is used when present. Otherwise a new info with the item's
		// seq is used, whose level is 0.
		NetGuildSkillInfo netInfo = null;
		if(NGuildInven.sm_Instance != null)
		{
			netInfo = NGuildInven.sm_Instance.FindGuildSkillinfo((int)obj.SkillInfo.skillSeq);
		}

		if (netInfo == null) 
		{
			netInfo = new NetGuildSkillInfo ();
			netInfo.skillSeq = obj.SkillInfo.skillSeq;
		}

		string abilityText = GetSkillAbilityString (obj.SkillInfo);
		string levelText = string.Empty;

		// Level 0 or below shows as Lv.1, as GetSkillAbilityString also treats it. The name comes
		// from the localization key LAB_SKILL_ plus the enum name, e.g. LAB_SKILL_Ad.
		if (netInfo.skillLevel <= 0) 
		{
			levelText = string.Format("Lv.1 {0}", NUtil.Localize(string.Format("LAB_SKILL_{0}", obj.GetGuildSkillType().ToString())));
		}
		else 
		{
			levelText = string.Format("Lv.{0} {1}", netInfo.skillLevel, NUtil.Localize(string.Format("LAB_SKILL_{0}", obj.GetGuildSkillType().ToString())));
		}

		// 현재 스킬 이름 및 레벨
		if (m_TxCurLabAbilityLevel != null) 
		{
			m_TxCurLabAbilityLevel.text = levelText;
		}
		// 현재 스킬 능력 + 다음 스킬 능력 ( 다음 능력 예시 : ㄴ다음능력 : +5% )
		if (m_TxLabAbility != null) 
		{
			m_TxLabAbility.text = abilityText;
		}

		// 연구 방어막이 지속시간이 있어서 변경 사항 UI표시
		if (netInfo.skillState == NGuildSkillState.Research) 
		{
			if (m_BtnAssistObj != null) 
			{
				m_BtnAssistObj.SetActive (true);
			}
			if (m_BtnDevelopObj != null) 
			{
				m_BtnDevelopObj.SetActive (false);
			}
			if (m_BtnDevelopOpenObj != null) 
			{
				m_BtnDevelopOpenObj.SetActive (false);
			}
		} 
		else 
		{
			if (m_BtnAssistObj != null) 
			{
				m_BtnAssistObj.SetActive (false);
			}
			if (m_BtnDevelopObj != null) 
			{
				m_BtnDevelopObj.SetActive (netInfo.skillLevel > 0 && netInfo.skillLevel < NConstantsCS.GuildSkill.MAX_SKILL_LEVEL);
			}
			if (m_BtnDevelopOpenObj != null) 
			{
				m_BtnDevelopOpenObj.SetActive (netInfo.skillLevel <= 0);
			}
		}
	}

	/// <summary>
	/// Builds the ability text: the localized LAB_ABILITY_SKILL_ string for the skill's type,
	/// formatted with the current value. For developed skills below the max it adds a second line
	/// with the current and next values. skillSeq is the key passed to FindGuildSkillData.
	/// </summary>
	public string GetSkillAbilityString(NetGuildSkillInfo netskill)
	{
		if(netskill == null)
		{
			return string.Empty;
		}

		NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData ((int)netskill.skillSeq);
		string resultText = NUtil.Localize(string.Format("LAB_ABILITY_SKILL_{0}", gSkillData.m_GuildSkillType.ToString()));

		// An empty localized string gives an empty result.
		if(string.IsNullOrEmpty(resultText))
		{
			return string.Empty;
		}

		// Level 0 counts as level 1, so an undeveloped skill shows its first-level value.
		ushort level = netskill.skillLevel > 0 ? netskill.skillLevel : (ushort)1;

		string curAbility = string.Empty;
		float curAbilityValue = 0;
		float nextAbilityValue = 0;
		// The default format adds a percent sign, and the Add types switch to a bare number.
		// Example: values 5 and 7 show as "5%" and "7%" for Ad, but as "5" and "7" for ArmorAdd.
		string setAbilityFormat = "{0}%";

		// Types not listed leave both values at 0.
		switch(gSkillData.m_GuildSkillType)
		{
		case NGuildSkillType.Ad:
			curAbilityValue = NGuildInven.GetSkillAbility_Ad (level);
			// level + 1 is cast back to ushort, and the next value is shown only when the level is
			// below the max.
			nextAbilityValue = NGuildInven.GetSkillAbility_Ad ((ushort)(level + 1));
			break;

		case NGuildSkillType.AdAdd:
			setAbilityFormat = "{0}";
			curAbilityValue = NGuildInven.GetSkillAbility_AdAdd (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_AdAdd ((ushort)(level + 1));
			break;

		case NGuildSkillType.Armor:
			curAbilityValue = NGuildInven.GetSkillAbility_Armor (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_Armor ((ushort)(level + 1));
			break;

		case NGuildSkillType.ArmorAdd:
			setAbilityFormat = "{0}";
			curAbilityValue = NGuildInven.GetSkillAbility_ArmorAdd (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_ArmorAdd ((ushort)(level + 1));
			break;

		case NGuildSkillType.CardChance:
			curAbilityValue = NGuildInven.GetSkillAbility_CardChance (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_CardChance ((ushort)(level + 1));
			break;

		case NGuildSkillType.GoldPersent:
			curAbilityValue = NGuildInven.GetSkillAbility_GoldPersent (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_GoldPersent ((ushort)(level + 1));
			break;

		case NGuildSkillType.Ap:
			curAbilityValue = NGuildInven.GetSkillAbility_Ap (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_Ap ((ushort)(level + 1));
			break;

		case NGuildSkillType.ApAdd:
			setAbilityFormat = "{0}";
			curAbilityValue = NGuildInven.GetSkillAbility_ApAdd (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_ApAdd ((ushort)(level + 1));
			break;

		case NGuildSkillType.Resist:
			curAbilityValue = NGuildInven.GetSkillAbility_Resist (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_Resist ((ushort)(level + 1));
			break;

		case NGuildSkillType.ResistAdd:
			setAbilityFormat = "{0}";
			curAbilityValue = NGuildInven.GetSkillAbility_ResistAdd (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_ResistAdd ((ushort)(level + 1));
			break;

		case NGuildSkillType.ItemChance:
			curAbilityValue = NGuildInven.GetSkillAbility_ItemChance (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_ItemChance ((ushort)(level + 1));
			break;

		case NGuildSkillType.Life:
			curAbilityValue = NGuildInven.GetSkillAbility_Life (level);
			nextAbilityValue = NGuildInven.GetSkillAbility_Life ((ushort)(level + 1));
			break;

		case NGuildSkillType.LifeAdd:
			setAbilityFormat = "{0}";
			curAbilityValue = NGuildInven.GetSkillAbility_LifeAdd(level);
			nextAbilityValue = NGuildInven.GetSkillAbility_LifeAdd ((ushort)(level + 1));
			break;
		}

		// resultText is itself a format string whose {0} gets the current value.
		curAbility = string.Format(resultText, curAbilityValue);

		// The next-level line appears only from level 1 up to one below
		// NConstantsCS.SkillDefine.MAX_SKILL_LEVEL. Level 0 and maxed skills show just the first
		// line.
		if(netskill.skillLevel > 0 && netskill.skillLevel < NConstantsCS.SkillDefine.MAX_SKILL_LEVEL)
		{
			string curAbilityFormat = string.Format (setAbilityFormat, curAbilityValue);
			string nextAbilityFormat = string.Format (setAbilityFormat, nextAbilityValue);

			// LAB_SKILL_Dev_Ability takes the current value as {0} and the next as {1}, and goes
			// below the first line after a newline.
			string nextAbility = string.Format (NUtil.Localize("LAB_SKILL_Dev_Ability"), curAbilityFormat, nextAbilityFormat);

			curAbility = string.Format ("{0}\n{1}", curAbility, nextAbility);
		}

		return curAbility;
	}

	/// <summary>
	/// Finds the item for a type by comparing each item's skillSeq with the table's
	/// m_GuildSkillIndex for that type. Returns null when the list is not yet built, the type has
	/// no table entry, or nothing matches.
	/// </summary>
	private NGuildSkillGuiObj FindSkillGuiObj(NGuildSkillType guildSkillType)
	{
		if(m_SkillGuiObjList != null)
		{
			NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData (guildSkillType);
			if (gSkillData == null) {
				return null;
			}

			for(int i = 0 ; i < m_SkillGuiObjList.Count ; ++i)
			{
				if(m_SkillGuiObjList[i] != null)
				{
					/// 길드 스킬 정보가 있으면,
					/// 길드 스킬 정보 seq와 데이터테이블에 있는 길드 스킬 인덱스를 비교한다.
					if(m_SkillGuiObjList[i].SkillInfo != null)
					{
						if((int)m_SkillGuiObjList[i].SkillInfo.skillSeq == gSkillData.m_GuildSkillIndex)
						{
							return m_SkillGuiObjList[i];
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Opens the assist dialog for the selected skill with the item's info, or with a new info
	/// holding only the table index. Nothing opens if the dialog already exists or no guild manager
	/// is present.
	/// </summary>
	public void OnClick_SkillDevelopAssist ()
	{
		NetGuildSkillInfo netInfo = null;
		NGuildSkillGuiObj obj = FindSkillGuiObj (m_SelectGuildSkillType);

		if (obj != null) 
		{
			netInfo = obj.SkillInfo;
		}

		if (netInfo == null) 
		{
			NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData (m_SelectGuildSkillType);
			if (gSkillData == null) 
			{
				return;
			}
			netInfo = new NetGuildSkillInfo ();
			netInfo.skillSeq = (uint)gSkillData.m_GuildSkillIndex;
		}

		if (NPanelGuildSkillAssistDlg.sm_Instance == null) 
		{
			if (NGuildManager.sm_Instance != null) 
			{
				GameObject obj2 = null;
				obj2 = NGuildManager.sm_Instance.PushDialog ("bundle/gui/guild/NPanelGuildSkillAssistDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
				if (obj2 != null) 
				{
					NPanelGuildSkillAssistDlg comp = obj2.GetComponent<NPanelGuildSkillAssistDlg> ();
					if (comp != null) 
					{
						comp.GuildSkillInfo = netInfo;
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the develop dialog for the selected skill, unless the item's DevelopState is 1 or 2,
	/// which each show a notice and stop.
	/// </summary>
	public void OnClick_SkillDevelop ()
	{
		NetGuildSkillInfo netInfo = null;
		NGuildSkillGuiObj obj = FindSkillGuiObj (m_SelectGuildSkillType);

		if (obj != null) 
		{
			netInfo = obj.SkillInfo;

			if (obj.DevelopState == 1) 
			{
				// Passes this object and the name GoToGuildLab to the message box.
				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"),  NUtil.Localize("LAB_SKILL_Dev_Error_NeedSkillLab"), NUtil.Localize("LAB_Dev_Do"), this, "GoToGuildLab" );
				return;
			}

			if (obj.DevelopState == 2) 
			{
				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"),  NUtil.Localize("LAB_SKILL_Dev_Error_NeedPreSkillDev"), null, string.Empty);
				return;
			}
		}


		if (netInfo == null) 
		{
			NGuildSkillData gSkillData = NDataManager.sm_Instance.FindGuildSkillData (m_SelectGuildSkillType);
			if (gSkillData == null) 
			{
				return;
			}
			netInfo = new NetGuildSkillInfo ();
			netInfo.skillSeq = (uint)gSkillData.m_GuildSkillIndex;
		}
			

		if (NPanelGuildSkillDevelopDlg.sm_Instance == null) 
		{
			if (NGuildManager.sm_Instance != null) 
			{
				GameObject obj2 = null;
				obj2 = NGuildManager.sm_Instance.PushDialog ("bundle/gui/guild/NPanelGuildSkillDevelopDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
				if (obj2 != null) 
				{
					NPanelGuildSkillDevelopDlg comp = obj2.GetComponent<NPanelGuildSkillDevelopDlg> ();
					if (comp != null) 
					{
						comp.GuildSkillInfo = netInfo;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reserves the laboratory tab in the guild root GUI and applies it, then closes this panel.
	/// The panel closes even when the root GUI is absent.
	/// </summary>
	public void GoToGuildLab()
	{
		if (NSceneGuildRootGui.sm_Instance != null) 
		{
			NSceneGuildRootGui.ToggleReservation = NSceneGuildRootGui.GuildMenu.GM_LABORATORY;
			NSceneGuildRootGui.sm_Instance.UpdateToggleReservation ();
		}
		OnClick_Close ();
	}
}
