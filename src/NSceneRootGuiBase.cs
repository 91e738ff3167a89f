/*
 * Base for a scene's root GUI. It publishes the latest instance statically, finds the enclosing
 * NGUI UIRoot in Start, and on iPhone X raises the listed bottom widgets. It also offers a shared
 * click throttle that subclasses call before handling taps.
 */
using UnityEngine;
public class NSceneRootGuiBase : MonoBehaviour
{
	public static NSceneRootGuiBase sm_BaseInstance;
	public UIRoot UiRoot
	{
		get { return m_UiRoot; }
	}
	protected UIRoot m_UiRoot;

	public UIWidget[] m_BottomList;

	protected virtual void Awake()
	{
		sm_BaseInstance = this;
	}

	protected virtual void Start()
	{
		// UiRoot stays null until Start has run.
		m_UiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);

		if(NConfigManager.sm_bIPhoneX)
			UpdateBottomIPhoneX();
	}
	
	protected virtual void OnDestroy()
	{
		sm_BaseInstance = null;
	}

	protected void UpdateBottomIPhoneX()
	{
		if(m_BottomList!=null)
		{
			for(int i=0;i< m_BottomList.Length; ++i)
			{
				UIWidget item = m_BottomList[i];
				
				if(item==null) continue;

				if(item.bottomAnchor != null)
					item.bottomAnchor.absolute += Mathf.FloorToInt( Screen.height * 0.05f);

				// Deactivating and reactivating the object runs OnDisable and OnEnable on its
				// components.
				item.gameObject.SetActive(false);
				item.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns false while a global wait is pending. Otherwise it starts a new wait, using waitTime
	/// or 0.2 seconds by default, and returns true. Without a manager, every call returns true.
	/// </summary>
	protected bool GetClickAble(float waitTime = 0)
	{
		if (NManagerBase.sm_BaseInstance != null)
		{
			if (NManagerBase.sm_BaseInstance.GlobalClickWaitTime > 0)
				return false;

			if (waitTime > 0)
			{
				NManagerBase.sm_BaseInstance.GlobalClickWaitTime = waitTime;
			}
			else
			{
				NManagerBase.sm_BaseInstance.GlobalClickWaitTime = 0.2f;
			}
		}
		return true;
	}
}
