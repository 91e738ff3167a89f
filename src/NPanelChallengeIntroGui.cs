/*
 * Shows a pre-battle intro panel that compares the player's leader with the opponent's. Start
 * hides the in-game HUD, sets game speed to 1, fills the skill and ultimate order totals, and
 * starts a coroutine. The coroutine loads both leader models, fills the rank labels from PvP
 * points, plays the intro animations, waits, then destroys the panel and shows the HUD again.
 * Update finishes each leader's render setup once its model exists. OnDestroy restores the speed
 * option and starts the battle on the real-turn manager, so the battle starts only once the panel
 * is gone.
 */
using UnityEngine;
using Nettention.Proud;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class NPanelChallengeIntroGui : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no intro panel exists.
	/// </summary>
	public static NPanelChallengeIntroGui sm_Instance = null;

	/// <summary>
	/// Seconds paused after the player's leader starts its intro animation; this wait only happens
	/// when that leader has an AI.
	/// </summary>
	public float m_IntroWaitTime;
	/// <summary>
	/// Seconds paused after both intro animations before the panel destroys itself.
	/// </summary>
	public float m_CloseWaitTime;

	/// <summary>
	/// Stage actors whose models the coroutine builds from the player's and the opponent's master
	/// cards.
	/// </summary>
	public NPlayer m_MyLeaderPlayer;
	public NPlayer m_EnemyLeaderPlayer;

	public UILabel m_MyLeaderCard;
	public UILabel m_MyUserName;

	public UILabel m_MyChallengeTierGroup;
	public UILabel m_MyChallengePoint;
	public UISprite m_MyChallengeEmblem;
	public UISprite m_MyChallengeTier;
	public UILabel m_MyChallengeTierNum;

	public UILabel m_MySkillOrder;
	public UILabel m_MyUltiOrder;
	
	public UILabel m_EnemyLeaderCard;
	public UILabel m_EnemyUserName;

	public UILabel m_EnemyChallengeTierGroup;
	public UILabel m_EnemyChallengePoint;
	public UISprite m_EnemyChallengeEmblem;
	public UISprite m_EnemyChallengeTier;
	public UILabel m_EnemyChallengeTierNum;

	public UILabel m_EnemySkillOrder;
	public UILabel m_EnemyUltiOrder;

    /// <summary>
    /// Rank groups that Start hides in friend matches.
    /// </summary>
    public GameObject m_MyRankInfo;
    public GameObject m_EnemyRankInfo;

    public NChallengeOrderGui m_ChallengeOrderGui;

    /// <summary>
    /// One-shot flags for Update: each turns true on the first frame its leader has a model, so the
    /// render queue refresh and rim colour run once per leader.
    /// </summary>
    private bool m_MyModelRenderer = false;
    private bool m_EnemyModelRenderer = false;

    void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

        // These HUD parts stay hidden while the intro plays; the coroutine shows the same three
        // again just after destroying the panel.
        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
            NSceneGameRootGui.sm_Instance.ShowDeckInfo(false);
            NSceneGameRootGui.sm_Instance.ShowTactical(false);
        }

        // Friend matches have no ranking, so both rank blocks are hidden.
        if(NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
        {
            if(m_MyRankInfo != null)
            {
                m_MyRankInfo.SetActive(false);
            }
            if(m_EnemyRankInfo != null)
            {
                m_EnemyRankInfo.SetActive(false);
            }
        }

        StartCoroutine(UpdatePanelPvpRewardGui());

		// Forces normal speed for the intro; OnDestroy later restores the speed from NGameOption,
		// if it exists.
		NSession.TimeScale = 1f;

        // Totals are read from the deck and enemy player lists as they stand when Start runs.
        UpdateSkillOrder();
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (NGameOption.sm_Instance)
		{
			NSession.TimeScale = NGameOption.sm_Instance.GameAcceleration();
		}

		if(NRealTurnGameManager.sm_RtInstance != null)
		{
			// The battle coroutine runs on the manager's own object because this panel is being
			// destroyed, and coroutines started on it would stop with it.
			NRealTurnGameManager.sm_RtInstance.StartCoroutine(NRealTurnGameManager.sm_RtInstance.IntroWaveCo_BattleBeginCo(0.5f));
		}

		StopCoroutine("UpdatePanelPvpRewardGui");
		sm_Instance = null;
	}

	void Update()
	{
		// ModelObjList fills only after BuildModel runs in the coroutine, so this waits for that
		// point.
		if (m_MyModelRenderer == false && m_MyLeaderPlayer != null && m_MyLeaderPlayer.ModelObjList.Count > 0)
		{
			m_MyModelRenderer = true;
			NRenderQueue myNRenderQueue = m_MyLeaderPlayer.GetComponent<NRenderQueue>();
			if (myNRenderQueue != null)
			{
				myNRenderQueue.ReflashRenderQueue();
			}
			// Color.black has alpha 1, unlike the all-zero colour the coroutine set right after
			// building the model.
			m_MyLeaderPlayer.SetRimColor(Color.black, false);
		}

		if (m_EnemyModelRenderer == false && m_EnemyLeaderPlayer != null && m_EnemyLeaderPlayer.ModelObjList.Count > 0)
		{
			m_EnemyModelRenderer = true;
			NRenderQueue enemyNRenderQueue = m_EnemyLeaderPlayer.GetComponent<NRenderQueue>();
			if (enemyNRenderQueue != null)
			{
				enemyNRenderQueue.ReflashRenderQueue();
			}
			m_EnemyLeaderPlayer.SetRimColor(Color.black, false);
		}
	}

	public void OnClick_ToPvp()
	{
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.ChangePreStage();
		}
	}

	public void OnClick_ToLobby()
	{
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.ChangeToLobby();
		}
	}

	/// <summary>
	/// Runs once, from Start: builds both leader models, fills the rank widgets, plays the intros,
	/// then tears the panel down.
	/// </summary>
	public IEnumerator UpdatePanelPvpRewardGui()
	{
		// When either is null this only waits one frame, then carries on with the rest of the
		// method.
		if (NSession.sm_Session == null || NChallengeInven.sm_Instance == null)
		{
			yield return null;
		}

		if (m_MyLeaderPlayer != null)
		{
            if (NUserInstance.sm_Instance.MasterCardInst != null)
			{
                GameObject model = null;
                // The model path depends on the master card's data and its successor flag.
                string modelPath = NUserInstance.sm_Instance.MasterCardInst.m_CardData.GetModelPath(false, NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);

				if (AssetLoader.sm_Instance != null)
				{
					// Yielding on the loader's coroutine waits until the load finishes; the
					// callback stores the asset in model, which stays null if no loader exists.
					yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(modelPath, (GameObject value) =>
					{
						model = value;
					}, false, true, GameLoad.CachingType.Mortality_LoadStep));
				}

				// Built with whatever the load produced.
				m_MyLeaderPlayer.BuildModel(model, 0);
				Color rimColor = new Color(0f, 0f, 0f, 0f);
				m_MyLeaderPlayer.SetRimColor(rimColor, false);
				foreach (GameObject obj in m_MyLeaderPlayer.ModelObjList)
				{
					// Each model part is set to unit scale so it displays at its native size on
					// the panel.
					obj.transform.localScale = new Vector3(1, 1, 1);
					LODSwitcher[] lodSwitch = obj.GetComponentsInChildren<LODSwitcher>();
					if (lodSwitch != null)
					{
						foreach (LODSwitcher _switch in lodSwitch)
						{
							if (_switch != null)
							{
								// Sets level 0, then disables the switcher so it no longer changes
								// the level afterwards.
								_switch.SetLODLevel(0);
								_switch.enabled = false;
							}
						}
					}
				}

				if (m_MyLeaderPlayer.m_Ai != null)
				{
                    // Puts the leader in the battle stand state and starts the idlestand animation
                    // from time 0.
                    m_MyLeaderPlayer.m_Ai.AniState_Stand((int)ANI_STAND_TYPE.ANI_STAND_TYPE_BATTLE);
                    m_MyLeaderPlayer.m_Ai.PlayAniState("idlestand", 0, 0f);
                }
			}
		}

		// Like the rest of this method, this check reads m_PvpEnemyInfo only after a null check.
		if (m_EnemyLeaderPlayer != null)
		{
			if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst != null)
			{
                GameObject model = null;
                // Same steps as the player's leader, but the card comes from the opponent info
                // held by NChallengeInven.
                string modelPath = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.m_CardData.GetModelPath(false, NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.IsSuccessor);

				if (AssetLoader.sm_Instance != null)
				{
					yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(modelPath, (GameObject value) =>
					{
						model = value;
					}, false, true, GameLoad.CachingType.Mortality_LoadStep));
				}

				m_EnemyLeaderPlayer.BuildModel(model, 0);
				Color rimColor = new Color(0f, 0f, 0f, 0f);
				m_EnemyLeaderPlayer.SetRimColor(rimColor, false);
				foreach (GameObject obj in m_EnemyLeaderPlayer.ModelObjList)
				{
					obj.transform.localScale = new Vector3(1, 1, 1);
					LODSwitcher[] lodSwitch = obj.GetComponentsInChildren<LODSwitcher>();
					if (lodSwitch != null)
					{
						foreach (LODSwitcher _switch in lodSwitch)
						{
							if (_switch != null)
							{
								_switch.SetLODLevel(0);
								_switch.enabled = false;
							}
						}
					}
				}

				if (m_EnemyLeaderPlayer.m_Ai != null)
				{
					m_EnemyLeaderPlayer.m_Ai.AniState_Stand((int)ANI_STAND_TYPE.ANI_STAND_TYPE_BATTLE);
					m_EnemyLeaderPlayer.m_Ai.PlayAniState("idlestand", 0, 0f);
                }
			}
		}

		if (NChallengeInven.sm_Instance != null)
		{
			if (NUserInstance.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo != null)
			{
				if (m_MyLeaderCard != null && NUserInstance.sm_Instance.MasterCardInst != null)
				{
                    // The leader label is the card designation and the card name joined by one
                    // space.
                    m_MyLeaderCard.text = string.Format("{0} {1}", NUserInstance.sm_Instance.MasterCardInst.GetCardDesignation(), NUserInstance.sm_Instance.MasterCardInst.GetCardName());
				}

				if (m_MyUserName != null)
				{
					m_MyUserName.text = NUserInstance.sm_Instance.m_NickName;
				}

				// Tier, tier group and both sprite names all derive from this single point value,
				// so the labels always agree with one another.
				uint tmpChallengePointVal = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;
				Tier tmpChallengeTier = NDataManager.FindPvpTierByLP(tmpChallengePointVal);
				TierGroup tmpChallengeTierGroup = NDataManager.FindPvpTierGroupByLP(tmpChallengePointVal);
				string tmpEmblemSpriteName = string.Empty;
				string tmpTierSpriteName = string.Empty;
				NPvpInfo.GetTierNames(tmpChallengeTierGroup, tmpChallengeTier, out tmpEmblemSpriteName, out tmpTierSpriteName);

				if (m_MyChallengeTierGroup != null)
				{
					// The localization key is built from the enum's name, as TierGroup_ followed
					// by the group's name.
					m_MyChallengeTierGroup.text = NUtil.Localize(string.Format("TierGroup_{0}", tmpChallengeTierGroup.ToString()));
				}

				if (m_MyChallengePoint != null)
				{
					m_MyChallengePoint.text = tmpChallengePointVal.ToString();
				}

				if (m_MyChallengeEmblem != null)
				{
					m_MyChallengeEmblem.spriteName = tmpEmblemSpriteName;
				}

				if (m_MyChallengeTier != null)
				{
					m_MyChallengeTier.spriteName = tmpTierSpriteName;
				}

				if (m_MyChallengeTierNum != null)
				{
					// A tier number of 0 hides the label; the text is still written either way.
					int tier_val = NPvpInfo.ConvertTierNum(tmpChallengeTier);
					m_MyChallengeTierNum.gameObject.SetActive(tier_val != 0);
					m_MyChallengeTierNum.text = tier_val.ToString();
				}
			}

			// Unlike the player's block, this one needs neither NUserInstance nor m_PvpInfo.
			if (NChallengeInven.sm_Instance.m_PvpEnemyInfo != null)
			{
				if (m_EnemyLeaderCard != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst != null)
				{
					m_EnemyLeaderCard.text = string.Format("{0} {1}", NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.GetCardDesignation(), NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.GetCardName());
				}

				if (m_EnemyUserName != null)
				{
					m_EnemyUserName.text = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName;
				}

				uint tmpChallengePointVal = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpPoint;
				Tier tmpChallengeTier = NDataManager.FindPvpTierByLP(tmpChallengePointVal);
				TierGroup tmpChallengeTierGroup = NDataManager.FindPvpTierGroupByLP(tmpChallengePointVal);
				string tmpEmblemSpriteName = string.Empty;
				string tmpTierSpriteName = string.Empty;
				NPvpInfo.GetTierNames(tmpChallengeTierGroup, tmpChallengeTier, out tmpEmblemSpriteName, out tmpTierSpriteName);

				if (m_EnemyChallengeTierGroup != null)
				{
					m_EnemyChallengeTierGroup.text = NUtil.Localize(string.Format("TierGroup_{0}", tmpChallengeTierGroup.ToString()));
				}

				if (m_EnemyChallengePoint != null)
				{
					m_EnemyChallengePoint.text = tmpChallengePointVal.ToString();
				}

				if (m_EnemyChallengeEmblem != null)
				{
					m_EnemyChallengeEmblem.spriteName = tmpEmblemSpriteName;
				}

				if (m_EnemyChallengeTier != null)
				{
					m_EnemyChallengeTier.spriteName = tmpTierSpriteName;
				}

				if (m_EnemyChallengeTierNum != null)
				{
					int tier_val = NPvpInfo.ConvertTierNum(tmpChallengeTier);
					m_EnemyChallengeTierNum.gameObject.SetActive(tier_val != 0);
					m_EnemyChallengeTierNum.text = tier_val.ToString();
				}
			}
		}

		if (m_MyLeaderPlayer != null && m_MyLeaderPlayer.m_Ai != null)
		{
            m_MyLeaderPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
            // The close wait below still runs when this branch is skipped, so the total delay
            // shrinks to m_CloseWaitTime alone.
            yield return new WaitForSeconds(m_IntroWaitTime);
		}

		if (m_EnemyLeaderPlayer != null && m_EnemyLeaderPlayer.m_Ai != null)
		{
            m_EnemyLeaderPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
        }

		yield return new WaitForSeconds(m_CloseWaitTime);

		// Destroy takes effect at the end of the frame, so the lines below still run in this step;
		// OnDestroy then restores game speed and starts the battle.
		Destroy(gameObject);

        if (NSceneGameRootGui.sm_Instance != null)
        {
            NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(true);
            NSceneGameRootGui.sm_Instance.ShowDeckInfo(true);
            NSceneGameRootGui.sm_Instance.ShowTactical(true);
        }
        
        // Shows the deck gauge again along with the HUD parts above.
        NDeckManager.sm_Instance.ShowDeckGauge(true);
    }

	/// <summary>
	/// Fills four labels from per-player sums: the deck side from NDeckManager and the enemy side
	/// from NEnemyManager. A null manager, list or entry adds nothing, so that total stays 0.
	/// </summary>
	public void UpdateSkillOrder()
	{
		if(m_MySkillOrder != null)
		{
			float cal = 0f;

			if(NDeckManager.sm_Instance != null)
			{
				List<NPlayer> tmp_list = NDeckManager.sm_Instance.GetPlayerList();
				if (tmp_list != null)
				{
					for (int i = 0; i < tmp_list.Count; ++i)
					{
						if (tmp_list[i] != null)
						{
							cal += tmp_list[i].m_Ability.GetAttSecAdd();
						}
					}
				}
			}
			// Shows the absolute total with a plus sign and at least two digits: a total of -3.4
			// becomes +03.
			m_MySkillOrder.text = string.Format("+{0:00}", Mathf.Abs(cal));
		}

		if(m_MyUltiOrder != null)
		{
			float buff = 0f;

			if (NDeckManager.sm_Instance != null)
			{
				List<NPlayer> tmp_list = NDeckManager.sm_Instance.GetPlayerList();
				if (tmp_list != null)
				{
					for (int i = 0; i < tmp_list.Count; ++i)
					{
						if (tmp_list[i] != null)
						{
							buff += tmp_list[i].m_Ability.GetBuffValue(NBuffType.IT_UltiOrder);
						}
					}
				}
			}
			// Unlike the skill total, this one is not passed through Mathf.Abs; a total of 5 shows
			// as +05.
			m_MyUltiOrder.text = string.Format("+{0:00}", buff);
		}

		if(m_EnemySkillOrder != null)
		{
			float cal = 0f;

			if(NEnemyManager.sm_Instance != null)
			{
				List<NPlayer> tmp_list = NEnemyManager.sm_Instance.GetPlayerList();
				if (tmp_list != null)
				{
					for (int i = 0; i < tmp_list.Count; ++i)
					{
						if (tmp_list[i] != null)
						{
							cal += tmp_list[i].m_Ability.GetAttSecAdd();
						}
					}
				}
			}
			m_EnemySkillOrder.text = string.Format("+{0:00}", Mathf.Abs(cal));
		}

		if(m_EnemyUltiOrder != null)
		{
			float buff = 0f;

			if (NEnemyManager.sm_Instance != null)
			{
				List<NPlayer> tmp_list = NEnemyManager.sm_Instance.GetPlayerList();
				if (tmp_list != null)
				{
					for (int i = 0; i < tmp_list.Count; ++i)
					{
						if (tmp_list[i] != null)
						{
							buff += tmp_list[i].m_Ability.GetBuffValue(NBuffType.IT_UltiOrder);
						}
					}
				}
			}
			m_EnemyUltiOrder.text = string.Format("+{0:00}", buff);
		}

        if(m_ChallengeOrderGui != null)
        {
            bool tmp_isPvp = false;
            if(NUserInstance.sm_Instance != null)
            {
                // This relies on the UserType ordering; any user type at or above Test counts as
                // PvP.
                if(NUserInstance.sm_Instance.m_UserType >= UserType.Test)
                {
                    tmp_isPvp = true;
                }
            }

            if(tmp_isPvp == true)
            {
                // The object is activated before UpdateOrder runs.
                m_ChallengeOrderGui.gameObject.SetActive(true);
                m_ChallengeOrderGui.UpdateOrder();
            }
            else
            {
                m_ChallengeOrderGui.gameObject.SetActive(false);
            }
        }
    }
}
