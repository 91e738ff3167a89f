/*
 * Popup that shows the first adventure-school achievement line whose rewards are not all
 * collected. It scans achievement types from Beginning through Master in enum order and checks the
 * first instance of each. A found line is handed to the embedded slot object; otherwise the
 * finished view replaces the in-progress one. A button opens the full school dialog.
 */
using UnityEngine;

public class NAdventureSchoolPopup : NGuiBase
{
    public NAdventureSchoolObjGui m_AdvObject;

    public Transform m_TrAdv;
    public Transform m_EndAdv;

    public static NAdventureSchoolPopup sm_Instance = null;

    protected void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        UpdateGui();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    /// <summary>
    /// Returns at once when the popup already exists or the inventories are missing. The loop
    /// leaves i at the first type with unclaimed rewards, or at Master when none has any.
    /// </summary>
    static public void Push()
    {
        if (sm_Instance != null)
            return;

        if (NAchieveInven.sm_Instance == null || NDataManager.sm_Instance == null)
            return;

        NAchieveType i = NAchieveType.Beginning;
        // Converting the enum bounds to ints and adding 1 to Master makes the range inclusive, so
        // every value from Beginning to Master is visited.
        for (int n = System.Convert.ToInt32(NAchieveType.Beginning), max = System.Convert.ToInt32(NAchieveType.Master) + 1; n < max; ++n)
        {
            i = (NAchieveType)n;
            NAchieveInven.AchieveInstance[] arInst = NAchieveInven.sm_Instance.FindAll(i);
            if (arInst != null && arInst.Length > 0 && arInst[0] != null)
            {
                if (arInst[0].IsCompleteAllReward == false)
                    break;
            }
        }

        if (i != NAchieveType.Beginning)
            return;
    }

    public void UpdateGui()
    {
        NAchieveInven.AchieveInstance endAchieve = null;

        if (NAchieveInven.sm_Instance != null && NDataManager.sm_Instance != null)
        {
            for (int n = System.Convert.ToInt32(NAchieveType.Beginning), max = System.Convert.ToInt32(NAchieveType.Master) + 1; n < max; ++n)
            {
                NAchieveType i = (NAchieveType)n;
                NAchieveInven.AchieveInstance[] arInst = NAchieveInven.sm_Instance.FindAll(i);
                if (arInst != null && arInst.Length > 0 && arInst[0] != null)
                {
                    if (arInst[0].IsCompleteAllReward == false)
                    {
                        endAchieve = arInst[0];
                        break;
                    }
                }
            }
        }

        if (m_AdvObject != null && endAchieve != null)
        {
            m_AdvObject.Unit = endAchieve;
            m_AdvObject.Step = endAchieve.Step;
            m_AdvObject.DataKey = (int)endAchieve.Data_ID;

            m_AdvObject.UpdateGui();
        }

        // bComplete is true only when an unfinished line was found, which shows m_TrAdv; otherwise
        // m_EndAdv is shown.
        bool bComplete = (endAchieve != null) ? !endAchieve.IsCompleteAllReward : false;

        if (m_TrAdv != null)
            m_TrAdv.gameObject.SetActive(bComplete);
        if (m_EndAdv != null)
            m_EndAdv.gameObject.SetActive(!bComplete);
    }

    public void OnClick_AdvSchool()
    {
        // The school dialog is pushed only when it is not already open.
        if (NAdventureSchoolDlgGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NPanelAdvSchoolDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
}
