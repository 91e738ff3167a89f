/*
 * A pre-battle dialog for one infinite-tower floor, set up through static fields that are filled
 * in before it opens. Start fills in the stage and troop names, monsters and rewards, and
 * estimates enemy power from the first spawn wave. It then shows the player's troop-1 deck for the
 * tower's troop type and compares the two powers to pick a difficulty colour and label. The start
 * button requires a non-empty deck and one LightKey. For the dragon tower it also requires every
 * card to match the tower attribute. It then sends the start request with stage equal to the
 * pattern offset plus the floor.
 */
using System.Collections.Generic;
using UnityEngine;

public class NStartInfiGameDlg : NGuiBase
{
	/// <summary>
	/// Filled in by whoever opens the dialog. sm_TryStageData is cleared in OnDestroy.
	/// </summary>
	public static NStageData	sm_TryStageData = null;
	public static bool			sm_IsAngelTower = false;
	public static int			sm_Floor = 0;
	public static NStartInfiGameDlg sm_Instance = null;

	public UILabel			m_StageName;
	public UILabel			m_TroopName;

	public UIToggle[]		m_TogglesDeckSelect;
	public GameObject[]		m_CampDecks;

	public NStageMonsterFrame		m_StageMonsterFrame;

	public NInfiniteRewardBlock m_RewardBlock;

	protected NUpdateCardInstInfo[]	m_CardInfos = null;

	/// <summary>
	/// The fallback formation, used when the troop inventory is missing.
	/// </summary>
	protected NFormationType			m_SelectTroopCamp = NFormationType.FormationType_32;

	protected bool						m_WaitForServer	= false;

	public UILabel				m_lbCampName;
	public UILabel				m_lbMyDeckTroopPower;
	public UILabel				m_lbDeckTotalPower;

	private int					m_EnemyTotalPower;

	/// <summary>
	/// Uses the inventory's IsAngelTower flag, not sm_IsAngelTower, and treats a missing inventory
	/// as the angel tower.
	/// </summary>
	public TroopType			GetTroopType
	{
		get
		{
			bool isAngelTower = true;
			if(NInfiniteInven.sm_Instance != null)
				isAngelTower = NInfiniteInven.sm_Instance.IsAngelTower;
			return isAngelTower ? TroopType.TroopType_InfinityAngel : TroopType.TroopType_InfinityDragon;
		}
	}
	
	public UISprite m_spPowerArrow;

	private void Awake()
	{
		sm_Instance = this;

		// Runs in Awake so that the cached camp card slots exist before Start calls
		// UpdateChangeTroopNo.
		InitCampList();
	}

	protected override void Start()
	{
		base.Start();

		if(m_TroopName != null)
		{
			m_TroopName.text = sm_IsAngelTower ? NUtil.Localize("Label_Infi_AngelTower") : NUtil.Localize("Label_Infi_DragonTower");
		}

		if(sm_TryStageData != null)
		{
			if(m_StageName != null)
			{
				if(sm_IsAngelTower)
				{
					// Floors are zero-based here, so they are shown plus one.
					m_StageName.text = string.Format(NUtil.Localize("Fomat_Infi_AngelTower_Floor"), sm_Floor+1);
				}
				else
				{
					m_StageName.text = string.Format(NUtil.Localize("Fomat_Infi_DragonTower_Floor"), sm_Floor+1);
				}
			}

			if(m_StageMonsterFrame != null)
			{
				m_StageMonsterFrame.m_StageData = sm_TryStageData;
				m_StageMonsterFrame.StartUpdateGui();
			}
			
			if(m_RewardBlock != null)
			{
				m_RewardBlock.SetStageData(sm_TryStageData);
			}
		}

		if(NCardTroopInven.sm_Instance != null)
		{
			m_SelectTroopCamp = NCardTroopInven.sm_Instance.GetCampFormation(GetTroopType, NTroopsNo.TroopsNo_1, 0);
		}
		
		if(sm_TryStageData != null)
		{
			// Only the first non-null wave is measured, because the loop breaks after it. Each
			// troop in that wave is built as card instances at the stage level, equipped, and its
			// battle ability summed.
			foreach(NSpawnTroopData troopData in sm_TryStageData.m_SpawnWaveTroopList)
			{
				if(troopData == null) { continue; }
				
				List<int> teamTroopList = troopData.m_TroopList;
				if(teamTroopList != null)
				{
					int totalPower = 0;
					int count = 0;
					for(int i = 0; i < teamTroopList.Count; i++)
					{
						NTroopData td = NDataManager.sm_Instance.FindTroopData(teamTroopList[i]);
						if(td == null) { continue; }
						
						byte cardSlotPos = 0;
						int frontPos = 0;
						int backPos = 0;
						List<NCardInstance> cardlist = new List<NCardInstance>();

						foreach(int cardId in td.m_CardList)
						{
							NCardData cardData = NDataManager.sm_Instance.FindCardData(cardId);
							if(cardData == null) { continue; }

							NCardInstance inst = new NCardInstance(cardData);

							// Slot positions start at 1.
							++cardSlotPos;
							inst.SetDeckSlotPos(GetTroopType, NTroopsNo.TroopsNo_1, cardSlotPos);
							inst.Level = (int)sm_TryStageData.m_StageLevel;

							// Front-line and back-line cards keep separate counters, so each
							// card's index counts only within its own line.
							if(NCardManager.IsFrontLine(td.m_CampType, inst.GetDeckSlotPos(GetTroopType, NTroopsNo.TroopsNo_1)))
							{
								NCardManager.EquipPlayer(td, inst, inst.GetDeckSlotPos(GetTroopType, NTroopsNo.TroopsNo_1),
									frontPos, null);
								++frontPos;
							}
							else
							{
								NCardManager.EquipPlayer(td, inst, inst.GetDeckSlotPos(GetTroopType, NTroopsNo.TroopsNo_1),
									backPos, null);
								++backPos;
							}

							cardlist.Add(inst);
						}

						totalPower += NCardManager.GetTotalDeckBattleAbility(cardlist.ToArray(), null, true, NTeamFlag.Enemy);
						count++;
					}

					// Averages the troop powers, so troops of 3000 and 5000 give 4000.
					if(count > 0)
						totalPower /= count;

					m_EnemyTotalPower += totalPower;
				}

				break;
			}
			// Adds 2% per wave: with 5 waves, 4000 becomes 4000 × 1.10 = 4400.
			if(sm_TryStageData.m_SpawnWaveTroopList.Count > 0)
				m_EnemyTotalPower = (int)(m_EnemyTotalPower * (1.0f + (sm_TryStageData.m_SpawnWaveTroopList.Count * 0.02f)));

			if(m_lbDeckTotalPower)
				m_lbDeckTotalPower.text = NUtil.GetMoneyString(m_EnemyTotalPower.ToString());
		}


		UpdateDeckPowerInfo();
		UpdateChangeTroopNo();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance	= null;
		sm_TryStageData = null;
	}

	private void OnEnable()
	{
	}

	public void OnClick_ChangeHero()
	{
		// Changing heroes is refused while the game scene is running.
		if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_InGame_Cant_To_Hero"));
			return;
		}

		if(NPopupManager.sm_Instance != null)
		{
			// Queues this dialog to reopen for the same tower and floor, then switches to the
			// tower deck screen.
			NPopupManager.sm_Instance.Add_Infinite("bundle/gui/Infinite/NStartInfiGameDlgPreFab.prefab", sm_IsAngelTower, sm_Floor, 0.2f);
		}

		if(NInfiniteSelectManager.sm_Instance != null)
		{
			NInfiniteSelectManager.sm_Instance.ChangeTowerDeck();
		}
	}

	public void OnClick_StartInfiDungeon()
	{
		if(NCardTroopInven.sm_Instance == null || NItemInven.sm_Instance == null)
			return;

		string Message = string.Empty;
		string Title = string.Empty;

		// 덱 설정이 안되어있다면 경고창
		NCardTroopInven.sm_Instance.SelectedTroopsNo = NTroopsNo.TroopsNo_1;

		// Checks only troop 1. An empty deck opens a notice whose callback sends the player to the
		// deck screen.
		NCardInstance[] cardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType, NTroopsNo.TroopsNo_1);
		if(cardArray.Length == 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_InfiDungeon_Arrange"), this, "OnNotifyNoDeckInfinityGame");
			return;
		}

		// The start goes ahead only when the select manager or the result button container exists.
		if(NInfiniteSelectManager.sm_Instance != null || NGameResultButtonContainer.sm_Instance != null)
		{
			StartInfiDungeon();
		}
	}

	/// <summary>
	/// 모험 덱설정 않해 뒀을때 모험에서 시작할 경우
	/// </summary>
	public void OnNotifyNoDeckInfinityGame()
	{
		// Sets the target scene stage before loading, because LoadToSceneStage goes to
		// ToSceneStage.
		if(NSession.sm_Session != null) { NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_InfinityDeck; }
		if(NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}

	private void StartInfiDungeon()
	{
		string Message = string.Empty;
		string Title = string.Empty;

		// Needs one LightKey. Otherwise the title and message returned by the check are shown.
		if(!NUserInstance.CheckWealthBalance(WealthType.LightKey, 1, out Title, out Message))
		{
			NOkMessageBox.OpenMessageBox(Title, Message, null);
			return;
		}

		int stageOffset = 0;

		// When the select manager exists, the offset is read from it and stored in the inventory.
		// Otherwise the stored offset is reused.
		if(NInfiniteSelectManager.sm_Instance != null)
		{
			stageOffset = NInfiniteSelectManager.sm_Instance.GetPatternStageIndex(sm_IsAngelTower);
			NInfiniteInven.sm_Instance.m_StageOffset = stageOffset;
		}
		else if(NInfiniteInven.sm_Instance != null)
		{
			stageOffset = NInfiniteInven.sm_Instance.m_StageOffset;
		}

		if(NStageInstance.sm_Instance != null)
		{
			if(NInfiniteInven.sm_Instance != null)
				NInfiniteInven.sm_Instance.LastTryFloor = sm_Floor;

			// For example, offset 20 and floor 4 give stage 24.
			int stage = stageOffset + sm_Floor;
			if(sm_IsAngelTower)
			{
				NStageInstance.sm_Instance.SendStartInfinityTowerGame(stage);
			}
			else
			{
				NAttribute attribute = NAttribute.None;
				NCardInstance[] cardArray = null;
				if(NCardTroopInven.sm_Instance != null)
				{
					cardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType, NTroopsNo.TroopsNo_1);
				}

				if(NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null)
					attribute = NInfiniteInven.sm_Instance.TowerData.m_Attribute;

				// For the dragon tower, any card whose attribute differs from the tower's blocks
				// the start. The check is skipped when the attribute is None.
				if(cardArray != null && attribute != NAttribute.None)
				{
					Color attrColor = NCardData.GetAttributeColor(attribute);
					string attrStr = NUtil.Localize(string.Format("Label_Attribute_{0}", attribute.ToString()));
					string richText = string.Format("[{0}]{1}", NUtil.ToRGBHex(attrColor), attrStr);

					for(int i = 0; i < cardArray.Length; ++i)
					{
						if(cardArray[i] == null || cardArray[i].CardData == null) { continue; }

						if(NInfiniteInven.sm_Instance.TowerData.m_Attribute != cardArray[i].CardData.m_Attribute)
						{
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("Infinity_Different_Attr"), richText), null);
							return;
						}
					}
				}

				NStageInstance.sm_Instance.SendStartInfinityDragonGame(stage);
			}
		}
	}

	public void UpdateChangeTroopNo()
	{
		// A formation of zero falls back to FormationType_32, and a camp level below 1 is shown as
		// 1.
		NFormationType troopCamp = NCardTroopInven.sm_Instance.GetCampFormation(GetTroopType, NTroopsNo.TroopsNo_1, 0);
		if(troopCamp == 0)
			troopCamp = NFormationType.FormationType_32;

		int level = NUserInstance.sm_Instance.GetCampTypeLevel(troopCamp);
		if(level <= 0) level = 1;

		if(m_lbCampName)	m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(troopCamp), level);

		NCardInstance[] cardArray = null;
		if(NCardTroopInven.sm_Instance != null)
		{
			cardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType, NTroopsNo.TroopsNo_1);
		}

		int index = 0;
		if(m_CampDecks != null)
		{
			// Picks the camp deck object from the formation value minus one, clamped to 0–4. For
			// example, value 3 gives index 2.
			index = Mathf.Clamp((int)m_SelectTroopCamp-1, 0, 4);
			for(int i = 0; i < m_CampDecks.Length; ++i)
			{
				if(m_CampDecks[i] == null) {continue;}

				if(index != i)
				{
					m_CampDecks[i].SetActive(false);
				}
				else
				{
					m_CampDecks[i].SetActive(true);
					m_CardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
				}
			}
		}

		// The lists cached by InitCampList replace the components found above.
		if(m_CampCardList != null && index < m_CampCardList.Length)
		{
			m_CardInfos = m_CampCardList[index].ToArray();
		}

		// 초기화
		if(m_CardInfos != null)
		{
			for(int i = 0; i < m_CardInfos.Length; ++i)
			{
				if(m_CardInfos[i] == null) { continue; }

				m_CardInfos[i].Card_Inst = null;
				m_CardInfos[i].InitCardInfo();
				m_CardInfos[i].gameObject.SetActive(false);
			}

			if(cardArray != null)
			{
				for(int i = 0; i < cardArray.Length; i++)
				{
					if(cardArray[i] == null) continue;
					int index1 = cardArray[i].GetDeckSlotPos(GetTroopType, NTroopsNo.TroopsNo_1) - 1;
					if(index1 < 0) continue;

					if(index1 < m_CardInfos.Length && m_CardInfos[index1] != null)
					{
						m_CardInfos[index1].gameObject.SetActive(true);
						m_CardInfos[index1].Card_Inst = cardArray[i];
					}
				}
			}
		}

		UpdateDeckPowerInfo();
	}

	#region NewDeckComposition

	protected List<NUpdateCardInstInfo>[]			m_CampCardList = null;
	/// <summary>
	/// Turns each deck object on briefly, because GetComponentsInChildren skips inactive children
	/// by default, caches its card slots, and then turns it off again.
	/// </summary>
	void InitCampList()
	{
		if(m_CampDecks != null)
		{
			m_CampCardList = new List<NUpdateCardInstInfo>[m_CampDecks.Length];

			for(int i = 0; i < m_CampDecks.Length; ++i)
			{
				NUpdateCardInstInfo[] infos = null;

				m_CampDecks[i].SetActive(true);
				infos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();

				if(infos != null)
				{
					m_CampCardList[i] = new List<NUpdateCardInstInfo>();
					for (int j = 0; j < infos.Length; ++j)
					{
						m_CampCardList[i].Add(infos[j]);
					}
				}

				m_CampDecks[i].SetActive(false);
			}
		}
	}

	#endregion

	/// <summary>
	/// Compares the troop-1 deck power with the enemy estimate. The resulting index picks the text
	/// colour and a localized key such as Combat_LevelOfDifficulty_2. The power arrow is always
	/// hidden.
	/// </summary>
	public void UpdateDeckPowerInfo()
	{
		int totalPower = 0;

		NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		NCardInstance[] cardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(GetTroopType, NTroopsNo.TroopsNo_1);
		if(cardArray != null)
		{
			totalPower = NCardManager.GetTotalDeckBattleAbility(cardArray, null, true, NTeamFlag.User);
		}

		int powerIndex = NUtil.ComparePowerIndex(totalPower, m_EnemyTotalPower);
		Color textColor = NUtil.PowerColor(powerIndex);

		if(m_lbMyDeckTroopPower != null)
		{
			m_lbMyDeckTroopPower.text = NUtil.GetMoneyString(totalPower.ToString());
			m_lbMyDeckTroopPower.color = textColor;
		}

		if(m_spPowerArrow != null)
		{
			m_spPowerArrow.gameObject.SetActive(false);
		}

		string strDifficulty = NUtil.Localize(string.Format("Combat_LevelOfDifficulty_{0}", powerIndex.ToString()));
		if(m_lbDeckTotalPower != null)
		{
			m_lbDeckTotalPower.color = textColor;
			m_lbDeckTotalPower.text = strDifficulty;
		}
	}

	public void OnClick_SkillMacro()
	{
		// Opens the skill macro dialog when the base manager exists.
		if(NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}
}
