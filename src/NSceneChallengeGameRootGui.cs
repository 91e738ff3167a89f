/*
 * In-match HUD for PVP games. Start initializes both team HP bars, then fills the emblem and tier
 * number for the player and the enemy from their PVP points. It hides the tactical toggle and only
 * then runs the base Start. The auto-skill button shows a notice instead of toggling. The timer
 * shows the time left before the match limit.
 */
using UnityEngine;
using System;

public class NSceneChallengeGameRootGui : NSceneGameRootGui
{
	public NChallengeTeamHpGui m_PvpTeamHpGui_L = null;
	public NChallengeTeamHpGui m_PvpTeamHpGui_R = null;

	public UISprite m_MyChallengeEmblem = null;
	public UILabel m_MyChallengeTierNum = null;
	public UISprite m_EnemyChallengeEmblem = null;
	public UILabel m_EnemyChallengeTierNum = null;

	public UILabel m_TimeLabel = null;

	protected override void Start()
	{
		if (m_PvpTeamHpGui_L != null)
			m_PvpTeamHpGui_L.Init();

		if (m_PvpTeamHpGui_R != null)
			m_PvpTeamHpGui_R.Init();

		// The player's badge also needs NUserInstance, while the enemy's badge needs only
		// m_PvpEnemyInfo, so either one can be drawn without the other.
		if (NChallengeInven.sm_Instance)
		{
			if (NUserInstance.sm_Instance != null)
			{
				if(NChallengeInven.sm_Instance.m_PvpInfo != null)
				{
					// The point total picks both the tier and its tier group. GetTierNames turns
					// the pair into the emblem sprite name used below.
					uint pvpPoint = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;
					Tier myTier = NDataManager.FindPvpTierByLP(pvpPoint);
					TierGroup myGroup = NDataManager.FindPvpTierGroupByLP(pvpPoint);
					string emblemName = string.Empty;
					string tierName = string.Empty;
					NPvpInfo.GetTierNames(myGroup, myTier, out emblemName, out tierName);

					if (m_MyChallengeEmblem != null)
					{
						m_MyChallengeEmblem.spriteName = emblemName;
					}

					if (m_MyChallengeTierNum != null)
					{
						int tierNum = NPvpInfo.ConvertTierNum(myTier);
						// A tier number of 0 hides the label, although its text is still set to
						// "0".
						m_MyChallengeTierNum.gameObject.SetActive(tierNum != 0);
						m_MyChallengeTierNum.text = tierNum.ToString();
					}
				}
			}

			if(NChallengeInven.sm_Instance.m_PvpEnemyInfo != null)
			{
				uint stLP = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpPoint;
				Tier enemyTier =  NDataManager.FindPvpTierByLP(stLP);
				TierGroup enemyGroup =  NDataManager.FindPvpTierGroupByLP(stLP);
				string enemyEmblemName = string.Empty;
				string enemyTierName = string.Empty;
				NPvpInfo.GetTierNames(enemyGroup, enemyTier, out enemyEmblemName, out enemyTierName);
				if (m_EnemyChallengeEmblem != null)
				{
					m_EnemyChallengeEmblem.spriteName = enemyEmblemName;
				}

				if(m_EnemyChallengeTierNum != null)
				{
					int tierNum = NPvpInfo.ConvertTierNum(enemyTier);
					m_EnemyChallengeTierNum.gameObject.SetActive(tierNum != 0);
					m_EnemyChallengeTierNum.text = tierNum.ToString();
				}
			}
		}
		// The tactical toggle is always hidden in this mode.
		if (m_TgTactical)
		{
			m_TgTactical.gameObject.SetActive(false);
		}

		base.Start();
	}

	public override void OnClick_AutoSkill()
	{
		// Auto skill can't be switched here; the button only opens a localized notice.
		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challange_BtnAuto"), null);
	}

	public override void UpdateAutoToggle()
	{
		if (m_SpriteAutoSkill)
		{
			// The auto-skill sprite is forced visible whatever state the base class would show.
			m_SpriteAutoSkill.gameObject.SetActive(true);
		}
	}

	public override void SetTime(float fTime)
	{
		double nRestTime = 0;
		// Time past the limit leaves the rest at 0. If the limit were 180 and fTime were 65.4, the
		// rest would be 114.6 seconds and the label would show 01:54.
		if (fTime <= NConstantsCS.Pvp.PVP_GAME_LIMIT_TIME)
		{
			nRestTime = NConstantsCS.Pvp.PVP_GAME_LIMIT_TIME - fTime;
		}
		if (nRestTime < 0)
			nRestTime = 0;
		TimeSpan realTime = TimeSpan.FromSeconds(nRestTime);

		if (m_TimeLabel != null)
			m_TimeLabel.text = String.Format("{0}:{1}", realTime.Minutes.ToString("00"), realTime.Seconds.ToString("00"));
	}
}
