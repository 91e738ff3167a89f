/*
 * Shows one slot of a skill macro. InitSkillMacroGui builds the slot's own info record and draws
 * its skill icon and wait time. Clicks hand the slot back to the skill macro dialog, either to set
 * or clear the skill or to open the wait time dialog. The set-mode marker toggled by SetMacroMode
 * decides which of the two the skill click does.
 */
using UnityEngine;

public class NSkillMacroGui : MonoBehaviour
{
    public UISprite m_SpSkill;

    // 선택된 스킬.
    public GameObject m_SelectObj = null;
    public GameObject m_SetObj = null;

    // 시간표시.
    public GameObject m_WaitTimeObj = null;
    public UILabel m_TxWaitTime;

    // 현재 스킬의 정보.
    protected NetSkillMacroInfo m_SkillMacroInfo;
    public NetSkillMacroInfo SkillMacroInfo
    {
        get { return m_SkillMacroInfo; }
    }

	// Use this for initialization
	void Start ()
    {
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    
    public void InitSkillMacroGui(int skillOrder, NetSkillMacroInfo skillMacroInfo)
    {
        // 갑작스럽게 서버에서 갱신 됐을수 있으니 초기화.
        if (m_SelectObj != null)
            m_SelectObj.SetActive(false);
        if (m_SetObj != null)
            m_SetObj.SetActive(false);

        // The slot keeps a new record built from the passed info rather than the passed object
        // itself; with no info, an empty record carries only the slot order, so order 3 gives
        // macro_order 3.
        if (skillMacroInfo != null)
        {
            // 스킬 정보.
            m_SkillMacroInfo = new NetSkillMacroInfo(skillMacroInfo);
        }
        else
        {
            // 스킬 정보.
            m_SkillMacroInfo = new NetSkillMacroInfo();
            m_SkillMacroInfo.macro_order = (byte)skillOrder;
        }

        // 스킬 데이터.
        NSkillData skillData = null;
        // Skill data is looked up only when info was passed, so a slot built without info always
        // hides its icon and wait time.
        if (skillMacroInfo != null)
            skillData = NDataManager.sm_Instance.FindSkillData(skillMacroInfo.skill_index);

        if (skillData != null)
        {
            if (m_SpSkill != null)
            {
                m_SpSkill.gameObject.SetActive(true);
                m_SpSkill.atlas = skillData.GetSkillAtlas();
                m_SpSkill.spriteName = skillData.GetSkillSpriteName();
            }

            if (m_WaitTimeObj != null)
                m_WaitTimeObj.SetActive(true);

            // Example: a macro_wait_sec of 5 shows as "5 sec".
            if(m_TxWaitTime != null)
                m_TxWaitTime.text = string.Format("{0} sec", m_SkillMacroInfo.macro_wait_sec);
        }
        else
        {
            if (m_SpSkill != null)
            {
                m_SpSkill.gameObject.SetActive(false);
            }

            if (m_WaitTimeObj != null)
                m_WaitTimeObj.SetActive(false);
        }
    }
    
    // 어넘 스킬 선택 및 매크로 Clear()!!!
    public void OnClick_Skill()
    {
        if (m_SetObj != null && m_SetObj.active == true)
        {
            // 스킬 세팅상황이면 세팅 처리!!!
            if(NPanelSkillMacroDlg.sm_Instance != null)
                NPanelSkillMacroDlg.sm_Instance.SetSkillMacro(this);
        }
        else
        {
            // Outside set mode, a click on a slot holding a skill clears its card group and skill
            // index before reporting the slot; a click on an empty slot is ignored.
            if (m_SkillMacroInfo != null && m_SkillMacroInfo.skill_index > 0)
            {
                // 스킬 매크로 Clear()!!!
                m_SkillMacroInfo.card_group = 0;
                m_SkillMacroInfo.skill_index = 0;

                if (NPanelSkillMacroDlg.sm_Instance != null)
                    NPanelSkillMacroDlg.sm_Instance.SetSkillMacro(this);
            }
        }
    }
    
    // 대기시간.
    public void OnClick_SkillWait()
    {
        // 대기시간 설정창.
        if (NManagerBase.sm_BaseInstance != null)
        {
            GameObject loadObj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroTimeDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (loadObj != null)
            {
                NPanelSkillMacroTimeDlg panelGui = loadObj.GetComponent<NPanelSkillMacroTimeDlg>();
                if (panelGui != null)
                {
                    // The dialog receives the record object this slot holds, so wait time edits
                    // made there act on this slot's record.
                    panelGui.SkillMacroInfo = this.m_SkillMacroInfo;
                }
            }
        }
    }

    public void SetMacroMode(bool selectMode)
    {
        if (m_SetObj != null)
            m_SetObj.SetActive(selectMode);
    }
}
