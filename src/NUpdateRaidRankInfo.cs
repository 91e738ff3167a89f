/*
 * Fills one raid ranking row from a RaidRankingInfo: rank, master card, level derived from
 * experience, nickname, guild and damage as a share of the selected boss's maximum HP. The stored
 * entry is used by OnClick_Visit, which refuses a visit to the player's own nickname and otherwise
 * starts the visit coroutine on the session.
 */
using UnityEngine;

public class NUpdateRaidRankInfo : MonoBehaviour
{
	public NUpdateCardInstInfo	m_CardInfo;
	public UILabel				m_lbRank;
	public UILabel				m_lbLevel;
	public UILabel				m_lbUserName;
	public UILabel				m_lbGuild;
	public UILabel				m_lbScore;

	protected RaidRankingInfo		m_RaidRankInfo;

	public void UpdateGui(RaidRankingInfo info)
	{
		// The entry is kept for OnClick_Visit. The info argument is used without a null check.
		m_RaidRankInfo = info;

		if(m_lbRank != null)
		{
			m_lbRank.text = string.Format(NUtil.Localize("Format_Rankings"), info.rank);
		}

		if(m_CardInfo != null)
		{
			m_CardInfo.Card_Data = NDataManager.sm_Instance.FindCardData((int)info.master_card_index);
		}

		if(m_lbLevel != null)
		{
			int lv = NDataManager.GetUserLevel((int)info.user_exp);
			m_lbLevel.text = string.Format("Lv.{0}", lv);
		}

		if(m_lbUserName != null)
		{
			m_lbUserName.text = info.nick_name;
		}

		if(m_lbGuild != null)
		{
			m_lbGuild.text = info.guild_name;
		}

		if(m_lbScore != null)
		{
			if(NRaidDetailInfo.sm_Instance != null)
			{
				// Example: damage 1234 against max HP 10000 shows "12.34%". Damage at or above max
				// HP shows "100%". No detail panel, or a max HP of zero or less, shows "0%".
				int maxHp =  NRaidDetailInfo.sm_Instance.GetSelectBossMaxHP();
				if((int)maxHp > 0)
				{
					if(info.damage < (ulong)maxHp)
					{
						float per = (((float)info.damage / maxHp) * 100);
						m_lbScore.text = string.Format("{0:F2}%", per);
					}
					else
					{
						m_lbScore.text = string.Format("100%");
					}
							
				}
				else
				{
					m_lbScore.text = string.Format("0%");
				}
			}
			else
			{
				m_lbScore.text = string.Format("0%");
			}
		}
	}

	public void OnClick_Visit()
	{
		if(NSession.sm_Session != null && m_RaidRankInfo != null)
		{
			// The own-row check compares nicknames, not user sequence numbers.
			if(NUserInstance.sm_Instance != null && string.Compare(NUserInstance.sm_Instance.m_NickName, m_RaidRankInfo.nick_name) == 0)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"), null);
				return;
			}

			NSession.sm_Session.StartCoroutine(
				NSession.sm_Session.Process_Visit(m_RaidRankInfo.user_seq, m_RaidRankInfo.nick_name, TroopType.Troop_Raid));
		}
	}
}
