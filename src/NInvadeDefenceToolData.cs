/*
 * Describes an invasion defence tool by required level and representative card index, resolving
 * the card through the data manager unless one was assigned directly.
 */
using System;
using UnityEngine;


[Serializable]
public class NInvadeDefenceToolData
{
    public int m_Index;                     //               인덱스
    public int m_Level;                     //               필요 레벨
    public int m_CardIndex;                 //               대표 카드
    public NCardData m_CardData;
    //////////////////////////////////////////////////////////////////////
    public NCardData CardData
    {
        get
        {
            // An assigned card takes precedence; otherwise the lookup runs on every get and its
            // result is not cached.
            if (m_CardData != null)
                return m_CardData;
            if (NDataManager.sm_Instance)
                return NDataManager.sm_Instance.FindCardData(m_CardIndex);
            else
                return null;
        }
        set
        {
            m_CardData = value;
        }
    }

    public int CardGroup
    {
        get
        {
            // Always looks up by m_CardIndex, so a card assigned through CardData does not change
            // the group; 0 when the lookup fails.
            if (NDataManager.sm_Instance != null)
            {
                NCardData cardData = NDataManager.sm_Instance.FindCardData(m_CardIndex);
                if (cardData != null)
                    return cardData.m_CardGroup;
            }

            return 0;
        }
    }

    
}
