/*
 * Renders one item buff option as text in a label. The coroutines store the buff and its scaling
 * values (random amplification, enhance, amplification, skill level, flag) in fields. They then
 * ask the data manager for the formatted buff text. The set-option variant forces flag 3, wraps
 * the text in a localized set format and dims it when the set is not active. The label keeps its
 * old text when the returned text is empty.
 */
using System.Collections;
using UnityEngine;

public class NItemOptDescGui : MonoBehaviour {

    public UILabel m_txItemOptDesc;

    protected virtual void Start() {}

    public NBuffData m_BuffData {
        get;
        protected set;
    }

    void SetBuffData(NBuffData buffInst)
    {
        m_BuffData = buffInst;
    }

    private float m_RandAmp;
    private int m_Enhance;
    private int m_Amplification;
    private int m_Flag;
    private int m_SkillLevel;
    public IEnumerator UpdateItemSetOptDescGuiCo(NBuffData buffInst,float randAmp, int enhance, int amplification, int setOrder, bool setActive)
    {
        m_BuffData = buffInst;
        m_RandAmp = randAmp;
        m_Enhance = enhance;
        m_Amplification = amplification;
        // Flag 3 is fixed for set options; m_SkillLevel is not assigned here, so it keeps whatever
        // the last UpdateItemOptDescGuiCo call stored, or 0 if none.
        m_Flag = 3;
        string setOptionText = NDataManager.sm_Instance.GetItemBuffText(m_BuffData, m_RandAmp, m_Enhance, m_Amplification, m_SkillLevel, m_Flag);
        if (setOptionText.Length > 0)
        {
            // setOrder is shown plus two, e.g. setOrder 0 is passed to the format as 2.
            m_txItemOptDesc.text = string.Format(NUtil.Localize("Labrl_ItemSetOptDescFormat"), setOrder + 2, setOptionText);
            Color setColor = m_txItemOptDesc.color;
            // Inactive sets are drawn at 60% alpha; active ones are fully opaque.
            setColor.a = (setActive ? 1.0f : 0.6f);
            m_txItemOptDesc.color = setColor;
        }

        yield return null;
    }

    public IEnumerator UpdateItemOptDescGuiCo(NBuffData buffInst,float randAmp, int enhance, int amplification,int skillLevel, int flag = 0)
    {
        m_BuffData = buffInst;
        m_RandAmp = randAmp;
        m_Enhance = enhance;
        m_Amplification = amplification;
        m_Flag = flag;
        m_SkillLevel = skillLevel;
        // Only flags 0 and 1 update the label; any other flag just stores the values.
        switch(flag)
        {
            case 0:
                UpdateItemOptDescGui(m_BuffData);
                break;
            case 1:
                UpdateAwakenItemOptDescGui(m_BuffData);
                break;
        }

        yield return null;
    }

    public void UpdateItemOptDescGui(NBuffData buffData)
    {
        m_BuffData = buffData;
        string desc = NDataManager.sm_Instance.GetItemBuffText(buffData,m_RandAmp,m_Enhance, m_Amplification, m_SkillLevel, m_Flag);
        if (desc.Length > 0)
        {
            m_txItemOptDesc.text = desc;
        }
    }

    /// <summary>
    /// Builds its text the same way as UpdateItemOptDescGui from the stored fields; the two differ
    /// only in which flag case calls them.
    /// </summary>
    public void UpdateAwakenItemOptDescGui(NBuffData buffData)
    {
        m_BuffData = buffData;
        string desc = NDataManager.sm_Instance.GetItemBuffText(buffData, m_RandAmp, m_Enhance, m_Amplification, m_SkillLevel, m_Flag);
        if (desc.Length > 0)
        {
            m_txItemOptDesc.text = desc;
        }
    }
}
