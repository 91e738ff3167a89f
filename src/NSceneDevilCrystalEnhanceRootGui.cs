using UnityEngine;

/// <summary>
/// Root of the devil crystal enhance scene: the crystal being enhanced (the session's chosen item)
/// and the material slot. After an enhance reply the slot is emptied and the crystal redrawn.
/// </summary>
public class NSceneDevilCrystalEnhanceRootGui : NSceneRootGuiBase
{
	public static NSceneDevilCrystalEnhanceRootGui	sm_Instance = null;

	public NUpdateItemInfo	m_BaseItemInfo;
	public NUpdateItemInfo	m_MatItemInfo;
	public GameObject		m_ResultEffect;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_ResultEffect != null)
			m_ResultEffect.SetActive(false);

		ClearMat();
		UpdateBaseItem();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void ClearMat()
	{
		if (m_MatItemInfo != null)
			m_MatItemInfo.Item_Inst = null;
	}

	/// <summary>
	/// Shows the enhanced crystal with its new enhance point and plays the result effect.
	/// </summary>
	public void UpdateResult()
	{
		UpdateBaseItem();

		if (m_ResultEffect != null)
		{
			m_ResultEffect.SetActive(false);
			m_ResultEffect.SetActive(true);
		}
	}

	void UpdateBaseItem()
	{
		if (m_BaseItemInfo == null || NSession.sm_Session == null || NItemInven.sm_Instance == null)
			return;

		m_BaseItemInfo.Item_Inst = NItemInven.sm_Instance.FindItemInst(NSession.sm_Session.m_SelectItemGuid);
	}
}
