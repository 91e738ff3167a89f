/*
 * Runs the special rebirth compose screen. A chosen card's recipe is shown as material slots, its
 * model is built and shaded, and the compose request is sent once every slot is filled. Setting
 * SelectCardData starts asset loading through NHeroSpecialComposeManager. SetSelectCard validates
 * the card, builds the model and calls UpdateGui, which fills m_matInfos and rebuilds
 * netUseRebornMaterialList. UpdateComposeBtn enables the button and picks gray or normal shading
 * from MatCompleteCheck. m_useSoulMaterial switches between the soul recipe and the
 * card/item/goods recipe.
 */
using System.Collections.Generic;
using GameLoad;
using UnityEngine;

public class NSceneHeroSpecialComposeGui : NSceneRootGuiBase
{
	/// <summary>
	/// Static handle to the live screen, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static NSceneHeroSpecialComposeGui sm_Instance = null;

	[HideInInspector]
	public NUpdateCardInstInfo m_selectCardInfo;

	[HideInInspector]
	private NCardData m_SelectCardData;

	/// <summary>
	/// The setter stores the card before loading. For a non-null card only model loading starts
	/// here, and no GUI refresh happens in the setter itself. For null, LoadBundleCard falls
	/// through to SetSelectCard(null), which clears the model and blanks the GUI.
	/// </summary>
	public NCardData SelectCardData
	{
		get { return m_SelectCardData; }
		set {
			m_SelectCardData = value;

			LoadBundleCard(m_SelectCardData);
		}
	}

	public UIGrid m_selectHeroGrade;
	public UILabel m_lbComposeGold;
	public UIButton m_btnCompose;
	public UILabel m_lbSelectName;
	public UISprite m_spSelectAtt;
	public List<NUpdateSpecialComposeInfo> m_matInfos;

	public GameObject[] m_SelectRecipeIcon;

	public UIButton m_btnSkillInfo;

	public GameObject m_objEffect;

	/// <summary>
	/// True uses the soul recipe (m_MatSoulList) and shows recipe icon 1. False uses the card, item
	/// and goods lists and shows icon 0.
	/// </summary>
	private bool m_useSoulMaterial = true;

	[HideInInspector]
	private List<NetUseMaterial> netUseRebornMaterialList = new List<NetUseMaterial>();

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start ()
	{
		base.Start();

		// 1등급으로 해서 강제로 Off
		if (m_selectHeroGrade != null)
			m_selectHeroGrade.gameObject.SetActive(false);

		// 1등급으로 해서 강제로 Off
		if (m_lbSelectName != null)
			m_lbSelectName.gameObject.SetActive(false);

		// 1등급으로 해서 강제로 Off
		if (m_spSelectAtt != null)
			m_spSelectAtt.gameObject.SetActive(false);

		// The effect object stays hidden from start. SetDirectionEffect is the only switch for it
		// here.
		SetDirectionEffect(false);

		Init();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Chooses the starting card from the stage the compose was opened from. From the lobby nothing
	/// is selected. From the book detail, the session's selected card is mapped to its special
	/// rebirth card. Afterwards it syncs the recipe icons, the skill button and the compose button.
	/// </summary>
	public void Init()
	{
		if (NSession.sm_Session != null && NCardTroopInven.sm_Instance)
		{
			switch (NCardTroopInven.sm_Instance.m_TryComposeStage)
			{
			case NSceneStage.SceneStage_Lobby:
				SelectCardData = null;
				break;
			case NSceneStage.SceneStage_BooksDetail:
				if (NDataManager.sm_Instance)
				{
					// A result of -1 means the card has no special rebirth card, and the current
					// selection is then left as it was.
					int SpecialRebirthIndex = NDataManager.sm_Instance.GetSpecialRebirthCardIndex(NSession.sm_Session.m_SelectCardDataIndex);

					if (SpecialRebirthIndex != -1)
					{
						SelectCardData = NDataManager.sm_Instance.FindCardData(SpecialRebirthIndex);
					}
				}
				break;

			}	// switch
		}	// if

		// Only the icon at position index is active. In soul mode index is 1, so only
		// m_SelectRecipeIcon[1] shows.
		int index = m_useSoulMaterial ? 1 : 0;
		if (m_SelectRecipeIcon != null)
		{
			for (int i = 0; i < m_SelectRecipeIcon.Length; i++)
			{
				if (m_SelectRecipeIcon[i] != null)
					m_SelectRecipeIcon[i].SetActive(i == index);
			}
		}

		if (m_btnSkillInfo)
		{
			m_btnSkillInfo.gameObject.SetActive(m_SelectCardData != null ? true : false);
		}

		UpdateComposeBtn();
	}

	/// <summary>
	/// Does nothing while the manager is missing, so a null card then neither clears the model nor
	/// refreshes the GUI.
	/// </summary>
	public void LoadBundleCard(NCardData cardData)
	{
		if (NHeroSpecialComposeManager.sm_Instance != null)
		{
			if (cardData != null)
			{
				// UI 리소스 로드
				NHeroSpecialComposeManager.sm_Instance.StartInstanceAssetModelLoading(cardData, 0, false);
			}
			else
			{
				SetSelectCard(null);
			}
		}
	}

	/// <summary>
	/// A null card clears the model and blanks the GUI. A non-null card must pass CheckComposeInst,
	/// or the screen falls back to the null path. When the inventory GUI instance is missing,
	/// validation and model building are skipped but the GUI still updates.
	/// </summary>
	public void SetSelectCard(NCardData cardData)
	{
		if (cardData == null && NHeroSpecialComposeManager.sm_Instance != null && NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter != null)
		{
			NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.ClearModel();
		}

		if (cardData != null && NHeroSpecialComposeInvenGui.sm_Instance != null)
		{
			bool res = NHeroSpecialComposeInvenGui.sm_Instance.CheckComposeInst(cardData.m_CardIndex);
			if (res == false)
			{
				// Clears the backing field directly, because the setter would start another
				// LoadBundleCard round before reaching the same null path.
				m_SelectCardData = null;
				SetSelectCard(null);
				return;
			}

			if (m_selectCardInfo != null)
			{
				m_selectCardInfo.Card_Data = cardData;
			}

			if (NHeroSpecialComposeManager.sm_Instance && NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter != null)
			{
				NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.BuildPlayer(new NCardInstance(cardData), false, null, false);

				if (NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.m_Ai != null)
				{
					// Puts the model in the stand state, plays the idle loop, then starts the
					// intro social animation.
					NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Stand(1);
					NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.m_Ai.PlayAniState("idlestand", 0, 0f);
					NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
				}
			}
		}

		UpdateGui(cardData);
	}

	public void UpdateGui(NCardData cardData)
	{
		int index = m_useSoulMaterial ? 1 : 0;
		if (m_SelectRecipeIcon != null)
		{
			for (int i = 0; i < m_SelectRecipeIcon.Length; i++)
			{
				if (m_SelectRecipeIcon[i] != null)
					m_SelectRecipeIcon[i].SetActive(i == index);
			}
		}

		if (m_btnSkillInfo)
		{
			m_btnSkillInfo.gameObject.SetActive(cardData != null ? true : false);
		}

		// The recipe is looked up by the card's index. With no entry it stays null, and every slot
		// then gets 0, 0 and CMT_NONE.
		NCardSpecialRebirth composeInfo = null;
		if (cardData != null && NDataManager.sm_Instance != null && NDataManager.sm_Instance.DATA_CARDPECIALREBIRTHDATA_MAP.ContainsKey(cardData.m_CardIndex))
		{
			composeInfo = NDataManager.sm_Instance.DATA_CARDPECIALREBIRTHDATA_MAP[cardData.m_CardIndex];
		}

		if (m_selectHeroGrade != null)
		{
			bool bShow = false;
			int Grade = 0;

			if (cardData != null)
			{
				Grade = cardData.m_InitGrade;

				if (Grade > 0)
					bShow = true;
			}

			// Child i is active only when i is below the grade. For grade 3 with five children,
			// children 0–2 show and 3–4 hide. The whole grid hides when there is no card or the
			// grade is 0.
			for (int i = 0; i < m_selectHeroGrade.transform.childCount; i++)
			{
				GameObject child = m_selectHeroGrade.transform.GetChild(i).gameObject;
				if (i < Grade)
				{
					child.SetActive(true);                         
				}
				else
				{
					child.SetActive(false);
				}
			}

			m_selectHeroGrade.gameObject.SetActive(bShow);
			m_selectHeroGrade.Reposition();

			// 카드 이름
			if (m_lbSelectName != null)
			{
				bool bShow2 = false;

				if (cardData != null)
				{
					m_lbSelectName.text = cardData.GetCardNameNS();

					bShow2 = true;
				}

				m_lbSelectName.gameObject.SetActive(bShow2);
			}

			// 속성 이미지
			if (m_spSelectAtt != null)
			{
				bool bShow3 = false;
				string attImage = string.Empty;

				if (cardData != null)
				{
					// The sprite name is "flag_" plus the attribute's text form, lowercased as a
					// whole.
					attImage = string.Format("flag_{0}", cardData.m_Attribute);
					m_spSelectAtt.spriteName = attImage.ToLower();

					bShow3 = true;
				}

				m_spSelectAtt.gameObject.SetActive(bShow3);
			}
		}

		// 재료 정보 호출
		if (m_matInfos != null)
		{
			for (int i = 0; i < m_matInfos.Count; ++i)
			{
				if (m_matInfos[i] == null)
					continue;

				int cardIndex = 0;
				int needCount = 0;
				NHeroSpecialComposeManager.COMPOSE_MAT_TYPE matType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE;
				if (composeInfo != null)
				{
					// In non-soul mode the slots walk the card, item and goods lists as one joined
					// list. With 2 cards, 1 item and 1 goods entry: slots 0–1 are cards, slot 2
					// gives index2 0 in items, slot 3 gives 3-2-1=0 in goods, and slot 4 stays
					// CMT_NONE. A null entry leaves a negative index2 that fails every range
					// check, so that slot becomes CMT_NONE.
					int index2 = i;

					if (!m_useSoulMaterial)
					{
						if (index2 >= 0 && index2 < composeInfo.m_MatCardList.Count)
						{
							if (composeInfo.m_MatCardList[index2] != null)
							{
								cardIndex = composeInfo.m_MatCardList[index2].index;
								needCount = composeInfo.m_MatCardList[index2].count;
								matType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD;
							}
						}

						if (matType == NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE)
						{   // 찾은 것이 없으면 다른 종류로 대입
							index2 -= composeInfo.m_MatCardList.Count;

							if (index2 >= 0 && index2 < composeInfo.m_MatItemList.Count)
							{
								if (composeInfo.m_MatItemList[index2] != null)
								{
									cardIndex = composeInfo.m_MatItemList[index2].index;
									needCount = composeInfo.m_MatItemList[index2].count;
									matType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM;
								}
							}
						}

						if (matType == NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE)
						{   // 찾은 것이 없으면 다른 종류로 대입
							index2 -= composeInfo.m_MatItemList.Count;

							if (index2 >= 0 && index2 < composeInfo.m_MatGoodsList.Count)
							{
								if (composeInfo.m_MatGoodsList[index2] != null)
								{
									cardIndex = composeInfo.m_MatGoodsList[index2].index;
									needCount = composeInfo.m_MatGoodsList[index2].count;
									matType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_WEALTH;
								}
							}
						}
					}
					else
					{
						// Soul mode maps slot i straight to soul entry i. Slots beyond the list
						// stay CMT_NONE.
						if (index2 < composeInfo.m_MatSoulList.Count)
						{
							if (composeInfo.m_MatSoulList[index2] != null)
							{
								cardIndex = composeInfo.m_MatSoulList[index2].index;
								needCount = composeInfo.m_MatSoulList[index2].count;
								matType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_SOUL;
							}
						}
					}
				}

				// Empty slots are also reset with 0, 0 and CMT_NONE, which MatCompleteCheck then
				// skips.
				m_matInfos[i].Init(cardIndex, needCount, matType);
			}
		}

		// The list is rebuilt from the recipe on every refresh, and SendPacketSpecialCompose
		// sends whatever was built last. With no recipe the list stays empty.
		netUseRebornMaterialList.Clear();

		// Non-soul mode resolves only the first goods entry, so m_MatGoodsList needs at least one
		// entry there. Soul mode resolves every soul entry and appends each result in order.
		if (composeInfo != null)
		{
			if (m_useSoulMaterial == false)
			{
				List<NetUseMaterial> netUseRebornMaterial = NItemInven.sm_Instance.GetNetUseMaterials(composeInfo.m_MatGoodsList[0].index, composeInfo.m_MatGoodsList[0].count);
				if (netUseRebornMaterial != null && netUseRebornMaterial.Count > 0)
					netUseRebornMaterialList.AddRange(netUseRebornMaterial);
			}
			else
			{
				for (int i = 0; i < composeInfo.m_MatSoulList.Count; i++)
				{
					List<NetUseMaterial> netUseRebornMaterial = NItemInven.sm_Instance.GetNetUseMaterials(composeInfo.m_MatSoulList[i].index, composeInfo.m_MatSoulList[i].count);
					if (netUseRebornMaterial != null && netUseRebornMaterial.Count > 0)
						netUseRebornMaterialList.AddRange(netUseRebornMaterial);
				}
			}
		}

		int needGold = 0;
		if (cardData != null)
		{
			needGold = NDataManager.GetPriceSpecialCardComposeGold(cardData.m_InitGrade);
		}

		// The "#,###" format prints an empty string for 0, hence the explicit "0". For example,
		// 12500 becomes "12,500".
		if (m_lbComposeGold != null)
		{
			if (needGold == 0)
				m_lbComposeGold.text = "0";
			else
				m_lbComposeGold.text = string.Format("{0:#,###}", needGold);
		}

		UpdateComposeBtn();
	}

	/// <summary>
	/// Re-runs Init, which assigns SelectCardData again for the stored stage and so restarts model
	/// loading.
	/// </summary>
	public void RefreshGui()
	{
		Init();
	}

	/// <summary>
	/// Returns true only when every slot that has a material type reports MatComplete and a card is
	/// selected. Slots set to CMT_NONE are ignored, so a recipe with no slots counts as complete
	/// once a card is chosen.
	/// </summary>
	private bool MatCompleteCheck()
	{
		if (m_matInfos != null)
		{
			foreach (NUpdateSpecialComposeInfo info in m_matInfos)
			{
				if (info.m_ComposeType == NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE)
					continue;

				if (!info.MatComplete)
				{
					return false;
				}
			}
		}

		return m_SelectCardData != null;
	}

	/// <summary>
	/// Shading changes only while a card is selected: normal when complete, gray otherwise.
	/// </summary>
	public void UpdateComposeBtn()
	{
		bool bComplete = false;

		if (MatCompleteCheck())
		{
			bComplete = true;
		}

		if (m_btnCompose != null)
			m_btnCompose.isEnabled = bComplete;

		if (m_SelectCardData != null)
		{
			SetShader(bComplete);
		}
	}

	public void SetShader(bool isRecover)
	{
		if (NHeroSpecialComposeManager.sm_Instance && NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter != null)
		{
			if (isRecover)
			{
				NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.RecoverShader();
			}
			else
			{
				NHeroSpecialComposeManager.sm_Instance.m_SelectCharacter.SetGrayShader();
			}
		}
	}

	/// <summary>
	/// Resets every slot to empty. After that, MatCompleteCheck depends only on whether a card is
	/// selected.
	/// </summary>
	public void InitMaterial()
	{
		if (m_matInfos != null)
		{
			for (int i = 0; i < m_matInfos.Count; ++i)
			{
				if (m_matInfos[i] != null)
				{
					m_matInfos[i].Init(0, 0, NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE);
				}
			}
		}

		UpdateComposeBtn();
	}

	public void SetDirectionEffect(bool bShow)
	{
		if (m_objEffect)
			m_objEffect.SetActive(bShow);
	}

	//----------------------------------------
	//	Event << 
	//----------------------------------------
	public void OnClick_PreSceneStage()
	{
		if (NHeroSpecialComposeManager.sm_Instance != null)
		{
			NHeroSpecialComposeManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	/// <summary>
	/// The confirm box receives this component and the method name SendPacketSpecialCompose as its
	/// callback.
	/// </summary>
	public void OnClick_CardCompose()
	{
		if (m_SelectCardData != null && m_matInfos != null)
		{
			NYNMessageBox.OpenMessageBox(
				NUtil.Localize("Label_RebornSpecial"),
				NUtil.Localize("Message_Reborn_Chk"),
				this,
				"SendPacketSpecialCompose",
				null,
				string.Empty
				);
		}
	}

	/// <summary>
	/// Checks the gold first. When gold is short it opens a Ruby-to-Gold exchange whose callback is
	/// this same method, returns without sending, and lets the send be retried after the exchange.
	/// </summary>
	public void SendPacketSpecialCompose()
	{
		if (m_SelectCardData != null && m_matInfos != null)
		{
			// 골드가 부족하면 구매유도
			int needGold = NDataManager.GetPriceSpecialCardComposeGold(m_SelectCardData.m_InitGrade);
			if (NUserInstance.CheckWealthBalance(WealthType.Gold, needGold) == false)
			{
				NExchangeWealthDlg.OpenMessageBox(
					WealthType.Ruby,
					WealthType.Gold,
					(uint)needGold,
					this,
					"SendPacketSpecialCompose",
					null,
					string.Empty);

				return;
			}

			// Soul mode sends only netUseRebornMaterialList with null card and item lists.
			// Otherwise the selected sequences from card and item slots are collected. Goods slots
			// (CMT_WEALTH) add nothing to those lists and travel only through
			// netUseRebornMaterialList.
			if (m_useSoulMaterial)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardSpecialCompose(m_useSoulMaterial, (uint)m_SelectCardData.m_CardIndex, null, null, netUseRebornMaterialList));
			}
			else
			{
				List<ulong> matCardList = new List<ulong>();
				List<ulong> matItemList = new List<ulong>();

				for (int i = 0; i < m_matInfos.Count; ++i)
				{
					if (m_matInfos[i] == null)
						continue;

					switch (m_matInfos[i].m_ComposeType)
					{
					case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD:
						if (m_matInfos[i].m_SelectMaterial != null)
						{
							for (int j = 0; j < m_matInfos[i].m_SelectMaterial.Count; ++j)
								matCardList.Add(m_matInfos[i].m_SelectMaterial[j]);
						}
						break;
					case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM:
						if (m_matInfos[i].m_SelectMaterial != null)
						{
							for (int j = 0; j < m_matInfos[i].m_SelectMaterial.Count; ++j)
								matItemList.Add(m_matInfos[i].m_SelectMaterial[j]);
						}
						break;
					}
				}

				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardSpecialCompose(m_useSoulMaterial, (uint)m_SelectCardData.m_CardIndex, matCardList, matItemList, netUseRebornMaterialList));
			}
		}
	}

	public void OnClick_SkillInfo()
	{
		if (SelectCardData != null)
		{
			// Pushes the skill info dialog by bundle path. No card data is passed from here.
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NUpdateHeroSkillInfoDlg.prefab", CachingType.Mortality_LoadStep);
		}
	}

	public void OnClick_ChangeMaterial()
	{
		// Flips the recipe mode, then UpdateGui rebuilds the slots, the icons and the material
		// list for the current card.
		m_useSoulMaterial = !m_useSoulMaterial;
		UpdateGui(m_SelectCardData);
	}
}
