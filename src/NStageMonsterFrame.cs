/*
 * Lists each distinct monster card that a stage can spawn. UpdateGui waits for the end of the
 * frame and clears the grid. It then walks every wave's troop list and resolves troops to their
 * cards through NDataManager. One copy of the m_SpawnMonsterBase template is added per new card
 * index, and the grid and scroll view are repositioned. m_StageData must be set before
 * StartUpdateGui for any rows to appear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NStageMonsterFrame : MonoBehaviour {

    [HideInInspector]
    public NStageData m_StageData;
    public GameObject m_SpawnMonsterBase;
    //중간
    public UIScrollView m_ScrollView;
    public UIGrid m_Grid;

	// Use this for initialization
	void Start () { 
	
	}

    void OnDestroy()
    {
    }

    public void StartUpdateGui()
    {
        StopCoroutine("UpdateGui");
        StartCoroutine(UpdateGui());
    }

    public void Show(bool show)
    {
        if(m_SpawnMonsterBase != null)
            m_SpawnMonsterBase.gameObject.SetActive(show);
    }

    public void ClearCardGrid()
    {
        if (m_Grid == null) return;

        // Destroy is deferred, so childCount stays the same during the loop and each child is
        // visited. DetachChildren then removes the children from the grid at once, so Reposition
        // does not lay out rows that are about to be destroyed.
        for(int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Transform trans = m_Grid.transform.GetChild(i);
            Destroy(trans.gameObject);
        }
        m_Grid.transform.DetachChildren();
    }

    IEnumerator UpdateGui()
    {
        yield return new WaitForEndOfFrame();
        
        ClearCardGrid();

        // This runs after the grid has already been cleared, so missing data leaves an empty list.
        if (m_StageData == null || m_Grid == null || m_SpawnMonsterBase == null) yield break;

        NAttribute attr = NAttribute.None;
        // In Infinity mode the current tower's attribute is given to every row as
        // OverrideAttribute; otherwise None is passed.
        if (m_StageData.m_GameMode == NGameMode.Infinity &&
            NInfiniteInven.sm_Instance != null &&
            NInfiniteInven.sm_Instance.TowerData != null)
        {
            attr = NInfiniteInven.sm_Instance.TowerData.m_Attribute;
        }
  
        List<NCardData> spawnCardList = new List<NCardData>();
        //NAdventureFrame에서 참조했다.
        foreach(NSpawnTroopData spawnData in m_StageData.m_SpawnWaveTroopList)
        {
            foreach(int spawnTroopIndex in spawnData.m_TroopList)
            {
                //-----------
                if(spawnTroopIndex == 0)
                    continue;

                NTroopData troopData = null;
                if(NDataManager.sm_Instance != null)
                    troopData = NDataManager.sm_Instance.FindTroopData(spawnTroopIndex);
                if(troopData == null)
                    continue;
                //-----------
                foreach(int cardIndex in troopData.m_CardList)
                {
                    if(cardIndex == 0)
                        continue;

                    NCardData cardData = null;
                    if(NDataManager.sm_Instance != null)
                        cardData = NDataManager.sm_Instance.FindCardData(cardIndex);
                    if(cardData == null)
                        continue;

                    bool isFind = false;
                    // A linear duplicate check by card index, so a card appearing in several
                    // troops or waves gets one row.
                    foreach(NCardData s in spawnCardList)
                    {
                        if(s.m_CardIndex == cardData.m_CardIndex)
                        {
                            isFind = true;
                            break;
                        }
                    }

                    if(isFind == false)
                    {
                        spawnCardList.Add(cardData);

                        GameObject obj = NGuiBase.AddChild(m_Grid.gameObject, m_SpawnMonsterBase, false);
                        if(obj != null)
                        {
                            obj.SetActive(true);
                            var updateInst = obj.GetComponent<NUpdateCardInstInfo>();
                            if(updateInst != null)
                            {
                                updateInst.OverrideAttribute = attr;
                                updateInst.Card_Data = cardData;
                            }
                        }
                    }
                }
            }
        }

        m_Grid.Reposition();
        m_ScrollView.ResetPosition();
    }
}
