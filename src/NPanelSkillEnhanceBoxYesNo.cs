/*
 * Shows a yes/no confirmation box for skill enhancement with the stone sprite, stone cost and gold
 * cost, runs the matching callback on a tap and then closes. A static reference keeps one box open
 * at a time, because a newly awoken box closes the previous one.
 */
using UnityEngine;

public class NPanelSkillEnhanceBoxYesNo : NGuiBase {
	public static NPanelSkillEnhanceBoxYesNo sm_Instance;
	
	public UISprite m_spSkillStone;
	public UILabel	m_lbStoneCost;
	public UILabel	m_lbGoldCost;

	[HideInInspector]public NEventDelegate m_EventYes;
	[HideInInspector]public NEventDelegate m_EventNo;

	/// <summary>
	/// Returns null when skillInfo is null, when the dialog can't be pushed, or when the dialog
	/// lacks this component. The gold cost uses thousands separators, so 12345 shows as 12,345 and
	/// 0 shows as an empty string.
	/// </summary>
	public static NPanelSkillEnhanceBoxYesNo OpenSkillEnhanceBoxYesNo(NSkillEnhanceInfo skillInfo, NEventDelegate yesEvent, NEventDelegate noEvent = null)
	{
		if(skillInfo == null)
			return null;

		NPanelSkillEnhanceBoxYesNo newObj = null;
		GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/skillenhance/NPanelSkillEnhanceBoxYesNo.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (dialog != null)
		{
			newObj = dialog.GetComponent<NPanelSkillEnhanceBoxYesNo>();
		}
		if (newObj != null)
		{
			if(newObj.m_spSkillStone && skillInfo.m_spSkillStone)
			{
				newObj.m_spSkillStone.atlas = skillInfo.m_spSkillStone.atlas;
				newObj.m_spSkillStone.spriteName = skillInfo.m_spSkillStone.spriteName;
			}

			if(newObj.m_lbStoneCost && skillInfo.m_lbStonCost)
				newObj.m_lbStoneCost.text = skillInfo.m_lbStonCost.text;

			if(newObj.m_lbGoldCost)
				newObj.m_lbGoldCost.text = string.Format("{0:#,###}",skillInfo.m_GoldCost);

			newObj.m_EventYes = yesEvent;
			newObj.m_EventNo = noEvent;

		}

		return newObj;
	}

	void Awake()
	{
		if (sm_Instance != null)
		{
			sm_Instance.CloseMessageBox();
		}
		
		sm_Instance = this;
	}
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
	}	
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (sm_Instance == this)
			sm_Instance = null;
	}
	
	public void CloseMessageBox()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}

		m_EventYes = null;
		m_EventNo = null;
		
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// The callback runs before the box is destroyed, so it can still read this panel's fields.
	/// </summary>
	public void OnClick_Yes()
	{
		if(m_EventYes != null)
			m_EventYes.Execute();

		CloseMessageBox();
	}
	public void OnClick_No()
	{
		if(m_EventNo != null)
			m_EventNo.Execute();

		CloseMessageBox();
	}
}
