/*
 * Drives the invade lobby's root GUI: three deck toggles, the matching troop panels and an
 * empty-deck warning, plus buttons to find another opponent, start the invasion or go back. Deck
 * changes update the panels here and ask the lobby manager to respawn the chosen invade deck, and
 * the confirm dialogs call back the *_Yes methods by name.
 */
using UnityEngine;

public class NSceneLobbyInvadeRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is non-null only while this GUI is alive.
	/// </summary>
	public static NSceneLobbyInvadeRootGui sm_Instance = null;

	public UIToggle[] m_InvadeDeckToggles;

	public GameObject[] m_TroopList;

	public GameObject m_DeckWarnObj;

	public NUpdateUserInfoGui m_UserInfoGui;

	protected override void Awake()
	{
		base.Awake();
		NSceneLobbyInvadeRootGui.sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		NSceneLobbyInvadeRootGui.sm_Instance = null;
	}

	/// <summary>
	/// Index is 0-based and the deck number is index + 1; nothing happens unless that toggle exists
	/// and is currently on. Example: index 2 shows m_TroopList[2] and spawns invade deck 3.
	/// </summary>
	public void SetInvadeDeckToggles(int index)
	{
		if (this.m_InvadeDeckToggles != null && this.m_InvadeDeckToggles.Length > index && this.m_InvadeDeckToggles[index] != null && this.m_InvadeDeckToggles[index].value)
		{
			this.UpdateSceneLobbyInvadeRootGui(index + 1);
			if (NLobbyManager.sm_Instance)
			{
				NLobbyManager.sm_Instance.SpawnMainDeckForInvade(index + 1);
			}
		}
	}

	public void OnClick_NextInvade()
	{
		GameObject gameObject = null;
		if (NLobbyManager.sm_Instance)
		{
			gameObject = NLobbyManager.sm_Instance.PushDialog("bundle/gui/shop/NOkPriceDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
		if (gameObject != null)
		{
			// The search is priced at 250 gold in the confirm dialog.
			int gold = 250;
			NOkPriceDlg component = gameObject.GetComponent<NOkPriceDlg>();
			if (component != null)
			{
				// The callback is bound by method name, so renaming OnClick_NextInvade_Yes breaks
				// the confirm button silently.
				component.SetEvent(this, "OnClick_NextInvade_Yes");
				component.m_strCaption = NUtil.Localize("다음 상대");
				component.m_strBtnDesc = NUtil.Localize("찾기");
				component.m_strContent = NUtil.Localize("다음상대찾기메세지");
				component.AddPrice(WealthType.Gold, gold);
			}
		}
	}

	public void OnClick_NextInvade_Yes()
	{
		if (NInvadeInven.sm_Instance != null)
		{
			// The current target data is cleared before a new match search, so the GUI does not
			// show the old opponent while the search runs.
			NInvadeInven.sm_Instance.InvadeTargetInfo.Clear();
		}
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeFindMatch(false));
	}

	public void OnClick_StartInvade()
	{
		// The Yes button calls OnClick_StartInvade_Yes by name.
		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("침략여부확인"), this, "OnClick_StartInvade_Yes", null, string.Empty);
	}

	public void OnClick_StartInvade_Yes()
	{
		if (NStageInstance.sm_Instance)
		{
			NStageInstance.sm_Instance.SendStartInvadeGame();
		}
	}

	public void OnClick_ChangePreStage()
	{
		if (NLobbyManager.sm_Instance)
		{
			NLobbyManager.sm_Instance.ChangePreStage();
		}
	}

	public void OnClick_ShowTroop1()
	{
		this.SetInvadeDeckToggles(0);
	}

	public void OnClick_ShowTroop2()
	{
		this.SetInvadeDeckToggles(1);
	}

	public void OnClick_ShowTroop3()
	{
		this.SetInvadeDeckToggles(2);
	}

	private void UpdateSceneLobbyInvadeRootGui(int deckNum)
	{
		this.UpdateInvateUserInfo();
		// Clamped to 1 to 3, so a larger number shows deck 3. Exactly one troop panel, index
		// deckNum - 1, stays active, and null entries are skipped.
		deckNum = Mathf.Clamp(deckNum, 1, 3);
		if (this.m_TroopList != null)
		{
			for (int i = 0; i < this.m_TroopList.Length; i++)
			{
				if (!(this.m_TroopList[i] == null))
				{
					if (i + 1 == deckNum)
					{
						this.m_TroopList[i].SetActive(true);
					}
					else
					{
						this.m_TroopList[i].SetActive(false);
					}
				}
			}
		}
		if (this.m_DeckWarnObj != null)
		{
			bool flag = false;
			NCardInstance[] array = null;
			if (NSession.sm_Session != null && NInvadeInven.sm_Instance != null)
			{
				// Without a session or invade inventory, the array stays null and the warning is
				// shown.
				array = NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic.GetDeckCardArray(TroopType.Troop_Invade, (NTroopsNo)deckNum);
			}
			if (array != null)
			{
				foreach (NCardInstance nCardInstance in array)
				{
					// The deck counts as filled if any slot holds a card with card data; the
					// warning is shown only when every slot is empty.
					if (nCardInstance != null && nCardInstance.m_CardData != null)
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				this.m_DeckWarnObj.SetActive(false);
			}
			else
			{
				this.m_DeckWarnObj.SetActive(true);
			}
		}
	}

	public void UpdateInvateUserInfo()
	{
		if (NSession.sm_Session == null || this.m_UserInfoGui == null)
		{
			return;
		}
		if (NInvadeInven.sm_Instance == null || NInvadeInven.sm_Instance.InvadeTargetInfo == null)
		{
			return;
		}
	}
}
