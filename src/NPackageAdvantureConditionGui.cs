/*
 * Shows one achievement row inside the adventure package list, with its reward icons, a name label
 * and a claim control that switches between three objects. Init destroys any reward icons spawned
 * earlier and builds new ones from the achievement's first reward entry, then lays out the grid.
 * It then picks the claim state from two lookups: whether the package shown by the root GUI has
 * cash product info, and the state of this achievement's instance. The owning list calls Init and
 * then SetName. OnClick_Get sends a reward request for the stored achievement only when its
 * instance reports all conditions complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPackageAdvantureConditionGui : MonoBehaviour
{
    public UILabel m_TxName;
    /// <summary>
    /// m_ObjGet, m_ObjGetDisable and m_TxGetComplete are the three claim visuals; after any
    /// SetGetButtonState call, at most one of them is active.
    /// </summary>
    public GameObject m_ObjGet;
    public GameObject m_ObjGetDisable;
    public UILabel m_TxGetComplete;
    public UIGrid m_GridReward;
    /// <summary>
    /// Template cloned for each reward icon; Init deactivates it so that only the clones show in
    /// the grid.
    /// </summary>
    public NPackageRewardGui m_rewardGuiPrefab;

    private NAchieveData m_ArchiveData;
    /// <summary>
    /// Icons spawned by UpdateReward; Init destroys all of them before building new ones, so
    /// repeated Init calls do not stack icons.
    /// </summary>
    private List<NPackageRewardGui> m_rewardList = new List<NPackageRewardGui>();

    public	NAchieveData		ArchiveData
    {
        get
        {
            return m_ArchiveData;
        }
    }

    void Awake()
    {
    }

    public void Init(NAchieveData archiveData)
    {
        if( m_rewardGuiPrefab != null )
        {
            m_rewardGuiPrefab.gameObject.SetActive(false);
        }

        // Null entries are skipped; the list is emptied afterwards either way.
        for (int i = 0; i < m_rewardList.Count; i++)
        {
            NPackageRewardGui rewardGui = m_rewardList[i];
            if (rewardGui != null)
            {
                GameObject.Destroy(rewardGui.gameObject);
            }
        }
        m_rewardList.Clear();

        // A null achievement returns with the icons removed but leaves m_ArchiveData and the
        // current button state as they were.
        if( archiveData == null )
            return;

        m_ArchiveData = archiveData;

        // Only reward index 0 of the achievement is displayed.
        NRewardData	n_RewardData = archiveData.GetRewardData(0);
        if( n_RewardData != null )
        {
            UpdateReward(n_RewardData);
        }

        // Reposition lays the new clones out right away rather than waiting for the grid's own
        // update.
        m_GridReward.repositionNow = true;
        m_GridReward.Reposition();

        m_TxName.text = string.Empty;

        if (m_ObjGet != null)
        {
            m_ObjGet.SetActive(true);
        }

        if (m_ObjGetDisable != null)
        {
            m_ObjGetDisable.SetActive(false);
        }

        if (m_TxGetComplete != null)
        {
            m_TxGetComplete.gameObject.SetActive(false);
        }

        // Take_Not is the starting state. It changes only when the package has cash product info
        // and the instance is Complete (Take) or Rewarded (Take_End); any other state, or a
        // missing instance, keeps Take_Not.
        SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_Not);

        // The package index comes from the adventure GUI registered on the root, not from this
        // row, so NPackageAdvantureGui.Init must have set it first.
        int packageIndex = NSceneShopPackageRootGui.sm_Instance.PackageAdvantureGui.Index;
        NetCashProductInfo netInfo = NShopInven.sm_Instance.FindCashProductInfo(packageIndex);
        if (netInfo != null)
        {
            NAchieveInven.AchieveInstance achieveInstance = NAchieveInven.sm_Instance.FindAchieveInstances(m_ArchiveData.m_AchieveDataIndex);
            if (achieveInstance != null)
            {
                if (achieveInstance.State == NAchieveState.Complete)
                {
                    SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take);
                }
                else if (achieveInstance.State == NAchieveState.Rewarded)
                {
                    SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_End);
                }
            }
        }
        else
        {
            SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_Not);
        }
    }

    /// <summary>
    /// Hides all three visuals, then shows one of them: Take shows m_ObjGet, Take_Not shows
    /// m_ObjGetDisable, and every other value, such as Take_End, shows the completion label.
    /// </summary>
    void SetGetButtonState(int state)
    {
        if( m_ObjGet != null )
        {
            m_ObjGet.SetActive(false);
        }

        if( m_ObjGetDisable != null )
        {
            m_ObjGetDisable.SetActive(false);
        }

        if( m_TxGetComplete != null )
        {
            m_TxGetComplete.gameObject.SetActive(false);
        }

        switch( (NUiCommon.EProductTakeButtonState)state )
        {
            case NUiCommon.EProductTakeButtonState.Take:
                {
                    if( m_ObjGet != null )
                    m_ObjGet.SetActive(true);
                }
                break;

            case NUiCommon.EProductTakeButtonState.Take_Not:
                {
                    if( m_ObjGetDisable != null )
                        m_ObjGetDisable.SetActive(true);
                }
                break;

            default:
                {
                    if( m_TxGetComplete != null )
                        m_TxGetComplete.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// When the reward has a representative item, one icon shows that item; otherwise one icon per
    /// reward unit is cloned from the prefab into the grid.
    /// </summary>
    void UpdateReward(NRewardData rewardData)
    {
        if (rewardData != null)
        {
            NItemData representativeItemData = null;
            NRewardData.NRewardBase rewardUnit = null;


            // A positive representative index leads to the single-icon path. An index of 0 or
            // below, or a missing data manager, gives one icon per m_Rewards entry, e.g. three
            // entries give three clones.
            if (rewardData.m_RepresentativeItemIndex > 0 && NDataManager.sm_Instance != null)
            {
                representativeItemData = NDataManager.sm_Instance.FindItemData(rewardData.m_RepresentativeItemIndex);

                // The representative item stands for the whole reward in one icon.
                GameObject rewardGuiObj = NGuiBase.AddChild(m_GridReward.gameObject, m_rewardGuiPrefab.gameObject, false);
                if (rewardGuiObj != null)
                {
                    rewardGuiObj.SetActive(true);
                    NPackageRewardGui rewardGui = rewardGuiObj.GetComponent<NPackageRewardGui>();
                    if (rewardGui != null)
                    {
                        rewardGui.Init(rewardData);
                        m_rewardList.Add(rewardGui);
                    }
                }
            }
            else
            {
                for (int i = 0; i < rewardData.m_Rewards.Count; i++)
                {
                    rewardUnit = rewardData.m_Rewards[i];

                    GameObject rewardGuiObj = NGuiBase.AddChild(m_GridReward.gameObject, m_rewardGuiPrefab.gameObject, false);
                    if (rewardGuiObj != null)
                    {
                        rewardGuiObj.SetActive(true);
                        NPackageRewardGui rewardGui = rewardGuiObj.GetComponent<NPackageRewardGui>();
                        if (rewardGui != null)
                        {
                            rewardGui.Init(rewardUnit);
                            m_rewardList.Add(rewardGui);
                        }
                    }
                }
            }
        }
    }

    public	void	SetName( string name )
    {
        if (m_TxName != null)
        {
            m_TxName.text = name;
        }
    }

    /// <summary>
    /// The request is sent only when IsCompleteAll is true, and it carries just this one instance;
    /// the row's visuals are not changed here.
    /// </summary>
    public void OnClick_Get()
    {
		int	s_AchieveDataIndex = m_ArchiveData.m_AchieveDataIndex;
		NAchieveInven.AchieveInstance achieveInstance = NAchieveInven.sm_Instance.FindAchieveInstances(s_AchieveDataIndex);
		if( achieveInstance != null && achieveInstance.IsCompleteAll )
        {
            if (NAchieveInven.sm_Instance != null)
            {
                NAchieveInven.sm_Instance.Request_TakeAchievementReward(new NAchieveInven.AchieveInstance[] { achieveInstance });
            }
        }
    }
}
