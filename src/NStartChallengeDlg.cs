/*
 * Pre-match PVP dialog that shows the camp formation of PVP troop 1 and the cards placed in it.
 * Awake records the instance and draws with the troop's current formation, using FormationType_32
 * when there is no troop inventory. UpdateGui shows only the deck layout for the formation's slot,
 * empties all its card slots, then fills each one matching a card's deck position. Changing the
 * formation starts a session coroutine and does not redraw here.
 */
using UnityEngine;

public class NStartChallengeDlg : NGuiBase
{
	public static NStartChallengeDlg sm_Instance;

	public UILabel m_lbCampName;

	public GameObject[] m_CampDecks;

	public void Awake()
	{
		sm_Instance = this;

		NFormationType troopFormation = NFormationType.FormationType_32;

		if (NCardTroopInven.sm_Instance != null)
		{
			troopFormation = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		}

		UpdateGui(troopFormation);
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

	public void OnClick_ChallengeDeckEdit()
	{
		if (NChallengeManager.sm_Instance)
		{
			NChallengeManager.sm_Instance.ChangeToChallengeDeck();
		}
	}

	public void OnClick_StartChallengeGame()
	{
		NStageInstance.sm_Instance.SendStartPvpGame(true);
	}

	public void UpdateGui(NFormationType formation)
	{
		int nCampSlot = 0; // CampTypeLevel은 FormationType과 관련 있으므로 여기서 구하자!
		// Formations from FormationType_32 to FormationType_14 map to layout index (value − 1)
		// clamped to 0–3, so a value of 3 uses index 2. Any other formation uses index 0.
		if (formation >= NFormationType.FormationType_32 && formation <= NFormationType.FormationType_14)
		{
			nCampSlot = Mathf.Clamp((int)formation - 1, 0, 3);
		}

		int nCampTypeLevel = NUserInstance.sm_Instance.GetCampTypeLevel(formation);
		// A camp level of 0 or less is shown as Lv.1.
		if (nCampTypeLevel <= 0)
			nCampTypeLevel = 1;

		if (m_lbCampName != null)
		{
			m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(formation), nCampTypeLevel);
		}

		NUpdateCardInstInfo[] CampDecks = null;

		if (m_CampDecks != null)
		{
			// Only the layout at nCampSlot stays active and supplies the card slots. If that entry
			// is null, no cards are shown.
			for (int i = 0; i < m_CampDecks.Length; ++i)
			{
				if (m_CampDecks[i] == null)
					continue;

				// 해당 진영 덱만 활성화
				bool bActive = (i == nCampSlot) ? true : false;
				m_CampDecks[i].SetActive(bActive);

				if (bActive == true)
					CampDecks = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
			}
		}

		NCardInstance[] pCardArray = null;
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
		{
			pCardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		}

		if (CampDecks != null)
		{
			//덱 비활성화 처리
			for (int i = 0; i < CampDecks.Length; ++i)
			{
				if (CampDecks[i] == null)
					continue;

				CampDecks[i].Card_Inst = null;
				CampDecks[i].InitCardInfo();
				CampDecks[i].gameObject.SetActive(false);
			}

			//덱 활성화 처리
			if (pCardArray != null)
			{
				for (int i = 0; i < pCardArray.Length; ++i)
				{
					if (pCardArray[i] == null)
						continue;

					// Deck positions start at 1, so position 1 fills slot 0. A position of 0 or
					// less, or one past the slot count, is skipped.
					int iSlot = pCardArray[i].GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1) - 1;
					if (iSlot < 0)
						continue;

					if (iSlot < CampDecks.Length && CampDecks[iSlot] != null)
					{
						CampDecks[iSlot].gameObject.SetActive(true);
						CampDecks[iSlot].Card_Inst = pCardArray[i];
					}
				}
			}
		}
	}

	public void OnClick_ChangeFormation(int index)
	{
		NFormationType troopFormation = NFormationType.FormationType_32;

		if (NCardTroopInven.sm_Instance != null)
		{
			troopFormation = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		}

		// Button indexes start at 0, so index 0 requests the formation with value 1. Choosing the
		// current formation or one outside the range does nothing.
		NFormationType targetFormation = (NFormationType)(index + 1);

		if (targetFormation != troopFormation &&  targetFormation >= NFormationType.FormationType_32 && targetFormation <= NFormationType.FormationType_14)
		{
			if (NSession.sm_Session != null)
			{
				// The change runs as a coroutine on the session object, so it keeps going even if
				// this dialog closes.
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsFormationChange(targetFormation, TroopType.Troop_Pvp));
			}
		}
	}
}
