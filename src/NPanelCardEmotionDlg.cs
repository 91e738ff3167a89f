using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Class : NPanelCardEmotionDlg
/// FileName : NPanelCardEmotionDlg.cs
/// description : 영웅 감정표현 게시물 인벤토리
/// </summary>
public class NPanelCardEmotionDlg : NGuiBase
{
	public static NPanelCardEmotionDlg sm_Instance = null;
	
	// 필요한 리소스 등록
	public UIScrollView m_CardUIScrollView;
	public UIGrid	m_CardUIGrid;
	public GameObject m_CardUIObject;

	public UIScrollView m_EmotionUIScrollView;
	public UIGrid	m_EmotionUIGrid;
	public GameObject m_EmotionUIObject;

	public NUpdateCardInstInfo m_UpdateCardInstInfo;		//<! 영웅 변경 Gui

	public UILabel m_txLevel;		//! 영웅 레벨

	protected NCardInstance m_CardInst;

	public NCardInstance CardInst
	{
		get { return m_CardInst; }
		set
		{
			m_CardInst = value;
			if (m_CardInst != null)
				UpdatePanelCardEmotionDlg();
		}
	}
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected virtual void Awake()
	{
		sm_Instance = this;
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected override void Start() 
	{
		base.Start();
	}
	
	/// <summary>
	/// default destructor
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// 실제 인벤토리 업데이트
	/// </summary>
	private void UpdatePanelCardEmotionDlg()
	{
		if (m_CardInst == null)
		{
			return;
		}

		// 영웅 정보
		if (m_UpdateCardInstInfo != null)
		{
			m_UpdateCardInstInfo.Card_Inst = m_CardInst;
		}

		// 영웅 레벨
		if (m_txLevel != null)
		{
			m_txLevel.text = string.Format("LV. {0}", m_CardInst.Level);
		}	

		NCardEmotionData cardEmotionData = null;
		if (NDataManager.sm_Instance != null)
		{
			cardEmotionData = NDataManager.sm_Instance.FindCardEmotionData(m_CardInst.CardData.m_CardGroup);
		}
		if (cardEmotionData == null)
		{
			return;
		}
		
		if (m_EmotionUIObject != null && m_EmotionUIGrid != null)
		{
			List<NCardEmotionData.NCardEmotion> emotionList = cardEmotionData.m_EmotionList;

			// Sorts the shared list in place by level, then by enum order, so the data manager's
			// list order changes as well.
			emotionList.Sort(delegate(NCardEmotionData.NCardEmotion e1, NCardEmotionData.NCardEmotion e2)
			{
				if (e1 == null || e2 == null)
				{
					return 0;
				}

				if (e1.m_Level > e2.m_Level)		return 1;
				if (e1.m_Level < e2.m_Level)		return -1;
				if (e1.m_Emotion > e2.m_Emotion)	return 1;
				if (e1.m_Emotion < e2.m_Emotion)	return -1;

				return 0;
			});

			for (int c = m_EmotionUIGrid.transform.childCount - 1; c >= 0; c--)
			{
				Transform child = m_EmotionUIGrid.transform.GetChild(c);
				if (child.gameObject != m_EmotionUIObject)
				{
					// Taken off the grid at once, since Destroy waits for the end of the frame and
					// Reposition below would still lay the old rows out.
					child.parent = null;
					Destroy(child.gameObject);
				}
			}

			for (int i = 0; i < emotionList.Count; i++)
			{
				NCardEmotionData.NCardEmotion emotionData = emotionList[i];
				if (emotionData == null)
				{
					continue;
				}

				// Earlier rows are removed above, so setting CardInst again rebuilds the full set
				// of rows.
				GameObject cardEmotionObj = AddChild(m_EmotionUIGrid.gameObject, m_EmotionUIObject, false);
				if (cardEmotionObj == null)
				{
					continue;
				}

				// Points every drag handler in the row at this panel's scroll view so that
				// dragging a row scrolls the list.
				UIDragScrollView[] objList = cardEmotionObj.GetComponentsInChildren<UIDragScrollView>();
				if (objList != null) 
				{
					foreach (UIDragScrollView obj in objList) 
					{
						obj.scrollView = m_EmotionUIScrollView;
					}
				}

				NCardEmotionObj tempCardEmotion = cardEmotionObj.GetComponent<NCardEmotionObj>();
				if (tempCardEmotion != null)
				{
					tempCardEmotion.CardInst = m_CardInst;
					tempCardEmotion.CardEmotion = emotionData;
				}
			}

			// Reposition lays out the new rows, then ResetPosition scrolls back to the top.
			m_EmotionUIGrid.Reposition();
			
			if (m_EmotionUIScrollView != null)
			{
				m_EmotionUIScrollView.ResetPosition();
			}
		}
	}

	public void OnClick_OpenHelp()
	{
		if (NHelpInven.sm_Instance != null)
		{
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Emotion, 0);
		}
	}
}
