/*
 * Dialog that shows one tower floor's caption and its rewards, always marked as not yet received.
 * SetData stores the floor and stage data and raises a flag. Update polls that flag every frame
 * and redraws once, then clears it.
 */
using UnityEngine;

public class NTowerRewardInfoDlg : NGuiBase
{
    public UILabel m_Caption;
    public NInfiniteRewardBlock m_Reward;

    protected int m_Floor = 0;
    protected NStageData m_StageData = null;

    bool m_NeedUpdate = false;
	// Use this for initialization
	protected override void Start()
    {
        base.Start();
        // Unforced, so this only draws if SetData ran before Start.
        UpdateGui();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    protected void Update()
    {
        UpdateGui();
    }
    /// <summary>
    /// bForce redraws even when no SetData call is pending. The flag is cleared before drawing, so
    /// each SetData produces one redraw.
    /// </summary>
    public void UpdateGui(bool bForce = false)
    {
        if (!bForce && !m_NeedUpdate)
        {
            return;
        }
        m_NeedUpdate = false;

        if (m_Caption != null)
        {
            m_Caption.text = string.Format(NUtil.Localize("Fomat_Infi_Floor"), m_Floor + 1);
        }
        if (m_Reward != null)
        {
            m_Reward.SetStageData(m_StageData, false);
        }
    }
    public void SetData(int floor, NStageData stageData)
    {
        m_Floor = floor;
        m_StageData = stageData;
        m_NeedUpdate = true;
    }
}
