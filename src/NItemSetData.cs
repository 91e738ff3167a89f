/*
 * Maps an item set's buff id list to NBuffData objects through NDataManager, building a fresh list
 * in id order on each BuffList read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class NItemSetData 
{
    public int m_ItemSetIndex;
    public List<ObscuredInt> m_SetBuffs = new List<ObscuredInt>();
    public int m_SetEff;

    public List<NBuffData> BuffList
    {
        get
        {
            // Null only when m_SetBuffs is null; duplicate ids give duplicate entries.
            if(m_SetBuffs != null)
            {
                List<NBuffData> buffList = new List<NBuffData>();
                for(int i=0; i<m_SetBuffs.Count; i++)
                {
                    buffList.Add(NDataManager.sm_Instance.FindBuffData(m_SetBuffs[i]));
                }
                return buffList;
            }
            return null;
        }
    }
}
