/*
 * Fills one guild entry of a list from a NetGuildInfo: names, points, rank and weekly rank change,
 * member count, mark, join buttons, own-guild highlight and war tier emblem. The caller sets
 * m_GuildInfo, then Start or a later UpdateGuildSRObjGui call writes it into whichever optional
 * widgets are assigned, and unassigned widgets are skipped. The join button leads through a
 * confirmation box to OnNotify_Join or OnNotify_Request, which run CheckGuildJoinCondition before
 * starting a session coroutine. The info button shows a cached guild's detail dialog or asks the
 * server for it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class NGuildSRObjectGui : MonoBehaviour 
{
    /// <summary>
    /// Must be set before Start runs or before calling UpdateGuildSRObjGui; while it is null, the
    /// refresh and every click and notify handler return without doing anything.
    /// </summary>
    [HideInInspector]
    public NetGuildInfo m_GuildInfo;

    public UILabel mGuildName = null;
    public UILabel mGuildMaster = null;
    public UILabel mGuildPoint = null;
    public UILabel mGuildRank = null;
    public UILabel mGuildLastRank = null;
    public UILabel mGuildMember = null;
    public UILabel mGuildIntro = null;
    public NGuildMark mGuildMark = null;
    public GameObject m_GuildPublic = null;
    public GameObject m_GuildProtected = null;

    public UISprite m_GuildTierEmblem = null;
    public UILabel m_GuildTireNum = null;

    public GameObject m_Emphasize = null;

    private double m_RemainBattleTime = 0;

    // Use this for initialization
    protected virtual void Start () 
    {
        // The last-rank label is blanked first so no prefab text shows; the refresh below fills it
        // only when the guild has a rank above 0.
        if (mGuildLastRank != null )
        {
            // 이후 갱신후 나옴.
            mGuildLastRank.text = "";            
        }
        UpdateGuildSRObjGui();       
	}
  
    private IEnumerator UpdateGuildSRObjGuiCo()
    {
        UpdateGuildSRObjGui();
        yield break;
    }

    /// <summary>
    /// Virtual, so a derived entry can override it. It also reads the NGuildInven singleton for the
    /// player's own guild state, so it must be called again when that state or m_GuildInfo changes.
    /// </summary>
    public virtual void UpdateGuildSRObjGui()
    {
        if (m_GuildInfo == null)
        {
            return;
        }

        if (mGuildName != null )
        {
            mGuildName.text = m_GuildInfo.guild_name;
        }
        if (mGuildMaster != null )
        {
            mGuildMaster.text = m_GuildInfo.guild_master_nickname;
        }
        if (mGuildPoint != null )
        {
            mGuildPoint.text = m_GuildInfo.rank_point.ToString();
        }
        if (mGuildRank != null )
        {
            // 0은 랭킹 표시 안함 
            if (m_GuildInfo.rank > 0)
            {
                mGuildRank.text = m_GuildInfo.rank.ToString();
            }
            else
            {
                mGuildRank.text = "-";
            }
        }
        if (mGuildIntro != null )
        { 
            mGuildIntro.text = m_GuildInfo.guild_intro;
        }
        if (mGuildLastRank != null )
        {
            string szLastRank = string.Empty;
            // The rerank for 0 is not provided
            if (m_GuildInfo.rank > 0)
            {
                if (m_GuildInfo.lastWeekRank == 0)
                {
                    //text 랭킹상승치표시  NEW
                    szLastRank = "[ffff40]" + "NEW";
                }
                else
                {
                    // A positive difference means the guild moved up. Last week 5 and now 3 gives
                    // 2, shown as +2 after an NGUI color tag; last week 3 and now 5 gives -2,
                    // shown as -2 with the other color tag; equal ranks show a dash. A
                    // lastWeekRank of 0 is handled above as NEW.
                    int iRankRow = (int)m_GuildInfo.lastWeekRank - (int)m_GuildInfo.rank;

                    if (iRankRow > 0)
                    {
                        // Color.Red  level up
                        szLastRank = "[ff4040]+" + Mathf.Abs(iRankRow).ToString();
                    }
                    else if (iRankRow == 0)
                    {
                        // level Stay
                        szLastRank = "-";
                    }
                    else
                    {
                        // Color.Blue Level down
                        szLastRank = "[4040ff]-" + Mathf.Abs(iRankRow).ToString();
                    }
                }
            }
            else
            {
                // Unranked guilds get no change text at all.
                szLastRank = string.Empty;
            }
            mGuildLastRank.text = szLastRank;
        }
        if (mGuildMember != null )
        {            
            // Shows current members over the cap that the castle level allows, for example 12/30.
            mGuildMember.text = string.Format("{0}/{1}", m_GuildInfo.guild_membercnt, NGuildInven.GetLabAbility_Castle_MaxGuildMember(m_GuildInfo.guild_castle_level));            
        }

        if (mGuildMark != null )
        {
            // The mark is built from the two stored layer values in this order.
            int[] arrayLayer = { m_GuildInfo.guild_mark_layer1, m_GuildInfo.guild_mark_layer2 };
            mGuildMark.InitGuildMark(arrayLayer);
        }

        // guild join button
        if (NGuildInven.sm_Instance.GuildSeq == 0)
        {
            // Join buttons appear only for a player whose GuildSeq is 0: guild_autoreg 0 shows the
            // protected (request) button, any other value shows the public (direct join) button.
            // Afterwards both are hidden again when Exit_RequestGuild returns true for this
            // guild's seq.
            if (m_GuildInfo.guild_autoreg == 0)
            {
                // protected
                if (m_GuildPublic != null)
                    m_GuildPublic.SetActive(false);
                if (m_GuildProtected != null)
                    m_GuildProtected.SetActive(true);
            }
            else
            {
                if (m_GuildPublic != null)
                    m_GuildPublic.SetActive(true);
                if (m_GuildProtected != null)
                    m_GuildProtected.SetActive(false);
            }


            // manager request list
            if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.Exit_RequestGuild(m_GuildInfo.guild_seq))
            {
                // 이 ui 숨김 
                if (m_GuildPublic != null)
                    m_GuildPublic.SetActive(false);
                if (m_GuildProtected != null)
                    m_GuildProtected.SetActive(false);
            }
        }
        else
        {
            // A player already in a guild never sees either join button.
            if (m_GuildPublic != null)
                m_GuildPublic.SetActive(false);
            if (m_GuildProtected != null)
                m_GuildProtected.SetActive(false);
        }

        // 하이라이트 (dev #4218)
        bool isGuildExist = false;
        bool isResgiteredGuild = false;
        bool isMyGuild = false;
        // All flags stay false without an NGuildInven instance, which leaves the highlight off.
        if (NGuildInven.sm_Instance != null)
        {
            isGuildExist = NGuildInven.sm_Instance.ExistGuild;
            isResgiteredGuild = NGuildInven.sm_Instance.IsExist_JoinReq(Convert.ToUInt64(m_GuildInfo.guild_seq));
            isMyGuild = (m_GuildInfo.guild_seq == NGuildInven.sm_Instance.GuildSeq) ? true : false;
        }

        if (m_Emphasize != null)
        {            
            // The highlight marks only the player's own guild, and only while ExistGuild is true.
            m_Emphasize.SetActive(isGuildExist && isMyGuild == true);
        }

        // guild tier
        Tier gt = NDataManager.FindGuildWarTierByLP(m_GuildInfo != null ? m_GuildInfo.guild_war_lp : 0);
        // Both lookups use guild_war_lp: the tier supplies the number label, and together with its
        // group it gives the emblem sprite name.
        TierGroup gtg = NDataManager.FindGuildWarTierGroupByLP(m_GuildInfo != null ? m_GuildInfo.guild_war_lp : 0);

        if (m_GuildTireNum != null)
        {
            int tierNum = NPvpInfo.ConvertTierNum(gt);
            // A tier number of 0 hides the number label.
            m_GuildTireNum.gameObject.SetActive(tierNum != 0);
            m_GuildTireNum.text = tierNum.ToString();
        }
        string emblemResName = string.Empty;
        string tierStrResName = string.Empty;
        NPvpInfo.GetTierNames(gtg, gt, out emblemResName, out tierStrResName);
        if (m_GuildTierEmblem != null)
        {
            m_GuildTierEmblem.spriteName = emblemResName;
        }
    }

    /// <summary>
    /// Opens a confirmation box and names the method on this component that the box calls back:
    /// OnNotify_Request for guilds with guild_autoreg 0, OnNotify_Join otherwise. This matches the
    /// button that the refresh shows.
    /// </summary>
    public void OnClick_JoinBtn()
    {
        if (m_GuildInfo == null)
        {
            return;
        }

        // autoReg가 0이면 길드가입신청
        if (m_GuildInfo.guild_autoreg == 0)
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_Are_You_Join_Req"), this, "OnNotify_Request");
        }
        else // 길드 가입 
        {
            NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Guild_Are_You_Join"), this, "OnNotify_Join");
        }
    }

    /// <summary>
    /// Joins an open guild directly. After the battle power and level checks, it sends guild_seq
    /// and the player's best troop battle point to Process_GuildJoinPublic. The battle point stays
    /// 0 when the troop dictionary is missing.
    /// </summary>
    public void OnNotify_Join()
    {
        if (m_GuildInfo == null)
        {
            return;
        }

        if (!CheckGuildJoinCondition())
        {
            return;
        }

        // 베틀포인트 가져오기 
        uint uiBattlePoint = 0;
        if (NSession.sm_Session != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            uiBattlePoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(null);
        }

        // 가입신청을 한다
        if (NSession.sm_Session != null)
        {
            // The coroutine runs on the session object, not this entry, so it keeps running if
            // this list entry is destroyed.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinPublic(m_GuildInfo.guild_seq, uiBattlePoint));
        }
    }

    /// <summary>
    /// Same flow as OnNotify_Join, used for guilds whose guild_autoreg is 0, but it starts
    /// Process_GuildJoinReq with the whole NetGuildInfo instead of only the seq.
    /// </summary>
    public void OnNotify_Request()
    {
        if (m_GuildInfo == null)
        {
            return;
        }

        if (!CheckGuildJoinCondition())
        {
            return;
        }

        // 베틀포인트 가져오기 
        uint uiBattlePoint = 0;
        if (NSession.sm_Session != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            uiBattlePoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(null);
        }

        // 가입신청을 한다
        if (NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReq(m_GuildInfo, uiBattlePoint));
        }
    }


    /// <summary>
    /// 길드 가입 조건을 체크한다. 
    /// </summary>
    private bool CheckGuildJoinCondition()
    {
        // 배틀 파워 체크
        if (m_GuildInfo.condition_user_battle_point > 0)
        {
            // Without an NCardTroopInven instance the power stays 0, so any positive requirement
            // fails. Example: a requirement of 5000 against a best troop power of 4200 shows the
            // first format message with 5000 and returns false.
            int myBestBattlePower = 0;
            if (NCardTroopInven.sm_Instance != null)
            {
                myBestBattlePower = NCardTroopInven.sm_Instance.GetBestTroopBattlePower();
            }

            if (m_GuildInfo.condition_user_battle_point > myBestBattlePower)
            {
                string szTempMessage = string.Format(NUtil.Localize("Fomat_Guild_Join_Condition_001"), m_GuildInfo.condition_user_battle_point);
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), szTempMessage);
                return false;
            }
        }

        // User Level
        if (m_GuildInfo.condition_user_level > 0 && NUserInstance.sm_Instance != null)
        {
            // Level is checked only after battle power passes, and is skipped entirely when
            // NUserInstance is missing; a condition of 0 means no requirement.
            if (m_GuildInfo.condition_user_level > NUserInstance.sm_Instance.UserLevel)
            {
                string szTempMessage = string.Format(NUtil.Localize("Fomat_Guild_Join_Condition_002"), m_GuildInfo.condition_user_level);
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), szTempMessage);
                return false;
            }
        }
        // True means every condition set above 0 is met.
        return true;
    }

    /// <summary>
    /// When NGuildInven already holds this guild's instance, its BaseInfo goes straight into a new
    /// detail dialog; otherwise Process_GuildInfo fetches it on the session with the flag true.
    /// </summary>
    public void OnClick_Infomation()
    {
        if (m_GuildInfo == null)
        {
            return;
        }

        // Request Guild 인경우 정보 요청을 하면서 gui에 표시하나, 0레벨이라 길드 정보 요청시 패킷을 주지 않는다. 
        NGuildInstance inst = null;
        if(NGuildInven.sm_Instance != null)
        {
            inst = NGuildInven.sm_Instance.Find_GuildInst(m_GuildInfo.guild_seq);
        }

        // 정보가 있으면 바로 표시
        if (inst != null)
        {
            GameObject obj = null;
            // The dialog is pushed only when none is open; if NPanelGuildDetailDlg.sm_Instance
            // already exists, nothing is shown or updated in this branch.
            if (NGuildManager.sm_Instance != null && NPanelGuildDetailDlg.sm_Instance == null)
            {
                obj = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildDetailDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }

            if (obj != null)
            {
                NPanelGuildDetailDlg detailInfo = obj.GetComponent<NPanelGuildDetailDlg>();
                if (detailInfo != null)
                {
                    // BaseInfo must be assigned before UpdateGui so the dialog draws this guild.
                    detailInfo.BaseInfo = inst.BaseInfo;
                    detailInfo.UpdateGui();
                }
            }

        }
        else if (NSession.sm_Session != null) //  요청후 표시 
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInfo(m_GuildInfo.guild_seq, true));           
        }     
    }

    // 침략 요청 
    public void OnClick_Invade()
    {
        if(m_GuildInfo == null)
        {
            return;
        }

        // Checks that the player is guild master and that the target is not their own guild,
        // showing a notice when either check fails. guild_seq is converted to UInt64 to compare it
        // with MyGuildInst.Seq.
        if(NGuildInven.sm_Instance == null)
        {
            return;
        }

        // 마스터인지 체크
        if(!NGuildInven.sm_Instance.IsMaster)            
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("마스터직급만침략가능메시지"));
            return;
        }

        // 자신길드 체크 
        if(NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.Seq == Convert.ToUInt64(m_GuildInfo.guild_seq))
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("자신길드침략불가메세지"));
            return;
        }
    }

    public void OnNotify_Invade()
    {
        if(m_GuildInfo == null)
        {
            return;
        }
    }

}
