/*
 * Lets the player choose which cards the practice enemy team spawns with, and step the enemy
 * grade, the enemy level and the hero's level and enhancement. Start freezes time, fills the slot
 * widgets from the practice manager's current enemy list, then lists every shown card of the
 * chosen grade in a scroll view. A picked card lands in the first empty slot. OnClick_SpawnEnemy
 * turns the filled slots into new card instances, replaces the manager's enemy list and starts its
 * spawn coroutine, and closing the dialog restores the time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class NPraticeTargetPickDlg : NAddScrollViewItem
{
	public UILabel m_txHeroLevel;
	public UILabel m_txHeroEnhance;
	public UILabel m_txEnemyGrade;
	public UILabel m_txEnemyLevel;
	public UILabel m_txEnemyEnhance;
	public UILabel m_txEnemyTranscendence;
	public static NPraticeTargetPickDlg sm_Instance = null;

	public NUpdateCardInstInfo[] m_SpawnTarget = null;
	/// <summary>
	/// These are the starting values; the step methods keep grade within 1..6 and level within
	/// 1..30.
	/// </summary>
	private int m_EnemyGrade = 5;
	private int m_EnemyLevel = 30;


	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// Time stays frozen while the dialog is open; OnClick_Close sets it back.
		NSession.TimeScale = 0.0f;

		//적 팀 대상 인스턴스가 있을 경우 지정된 타겟 설정. 
		if (NPracticeManager.sm_Instance != null && m_SpawnTarget != null)
		{
			foreach (NCardInstance inst in NPracticeManager.sm_Instance.EnemyDeckList)
			{
				if (inst == null)
					continue;

				// The slot key is the selected troop type and number, the same key
				// OnClick_SpawnEnemy writes with; an unset position of 0 gives -1 and is skipped.
				int slotPos = inst.GetDeckSlotPos(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
				int targetSlotPos = slotPos - 1; //Slotpos     1, 2, 3, 4, 5  → targetSlot  , 0, 1, 2, 3, 4 로 변경
				if (targetSlotPos >= 0 && targetSlotPos < m_SpawnTarget.Length && m_SpawnTarget[targetSlotPos] != null)
				{
					m_SpawnTarget[targetSlotPos].Card_Inst = inst;
				}
			}
		}

		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// When a game manager exists the in-game acceleration is restored, otherwise the default one.
	/// </summary>
	public override void OnClick_Close()
	{
		//튜토리얼 시스템이 열려 있는 경우 타임 스케일을 바꾸지 않는다.
		if (NTacticalSystemGui.sm_Instance != null && NTacticalSystemGui.sm_Instance.IsOpenTacticalSystem())
		{
		}
		else if (NGameManager.sm_GameManager != null)
		{
			NSession.TimeScale = NConstantsCS.GameSetting.Acceleration;
		}
		else
		{
			NSession.TimeScale = NConstantsCS.GameSetting.DefAcceleration;
		}

		base.OnClick_Close();
	}


	void Update ()
	{

	}


	//스킬창 갱신 
	public void UpdateGui()
	{
		m_txEnemyGrade.text = m_EnemyGrade.ToString();
		m_txEnemyLevel.text = m_EnemyLevel.ToString();

		if (NSession.sm_Session != null)
		{
			if (m_txHeroLevel != null)
				m_txHeroLevel.text = NSession.sm_Session.m_SelectCardLevel.ToString();

			if (m_txHeroEnhance != null)
				m_txHeroEnhance.text = NSession.sm_Session.m_SelectCardEnhance.ToString();
		}

		StartCoroutine(UpdateGuiCo());
	}


	/// <summary>
	/// Rebuilds the card list over several frames behind a popup: one frame to show the popup, then
	/// one frame per listed card, so a grade with N shown cards takes N+1 frames before the popup
	/// closes.
	/// </summary>
	IEnumerator UpdateGuiCo()
	{
		NPopupMessageBox.OpenPopupMessageBox(NUtil.Localize("Message_Pratice_Collecting_Hero"), true, false);
		yield return null;

		UnActiveChild();

		Dictionary<int , NCardData> Cards = NDataManager.sm_Instance.DATA_CARD_MAP;

		ClearScrollView();

		foreach(var data in Cards)
		{
			// A card is listed only when its initial grade equals the selected enemy grade and its
			// show flag is set.
			if (data.Value.m_InitGrade != m_EnemyGrade) 
				continue;

			if (!data.Value.m_bShow)
				continue;

			GameObject newObject = AddItemSelf();
			if (newObject)
			{
				NUpdateCardInstInfo cardinfo = newObject.GetComponent<NUpdateCardInstInfo>();
				if (cardinfo != null) 
					cardinfo.Card_Data = data.Value;
			}

			yield return null;
		}

		ResetPosition();
		NPopupMessageBox.ClosePopupMessageBox();
		yield return null;
	}

	/// <summary>
	/// Places a picked card in the first slot widget that has no card data. The pick is ignored
	/// when any slot's data already shares its card group, so each group appears at most once, and
	/// it is dropped when every slot is full.
	/// </summary>
	public void SetEnemyTroops(NCardData CardData)
	{
		if (m_SpawnTarget != null)
		{
			int i = 0;
			//1.CardData가 이미 있다면 설정하지 않는다.
			for (i = 0; i < m_SpawnTarget.Length; i++)
			{
				if (m_SpawnTarget[i] == null)
					continue;

				//카드 그룹이 동일한 데이터가 이미 설정되어 있다면 
				if (m_SpawnTarget[i].Card_Data != null && m_SpawnTarget[i].Card_Data.m_CardGroup == CardData.m_CardGroup)
					return;
			}

			//2. 빈 곳에 카드데이터를 설정한다.
			for (i = 0; i < m_SpawnTarget.Length; i++)
			{
				if (m_SpawnTarget[i] == null)
					continue;

				//빈곳에 타겟을 설정한다. 
				if (m_SpawnTarget[i].Card_Data == null)
				{
					m_SpawnTarget[i].Card_Data = CardData;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clears both the instance and the data of the matching slot, which frees it for the next
	/// SetEnemyTroops call.
	/// </summary>
	public void PopEnemyCard(NUpdateCardInstInfo card)
	{
		for (int i = 0; i < m_SpawnTarget.Length; i++)
		{
			if (m_SpawnTarget[i] == card)
			{
				m_SpawnTarget[i].Card_Inst = null;
				m_SpawnTarget[i].Card_Data = null;

			}
		}
	}


	/// <summary>
	/// The enemy list is rebuilt from scratch: the filled slot at index i becomes a new instance at
	/// slot position i+1. For example, filled slots 0 and 2 give positions 1 and 3.
	/// </summary>
	public void OnClick_SpawnEnemy()
	{
		if ((NSceneGameRootGui.sm_Instance != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical != null) && (NSceneGameRootGui.sm_Instance.m_TgTactical.value == true))
		{
			NSceneGameRootGui.sm_Instance.m_TgTactical.value = false;
		}	

		//SpawnTarget UI들의 CardData를 Practice Enemy 리스트에 넣고 Practice Enemy가 1개 이상 인 경우 소환 진행
		if (NPracticeManager.sm_Instance != null)
		{
			NPracticeManager.sm_Instance.EnemyDeckList.Clear();

			if (m_SpawnTarget != null)
			{
				for (int i = 0; i < m_SpawnTarget.Length; i++)
				{	
					NUpdateCardInstInfo target = m_SpawnTarget[i];
					if (target == null || target.Card_Data == null)
						continue;

					NCardInstance cardInst = new NCardInstance(target.Card_Data);
					// The sequence number is a random value in 0..32766 plus the current frame
					// count.
					cardInst.Card_Seq = (ulong)(UnityEngine.Random.Range(0, 32767) + Time.frameCount);
					// Experience comes from the selected enemy level and grade, which are level 30
					// and grade 5 unless changed.
					cardInst.m_CardExp = NDataManager.GetCardLevelExp(m_EnemyLevel, m_EnemyGrade);
					cardInst.SetDeckSlotPos(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo, (byte)(i + 1));
					NPracticeManager.sm_Instance.EnemyDeckList.Add(cardInst);
				}
			}
		}


		// An empty list shows a notice instead of spawning; either way the dialog then closes and
		// the time scale is restored.
		if (NPracticeManager.sm_Instance.EnemyDeckList.Count > 0)
		{
			NPracticeManager.sm_Instance.StartCoroutine(NPracticeManager.sm_Instance.SpawnEnemyCo(0.0f));
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),  NUtil.Localize("Message_Pratice_No_Enemy_Troop"), null, string.Empty);
		}
		OnClick_Close();
	}

	/// <summary>
	/// Any positive argument steps up and zero or negative steps down, clamped to 1..30. The card
	/// list is not rebuilt because level does not filter cards.
	/// </summary>
	public void SetEnemyLevel(int plus)
	{
		if (plus > 0 )
		{
			if(m_EnemyLevel < 30)
				m_EnemyLevel ++;
		}
		else
		{
			if(m_EnemyLevel > 1)
				m_EnemyLevel --;			
		}

		m_txEnemyLevel.text = m_EnemyLevel.ToString();
	}

	/// <summary>
	/// Same stepping as SetEnemyLevel but within 1..6, and the list is rebuilt because grade
	/// decides which cards appear.
	/// </summary>
	public void SetEnemyGrade(int value)
	{
		if (value > 0)
		{
			if (m_EnemyGrade < 6)
				m_EnemyGrade++;
		}
		else
		{
			if (m_EnemyGrade > 1)
				m_EnemyGrade--;
		}

		m_txEnemyGrade.text = m_EnemyGrade.ToString();
		StartCoroutine(UpdateGuiCo());
	}

	/// <summary>
	/// Steps the session's selected hero level within 1..30, and does nothing when there is no
	/// session.
	/// </summary>
	public void SeHeroLevel(int plus)
	{
		if (NSession.sm_Session == null)
			return;

		if (plus > 0)
		{
			if (NSession.sm_Session.m_SelectCardLevel < 30)
				NSession.sm_Session.m_SelectCardLevel++;
		}
		else
		{
			if (NSession.sm_Session.m_SelectCardLevel > 1)
				NSession.sm_Session.m_SelectCardLevel--;
		}

		m_txHeroLevel.text = NSession.sm_Session.m_SelectCardLevel.ToString();
	}

	/// <summary>
	/// Steps the session's hero enhancement within 0..5, using the same sign rule as the other
	/// steppers.
	/// </summary>
	public void SetHeroEnhance(int value)
	{
		if (NSession.sm_Session == null)
			return;

		if (value > 0)
		{
			if (NSession.sm_Session.m_SelectCardEnhance < 5)
				NSession.sm_Session.m_SelectCardEnhance++;
		}
		else
		{
			if (NSession.sm_Session.m_SelectCardEnhance > 0)
				NSession.sm_Session.m_SelectCardEnhance--;
		}

		m_txHeroEnhance.text = NSession.sm_Session.m_SelectCardEnhance.ToString();
	}
}
