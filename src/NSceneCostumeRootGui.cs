/*
 * Root GUI of the costume scene for one card. Start asks NCostumeManager to begin the detail scene
 * and requests the card group's costume list, calling UpdateGui directly only when no request went
 * out. UpdateGui passes the manager's card instance to the info panel and the card group to the
 * costume list. OnClick_ApplyCostume finds the selected tile, checks ownership and sends an equip
 * request only when the costume differs from the one the troop's card wears.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NSceneCostumeRootGui : NSceneRootGuiBase
{
	public static NSceneCostumeRootGui sm_Instance;

	public NUpdateCardInstInfo m_CardInfo;		// 카드정보
	public UIWidget m_WgCamCenter;

	public NCostumeListGui m_CostumeListGui;
	//============================================================================
	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;

	}
	
	// Use this for initialization
	protected override void Start() 
	{
		base.Start();

		// 여기서 초기화
		uint queryCardGroupIndex = 0;
		if (NCostumeManager.sm_Instance != null)
		{
			NCostumeManager.sm_Instance.StartSceneDetail();

			if (NCostumeManager.sm_Instance.CardInstance != null)
			{
				queryCardGroupIndex = (uint)NCostumeManager.sm_Instance.CardInstance.CardData.m_CardGroup;
			}
		}

		// 코스튬 목록 가져옴.
		bool isManualInit = true;
		// Group 0 means no card instance was found; in that case, with no costume inventory, or
		// when the request returns false, the list is filled right away.
		if (queryCardGroupIndex > 0 && NCostumeInven.sm_Instance != null)
		{
			isManualInit = (NCostumeInven.sm_Instance.Request_CardCostumeList(queryCardGroupIndex) == false);
		}

		if (isManualInit == true)
		{
			UpdateGui();	
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}
	//============================================================================

	public void OnClick_Back()
	{
		if (NCostumeManager.sm_Instance)
		{
			NCostumeManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	public void UpdateGui()
	{
		if (NCostumeManager.sm_Instance == null ||
			NCostumeManager.sm_Instance.CardInstance == null ||
			NCostumeManager.sm_Instance.CardInstance.CardData == null)
		{
			return;
		}

		if (m_CardInfo != null)
		{
			m_CardInfo.Card_Inst = NCostumeManager.sm_Instance.CardInstance;
		}
		
		if (m_CostumeListGui != null)
		{
			m_CostumeListGui.UpdateGui(NCostumeManager.sm_Instance.CardInstance.CardData.m_CardGroup);
		}
	}

	public void OnClick_ApplyCostume() // 교체
	{
		if (NSession.sm_Session != null && NCostumeManager.sm_Instance != null && NCostumeManager.sm_Instance.m_DetailPlayer != null)
		{
			ulong cardSeq = NCostumeManager.sm_Instance.m_DetailPlayer.CardInst.Card_Seq;
			uint costumeIndex = 0;

			if (m_CostumeListGui != null && m_CostumeListGui.mGrid != null)
			{
				// Every child is scanned, so if several select sprites are visible the last one
				// wins; with none visible, costumeIndex stays 0.
				for (int i = 0; i < m_CostumeListGui.mGrid.transform.childCount; ++i)
				{
					NCostumeObjGui costumeObjGui = m_CostumeListGui.mGrid.transform.GetChild(i).GetComponent<NCostumeObjGui>();
					if (costumeObjGui != null && costumeObjGui.m_SpSelect != null &&
						costumeObjGui.m_SpSelect.gameObject.activeSelf)
					{
						if (costumeObjGui.CostumeData != null)
						{
							costumeIndex = (uint)costumeObjGui.CostumeData.m_CostumeIndex;
						}
						else
						{
							costumeIndex = 0;
						}
					}
				}
			}

			// Index 0 is the card's own look and needs no ownership check.
			if (costumeIndex > 0)
			{
				bool exist_costume = false;
				if (NCostumeInven.sm_Instance != null)
				{
					exist_costume = NCostumeInven.sm_Instance.ExistCostume((int)costumeIndex);
				}

				if (exist_costume == false)
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_CARD_COSTUME_NOT_EXIST_COSTUME"));
					return;
				}
			}

			NCardInstance equipCardInstance = null;
			if (NCardTroopInven.sm_Instance != null)
			{
				equipCardInstance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardSeq);
			}

			// A card not found in the troop leads to the already-dressed message too, as does an
			// unchanged index.
			if (equipCardInstance != null && costumeIndex != equipCardInstance.BaseInfo.costume_index)//바뀐 상황은 서버에 알린다.
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardCostumeEquip(cardSeq, costumeIndex));
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("COSTUME_ALREADY_DRESS"));
			}
		}
	}
}
