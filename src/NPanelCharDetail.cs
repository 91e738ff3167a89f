using System.Collections;
using UnityEngine;

/// <summary>
/// Detail panel of one hero with its equipped items and its abilities; refreshed after an item is
/// equipped or taken off.
/// </summary>
public class NPanelCharDetail : MonoBehaviour
{
	public static NPanelCharDetail sm_Instance = null;

	public NItemInvenGui m_ItemInven = null;
	public NUpdateAbilityInfo m_Ability = null;

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		sm_Instance = null;
	}

	public IEnumerator ReflashPanelCharDetailCo()
	{
		if (m_ItemInven != null)
		{
			m_ItemInven.ReflashItemInven();
		}

		// The abilities are read after the item slots so they include the new equipment.
		yield return null;

		if (m_Ability != null && m_Ability.gameObject.activeSelf)
		{
			m_Ability.StartUpdateGuiCo();
		}
	}
}
