using UnityEngine;

/// <summary>
/// Screen that blocks input while a deck is being spawned, with a message and a progress slider
/// that the spawn code steps with AddSlider. Only one is open at a time.
/// </summary>
public class NLoadingBlockGui : NGuiBase
{
	public static NLoadingBlockGui	sm_Instance = null;

	public UILabel	m_TxMessage;
	public UISlider	m_Slider;

	protected int	m_SliderMax = 0;
	protected int	m_SliderCount = 0;

	protected void Awake()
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
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// blockType picks the layout: 0 the plain block, 1 and 2 the other two block prefabs.
	/// </summary>
	public static NLoadingBlockGui OpenLoadingBlockGui(string text, int blockType = 0)
	{
		CloseLoadingBlockGui();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		string path = NConstants.NLoadingBlockGui_Path;
		if (blockType == 1)
			path = NConstants.NLoadingBlockGui2_Path;
		else if (blockType == 2)
			path = NConstants.NLoadingBlockGui3_Path;

		GameObject blockObj = NManagerBase.sm_BaseInstance.CreateGui(path);
		if (blockObj == null)
			return null;

		NLoadingBlockGui block = blockObj.GetComponent<NLoadingBlockGui>();
		if (block == null)
			block = blockObj.AddComponent<NLoadingBlockGui>();

		sm_Instance = block;

		if (block.m_TxMessage != null)
			block.m_TxMessage.text = text;

		block.m_SliderMax = 0;
		block.m_SliderCount = 0;
		block.UpdateSlider();
		return block;
	}

	public static void CloseLoadingBlockGui()
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}
	}

	public static void SetSliderMax(int sliderMax)
	{
		if (sm_Instance == null)
			return;

		sm_Instance.m_SliderMax = sliderMax;
		sm_Instance.m_SliderCount = 0;
		sm_Instance.UpdateSlider();
	}

	/// <summary>
	/// One more step done; the slider stops at its maximum.
	/// </summary>
	public static void AddSlider()
	{
		if (sm_Instance == null)
			return;

		if (sm_Instance.m_SliderCount < sm_Instance.m_SliderMax)
			sm_Instance.m_SliderCount++;

		sm_Instance.UpdateSlider();
	}

	void UpdateSlider()
	{
		if (m_Slider == null)
			return;

		m_Slider.value = m_SliderMax > 0 ? (float)m_SliderCount / m_SliderMax : 0.0f;
	}
}
