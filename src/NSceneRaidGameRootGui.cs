/*
 * In-raid HUD. Each frame it shows the deck's total damage as the score, SetTime shows the
 * remaining raid time, and the boss health gauge is attached to the boss player.
 */
using System;
using UnityEngine;

public class NSceneRaidGameRootGui : NSceneGameRootGui
{
	public NVitalGauge m_RaidBossVitalGauge;

	public UILabel m_TxRaidScore;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
		if (m_TxRaidScore != null && NEnemyManager.sm_Instance != null)
		{
			m_TxRaidScore.text = NUtil.GetMoneyString(NEnemyManager.sm_Instance.DeckTotalDamage.ToString());
		}
	}

	public override void SetTime(float fTime)
	{
		// Remaining time is the limit minus elapsed time, floored at zero. Example: with a limit
		// of 180, an fTime of 65.4 leaves 114.6, shown as "01:54"; any time past the limit shows
		// "00:00".
		double num = 0.0;
		if (fTime <= NConstantsCS.Raid.RAID_GAME_LIMIT_TIME)
		{
			num = NConstantsCS.Raid.RAID_GAME_LIMIT_TIME - fTime;
		}
		if (num < 0.0)
		{
			num = 0.0;
		}
		TimeSpan timeSpan = TimeSpan.FromSeconds(num);
		if (this.m_lbTime != null)
		{
			this.m_lbTime.text = string.Format("{0}:{1}", timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
		}
	}

	public override void CreateBossVitalGauge(NPlayer bossPlayer)
	{
		if (this.m_RaidBossVitalGauge != null)
		{
			this.m_RaidBossVitalGauge.SetAttachPlayer(bossPlayer);
		}
	}

	public override void ClaerBossVitalGaugeObj()
	{
	}
}
