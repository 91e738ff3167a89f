/*
 * Shows the player's PvP troop and fills a row of match slots with rival candidates. Start draws
 * the troop by picking a layout from the formation, clearing it, and placing cards at one-based
 * slots. It then asks the challenge inventory for a match list. When that request returns false,
 * the slots are filled from the list the inventory already holds. OnDestroy resets the inventory's
 * TrySelectMatchSeq to 0.
 */
using UnityEngine;

public class NPanelChallengeSelectMatchGui : NGuiBase
{
    public static NPanelChallengeSelectMatchGui sm_Instance;

	public UnityEngine.GameObject[] m_CampDecks;

	public UILabel m_lbCampName;

	/// <summary>
	/// Kept between calls. When no layout matches the formation, the widgets found on an earlier
	/// call are cleared and refilled again.
	/// </summary>
	protected NUpdateCardInstInfo[] m_CardInfos;

	public NChallengeSelectMatchObjGui[] m_MatchObjs;

	protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

		UpdateTroop();

		if(NChallengeInven.sm_Instance != null)
		{
			// When the request returns true, the match slots are not filled here.
			if(!NChallengeInven.sm_Instance.Request_PvpSelectMatch())
			{
				UpdateMathObjs();
			}
		}
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;

        if(NChallengeInven.sm_Instance != null)
        	NChallengeInven.sm_Instance.TrySelectMatchSeq = 0;
    }
    
	public void UpdateTroop()
	{
		NFormationType camp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		if(camp == NFormationType.FormationType_None)
		{
			camp = NFormationType.FormationType_32;
		}

		int CampLevel = NUserInstance.sm_Instance.GetCampTypeLevel(camp);
		if(CampLevel <= 0)
		{
			CampLevel = 1;
		}

		if(m_lbCampName)
		{
			m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(camp), CampLevel);
		}

		NCardInstance[] deckCards = null;
		if(NCardTroopInven.sm_Instance != null)
		{			
			deckCards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		}

		int FinalCamp = 0;

		if(m_CampDecks != null)
		{		
			// The formation's enum value minus one, clamped to 0..4, picks the layout; for
			// example, a value of 3 selects layout 2.
			FinalCamp = Mathf.Clamp((int)camp - 1, 0, 4);
			for(int i = 0; i < m_CampDecks.Length; ++i)
			{
				if(m_CampDecks[i] == null)
				{
					continue;
				}
				
				if(FinalCamp != i)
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

		if(m_CardInfos != null)
		{
			for(int i = 0; i < m_CardInfos.Length; ++i)
			{
				if(m_CardInfos[i] == null)
				{
					continue;
				}

				m_CardInfos[i].Card_Inst = null;
				m_CardInfos[i].InitCardInfo();
				m_CardInfos[i].gameObject.SetActive(false);
			}

			if(deckCards != null)
			{
				for(int i = 0; i < deckCards.Length; ++i)
				{
					if(deckCards[i] == null)
					{
						continue;
					}

					// Slot 1 maps to widget 0. Positions of 0 or less, or past the last widget,
					// are skipped.
					int slotPos = deckCards[i].GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1)-1;
					if(slotPos < 0)
					{
						continue;
					}

					if(slotPos < m_CardInfos.Length && m_CardInfos[slotPos] != null)
					{
						m_CardInfos[slotPos].gameObject.SetActive(true);
						m_CardInfos[slotPos].Card_Inst = deckCards[i];
					}
				}
			}
		}
	}

	public void UpdateMathObjs()
	{
		if(m_MatchObjs == null)
		{
			return;
		}

		if(NChallengeInven.sm_Instance == null || NChallengeInven.sm_Instance.SelectMatchList == null)
			return;

        // Rivals map to match objects by index, so objects past the end of the list receive null.
        for (int i = 0; i < m_MatchObjs.Length; ++i)
        {
            if (m_MatchObjs[i] == null)
            {
                continue;
            }

            NChallengeInven.RivalInstance qual = null;
            if (i < NChallengeInven.sm_Instance.SelectMatchList.Count)
                qual = NChallengeInven.sm_Instance.SelectMatchList[i];

            m_MatchObjs[i].PvpNetRivalInfo = qual;
        }
	}

    public void OnClick_ChangeTroop()
    {
        NSceneChallengeRootGui.Restore = NSceneChallengeRootGui.RestoreGui.SelectMatch;

        if (NChallengeManager.sm_Instance)
        {
            NChallengeManager.sm_Instance.ChangeToChallengeDeck();
        }
    }

    public void OnClick_Research()
	{
		// The confirm callback is bound by the method name "TryResearch", so renaming that method
		// breaks the button. The ruby cost passed in is PVP_SELECTMATCH_DECREASERUBY.
		NYNRubyMessageBox.OpenMessageBox(NUtil.Localize("Pvp_SelectMatch"), NUtil.Localize("Pvp_ResearchMatch_ByRuby"), (int)NConstantsCS.Pvp.PVP_SELECTMATCH_DECREASERUBY, new NEventDelegate(this, "TryResearch") );
    }

	public void TryResearch()
	{
		if(NChallengeInven.sm_Instance != null)
		{
			// Called with true here, while Start calls it with no arguments.
			NChallengeInven.sm_Instance.Request_PvpSelectMatch(true);
		}
	}
}
