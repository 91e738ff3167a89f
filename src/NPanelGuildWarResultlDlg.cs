/*
 * Shows a finished guild war's outcome: win or lose text and background, and both guilds' gate HP,
 * names and marks. It also shows league points with the tier and the points to the next tier, the
 * gold and ruby reward, and a contributiveness list sorted by rank. Open is the entry point: after
 * its guards it either pushes the dialog prefab and fills it, or refreshes the instance already
 * shown. UpdateGui reads the war data from NetGuildWarInfo and the player's own guild from
 * NGuildInven. It ends by rebuilding the member list through UpdateGuildWarContributivenessGui.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPanelGuildWarResultlDlg : NAddScrollViewItem
{
	public static NPanelGuildWarResultlDlg sm_Instance;

	public UILabel	m_lbWinLose;				// 승패 텍스트
	public UILabel	m_lbWinLoseResult;			// 승패 설명

	public UISlider	m_usOurGateHP;				// 우리 문 체력
	public UILabel	m_lbOurGateHP;
	public UILabel	m_lbOurGuildName;			// 길드 이름
	public NGuildMark		m_OurGuildMark;		// 길드 마크 이미지

	public UISlider m_usEnemyGateHP;			// 상대편 문 체력
	public UILabel	m_lbEnemyGateHP;
	public UILabel	m_lbEnemyGuildName;			// 길드 이름
	public NGuildMark		m_EnemyGuildMark;	// 길드 마크 이미지

	public UILabel	m_lbTier;					// 승급전 보상 티어
	public UILabel	m_lbTierPoint;				// 승급전 보산 포인트
	public UILabel	m_lbTireGetPoint;			// 승급전 획득 포인트
	public UISprite m_TierEmblem;				// 티어 엠블렘

	public UILabel	m_lbTireNum;				// 승급전 단계 표현
	public UILabel	m_lbNextTireNum;			// 승급전 다음 단계 표현

	public GameObject m_LoseBg;					// 졌을때의 배경
	public GameObject m_WinBg;					// 이겼을때의 배경

	public NUINumberCounter m_GetGuildGold;		// 길드 골드
	public GameObject m_WinRuby;				// 루비 보상

	public GameObject m_NoneRank;				// 참여 순위 없을 때

	public static void Open( bool CheckEndOfWar, NetGuildWarResult net_Result, List<NetGuildWarRankInfo> rankList )
	{
		// With CheckEndOfWar set, the dialog opens only while the static EndOfTheGuildWar flag is
		// raised.
		if (CheckEndOfWar && EndOfTheGuildWar == false)
			return;

		// Nothing opens while a game manager instance exists.
		if (NGameManager.sm_GameManager != null)
			return;

		// A missing war info, or a guild_war_seq of 0, leaves nothing to show.
		if (net_Result == null || net_Result.guildWarInfo == null || net_Result.guildWarInfo.guild_war_seq == 0)
			return;
		
		if(sm_Instance == null)
		{
			// The flag is lowered only on this path, before the push, so a checked call creates at
			// most one new dialog each time the flag is raised. Refreshing an already open dialog
			// leaves the flag as it was.
			EndOfTheGuildWar = false;

			GameObject resultObj = null;
			if (NManagerBase.sm_BaseInstance != null)
			{
				// If there is no base manager or no pushed object, nothing is shown, but the flag
				// has already been cleared.
				resultObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/guild/NPanelGuildWarResultlDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}

			if(resultObj != null)
			{
				NPanelGuildWarResultlDlg resultDlg = resultObj.GetComponent<NPanelGuildWarResultlDlg>();
				if(resultDlg != null)
				{
					resultDlg.UpdateGui(net_Result, rankList);
				}
			}
		}
		else
		{
			sm_Instance.UpdateGui(net_Result, rankList);
		}
	}

	void Awake ()
	{
		sm_Instance = this;
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		sm_Instance = null;
	}

    /// <summary>
    /// Open clears this when it creates a dialog; nothing in this class raises it.
    /// </summary>
    public static bool EndOfTheGuildWar = false;

	public void UpdateGui( NetGuildWarResult net_Result, List<NetGuildWarRankInfo> rankList )
	{
        // These defaults stand when result or guild data is missing: empty names, mark layers 0, a
        // loss, 0 LP and 0% gates.
        string ourGuildName = string.Empty;
        byte ourGuildMarkLayer1 = 0;
        byte ourGuildMarkLayer2 = 0;

        NetGuildWarInfo net_WarInfo = null;
        if (net_Result != null)
        {
            net_WarInfo = net_Result.guildWarInfo;
        }

        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.BaseInfo != null)
        {
            ourGuildName = NGuildInven.sm_Instance.MyGuildInst.GuildName;
            ourGuildMarkLayer1 = NGuildInven.sm_Instance.MyGuildInst.BaseInfo.guild_mark_layer1;
            ourGuildMarkLayer2 = NGuildInven.sm_Instance.MyGuildInst.BaseInfo.guild_mark_layer2;
        }


        string enemyGuildName = string.Empty;
        byte enemyGuildMarkLayer1 = 0;
        byte enemyGuildMarkLayer2 = 0;

        byte isWin = 0;
        uint LPPoint = 0;
        
        int pointGap = 0;


        int ourTotalHp = 0;
        int ourRemainHp = 0;

        int enemyTotalHp = 0;
        int enemyRemainHp = 0;

        if (net_WarInfo != null)
        {
            enemyGuildName = net_WarInfo.enemy_guild_name;
            enemyGuildMarkLayer1 = net_WarInfo.enemy_guild_mark_layer1;
            enemyGuildMarkLayer2 = net_WarInfo.enemy_guild_mark_layer2;

            isWin = net_WarInfo.result;
            LPPoint = net_WarInfo.guild_war_lp;

            pointGap = net_WarInfo.guild_war_get_lp;

            ourTotalHp = (int)net_WarInfo.total_hp;
            ourRemainHp = (int)net_WarInfo.remain_hp;

            enemyTotalHp = (int)net_WarInfo.enemy_total_hp;
            enemyRemainHp = (int)net_WarInfo.enemy_remain_hp;
        }

        // Only a result byte of 1 counts as a win; any other value is drawn as a loss.
        bool isWinBool = (isWin == 1);

        if (m_WinBg)
        {
            m_WinBg.SetActive(isWinBool);
        }

        if (m_LoseBg)
        {
            m_LoseBg.SetActive(!isWinBool);
        }

        if (m_lbWinLose)
        {
            m_lbWinLose.text = isWinBool ? NUtil.Localize("Label_GuildWar_Result_Win") : NUtil.Localize("LOSE");
        }

        if (m_lbWinLoseResult)
        {
            string format = isWinBool ? NUtil.Localize("Message_GuildWar_Win") : NUtil.Localize("Message_GuildWar_Lose");

            m_lbWinLoseResult.text = string.Format(format, enemyGuildName);
        }

        // A total of 0 gives a rate of 0, since the float division would give NaN or infinity,
        // and Convert.ToInt32 throws on that value.
        float hpRate = (ourTotalHp != 0) ? (float)ourRemainHp / (float)ourTotalHp : 0f;
        if (m_usOurGateHP != null)
        {
            m_usOurGateHP.value = hpRate;
        }
        if (m_lbOurGateHP)
        {
            float percent = hpRate * 100.0f;
            // A gate with any HP left never reads 0%. For example, 3 of 1000 is 0.3% and is raised
            // to 1%.
            if (percent > 0 && percent < 1)
            {
                percent = 1;
            }
            // Convert.ToInt32 rounds to the nearest integer, so a gate at 99.6% reads 100%.
            m_lbOurGateHP.text = string.Format("{0}%", Convert.ToInt32(percent));
        }
        if (m_lbOurGuildName != null)
        {
            m_lbOurGuildName.text = ourGuildName;
        }
        if (m_OurGuildMark)
        {
            m_OurGuildMark.InitGuildMark( new int[2]{ourGuildMarkLayer1, ourGuildMarkLayer2} );
        }

        // Repeats the same rate and percent steps for the enemy gate, reusing hpRate.
        hpRate = (enemyTotalHp != 0) ? (float)enemyRemainHp / (float)enemyTotalHp : 0f;
		if (m_usEnemyGateHP != null)
		{
            m_usEnemyGateHP.value = hpRate;
		}
        if (m_lbEnemyGateHP)
        {
            float percent = hpRate * 100.0f;
            if (percent > 0 && percent < 1)
            {
                percent = 1;
            }
            m_lbEnemyGateHP.text = string.Format("{0}%", Convert.ToInt32(percent));
        }
        if (m_lbEnemyGuildName != null)
        {
            m_lbEnemyGuildName.text = enemyGuildName;
        }
        if (m_EnemyGuildMark)
        {
            m_EnemyGuildMark.InitGuildMark(new int[2] { enemyGuildMarkLayer1, enemyGuildMarkLayer2 });
        }
        

        // The tier and the tier group both come from the guild's current LP total.
        Tier tier = NDataManager.FindGuildWarTierByLP(LPPoint);
        TierGroup tierGroup = NDataManager.FindGuildWarTierGroupByLP(LPPoint);
        if (m_lbTier)
        {
            // The group enum's name is embedded into a localization key.
            m_lbTier.text = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));
        }
        if (m_lbTierPoint)
        {
            m_lbTierPoint.text = NUtil.GetMoneyString(LPPoint.ToString());
        }
        if (m_lbTireGetPoint)
        {
            string getPoint = string.Empty;
            if (pointGap != 0)
            {
                // A positive change gets the green code and an explicit '+'. A negative one gets
                // the red code and keeps the number's own minus sign, and [ffffff] returns to
                // white afterwards. A change of 0 leaves the label empty.
                string colorCode = (pointGap < 0) ? "[ff0000]" : "[00ff00]+";

                getPoint = string.Format("({0}{1}[ffffff])", colorCode, NUtil.GetMoneyString(pointGap.ToString()));
            }

            m_lbTireGetPoint.text = getPoint;
        }
        if (m_TierEmblem)
        {
            string tierGroupSpriteName = string.Empty;
            string tierSpriteName = string.Empty;

            NPvpInfo.GetTierNames(tierGroup, tier, out tierGroupSpriteName, out tierSpriteName);

            m_TierEmblem.spriteName = tierGroupSpriteName;
        }
        if (m_lbTireNum)
        {
            int tierNum = NPvpInfo.ConvertTierNum(tier);
            // A tier number of 0 hides the label while still writing its text.
            m_lbTireNum.gameObject.SetActive(tierNum != 0);
            m_lbTireNum.text = tierNum.ToString();
        }
        if (m_lbNextTireNum != null)
        {
            string sNextTierNum = "0";
            // At Champion there is no next tier, so the label keeps "0".
            if (tier < Tier.Champion)
            {
                Tier nextTier = tier+1;
                int currenyTierPoint = (int)LPPoint;
                int nextTierPoint = NDataManager.sm_Instance.FindPvpLpPointForTier(nextTier);
                // Points still needed are the next tier's threshold minus the current LP, floored
                // at 0. For example, a threshold of 1500 with 1320 LP shows 180.
                int diff = nextTierPoint - currenyTierPoint;
                if (diff < 0)
                    diff = 0;
                sNextTierNum = NUtil.GetMoneyString(diff.ToString());
            }
            m_lbNextTireNum.text = sNextTierNum;
        }

        if (m_GetGuildGold != null)
        {
            // A win shows the fixed reward gold constant; a loss shows 0.
            m_GetGuildGold.Number = (int)(isWinBool ? NConstantsCS.GuildWarDefine.GUILD_WAR_REWARD_GOLD : 0);
        }

        if (m_WinRuby != null)
        {
            m_WinRuby.SetActive(isWinBool);
        }

        
		UpdateGuildWarContributivenessGui (rankList);
	}

	public void UpdateGuildWarContributivenessGui(List<NetGuildWarRankInfo> rankList)
	{
		// Hides the previous rows before the new list is drawn.
		UnActiveChild ();

		if (rankList != null)
		{
			if (rankList.Count > 1)
			{
				// Sorts the caller's list in place by ascending rank. List.Sort is not stable, so
				// entries that share a rank may come out in any order.
				rankList.Sort ((NetGuildWarRankInfo s1, NetGuildWarRankInfo s2) => {
					if (s1.rank > s2.rank)
						return 1;
					else if (s1.rank < s2.rank)
						return -1;

					return 0;
				});
			}

			for (int i = 0; i < rankList.Count; i++)
			{
				NetGuildWarRankInfo rankInfo = rankList[i];
				if (rankInfo == null) continue;

				GameObject go = AddItemSelf();
				if (go == null) continue;

				NGuildWarContributivenessRankObj contributivenessRankObj = go.GetComponent<NGuildWarContributivenessRankObj>();
				if(contributivenessRankObj != null)
				{
					contributivenessRankObj._Net = rankInfo;
					contributivenessRankObj.UpdateGui();
				}
			}

			// The view is repositioned only when a list was given.
			ResetPosition ();
		}

		if (m_NoneRank != null)
		{
			// Decided by Count, so a list holding only null entries hides the placeholder while
			// drawing no rows.
			m_NoneRank.SetActive(rankList == null || rankList.Count <= 0);
		}
	}
}
