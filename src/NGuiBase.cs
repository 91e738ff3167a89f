/*
 * Base panel for NGUI screens. At Start it plays an open sound and lifts bottom-anchored widgets
 * on iPhone X, closes either by starting close tweens or by destroying itself at once, and tells
 * the manager when it is destroyed. Its static helpers pool child objects under containers by
 * deactivating them, handing them out again or moving them to another parent. They also open
 * dialogs through the manager while closing the lobby folder toggles, and apply a shared click
 * cooldown.
 */
using UnityEngine;

public class NGuiBase : MonoBehaviour 
{
	/// <summary>
	/// Instantiates resObj under parents through NGUITools; BringForward is called only when an
	/// object was created and the flag is set.
	/// </summary>
	public static GameObject AddChild(GameObject parents, GameObject resObj, bool forceBringForward = false)
	{
		GameObject go = NGUITools.AddChild(parents, resObj);
		if (go != null && forceBringForward)
		{
			BringForward(go);
		}
		return go;
	}
	public static void BringForward(GameObject go)
	{
	}

	public TweenAlpha[] m_CloseAlpahList = null;
	public TweenPosition m_ClosePos = null;
	
	public AudioClip	m_OpenSound = null;
	public AudioClip	m_CloseSound = null;
	
	// 패널 닫기
	protected bool		m_WillClose = false;

	/// <summary>
	/// Bottom-anchored widgets that are lifted on iPhone X screens.
	/// </summary>
	public UIWidget[] m_BottomList = null;
	
	protected virtual void Start()
	{
		PlayOpenSound();
		UpdateBottomIPhoneX();
	}
	/// <summary>
	/// Lets the manager release this panel; the call is skipped when no manager instance exists.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.OnDestroyGui(this);
	}
	

	/// <summary>
	/// Adds 5% of the screen height, rounded down, to each bottom anchor's absolute offset; for
	/// example, a 2436 px tall screen gives floor(121.8) = 121 px. The offset is added again on
	/// every call. Each widget is then turned off and on, so its disable and enable callbacks run
	/// after the change.
	/// </summary>
	public void UpdateBottomIPhoneX()
	{
		if(!NConfigManager.sm_bIPhoneX)
			return;
		
		if(m_BottomList != null)
		{
			for(int i = 0; i < m_BottomList.Length; i++)
			{
				UIWidget widget = m_BottomList[i];
				if(widget == null)
					continue;

				if(widget.bottomAnchor != null)
					widget.bottomAnchor.absolute += Mathf.FloorToInt(Screen.height * 0.05f); 

				widget.gameObject.SetActive(false);
				widget.gameObject.SetActive(true);
			}
		}
	}
	
	public virtual void OnNotify_Close()
	{
		GameObject.Destroy(gameObject);
	}
	public virtual void OnNotify_UnActive()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Once a close tween has started, m_WillClose turns further clicks into no-ops, and this
	/// method no longer destroys the panel. The panel is destroyed right away only when no tween is
	/// assigned, and m_WillClose is set only if at least one non-null tween exists. The close sound
	/// plays in both cases.
	/// </summary>
	public virtual void OnClick_Close()
	{
		// 닫기 연출
		if (m_WillClose)
		{
			return;
		}
		if (m_CloseAlpahList != null)
		{
			foreach(TweenAlpha alpha in m_CloseAlpahList)
			{
				if (alpha == null)
				{
					continue;
				}
				alpha.tweenFactor = 0.0f;
				alpha.enabled = true;
				m_WillClose = true;
			}
		}
		
		if (m_ClosePos != null)
		{
			m_ClosePos.tweenFactor = 0.0f;
			m_ClosePos.enabled = true;
			m_WillClose = true;
		}
		
		if (!m_WillClose)
		{
			OnNotify_Close();
		}
		
		PlayCloseSound();
	}
	public virtual void PlayOpenSound()
	{
		if (NAudioManager.sm_Instance != null && m_OpenSound != null)
			NAudioManager.sm_Instance.Play(m_OpenSound, Vector3.zero, name, NAudioManager.AudioKind.oneshot);
	}
	public virtual void PlayCloseSound()
	{
		if (NAudioManager.sm_Instance != null && m_CloseSound != null)
			NAudioManager.sm_Instance.Play(m_CloseSound, Vector3.zero, name, NAudioManager.AudioKind.oneshot);
	}
	
	/// <summary>
	/// The option dialog is pushed only if none exists yet, but both lobby folder toggles are
	/// closed either way; OpenPostDlg and OpenChatDlg follow the same pattern.
	/// </summary>
	public virtual void OpenOptionDlg()
	{
		if (NGameOptionGui.sm_Instance == null)
		{
			if( NManagerBase.sm_BaseInstance != null )
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/etc/NGameOptionDlgPreFab.prefab");
		}

		if (NSceneLobbyRootGui.sm_Instance != null)
		{
			if (NSceneLobbyRootGui.sm_Instance.m_TgFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value = false;
			}
			if (NSceneLobbyRootGui.sm_Instance.m_TgRtFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value = false;
			}
			
		}
	}

	public virtual void OpenPostDlg()
	{
		// 포스트 박스
		if (NPostBoxGui.sm_NPostBoxGui == null)
		{
			if( NManagerBase.sm_BaseInstance != null )
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostBoxPrefab.prefab");
		}
		if (NSceneLobbyRootGui.sm_Instance != null)
		{
			if (NSceneLobbyRootGui.sm_Instance.m_TgFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value = false;
			}
			if (NSceneLobbyRootGui.sm_Instance.m_TgRtFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value = false;
			}
		}
	}

	public virtual void OpenChatDlg()
	{
		
		// 채팅창
		if (NChatWindowGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/chat/NChatWindowV3PreFab.prefab");
		}
		
		if (NSceneLobbyRootGui.sm_Instance != null)
		{
			if (NSceneLobbyRootGui.sm_Instance.m_TgFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgFolder.value = false;
			}
			if (NSceneLobbyRootGui.sm_Instance.m_TgRtFolder != null &&
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value)
			{
				NSceneLobbyRootGui.sm_Instance.m_TgRtFolder.value = false;
			}
		}
	}
	
	public virtual void OnSpawnGui(NPlayer nPlayer, float duration, float smoothDestroyTime)
	{

	}
	
	public static void UnActiveChild(UIGrid grid)
	{
		if (grid == null)
		{
			return;
		}
		UnActiveChild(grid.transform);
	}
	/// <summary>
	/// The transform is reset before the child is hidden, so a reused child comes back at the local
	/// origin with identity rotation and unit scale.
	/// </summary>
	public static void UnActiveChild(Transform tr)
	{
		if (tr == null)
		{
			return;
		}
		
		for (int i=0; i<tr.childCount; ++i)
		{
			GameObject child = tr.GetChild(i).gameObject;
			if (child != null)
			{
				if (child.activeSelf)
				{
					child.transform.localPosition = Vector3.zero;
					child.transform.localRotation = Quaternion.identity;
					child.transform.localScale = Vector3.one;
					child.SetActive(false);
				}
			}
		}
	}
	
	public static GameObject GetUnActiveChild(UIGrid grid)
	{
		if (grid == null)
		{
			return null;
		}
		return GetUnActiveChild(grid.transform);
	}

	/// <summary>
	/// Activates and returns the first inactive child, or returns null when every child is active;
	/// together with UnActiveChild this works as a simple pool.
	/// </summary>
	public static GameObject GetUnActiveChild(Transform tr)
	{
		if (tr == null)
		{
			return null;
		}
		for (int i=0; i<tr.childCount; ++i)
		{
			GameObject child = tr.GetChild(i).gameObject;
			if (child != null)
			{
				if (!child.activeSelf)
				{
					child.SetActive(true);
					return child;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Empties the container. While playing with a _parent, each child is moved to _parent, reset,
	/// and has its drag scroll disabled. Without a _parent, each child is detached and destroyed.
	/// In edit mode, children are destroyed immediately.
	/// </summary>
	public static void UnActiveChildAll(Transform _parent, Transform container)	
	{
		if (container == null)
		{
			return;
		}

		bool isPlaying = Application.isPlaying;
		while (container.childCount != 0)
		{
			// The loop always takes child 0, so each branch must remove that child from the
			// container or the loop would never end.
			Transform child = container.GetChild(0);
			if (isPlaying)
			{
				if (_parent != null)
				{
					UIDragScrollView dragScrollView = child.GetComponent<UIDragScrollView>();
					if (dragScrollView != null)
					{
						dragScrollView.enabled = false;
					}
					
					if (child.parent != _parent)
					{
						child.parent = _parent;
					}

					child.localPosition = Vector3.zero;
					child.localRotation = Quaternion.identity;
					child.localScale = Vector3.one;
				}
				else
				{
					// Destroy is deferred to the end of the frame, so the child is detached first
					// to make childCount drop now.
					child.parent = null;
					Destroy(child.gameObject);
				}
			}
			else
			{
				DestroyImmediate(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Returns the container's first child whatever its active state, or instantiates the prefab
	/// when the container has no children. It re-enables the drag scroll that UnActiveChildAll
	/// disabled.
	/// </summary>
	public static GameObject GetUnActiveChild(Transform container, GameObject prefab)
	{
		GameObject childObj = null;
		if (container != null && container.transform.childCount > 0)
		{
			childObj = container.transform.GetChild(0).gameObject;
		}
		
		if (childObj == null && prefab != null && container != null)
		{
			childObj = AddChild(container.gameObject, prefab);
		}

		if (childObj != null)
		{
			UIDragScrollView dragScrollView = childObj.GetComponent<UIDragScrollView>();
			if (dragScrollView != null)
			{
				dragScrollView.enabled = true;
			}
		}
		return childObj;
	}
	
	/// <summary>
	/// Behaves exactly like the non-generic overload above.
	/// </summary>
	public static GameObject GetUnActiveChild<T>(Transform container, GameObject prefab) where T : MonoBehaviour
	{
		GameObject childObj = null;
		if (container != null && container.transform.childCount > 0)
		{
			childObj = container.transform.GetChild(0).gameObject;
		}
		
		if (childObj == null && prefab != null && container != null)
		{
			childObj = AddChild(container.gameObject, prefab);
		}
		if (childObj != null)
		{
			UIDragScrollView dragScrollView = childObj.GetComponent<UIDragScrollView>();
			if (dragScrollView != null)
			{
				dragScrollView.enabled = true;
			}
		}
		return childObj;
	}
	
	// group에 childe중에서 T로 지정된 객체 중 비활성화된 객체의 컴포넌트를 들고 온다.
	public static GameObject GetUnActiveChild<T>(Transform group) where T : MonoBehaviour
	{
		// An inactive child without a T component is skipped, so only children carrying T are
		// activated and returned.
		if (group == null)
		{
			return null;
		}
		
		for (int i=0; i<group.childCount; ++i)
		{
			GameObject child = group.GetChild(i).gameObject;
			if (child != null && child.activeSelf == false)
			{
				T comp = child.GetComponent<T>();
				if (comp == null)
				{
					continue;
				}
				child.SetActive(true);
				return child;
			}
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Shared click cooldown: it returns false while the manager's GlobalClickWaitTime is above
	/// zero. Otherwise it arms that timer with waitTime, or 0.2 s when waitTime is not positive,
	/// and returns true. With no manager instance, it always returns true.
	/// </summary>
	public static bool GetClickAble(float waitTime=0.0f)
	{
		if (NManagerBase.sm_BaseInstance != null)
		{
			if (NManagerBase.sm_BaseInstance.GlobalClickWaitTime > 0.0f)
			{
				return false;
			}
			if (waitTime > 0.0f)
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
