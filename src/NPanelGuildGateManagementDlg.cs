/*
 * Drives the guild-war gate management panel for the gate in m_GuildGate. On Start it refreshes
 * the send-troop list, asks NGuildInven for guild cards, war info for this gate and troop
 * formation info, then draws the panel. UpdateGuildGateManagementDlg reads the guild castle
 * instance to choose the formation layout, fills that layout's card slots from the gate's troop
 * deck, and writes battle power, formation, HP and level labels. Cards placed in
 * m_CardInstInfoList through AddSelectCardEnhance and RemoveSelectCardEnhance drive the enhance
 * preview in UpdateGateEnhance. After a yes/no confirmation, SendGuildCastleEngineerSend sends
 * those cards through NSession. The static sm_Instance is set in Awake and cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using WebPacket;
using GameLoad;
using GameSort;

/// <summary>
/// 길드 전쟁 	
/// </summary>
public class NPanelGuildGateManagementDlg : NGuiBase
{
	/// <summary>
	/// Holds the most recently awoken panel and returns to null when that panel is destroyed.
	/// </summary>
	public static NPanelGuildGateManagementDlg sm_Instance = null;

	public GameObject m_GuildCampPrefab;

	/// <summary>
	/// 현재 선택된 공성전의 성문
	/// </summary>
	protected NGuildGate m_GuildGate;
	/// <summary>
	/// Start and UpdateGuildGateManagementDlg both read this value, so it must be set before Start
	/// runs. It names the gate in the labels, selects the gate's troop deck and is passed to the
	/// war info request.
	/// </summary>
	public NGuildGate GuildGate { get { return m_GuildGate; } set { m_GuildGate = value; } }

	public UILabel m_TxGateName;
	public UILabel m_TxGateArrange;

	/// <summary>
	/// Holds one layout per formation type. Entry i belongs to formation value i+1, and
	/// ShowFormation activates only the entry that matches the current formation.
	/// </summary>
	public GameObject[] m_TroopList;

	public UILabel m_TxBattlePower;
	public UILabel m_TxFormationLevel;
	public UILabel m_TxFormation;
	public UILabel m_lbFormationLevelName; // 진형 레벨 + 이름

	/// <summary>
	/// Holds the material slots for gate enhancement. Every slot with a Card_Inst counts toward the
	/// preview in UpdateGateEnhance and is included in the engineer send.
	/// </summary>
	public NUpdateCardInstInfo[] m_CardInstInfoList;

	public UILabel m_TxGateHp;
	public UILabel m_TxGateLevel;
	public UILabel m_TxGateAddPointPer;
	public UILabel m_TxGateCurPointPer;
	public UISlider m_Slider_GatePoint;
	public UISlider m_Slider_GateEnhance;

	public GameObject m_HeroDeckInvenGuiObj;

	/// <summary>
	/// Created lazily by UpdateGuildTroopIn. ClearGuildTroopIn destroys its objects and empties it.
	/// </summary>
	private List<GameObject> m_GuildTroopInList;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		if (NGuildSendTroopListGui.sm_Instance)
		{
			NGuildSendTroopListGui.sm_Instance.SetPoupList(SortTool.CardInvenMaterial);
			NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGui();
		}

		// A false return from Request_GuildCardList refreshes the send-troop list at once from the
		// data already held.
		if (NGuildInven.sm_Instance)
		{
			// 카드 리스트 요청
			if (NGuildInven.sm_Instance.Request_GuildCardList() == false)
			{
				if (NGuildSendTroopListGui.sm_Instance)
					NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGui();
			}

			NGuildInven.sm_Instance.Request_GuildWarSimpleInfo(m_GuildGate);
			NGuildInven.sm_Instance.Request_MyGuildTroopFormationInfo();
		}

		// Draws from whatever castle data is held at this moment.
		UpdateGuildGateManagementDlg();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	#region Button Event

	public void OnClick_GuildCastleEngineerSend()
	{
		// This list is built only to reject an empty selection. SendGuildCastleEngineerSend
		// rebuilds it when Yes is pressed, so the request uses the slots as they are at that
		// moment.
		List<ulong> enhanceSeqList = new List<ulong>();

		if (m_CardInstInfoList != null)
		{
			for (int i = 0; i < m_CardInstInfoList.Length; ++i)
			{
				if (m_CardInstInfoList[i] != null && m_CardInstInfoList[i].Card_Inst != null)
					enhanceSeqList.Add(m_CardInstInfoList[i].Card_Inst.Card_Seq);
			}
		}

		if (enhanceSeqList.Count == 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_Engineer_NoSelect"));
			return;
		}

		// The Yes callback is looked up by the method name string, so renaming
		// SendGuildCastleEngineerSend breaks the callback.
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Guild_Engineer_Send"), new NEventDelegate(this, "SendGuildCastleEngineerSend"));
	}

	public void SendGuildCastleEngineerSend()
	{
		List<ulong> enhanceSeqList = new List<ulong>();

		if (m_CardInstInfoList != null)
		{
			for (int i = 0; i < m_CardInstInfoList.Length; ++i)
			{
				if (m_CardInstInfoList[i] != null && m_CardInstInfoList[i].Card_Inst != null)
					enhanceSeqList.Add(m_CardInstInfoList[i].Card_Inst.Card_Seq);
			}
		}

		if (NSession.sm_Session)
		{
			// The coroutine runs on the session object, not on this panel.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCastleEngineerSend(m_GuildGate, enhanceSeqList));
		}
	}

	#endregion

	void ShowFormation(NFormationType formationType)
	{
		if (m_TroopList == null)
			return;

		for (int i = 0; i < m_TroopList.Length; i++)
		{
			// A layout's index is the formation enum value minus one, so value 1 shows
			// m_TroopList[0] and hides every other entry.
			if (formationType == (NFormationType)(i + 1))
				m_TroopList[i].SetActive(true);
			else
				m_TroopList[i].SetActive(false);
		}
	}

	public void UpdateGuildGateManagementDlg()
	{
		if (m_TxGateName != null)
			m_TxGateName.text = string.Format(NUtil.Localize("Guild_Gate_Manager"), NUtil.Localize(m_GuildGate.ToString()));

		if (m_TxGateArrange != null)
			m_TxGateArrange.text = string.Format(NUtil.Localize("Guild_Gate_Arrange"), NUtil.Localize(m_GuildGate.ToString()));

		// These defaults (FormationType_32, level 1) are shown when no castle data is available.
		NFormationType curFormationType = NFormationType.FormationType_32;
		int curFormationLevel = 1;

		NGuildCastleInstance castleInst = null;
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
		{
			castleInst = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst;
		}

		if (castleInst != null)
		{
			// The formation is looked up for the gate stored in NConfigManager.LastGuildGate. The
			// troops, HP and level below use m_GuildGate instead.
			curFormationType = castleInst.GetDeckCampType((NGuildGate)NConfigManager.LastGuildGate);
			if (curFormationType == NFormationType.FormationType_None)
				curFormationType = NFormationType.FormationType_32;

			ShowFormation(curFormationType);

			if (curFormationType != NFormationType.FormationType_None)
			{
				curFormationLevel = castleInst.GetDeckCampLevel(curFormationType);
			}
		}

		if (m_TroopList != null)
		{
			NCardInstance[] cardInstArray = null;
			NUpdateCardInstInfo[] updateInfoArray = null;

			if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst != null)
			{
				// This path checks MyGuildInst and GuildCastleInst before reading TroopDic.
				cardInstArray = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.TroopDic.GetDeckCardArray(TroopType.Troop_GuildGate, (NTroopsNo)m_GuildGate);
			}

			// The same value-minus-one mapping as ShowFormation picks the layout, and that
			// layout's child NUpdateCardInstInfo components become the slots.
			int guiIndex = (int)curFormationType - 1;
			if (guiIndex >= 0 && guiIndex < m_TroopList.Length)
			{
				if (m_TroopList[guiIndex] != null)
				{
					updateInfoArray = m_TroopList[guiIndex].GetComponentsInChildren<NUpdateCardInstInfo>();
				}
			}

			if (updateInfoArray != null && cardInstArray != null)
			{

				// Every slot is emptied first, so a slot with no card in the current deck does not
				// keep a card from an earlier draw.
				for (int i = 0; i < updateInfoArray.Length; i++)
				{
					if (updateInfoArray[i] != null)
					{
						updateInfoArray[i].Card_Inst = null;
						updateInfoArray[i].InitCardInfo();
					}
				}

				for (int i = 0; i < cardInstArray.Length; i++)
				{
					if (cardInstArray[i] == null)
						continue;

					// Deck slot positions are 1-based. For example, a card at position 3 goes into
					// updateInfoArray[2]. A card whose position falls outside the layout's slot
					// count is not shown.
					int guiPos = (int)cardInstArray[i].GetDeckSlotPos(TroopType.Troop_GuildGate) - 1;

					if (guiPos >= 0 && guiPos < updateInfoArray.Length)
						updateInfoArray[guiPos].Card_Inst = cardInstArray[i];
				}
			}

			// 전투력
			if (m_TxBattlePower != null)
				m_TxBattlePower.text = NCardManager.GetTotalDeckBattleAbility(cardInstArray).ToString();
		}

		if (m_TxFormationLevel != null)
			m_TxFormationLevel.text = string.Format("Lv.{0}", curFormationLevel);

		if (m_TxFormation != null)
			m_TxFormation.text = NUtil.Localize(curFormationType.ToString());

		if (m_lbFormationLevelName)
		{
			m_lbFormationLevelName.text = string.Format("Lv.{0} {1}", curFormationLevel, NUtil.Localize(curFormationType.ToString()));
		}

		// 길드요새 - 체력
		if (m_TxGateHp != null)
		{
			if (castleInst != null)
			{
				// Without castle data the panel shows HP 0 and Lv.1.
				m_TxGateHp.text = string.Format("HP: {0}", castleInst.GetGateHPMax(m_GuildGate));
			}
			else
			{
				m_TxGateHp.text = string.Format("HP: {0}", (int)0);
			}
		}

		// 길드요새 - 레벨
		if (m_TxGateLevel != null)
		{
			if (castleInst != null)
				m_TxGateLevel.text = string.Format("Lv.{0}", castleInst.GetGateLevel(m_GuildGate));
			else
				m_TxGateLevel.text = string.Format("Lv.{0}", (int)1);
		}

		// 성주 요새에 강화 포인트
		if (m_Slider_GatePoint != null)
			m_Slider_GatePoint.value = 0;

		// UpdateGateEnhance writes HP and level again from castle data and recomputes the point
		// sliders.
		UpdateGateEnhance();
	}

	/// <summary>
	/// Shows progress toward the next gate level. The level's span is exp(level+1) minus
	/// exp(level), and the selected cards' EnhancePoint values are summed. For example, with a span
	/// of 200 and selected cards worth 50, the enhance slider is (50+0)/200 = 0.25 and the add
	/// label reads "+25%". The current exp starts at 0 here.
	/// </summary>
	void UpdateGateEnhance()	// 추가 강화포인트 퍼센트
	{
		uint curExp = 0;
		int curLevel = 1;

		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst != null)
		{
			curLevel = NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.GetGateLevel(m_GuildGate);

			if (curExp >= NDataManager.GetGuildGateLevelExp(curLevel))
				curExp -= NDataManager.GetGuildGateLevelExp(curLevel);

			// 길드요새 - 체력
			if (m_TxGateHp != null)
			{
				m_TxGateHp.text = string.Format("HP: {0}", NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.GetGateHPMax(m_GuildGate));
			}

			// 길드요새 - 레벨
			if (m_TxGateLevel != null)
			{
				m_TxGateLevel.text = string.Format("Lv.{0}", NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.GetGateLevel(m_GuildGate));
			}

			// 길드요새 - 체력
			if (m_TxGateHp != null)
			{
				m_TxGateHp.text = string.Format("HP: {0}", NGuildInven.sm_Instance.MyGuildInst.GuildCastleInst.GetGateHPMax(m_GuildGate));
			}
		}

		int addEnhancePoint = 0;
		uint nextLevelExp = NDataManager.GetGuildGateLevelExp(curLevel + 1) - NDataManager.GetGuildGateLevelExp(curLevel);

		if (m_CardInstInfoList != null)
		{
			for (int i = 0; i < m_CardInstInfoList.Length; ++i)
			{
				if (m_CardInstInfoList[i] != null && m_CardInstInfoList[i].Card_Inst != null)
					addEnhancePoint += (int)NCardData.EnhancePoint((ushort)m_CardInstInfoList[i].Card_Inst.GetCardGrade(), m_CardInstInfoList[i].Card_Data.m_EnhanceAmp);
			}
		}

		// A zero span fills both bars and blanks both percentage labels.
		if (nextLevelExp > 0)
		{
			if (m_Slider_GatePoint != null)
				m_Slider_GatePoint.value = (float)curExp / (float)nextLevelExp;

			if (m_Slider_GateEnhance != null)
				m_Slider_GateEnhance.value = (addEnhancePoint + (int)curExp) / (float)nextLevelExp;

			if (m_TxGateAddPointPer != null)
			{
				if (addEnhancePoint > 0)
					m_TxGateAddPointPer.text = "+" + NUtil.RoundToStr((((float)addEnhancePoint / (float)nextLevelExp) * 100), 2) + "%";
				else
					m_TxGateAddPointPer.text = string.Empty;
			}

			if (m_TxGateCurPointPer != null)
			{
				if (curExp > 0)
					m_TxGateCurPointPer.text = NUtil.RoundToStr((((float)curExp / (float)nextLevelExp) * 100), 2) + "%";
				else
					m_TxGateCurPointPer.text = "0%";
			}
		}
		else
		{
			if (m_Slider_GatePoint != null)
				m_Slider_GatePoint.value = 1.0f;

			if (m_Slider_GateEnhance != null)
				m_Slider_GateEnhance.value = 1.0f;

			if (m_TxGateAddPointPer != null)
				m_TxGateAddPointPer.text = string.Empty;

			if (m_TxGateCurPointPer != null)
				m_TxGateCurPointPer.text = string.Empty;
		}
	}

	/// <summary>
	/// Places the card in the first empty slot, marks it selected and refreshes the preview.
	/// Returns false when there is no slot list or every slot is filled.
	/// </summary>
	public bool AddSelectCardEnhance(NCardInstance cardInst)
	{
		if (m_CardInstInfoList == null)
			return false;

		for (int i = 0; i < m_CardInstInfoList.Length; ++i)
		{
			if (m_CardInstInfoList[i].Card_Inst == null)
			{
				m_CardInstInfoList[i].Card_Inst = cardInst;
				m_CardInstInfoList[i].SetSelected(true);

				UpdateGateEnhance();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Finds the first slot that holds this exact instance (compared by reference), then deselects
	/// and resets it and refreshes the preview. Returns false if no slot holds the card.
	/// </summary>
	public bool RemoveSelectCardEnhance(NCardInstance cardInst)
	{
		if (m_CardInstInfoList == null)
			return false;

		for (int i = 0; i < m_CardInstInfoList.Length; ++i)
		{
			if (m_CardInstInfoList[i].Card_Inst == cardInst)
			{
				m_CardInstInfoList[i].SetSelected(false);
				m_CardInstInfoList[i].Card_Inst = null;
				m_CardInstInfoList[i].InitCardInfo();

				UpdateGateEnhance();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Destroys every object created by UpdateGuildTroopIn.
	/// </summary>
	public void ClearGuildTroopIn()
	{
		if (m_GuildTroopInList != null)
		{
			for (int i = 0; i < m_GuildTroopInList.Count; ++i)
			{
				Destroy(m_GuildTroopInList[i]);
			}

			m_GuildTroopInList.Clear();
		}
	}

	/// <summary>
	/// Adds one NGuildTroopInGui under each child of the first active formation layout and passes
	/// each one its 1-based child position; for example, the third child gets InitTroopIn(3).
	/// Earlier instances are not removed, so ClearGuildTroopIn should run before a second call.
	/// </summary>
	public void UpdateGuildTroopIn()
	{
		GameObject GuildTroopInPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/guild/NGuildTroopInGuiPrefab.prefab", true, CachingType.Mortality_LoadStep);

		if (GuildTroopInPrefab == null)
			return;

		if (m_TroopList == null)
			return;

		GameObject troopInSummon = null;

		for (int i = 0; i < m_TroopList.Length; ++i)
		{
			if (m_TroopList[i] == null)
				continue;

			if (m_TroopList[i].active == true)
			{
				troopInSummon = m_TroopList[i];
				break;
			}
		}

		if (troopInSummon == null)
			return;

		for (int i = 0; i < troopInSummon.transform.childCount; ++i)
		{
			GameObject troopParent = troopInSummon.transform.GetChild(i).gameObject;

			if (troopParent == null)
				continue;

			GameObject guildTroopGui = AddChild(troopParent, GuildTroopInPrefab, false);

			if (guildTroopGui != null)
			{
				if (m_GuildTroopInList == null)
					m_GuildTroopInList = new List<GameObject>();

				m_GuildTroopInList.Add(guildTroopGui);

				NGuildTroopInGui guildTroopInGui = guildTroopGui.GetComponent<NGuildTroopInGui>();

				if (guildTroopInGui != null)
				{
					guildTroopInGui.InitTroopIn((byte)(i + 1));
				}
			}
		}
	}

	#region ServiceResponseEvent

	public void OnGuildCastleEngineerSend(NGuildGate guildGate, WebPacket.GuildCastleEngineerSend.Response recvData)
	{
	}
	#endregion

	#region Click_Event

	/// <summary>
	/// Editing is refused once the war state reaches Ready. After that the player needs SendTroop
	/// authority, and if NGuildInven is absent the authority check fails with a permission message.
	/// </summary>
	public void OnClick_OpenCampSelectDlg()
	{
		// 진영 편집 가능한 상태인가.
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("CantDeckEditGuildInWar"));
			return;
		}

		bool haveAuthority = false;
		if (NGuildInven.sm_Instance)
			haveAuthority = NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.SendTroop);

		if (haveAuthority == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		if (NGuildManager.sm_Instance != null && m_GuildCampPrefab != null)
			NGuildManager.sm_Instance.PushDialog(m_GuildCampPrefab);
	}

	public void OnClick_Help()
	{
		// 도움말
		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/guild/NPanelGuildGateManagementHelpDlg.prefab", CachingType.Mortality_LoadStep);
	}
	#endregion
}
