using UnityEngine;

/// <summary>
/// Text tooltip shown over a button (e.g. a skill's description). Only one is shown at a time;
/// opening another closes it.
/// </summary>
public class NTooltip : MonoBehaviour
{
	public static NTooltip	sm_Instance = null;

	public UILabel	m_TxTip;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	/// <summary>
	/// localPos places it relative to parent; without a parent it goes under the UI camera.
	/// useV2 picks the second tooltip layout.
	/// </summary>
	public static NTooltip OpenToolTip(string text, GameObject parent, Vector3 localPos, bool useV2)
	{
		CloseToolTip();

		string path = useV2 ? NConstants.NToolTipV2_Path : NConstants.NToolTip_Path;

		GameObject tipObj = null;
		if (parent != null)
		{
			GameObject prefab = AssetLoader.LoadAsset<GameObject>(path, true, GameLoad.CachingType.Mortality_LoadStep);
			if (prefab != null)
				tipObj = NGuiBase.AddChild(parent, prefab, true);
		}
		else if (NManagerBase.sm_BaseInstance != null)
		{
			tipObj = NManagerBase.sm_BaseInstance.CreateGui(path);
		}

		if (tipObj == null)
			return null;

		tipObj.transform.localPosition = localPos;

		NTooltip tooltip = tipObj.GetComponent<NTooltip>();
		if (tooltip == null)
			tooltip = tipObj.AddComponent<NTooltip>();

		sm_Instance = tooltip;
		if (tooltip.m_TxTip != null)
			tooltip.m_TxTip.text = text;

		return tooltip;
	}

	public static void CloseToolTip()
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}
	}
}
