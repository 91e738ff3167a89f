/*
 * Count picker for combining the item selected in NItemInven. ContinueCount is clamped between
 * CountMin and PossibleCountMax, which Start reads once from the selected combine data. The
 * buttons change the count and push it to the slider, while OnChange_Count refreshes the count
 * label and the gold cost. Combining writes the count back to the inventory, asks the item make
 * root GUI to send the request, and closes the panel.
 */
using UnityEngine;

public class NPanelItemCombineCountGui : NGuiBase
{
	public static NPanelItemCombineCountGui sm_Instance;

	public UILabel m_lbCount;
	public UISlider m_Slider;
	public UILabel m_lbGold;
	/// <summary>
	/// Set when code moves the slider, so the next OnChange_Count keeps the count already chosen
	/// instead of recomputing it from the slider value.
	/// </summary>
	private bool m_UpdateSlider;
	private bool m_Update = true;

	private int m_Count = 1; 
	public NItemData ItemData
	{
		get 
		{
			if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.SelectCombineData != null)
			{
				return NItemInven.sm_Instance.SelectCombineData.m_ItemData;
			}
			return null;
		}
	}
	public int ContinueCount 
	{
		get
		{
			return m_Count;
		}
		set
		{
			// For example, with a minimum of 1 and a maximum of 5, setting 7 stores 5 and setting
			// 0 stores 1.
			m_Count = Mathf.Clamp(value, CountMin, PossibleCountMax);
		}
	}
	public int CountMin 
	{
		get
		{
			// 0 when no combine target is selected, otherwise 1.
			return ItemData==null ? 0 : 1;
		}
	}
	public int PossibleCountMax {get;set;}

	public bool IsPossibleCombine
	{
		get
		{
			// True only when the chosen count is above PossibleCountMax.
			return ContinueCount > PossibleCountMax;
		}
	}


	void Awake()
	{
		sm_Instance = this;
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		// Read once, so later changes to the selection or the inventory are not reflected in the
		// maximum.
		PossibleCountMax = 0;
		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.SelectCombineData != null )
		{
			PossibleCountMax = NItemInven.sm_Instance.SelectCombineData.GetPossible_Count(NItemInven.sm_Instance.m_ItemMap);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_Update == false)
		{ return;}
		m_Update = false;

		UpdateSlider();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateSlider()
	{
		if (m_Slider == null)
		{ return; }
		m_UpdateSlider = true;
		// Slider position is the fraction of the maximum; for example, 2 of 4 gives 0.5.
		m_Slider.value = (float)ContinueCount / PossibleCountMax;
	}

	public void OnClick_Up()
	{
		ContinueCount++;
		UpdateSlider();
	}

	public void OnClick_Dn()
	{
		ContinueCount--;
		UpdateSlider();
	}

	public void OnClick_Min()
	{
		ContinueCount = CountMin;
		UpdateSlider();
	}

	public void OnClick_Max()
	{
		ContinueCount = PossibleCountMax;
		UpdateSlider();
	}

	public void OnChange_Count()
	{
		if (m_UpdateSlider == false)
		{
			float slider = m_Slider != null ? m_Slider.value : 0f;
			// Converts the slider back to a count by truncation: 0.5 with a maximum of 5 gives
			// 2.5, which becomes 2 before the clamp.
			ContinueCount = (int)(slider*PossibleCountMax);
		}
		m_UpdateSlider = false;

		if (m_lbCount != null)
		{
			m_lbCount.text = string.Format("{0}/{1}", ContinueCount, PossibleCountMax);
		}

		if (m_lbGold)
		{
			int gold = 0;
			if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.SelectCombineData != null)
			{
				gold = NItemInven.sm_Instance.SelectCombineData.GetGoldCost(ContinueCount);
			}
			m_lbGold.text = NUtil.GetMoneyString(gold.ToString());
		}
	}

	public void OnClick_Combine()
	{
		// Shows a message box and stops when the count is above what the materials allow.
		if (PossibleCountMax < ContinueCount)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_HeroEvo_NeedMaterialErr"), null, string.Empty );
			return;
		}

		TryItemCombine();
	}

	public void OnClick_Cancle()
	{
		OnClick_Close();
	}

	public void TryItemCombine()
    {
		if (NItemInven.sm_Instance)
		{
			NItemInven.sm_Instance.SelectCombineCnt = ContinueCount;
		}

		if (NSceneItemMakeRootGuiV3.sm_Instance !=null)
		{
       		NSceneItemMakeRootGuiV3.sm_Instance.SendCombine2();
		}

		OnClick_Close();
	}
}
