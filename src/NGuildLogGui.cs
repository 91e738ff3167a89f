/*
 * Shows the guild's history as a scrolling list of rows, newest first. On start, and whenever
 * UpdateGuildLogGui is called, it reads NGuildInven's history list and gives each entry one
 * NGuildLogObjGui row, reusing inactive rows before creating new ones from m_Prefab. Dragging near
 * the end of the scroll range asks NGuildInven for more history and saves the scroll bar value, so
 * the next rebuild restores the view.
 */
using System.Collections.Generic;
using UnityEngine;

// 길드 로그 GUI
public class NGuildLogGui : NGuiBase
{
	public static NGuildLogGui sm_Instance = null;

	public UIScrollView m_UIScrollView;
	public UIGrid m_UIGrid;
	public GameObject m_Prefab;
	/// <summary>
	/// Scroll bar value saved by OnDragFinished and put back after each rebuild; it starts at 0.
	/// </summary>
	float mLastScrollVertical;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if( NGuildInven.sm_Instance != null ) // 길드 정보받은 후
		{
			if(NGuildInven.sm_Instance.Request_GuildHistory(false) == false) // 길드로그 못받아왔다면
			{
				UpdateGuildLogGui(); // 콘텐츠 활성화
			}
		}
	}

	/// <summary>
	/// Subscribes here and unsubscribes in OnDisable, so the handler is attached once per enable.
	/// </summary>
	void OnEnable()
	{
		if( m_UIScrollView != null )
		{
			m_UIScrollView.onDragFinished += OnDragFinished;
		}
	}

	void OnDisable()
	{
		if( m_UIScrollView != null )
		{
			m_UIScrollView.onDragFinished -= OnDragFinished;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	NGuildLogObjGui FindGuildLogObjGui(NetGuildHistory netGuildHistory)
	{
		for( int i=0; i<m_UIGrid.transform.childCount; ++i)
		{
			Transform child = m_UIGrid.transform.GetChild(i);
			if( child == null )
				continue;
			
			NGuildLogObjGui logGui = child.GetComponent<NGuildLogObjGui>();
			// Only active rows count, so rows hidden at the start of a rebuild are reused as blank
			// cells instead of being treated as already showing an entry.
			if( netGuildHistory == logGui.GuildHistory && child.gameObject.activeInHierarchy == true )
			{
				return logGui;
			}
		}

		return null;
	}

	// 콘텐츠 활성화
	public void UpdateGuildLogGui()
	{
		if( NGuildInven.sm_Instance == null || m_UIGrid == null )
			return;

		NGuiBase.UnActiveChild(m_UIGrid.transform);

		List<NetGuildHistory> guildHistoryList = NGuildInven.sm_Instance.GuildHistoryList;
		if (guildHistoryList == null)
			return;

		// Sorts NGuildInven's own list in place by reg_time, descending: entries at 9 and 5 end up
		// in the order 9, 5.
		guildHistoryList.Sort((NetGuildHistory s1, NetGuildHistory s2) =>
		                    {
			if( s1.reg_time > s2.reg_time )
				return -1;
			else if( s1.reg_time < s2.reg_time )
				return 1;
			return 0;
		});

		for( int i = 0; i < guildHistoryList.Count; ++i)
		{
			NetGuildHistory netGuildHistory = guildHistoryList[i];
			if( netGuildHistory == null )
				continue;

			NGuildLogObjGui logGui = FindGuildLogObjGui( netGuildHistory );
			if( logGui != null ) // 추가한 상태
				continue;

			GameObject cellGameObject = NGuiBase.GetUnActiveChild<NGuildLogObjGui>(m_UIGrid.transform);
			if( cellGameObject == null )
				cellGameObject = NGuiBase.AddChild(m_UIGrid.gameObject, m_Prefab, false);
			if( cellGameObject == null )
				continue;
			
			NGuildLogObjGui cellGui =  cellGameObject.GetComponent<NGuildLogObjGui>();
			if( cellGui != null )
			{
				UIRect uiRectGui = cellGui.GetComponent<UIRect>();
				// Stretches the row to the scroll view's left and right edges once;
				// SetAnchor(null) then drops the anchors so the grid can place the row freely.
				uiRectGui.leftAnchor.target = m_UIScrollView.transform;
				uiRectGui.rightAnchor.target = m_UIScrollView.transform;
				uiRectGui.ResetAnchors();
				uiRectGui.UpdateAnchors();
				uiRectGui.SetAnchor((Transform)null);
				cellGui.GuildHistory = netGuildHistory;
			}
		}
		
		m_UIGrid.Reposition();

		if( m_UIScrollView != null )
		{
			// The saved scroll bar value is reapplied after ResetPosition, so loading another page
			// does not jump the list back to the top.
			m_UIScrollView.ResetPosition();

			if (m_UIScrollView.verticalScrollBar != null)
			{
				m_UIScrollView.verticalScrollBar.value = mLastScrollVertical;
			}
		}
	}

	void OnDragFinished()
	{
		if( m_UIScrollView != null )
		{
			if (m_UIScrollView.verticalScrollBar != null )
			{
				// A value past 0.9 counts as reaching the end of the list.
				if (m_UIScrollView.verticalScrollBar.value > 0.9f)
				{
					// 다음 폐이지를 요청한다.
					mLastScrollVertical = m_UIScrollView.verticalScrollBar.value;

					if( NGuildInven.sm_Instance != null )
					{
						NGuildInven.sm_Instance.Request_GuildHistory(false);
					}
				}
			}
		}
	}
}
