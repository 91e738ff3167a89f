/*
 * Shows one card in the skill macro panel. UpdateMacroCardGui stores the card and draws its
 * attribute colour, picture, active skill icons and ultimate icon, and it locks the third skill
 * for low starting grades. Three click handlers forward the card and a skill order from 1 to 3 to
 * the skill macro dialog. A set of selection markers records which order is chosen: GetSelectSkill
 * reads the marker back, and GetSelectSkillDataId maps it to a skill id from the card data.
 */
using System.Collections.Generic;
using UnityEngine;

public class NSkillMacroCardGui : NDeckInfoGui
{
    protected NCardInstance m_CardInst;

    // 유저 스킬 선택 Object List.
    public GameObject[] m_SkillSelectObjList = null;

    public NCardInstance CardInst
    {
        get { return m_CardInst; }
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    public override void Update()
    {

    }

    /// <summary>
    /// Releasing a press on the card closes the in-game skill info popup; pressing does nothing
    /// here.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
        }
        else
        {
            NInGameSkillInfoPopup.CloseInGameSkillInfoPopup();
        }
    }

    public override void InitDeckInfoGui(NPlayer deckPlayer)
    {
        // 스킬 선택 해제.
        SetSelectSkill(0);

        // All card parts start hidden and stay that way until UpdateMacroCardGui shows them for a
        // card.
        if (m_objSkillLock != null)
            m_objSkillLock.SetActive(false);

        if (m_spAttribute != null)
        {
            m_spAttribute.gameObject.SetActive(false);
        }

        if (m_spPic != null)
        {
            m_spPic.gameObject.SetActive(false);
        }
    }

    public void UpdateMacroCardGui(NCardInstance cardInst)
    {
        m_CardInst = cardInst;
        // A null card is stored too, so later clicks do nothing and GetSelectSkillDataId returns
        // 0, but the old icons stay visible.
        if (m_CardInst == null)
            return;

        // UI갱신.
        if (m_spAttribute != null)
        {
            // An attribute value outside the colour list leaves the sprite in its previous state.
            if ((int)m_CardInst.CardData.m_Attribute >= 0 && (int)m_CardInst.CardData.m_Attribute < m_ColorAttributeList.Length)
            {
                m_spAttribute.gameObject.SetActive(true);
                m_spAttribute.color = m_ColorAttributeList[(int)m_CardInst.CardData.m_Attribute];
            }
        }

        if (m_spPic != null)
        {
            m_spPic.gameObject.SetActive(true);
            m_spPic.atlas = m_CardInst.GetCardAtlas();
            m_spPic.spriteName = m_CardInst.GetCardSpriteName();
        }

        // 일반스킬.
        for (int i = 0; i < m_CardInst.CardData.m_ActiveSkillDatas.Length; i++)
        {
            // Skill i draws into icon i and process entry i; a missing widget in either list skips
            // that skill instead of throwing.
            if (m_IconSkillList == null || i >= m_IconSkillList.Length || m_IconSkillList[i] == null)
                continue;
            if (m_OnPorcessSkillList == null || i >= m_OnPorcessSkillList.Length || m_OnPorcessSkillList[i] == null)
                continue;

            NSkillData skillData = m_CardInst.CardData.m_ActiveSkillDatas[i];
            if (skillData != null)
            {
                if (m_IconSkillList[i].transform.parent != null)
                {
                    m_IconSkillList[i].transform.parent.gameObject.SetActive(true);
                }

                m_IconSkillList[i].atlas = skillData.GetSkillAtlas();
                m_IconSkillList[i].spriteName = skillData.GetSkillSpriteName();

                m_OnPorcessSkillList[i].m_SkillIndex = skillData.m_SkillIndex;
            }
            else
            {
                if (m_IconSkillList[i].transform.parent != null)
                {
                    m_IconSkillList[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }

        // 울티메이트
        NSkillData ultimateSkillData = m_CardInst.CardData.m_UltimateSkillData;
        // The ultimate always uses slot 2, so the icon of any third active skill written by the
        // loop above is overwritten here.
        if (ultimateSkillData != null)
        {
            if (m_IconSkillList != null && 2 < m_IconSkillList.Length && m_IconSkillList[2] != null)
            {
                if (m_IconSkillList[2].transform.parent != null)
                {
                    m_IconSkillList[2].transform.parent.gameObject.SetActive(true);
                }

                m_IconSkillList[2].atlas = ultimateSkillData.GetSkillAtlas();
                m_IconSkillList[2].spriteName = ultimateSkillData.GetSkillSpriteName();
            }

            if (m_OnPorcessSkillList != null && 2 < m_OnPorcessSkillList.Length && m_OnPorcessSkillList[2] != null)
            {
                m_OnPorcessSkillList[2].m_SkillIndex = ultimateSkillData.m_SkillIndex;
            }
        }
        else
        {
            if (m_IconSkillList != null && 2 < m_IconSkillList.Length && m_IconSkillList[2] != null)
            {
                if (m_IconSkillList[2].transform.parent != null)
                {
                    m_IconSkillList[2].transform.parent.gameObject.SetActive(false);
                }
            }
        }

        // 카드 3번 스킬 잠금.
        if (m_objSkillLock != null)
            m_objSkillLock.SetActive(m_CardInst.CardData.m_InitGrade < 4 ? true : false);
    }

    public int GetSelectSkill()
    {
        if (m_SkillSelectObjList != null)
        {
            // The first active marker wins; for example, with markers 1 and 2 both active, 2 is
            // returned.
            for (int i = 0; i < m_SkillSelectObjList.Length; ++i)
            {
                if (m_SkillSelectObjList[i] != null && m_SkillSelectObjList[i].activeSelf)
                {
                    // 선택된 스킬에 따라 1 ~ 3을 리턴
                    return i + 1;
                }
            }
        }

        // 선택된 스킬이 없으면 0
        return 0;
    }

    // 선택 처리가 되었을 때, 해당 스킬의 id를 얻는다.
    public int GetSelectSkillDataId()
    {
        int iResult = GetSelectSkill();
        if (iResult > 0 && m_CardInst != null)
        {
            switch (iResult)
            {
                case 1:
                    // Orders 1 and 2 map to the two active skill ids and order 3 to the ultimate
                    // id; any other value, or no card, gives 0.
                    return m_CardInst.CardData.m_ActiveSkillDataId0;
                case 2:
                    return m_CardInst.CardData.m_ActiveSkillDataId1;
                case 3:
                    return m_CardInst.CardData.m_UltimateSkillDataId;
            }
        }

        return 0;
    }

    // skillOrder : 1 ~ 3
    public void SetSelectSkill(int skillOrder)
    {
        if (m_SkillSelectObjList != null)
        {
            for (int i = 0; i < m_SkillSelectObjList.Length; ++i)
            {
                if (m_SkillSelectObjList[i] != null)
                {
                    // Passing 0, or any order beyond the list, turns every marker off.
                    m_SkillSelectObjList[i].SetActive(i + 1 == skillOrder);
                }
            }
        }
    }

    public void OnClick_SkillMacro1()
    {
        if (m_CardInst == null)
            return;

        if (NPanelSkillMacroDlg.sm_Instance != null)
            NPanelSkillMacroDlg.sm_Instance.SetSelectCardSkill(m_CardInst.CardData, 1);
    }

    public void OnClick_SkillMacro2()
    {
        if (m_CardInst == null)
            return;

        if (NPanelSkillMacroDlg.sm_Instance != null)
            NPanelSkillMacroDlg.sm_Instance.SetSelectCardSkill(m_CardInst.CardData, 2);
    }

    public void OnClick_SkillMacro3()
    {
        if (m_CardInst == null)
            return;

        // 카드 3번 스킬 잠금.
        if (m_objSkillLock != null && m_objSkillLock.activeSelf)
            return;

        if (NPanelSkillMacroDlg.sm_Instance != null)
            NPanelSkillMacroDlg.sm_Instance.SetSelectCardSkill(m_CardInst.CardData, 3);
    }
}
