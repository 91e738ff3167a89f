/*
 * Shows one guild skill from a NetGuildSkillInfo: its name, its icon, its level over the maximum
 * with a level color, and either a research countdown with a progress slider or a status line
 * saying whether the next level can be researched. Setting SkillInfo, Start, or the end of a
 * countdown calls UpdateGuildSkillGuiObj, which picks the research or normal layout. Update then
 * redraws the countdown once per second while the slider is visible. The normal layout also stores
 * DevelopState from the lab level and parent-skill requirements, and a click passes the skill type
 * to the NGuildSkillGui singleton.
 */
using System;
using UnityEngine;

public class NGuildSkillGuiObj : MonoBehaviour 
{
    // instance
    private NetGuildSkillInfo m_SkillInfo = null;

    public UILabel m_TxCaption = null;
    public UISprite m_SkillPic = null;
    public UISlider m_SlProgress = null;
    public UILabel m_TxProgress = null;
    public UILabel m_TxSkillDevIng = null;
    public UILabel m_TxLevel = null;
    public UILabel m_TxSkillState = null;
    /// <summary>
    /// Indexed by level group, see the color choice in UpdateGuildSkillGuiObj; an array too short
    /// for the index falls back to white.
    /// </summary>
    public Color[] m_StateColors = null;
    public GameObject m_MasterBorder = null;
    public UIToggle m_TgSelected = null;

    private float m_ProcTime = 0.0f;
    /// <summary>
    /// 0 means the next level can be researched, 1 that a higher lab level is needed, and 2 that a
    /// parent skill is too low. It stays -1 until a normal-state refresh below max level sets it.
    /// </summary>
    protected int m_DevelopState = -1;

    // properties
    public NetGuildSkillInfo SkillInfo
    {
        get
        {
            return m_SkillInfo;
        }
        set
        {
            m_SkillInfo = value;
            UpdateGuildSkillGuiObj();
        }
    }

    public int DevelopState
    {
        get
        {
            return m_DevelopState;
        }
    }

    private void Start()
    {
        // Slider and status label start hidden; the refresh turns on whichever one the skill's
        // state needs.
        if (m_SlProgress != null)
            m_SlProgress.gameObject.SetActive(false);

        if (m_TxSkillState != null)
            m_TxSkillState.gameObject.SetActive(false);

        UpdateGuildSkillGuiObj();
    }

    private void Update()
    {
        if (m_SkillInfo != null && m_SlProgress != null && m_SlProgress.gameObject.active)
        {
            // Unscaled time keeps the countdown running when the game's time scale is changed.
            m_ProcTime += Time.unscaledDeltaTime;

            // Process
            if (m_ProcTime >= 1.0f)
            {
                m_ProcTime = 0.0f;

                // Server time is preferred so the remaining time is measured against the same
                // clock as skillResearchDate; local time is used when there is no session.
                DateTime serverTime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

                TimeSpan ts = m_SkillInfo.skillResearchDate - serverTime;
                if (m_TxProgress != null)
                {
                    m_TxProgress.text = NUtil.GetTimeString(ts);
                }

                // At or past the finish time, the entry switches to the normal state locally at
                // once and asks the server for fresh data on this skill.
                if (ts.TotalSeconds <= 0)
                {
                    // skill info 갱신을 요청함 
                    m_SkillInfo.skillState = NGuildSkillState.Normal;
                    UpdateGuildSkillGuiObj();

                    if (NGuildInven.sm_Instance)
                    {
                        NGuildInven.sm_Instance.Request_GuildSkillInfo(true, m_SkillInfo.skillSeq);
                    }
                    return;
                }

                // 0~1 위치값을 구하기 위해 완료 시간 구하기
                int iNextLevel = m_SkillInfo.skillLevel + 1;
                // The research length of the next level gives the start time. A finish at 14:00
                // with 60 minutes means a start at 13:00, so at 13:30 the slider is 30/60 = 0.5,
                // clamped into 0..1.
                int iResearchMin = NGuildInven.GetResearch_SkillMin(iNextLevel);
                // set slider
                DateTime beginTime = m_SkillInfo.skillResearchDate.Subtract(new TimeSpan(0, iResearchMin, 0));

                TimeSpan tsNowMin = serverTime - beginTime;
                double dProg = tsNowMin.TotalMinutes / iResearchMin;

                m_SlProgress.value = Mathf.Clamp((float)dProg, 0.0f, 1.0f);
            }
        }
    }

    public void UpdateGuildSkillGuiObj()
    {
        // Setting the timer to 1 makes the next Update redraw the countdown at once instead of
        // after a second.
        m_ProcTime = 1.0f;
        if (m_SkillInfo == null)
        {
            return;
        }

        // Without table data for skillSeq, nothing is drawn.
        NGuildSkillData skillData = NDataManager.sm_Instance.FindGuildSkillData((int)m_SkillInfo.skillSeq);
        if (skillData == null)
        {
            return;
        }
        // 스킬 컬러 값
        Color levelColor = Color.white;
        if (m_StateColors != null)
        {
            int iColorIdx = 0;
            // Example: at MAX_SKILL_LEVEL the index is 2, at level 3 below the maximum it is 1,
            // and at level 0 it is 0.
            if (m_SkillInfo.skillLevel == NConstantsCS.GuildSkill.MAX_SKILL_LEVEL)
            {
                iColorIdx = 2;
            }
            else if (m_SkillInfo.skillLevel > 0)
            {
                iColorIdx = 1;
            }
            if (m_StateColors.Length > iColorIdx)
                levelColor = m_StateColors[iColorIdx];           
        }

        // 캡션
        if (m_TxCaption != null)
        {
            // The caption key is LAB_SKILL_ followed by the skill type name.
            m_TxCaption.text = NUtil.Localize(string.Format("LAB_SKILL_{0}", skillData.m_GuildSkillType.ToString()));
        }
        if (m_SkillPic != null)
        {
            m_SkillPic.spriteName = NGuildInven.GetSkillSpriteName(skillData.m_GuildSkillType);
        }

        if (m_TxLevel != null)
        {
            m_TxLevel.text = string.Format("{0} / {1}", m_SkillInfo.skillLevel, NConstantsCS.GuildSkill.MAX_SKILL_LEVEL);
            m_TxLevel.color = levelColor;
        }

        // 마스터 여부
        if (m_MasterBorder != null)
        {
            // The master border appears only at maximum level.
            m_MasterBorder.SetActive(m_SkillInfo.skillLevel == NConstantsCS.GuildSkill.MAX_SKILL_LEVEL);
        }


        // 연구 상태 체크
        if (m_SkillInfo.skillState == NGuildSkillState.Research)
        {
            if (m_SlProgress != null)
                m_SlProgress.gameObject.SetActive(true);               

            if (m_TxSkillDevIng != null)
            {                       
                // Level 0 or below shows the opening text; any other level shows the in-progress
                // text.
                string szStateMsg = (m_SkillInfo.skillLevel <= 0) ? NUtil.Localize("LAB_SKILL_Dev_opening") : NUtil.Localize("LAB_SKILL_Dev_ing");
                m_TxSkillDevIng.text = szStateMsg;
            }

            //  연구 상태
            if (m_TxSkillState != null)
            {
                m_TxSkillState.gameObject.SetActive(false);
            }

        }
        else // Noraml
        {
            if (m_SlProgress != null)
                m_SlProgress.gameObject.SetActive(false);

            if (m_TxSkillState != null)
            {
                m_TxSkillState.gameObject.SetActive(true);
            }

            NetGuildLabInfo labInfo = null;
            if (NGuildInven.sm_Instance != null)
            {
                labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Skill);
            }



            string szConvertResult = string.Empty;
            // Below max level the default is developable (state 0), and later checks override it
            // in order. Missing lab info, or a skill level the lab cannot yet hold, gives state 1
            // with the lab level needed for the next level. The skill's own m_LabEnhance above the
            // lab level also gives 1. Only when that passes is the parent checked, which gives 2.
            // At max level the text stays empty and DevelopState keeps its earlier value.
            if (m_SkillInfo.skillLevel < NConstantsCS.GuildSkill.MAX_SKILL_LEVEL)
            {
                szConvertResult = (m_SkillInfo.skillLevel <= 0) ? NUtil.Localize("LAB_SKILL_Dev_OpenAble") : NUtil.Localize("LAB_SKILL_Dev_Able");
                m_DevelopState = 0;

                // 실험실 건물 ability 체크 
                if (labInfo == null)
                {
                    ushort reslut = (ushort)(m_SkillInfo.skillLevel + 1);
                    // text 스킬상태라벨  연구 필요 Lv.연구실Lv  
                    szConvertResult = string.Format(NUtil.Localize("LAB_SKILL_Dev_NeedResearch"), NGuildInven.GetLabAbility_Skill_NeedLabLevel(reslut));
                    m_DevelopState = 1;
                }
                else
                {
                    // 현재스킬Lv이 상위 랩레벨에서 보유가능한 레벨인지 확인. 상위레벨 스킬을 개발하려면 연구실 레벨부터 올려야함.

                    if (m_SkillInfo.skillLevel >= NGuildInven.GetLabAbility_Skill_SkillLevel(labInfo.labLevel))
                    {
                        // text 스킬상태라벨  연구 필요 Lv.연구실Lv  
                        ushort reslut = (ushort)(m_SkillInfo.skillLevel + 1);
                        szConvertResult = string.Format(NUtil.Localize("LAB_SKILL_Dev_NeedResearch"), NGuildInven.GetLabAbility_Skill_NeedLabLevel(reslut));
                        m_DevelopState = 1;
                    }

                    // required lab level of this skill
                    if (skillData.m_LabEnhance > labInfo.labLevel)
                    {
                        szConvertResult = string.Format(NUtil.Localize("LAB_SKILL_Dev_NeedResearch"), skillData.m_LabEnhance);
                        m_DevelopState = 1;
                    }
                    // parent skill must reach the required level
                    else if (skillData.m_ParentId > 0)
                    {
                        // The parent counts as satisfied when the data manager, its table data or
                        // NGuildInven is missing. It fails only when the player's parent skill
                        // info is absent or below m_ParentEnhance.
                        bool isParentSatisfied = true;
                        NGuildSkillData parentSkillData = null;
                        if (NDataManager.sm_Instance != null)
                        {
                            parentSkillData = NDataManager.sm_Instance.FindGuildSkillData(skillData.m_ParentId);
                            if (parentSkillData != null && NGuildInven.sm_Instance != null)
                            {
                                NetGuildSkillInfo parentSkillInfo = NGuildInven.sm_Instance.FindGuildSkillinfo(parentSkillData.m_GuildSkillIndex);
                                if (parentSkillInfo == null || parentSkillInfo.skillLevel < skillData.m_ParentEnhance)
                                {
                                    isParentSatisfied = false;
                                }
                            }
                        }

                        if (!isParentSatisfied)
                        {
                            if (parentSkillData != null)
                            {
                                string szParentName = NUtil.Localize(string.Format("LAB_SKILL_{0}", parentSkillData.m_GuildSkillType.ToString()));
                                szConvertResult = string.Format(NUtil.Localize("LAB_SKILL_Dev_NeedParentSkill"), szParentName, skillData.m_ParentEnhance);
                            }
                            m_DevelopState = 2;
                        }
                    }
                }

            }

            if (m_TxSkillState != null)
            {
                m_TxSkillState.text = szConvertResult;
            }
        }
    }

    public void OnClick_SelectSkill()
    {
        if (NGuildSkillGui.sm_Instance)
        {
            NGuildSkillGui.sm_Instance.SelectGuildSkillGui(GetGuildSkillType());
        }
    }

    /// <summary>
    /// Returns NGuildSkillType.Max when there is no skill info or no table entry for it.
    /// </summary>
    public NGuildSkillType GetGuildSkillType()
    {
        if (m_SkillInfo != null)
        {
            NGuildSkillData skillData = NDataManager.sm_Instance.FindGuildSkillData((int)m_SkillInfo.skillSeq);
            if (skillData != null)
            {
                return skillData.m_GuildSkillType;
            }
        }
        return NGuildSkillType.Max;
    }
}
