/*
 * Shows one step of an event mission achievement. The slot holds its own data key and step and
 * compares them with the achievement unit's step to show or hide the mission objects, the reward
 * marker and the shortcut button. Steps up to one past the unit's current step show their missions
 * and allow the detail dialog.
 */
using UnityEngine;

public class NEventMissionObjGui : NAchieveObjectGui 
{
    public GameObject[] m_Mission;
    public GameObject   m_Reward;

    public Transform    m_MoveTarget;

    private int m_DataKey;
	public override int DataKey
	{
		get { return m_DataKey; }
		set { m_DataKey = value; }
	}
    private ushort m_Step;
	public override ushort Step
	{
		get { return m_Step; }
		set { m_Step = value; }
	}
	
	public override NAchieveState State
	{
		get
		{
			if (Unit != null)
			{
				if(Unit.Step > Step) return NAchieveState.Rewarded;
				if(Unit.Step < Step) return NAchieveState.None;
			}
			return base.State;
		}
	}
	
	public override void UpdateGui()
	{
		base.UpdateGui();
		
		bool isHide = true;
		if (Unit != null)
		{
			// Missions are shown up to one step ahead. E.g. at unit step 2, steps 0 through 3 are
			// shown and step 4 is hidden.
			isHide = Unit.Step + 1 >= Step;
		}
		
		if (m_Mission != null)
		{
			for(int n=0; n < m_Mission.Length; ++n)
			{
                if (m_Mission[n] != null)
                {
				    m_Mission[n].SetActive(isHide);
                }
			}
		}

        if (m_Reward != null)
        {
            // Complete can only come from the base state, which State consults only when the unit
            // is on this exact step.
            m_Reward.SetActive(State == NAchieveState.Complete);
        }

		bool bShortcut = false;
		if (Unit != null)
			bShortcut = Step <= Unit.Step;
        
		if (m_Shortcut != null)
		{
			m_Shortcut.enabled = bShortcut;
			m_Shortcut.SetState(bShortcut ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);	
		}
	}

	public void OnClick_Detail()
	{
		bool isHide = true;
		if (Unit != null)
		{
			isHide = Unit.Step + 1 >= Step;
		}
		// Clicks on hidden steps are ignored.
		if (!isHide)
			return;
		
		NAchieveDetailDlgGui guiDlg = null;
		if (NAchieveDetailDlgGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
		{
			GameObject gui = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/achievement/NAchieveDetailDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			
			if (gui != null)
				guiDlg = gui.GetComponent<NAchieveDetailDlgGui>();
		}
		
		if (guiDlg != null)
		{
			guiDlg.UpdateGui(Unit, Step);
		}
	}
}
