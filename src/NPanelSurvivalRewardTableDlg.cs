/*
 * Shows the survival reward table as tabs. Each toggle index picks a tab, and the grid, scroll
 * view, child prefab and toggle arrays are all indexed by that same tab index. Switching to a new
 * tab starts a coroutine that waits to the end of the frame and then rebuilds that tab's grid from
 * the death temple reward map. Tab 0 lists season rewards (reward types 1 and 2) and tab 1 lists
 * tier rewards (type 3). Rebuilding hides every existing row, reuses hidden rows before creating
 * new ones, and finally repositions the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPanelSurvivalRewardTableDlg : NGuiBase
{
    public static NPanelSurvivalRewardTableDlg sm_Instance = null;

    public UIGrid[] m_Grids;                        // 리스트업 메인
    public UIScrollView[] m_ScrollViews;            // 스크롤할 부분
    public GameObject[] m_ChildPrefabs;             // 끌어다 쓸 프리팹 목록
    public UIToggle[] m_Toggles;                    // 그룹 별 토글

    /// <summary>
    /// -1 means no tab chosen yet, so the first toggle switched on always builds its tab.
    /// </summary>
    private int m_SelectIndex = -1;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }
    /// <summary>
    /// Toggles report both switching on and switching off; only the one that became on is acted on.
    /// </summary>
    public void OnChange_Toggle(int index)
    {
        if (m_Toggles != null && index < m_Toggles.Length && m_Toggles[index] != null && m_Toggles[index].value == true)
        {
            // Choosing the tab that is already shown does not rebuild it.
            if (m_SelectIndex != index)
            {
                m_SelectIndex = index;

                StartCoroutine(UpdateGuiCo());
            }
        }
    }

    public IEnumerator UpdateGuiCo()
    {
        if (NDataManager.sm_Instance == null)
            yield break;

        // The rebuild waits until the end of the frame, after the toggle change has been handled,
        // before touching the grid.
        yield return new WaitForEndOfFrame();

        // Index values other than 0 and 1 build nothing.
        switch(m_SelectIndex)
        {
            case 0:                                 // 시즌 보상                
                UpdateSeasonReward();
                break;
            case 1:                                 // 계급 보상
                UpdateTierFirstReward();            
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Needs a grid and a child prefab at the selected index; if either is missing nothing is
    /// changed, not even hidden.
    /// </summary>
    internal void UpdateSeasonReward()
    {
        if (m_Grids == null || m_SelectIndex >= m_Grids.Length || m_Grids[m_SelectIndex] == null)
        {
            return;
        }

        if (m_ChildPrefabs == null || m_SelectIndex >= m_ChildPrefabs.Length || m_ChildPrefabs[m_SelectIndex] == null)
        {
            return;
        }

        //  자식들 숨겨주고.
        NGuiBase.UnActiveChild(m_Grids[m_SelectIndex]);

        // Rows follow the map's enumeration order. For example, with rewards of types 1, 2, 3 and
        // 3, this tab shows two rows and the tier tab shows the other two.
        Dictionary<int, NRewardDeathTempleData> dict = NDataManager.sm_Instance.DATA_DEATHTEMPLE_MAP;
        if (dict != null)
        {
            foreach (var values in dict)
            {
                if (values.Value.m_RewardType != 1 && values.Value.m_RewardType != 2)
                    continue;

                // A hidden row that carries NSurvivalRewardObjectGui is reused first; the prefab
                // is only instantiated when none is returned.
                GameObject child = NGuiBase.GetUnActiveChild<NSurvivalRewardObjectGui>(m_Grids[m_SelectIndex].transform);
                if (child == null)
                {
                    child = NGuiBase.AddChild(m_Grids[m_SelectIndex].gameObject, m_ChildPrefabs[m_SelectIndex], false);
                }

                if(child == null)
                {
                    continue;
                }

                NSurvivalRewardObjectGui gui = child.GetComponent<NSurvivalRewardObjectGui>();
                if(gui != null)
                {
                    gui.RewardData = values.Value;
                }                
            }
        }

        // Repositioning runs after all rows are set, so hidden rows left over from an earlier,
        // longer list are laid out with the visible ones.
        m_Grids[m_SelectIndex].Reposition();
    }

    /// <summary>
    /// Works the same way as UpdateSeasonReward, but keeps only reward type 3.
    /// </summary>
    internal void UpdateTierFirstReward()
    {
        if (m_Grids == null || m_SelectIndex >= m_Grids.Length || m_Grids[m_SelectIndex] == null)
        {
            return;
        }

        if (m_ChildPrefabs == null || m_SelectIndex >= m_ChildPrefabs.Length || m_ChildPrefabs[m_SelectIndex] == null)
        {
            return;
        }

        //  자식들 숨겨주고.
        NGuiBase.UnActiveChild(m_Grids[m_SelectIndex]);

        Dictionary<int, NRewardDeathTempleData> dict = NDataManager.sm_Instance.DATA_DEATHTEMPLE_MAP;
        if (dict != null)
        {
            foreach (var values in dict)
            {
                if (values.Value.m_RewardType != 3)
                    continue;

                GameObject child = NGuiBase.GetUnActiveChild<NSurvivalRewardObjectGui>(m_Grids[m_SelectIndex].transform);
                if (child == null)
                {
                    child = NGuiBase.AddChild(m_Grids[m_SelectIndex].gameObject, m_ChildPrefabs[m_SelectIndex], false);
                }

                if(child == null)
                {
                    continue;
                }

                NSurvivalRewardObjectGui gui = child.GetComponent<NSurvivalRewardObjectGui>();
                if(gui != null)
                {
                    gui.RewardData = values.Value;
                }
            }
        }

        m_Grids[m_SelectIndex].Reposition();
    }
}
