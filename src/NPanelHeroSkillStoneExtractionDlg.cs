/*
 * Dialog that offers to extract skill stones from a hero card's skills raised above level 1, paid
 * either with extraction tickets or with rubies. Open loads the prefab, pushes it as a dialog,
 * sets m_Target and calls UpdateGui, which fills the labels, icons, ticket count and ruby price
 * from that target. Each payment button first checks PossibleStoneCount and the balance, then
 * opens a confirm box that calls UseTicket or NoTicket back by name. Those build the request,
 * start Process_SkillExtraction on the session and close the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelHeroSkillStoneExtractionDlg : NGuiBase
{
	public static NPanelHeroSkillStoneExtractionDlg sm_Instance;

	public UILabel	m_lbExtractionMessage;
	public UILabel	m_lbSkillStoneCount;
	public UISprite	m_SkillStoneIcon;
	public UISprite[]	m_TicketIcons;
	public UILabel	m_lbHaveTicketMessage;
	public UILabel	m_lbTicketCount;
	public UILabel	m_lbTicketName;
	public UILabel	m_lbUseTicket;

	public GameObject[]	m_WealthIcons;

	public UILabel m_TxPrice;

	/// <summary>
	/// Read from the inventory in UpdateGui and read again in OnClick_UseTicket, so the ticket
	/// check uses the count at click time rather than at open time.
	/// </summary>
	int m_MyTicketCount = 0;
	[HideInInspector] public NCardInstance m_Target = null;
	NItemData m_TicketItem = null;
	NItemData m_SkillStoneItem = null;

	/// <summary>
	/// Looked up once and cached; while the data manager is missing or has no entry it stays null
	/// and is retried on the next read.
	/// </summary>
	NItemData TicketItem
	{
		get
		{
			if(m_TicketItem == null && NDataManager.sm_Instance != null)
			{
				m_TicketItem = NDataManager.sm_Instance.FindItemData(NConstants.SKILL_STONE_EXTRACTION_PERFECT_DATA_INDEX);
			}

			return m_TicketItem;
		}
	}

	/// <summary>
	/// Maps the target card's attribute to the matching skill-stone material type and caches the
	/// item it finds. A missing target, missing card data or an attribute outside the seven listed
	/// leaves the type at None, so no lookup happens and the getter returns null. Once cached, the
	/// item is not derived again if m_Target changes.
	/// </summary>
	NItemData SkillStoneItem
	{
		get
		{
			if(m_SkillStoneItem == null && NDataManager.sm_Instance != null)
			{
				NAttribute eAttribute = NAttribute.None;
				if(m_Target != null && m_Target.CardData != null)
				{
					eAttribute = m_Target.CardData.m_Attribute;
				}
				NItemType eItemType = NItemType.None;
				switch(eAttribute)
				{
				case NAttribute.Fire:	eItemType = NItemType.MatSkillFire;	break;
				case NAttribute.Water:	eItemType = NItemType.MatSkillWater;	break;
				case NAttribute.Wind:	eItemType = NItemType.MatSkillWind;	break;
				case NAttribute.Earth:	eItemType = NItemType.MatSkillEarth;	break;
				case NAttribute.Dark:	eItemType = NItemType.MatSkillDark;	break;
				case NAttribute.Light:	eItemType = NItemType.MatSkillLight;	break;
				case NAttribute.Super:	eItemType = NItemType.MatSkillSuper;	break;
				}

				if(eItemType != NItemType.None)
				{
					m_SkillStoneItem = NDataManager.sm_Instance.FindItemDataByType(eItemType);
				}
			}

			return m_SkillStoneItem;
		}
	}

	/// <summary>
	/// Adds the stone cost of every level each extractable skill has gained, never level 1. A
	/// normal skill at level 4 adds GetSkillStoneCost(4)+(3)+(2), and an ultimate skill uses the
	/// ultimate cost table instead. A level-1 skill, or one the card lacks, adds 0.
	/// </summary>
	int PossibleStoneCount
	{
		get
		{
			int iCnt = 0;

			if(m_Target != null && NConstants.ExtractionTypes != null)
			{
				for(int i=0; i<NConstants.ExtractionTypes.Length; ++i)
				{
					NSkillInstance SkillInst = m_Target.GetSkillInst(NConstants.ExtractionTypes[i]);
					if(SkillInst == null)	continue;

					for(int j = (int)SkillInst.m_SkillLevel; j>1; --j)
					{
						if(SkillInst.m_SkillType == NSKillInstType.Skill_Ultimate)
						{
							iCnt += NSkillData.GetUltimateSkillStoneCost(j);
						}
						else
						{
							iCnt += NSkillData.GetSkillStoneCost(j);
						}
					}
				}
			}

			return iCnt;
		}
	}

	/// <summary>
	/// Does nothing without a target or dialog manager. UpdateGui runs right after m_Target is set,
	/// so the widgets are filled at once; Start calls it again later.
	/// </summary>
	public static void Open(NCardInstance target)
	{
		if(target == null)	return;
		if(NManagerBase.sm_BaseInstance == null)	return;

		GameObject goDlgPrefab = AssetLoader.LoadAsset<GameObject>("bundle/gui/hero/NPanelHeroSkillStoneExtractionDlg.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
		if(goDlgPrefab == null)
		{
			Debug.Log("Open:: bundle/gui/hero/NPanelHeroSkillStoneExtractionDlg.prefab not found.");
			return;
		}

		GameObject goDlg = NManagerBase.sm_BaseInstance.PushDialog(goDlgPrefab);
		NPanelHeroSkillStoneExtractionDlg ExtractionDlg = null;
		if(goDlg != null)
		{
			ExtractionDlg = goDlg.GetComponent<NPanelHeroSkillStoneExtractionDlg>();
		}

		if(ExtractionDlg != null)
		{
			ExtractionDlg.m_Target = target;
			ExtractionDlg.UpdateGui();
		}
	}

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

	/// <summary>
	/// Shows only the wealth icon whose array index equals the enum's integer value, hides the
	/// others, and skips null slots.
	/// </summary>
	void UpdateWealth(WealthType eWealthType, int Count)
	{
		if (m_WealthIcons != null)
		{
			for (int i = 0; i < m_WealthIcons.Length; ++i)
			{
				if (m_WealthIcons[i] == null)
				{
					continue;
				}
				m_WealthIcons[i].SetActive(i == (int)eWealthType);
			}
		}

		if (m_TxPrice != null)
		{
			m_TxPrice.text = NUtil.GetMoneyString(Count.ToString());
		}
	}

	public void UpdateGui()
	{
		// Returns before touching any widget while no target is set, such as when the dialog is
		// opened without Open.
		if(m_Target == null)	return;

		if(m_lbExtractionMessage != null)
		{
			m_lbExtractionMessage.text = string.Format(NUtil.Localize("SkillStone_Extraction_Ask"), m_Target.GetCardName());
		}

		if(m_lbSkillStoneCount != null)
		{
			int iCount = PossibleStoneCount;
			m_lbSkillStoneCount.text = iCount.ToString();
		}

		if(m_SkillStoneIcon != null)
		{
			// Cleared first, so a card whose attribute maps to no stone item shows no leftover
			// sprite.
			m_SkillStoneIcon.spriteName = string.Empty;
			if(SkillStoneItem != null)
			{
				m_SkillStoneIcon.atlas = SkillStoneItem.GetItemAtlas();
				m_SkillStoneIcon.spriteName = SkillStoneItem.GetItemSpriteName();
			}
		}

		if(m_TicketIcons != null)
		{
			for(int i=0; i<m_TicketIcons.Length; ++i)
			{
				if(m_TicketIcons[i] == null)	continue;

				if(TicketItem != null)
				{
					m_TicketIcons[i].atlas = TicketItem.GetItemAtlas();
					m_TicketIcons[i].spriteName = TicketItem.GetItemSpriteName();
				}
			}
		}

		m_MyTicketCount = 0;
		if(NItemInven.sm_Instance != null)
		{
			m_MyTicketCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.Skill100Extract);
		}

		if(m_lbTicketCount != null)
		{
			m_lbTicketCount.text = string.Format("X {0}", NUtil.GetMoneyString(m_MyTicketCount.ToString()));
		}

		if(m_lbUseTicket != null)
		{
			m_lbUseTicket.text = string.Format("{0}", NConstantsCS.SkillExtraction.NEED_TICKET_MIN);
		}

		WealthType eWealthType = WealthType.Ruby;
		int iPrice = NDataManager.GetPriceSkillStoneExtraction(m_Target.GetCardGrade());
		UpdateWealth(eWealthType, iPrice);
	}

	/// <summary>
	/// Shows a notice and stops when there are no stones to extract or fewer tickets than
	/// NEED_TICKET_MIN. Otherwise the yes/no box calls UseTicket by name on confirm, so renaming
	/// that method breaks the callback.
	/// </summary>
	public void OnClick_UseTicket()
	{
		if(m_Target == null)	return;

		if(PossibleStoneCount <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("SkillStone_Extraction_NotPossibleCnt"));
			return;
		}

		m_MyTicketCount = 0;
		if(NItemInven.sm_Instance != null)
		{
			m_MyTicketCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.Skill100Extract);
		}
		if(m_MyTicketCount < NConstantsCS.SkillExtraction.NEED_TICKET_MIN)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_SKILL_EXTRACTION_MATERIAL_IS_ZERO"));
			return;
		}

		string strTicketName = string.Empty;
		if(TicketItem != null)
		{
			strTicketName = TicketItem.GetItemNameNS();
		}

		string strMsg = string.Format(NUtil.Localize("SkillStone_Extraction_AskPrice"), m_Target.GetCardName(), strTicketName, NConstantsCS.ItemUnEquip.NEED_FREE_TICKET_MIN);
		NMessageBoxYesNo.OpenMessageBoxYesNo(strMsg, new NEventDelegate(this, "UseTicket"));
	}
	/// <summary>
	/// Builds the list of tickets to spend and passes the equipped DevilCrystal's sequence, or 0
	/// when none is equipped. It closes the dialog whether or not a request was sent.
	/// </summary>
	public void UseTicket()
	{
		if(m_Target != null)
		{
			List<NetUseMaterial>	listMaterials = new List<NetUseMaterial>();

			int iNeedTicketCnt = NConstantsCS.SkillExtraction.NEED_TICKET_MIN;
			if(NItemInven.sm_Instance != null)
			{
				List<NItemInstance> listInstance = NItemInven.sm_Instance.FindItemInstListByType(NItemType.Skill100Extract);
				if(listInstance != null)
				{
					//84페이지에 SpeicalTicket 먼저 빼는 것으로 명시되어 있지만, 
					//Special, Normal 구별 불가 능하므로 갯수가 적은 것부터 먼저 가져다 사용하도록 함
					listInstance.Sort(
						delegate(NItemInstance s1, NItemInstance s2)
						{
							if(s1.m_ItemCount > s2.m_ItemCount)	return 1;
							else if(s1.m_ItemCount < s2.m_ItemCount)	return -1;
							return 0;
						});

					// Takes from each stack until the need is met. If 3 were needed with stacks of
					// 1 and 5, the loop yields UseCount 1 and then 2, and it breaks once the need
					// reaches 0.
					for(int i=0; i<listInstance.Count; ++i)
					{
						if(listInstance[i] == null)	continue;

						if(iNeedTicketCnt <= 0)	break;

						NetUseMaterial Material = new NetUseMaterial();
						Material.ItemSeq = listInstance[i].ItemSeq;
						Material.UseCount = (uint)((iNeedTicketCnt <= listInstance[i].m_ItemCount)? iNeedTicketCnt : listInstance[i].m_ItemCount);
						iNeedTicketCnt -= (int)Material.UseCount;

						listMaterials.Add(Material);
					}
				}
			}

			ulong CrystalGuid = 0;

			NItemInstance equipItem = m_Target.GetEquipItem(NItemType.DevilCrystal);
			if(equipItem != null)
			{
				CrystalGuid = equipItem.ItemSeq;
			}

			if(NSession.sm_Session != null)
			{
				// The ticket path sends the material list with false as the last argument;
				// NoTicket sends null with true.
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_SkillExtraction(m_Target.m_CardGuid, listMaterials, CrystalGuid, false) );
			}
		}

		OnClick_Close();
	}

	/// <summary>
	/// Runs the same stone-count check, then checks the grade-based ruby price. On success
	/// NYSPriceDlg calls NoTicket back by name.
	/// </summary>
	public void OnClick_NoTicket()
	{
		if(m_Target == null)	return;

		if (PossibleStoneCount <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("SkillStone_Extraction_NotPossibleCnt"));
			return;
		}

		WealthType eWealth = WealthType.Ruby;
		int iPrice = NDataManager.GetPriceSkillStoneExtraction(m_Target.GetCardGrade());

		if (NUserInstance.CheckWealthBalance(eWealth, iPrice, 2) == false)
		{
			return;
		}

		string strMsg = string.Format(NUtil.Localize("SkillStone_Extraction_AskPrice"), m_Target.GetCardName(), NDataManager.GetWealthNs(eWealth), iPrice);
		NYSPriceDlg.OpenNYSPriceDlg(NUtil.Localize("SkillStone_Extraction"), strMsg, NUtil.Localize("SkillStone_Extraction"), eWealth, iPrice, this, "NoTicket");
	}
	/// <summary>
	/// If the balance check fails, the dialog stays open; every path past the check closes it.
	/// </summary>
	public void NoTicket()
	{
		if (NUserInstance.CheckWealthBalance(WealthType.Ruby, (int)NConstantsCS.SkillExtraction.NEED_RUBY_PRICE, 1) == false)
		{
			return;
		}

		if(m_Target != null)
		{
			ulong	CrystalGuid = 0;

			NItemInstance equipItem = m_Target.GetEquipItem(NItemType.DevilCrystal);
			if(equipItem != null)
			{
				CrystalGuid = equipItem.ItemSeq;
			}

			if(NSession.sm_Session != null)
			{
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_SkillExtraction(m_Target.m_CardGuid, null, CrystalGuid, true) );
			}
		}

		OnClick_Close();
	}
}
