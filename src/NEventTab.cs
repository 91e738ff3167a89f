/*
 * Drives one tab of the event dialog. A caller assigns Index and EventType, then SetName writes
 * the caption to every label, refreshes the new-reward marker and swaps in the tab icon. The
 * marker comes from UpdateNewMark, which asks NEventInven or NAchieveInven whether that event type
 * has something to collect. EventType must therefore be set before SetName, or the marker and icon
 * reflect the previous type.
 */
using UnityEngine;

public class NEventTab : MonoBehaviour
{
    /// <summary>
    /// Several labels can show the same caption, and null entries are skipped rather than treated
    /// as an error.
    /// </summary>
    public UILabel[] m_TxNameList = null;
    public GameObject m_NewMark = null;
    public UISprite m_SpIcon = null;

    private int m_Index;
    private NEventType m_EventType;

    //----------------------------------------------------------------------
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public NEventType EventType
    {
        get { return m_EventType; }
        set { m_EventType = value; }
    }
    //----------------------------------------------------------------------
    void Start()
    {

    }
    /// <summary>
    /// Sets the caption, then the marker, then the icon. The icon is left unchanged when the dialog
    /// is not open or its lookup returns an empty name.
    /// </summary>
    public void SetName(string name)
    {
        if (m_TxNameList != null)
        {
            foreach (UILabel txName in m_TxNameList)
            {
                if (txName == null)
                    continue;

                txName.text = name;
            }
        }

        UpdateNewMark();

        if (NEventDlg.sm_Instance != null)
        {
            string spriteName = NEventDlg.sm_Instance.FindTabSpriteName(m_EventType);
            if (string.IsNullOrEmpty(spriteName) == false)
            {
                if (m_SpIcon != null)
                    m_SpIcon.spriteName = spriteName;
            }

        }

    }
    //----------------------------------------------------------------------
    public void UpdateGui()
    {
    }
    //----------------------------------------------------------------------  
    public void UpdateNewMark()
    {
        // Defaults to hidden, so the marker is cleared for any event type not listed below and for
        // any case whose inventory singleton is missing.
        bool isNewMark = false;
        // Reward-style events call NEventInven methods, while mission-style events read
        // NAchieveInven flags. Exactly one case runs for a given type.
        switch (m_EventType)
        {
            case NEventType.ExchangeObject:
                if(NEventInven.sm_Instance != null && NEventInven.sm_Instance.IsExchangeObjectRewardTake() == true)
                {
                    isNewMark = true;
                }
                break;
            case NEventType.RubyChargeBonus:
                if(NEventInven.sm_Instance != null && NEventInven.sm_Instance.IsRubyChargeBonusRewardTake() == true)
                {
                    isNewMark = true;
                }
                break;
            case NEventType.BingoGame:
                if(NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainBingGoComplete == true)
                {
                    isNewMark = true;
                }                
                break;
            case NEventType.AppointTarget:
                if(NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainAppointTargetComplete == true)
                {
                    isNewMark = true;
                } 
                break;
            case NEventType.LoginTimeReward:
                if(NEventInven.sm_Instance != null && NEventInven.sm_Instance.IsLoginTimeRewardTake() == true)
                {
                    isNewMark = true;
                }
                break;
            case NEventType.Expedition:
                if(NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsRemainEventMissionComplete == true)
                {
                    isNewMark = true;
                }     
                break;
            case NEventType.ExpeditionReturnUser:
                if (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.IsEventReturnMissionComplete == true)
                {
                    isNewMark = true;
                }
                break;
        }

        // The marker is switched both on and off here, so calling this again after a reward is
        // taken hides it.
        if (m_NewMark != null)
            m_NewMark.SetActive(isNewMark);
    }
    //----------------------------------------------------------------------
}
