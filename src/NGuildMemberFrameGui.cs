/*
 * Builds the guild member list inside a scroll view. It reads the sort choice from the popup and
 * the high/low toggle, sorts the guild's own member list in place through static settings on
 * GameSort.SortTool, and adds one row per member while counting today's attendances. Start fills
 * the popup once. The static instance lets rows close this frame, and lets grade changes be pushed
 * into rows that already exist.
 */
using UnityEngine;
using System.Collections.Generic;
public class NGuildMemberFrameGui : NAddScrollViewItem
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no frame is alive.
	/// </summary>
	public static NGuildMemberFrameGui sm_Instance = null;
	public UILabel m_txAttendance;
	public UISprite m_NewMember;
	public UIPopupList m_PopupSort;
	public UIToggle m_HighLow;

	private GameSort.NGuildMemberSort m_Sort;
	/// <summary>
	/// Localized sort names already added; once this list holds any name, InitSort returns early so
	/// the popup is not filled a second time.
	/// </summary>
	private List<string> m_SortName = new List<string>();

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		InitSort();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	/// <summary>
	/// Walks the sort values from Authority up to but not including int 4 and skips any whose
	/// localized name is empty. The first non-empty name becomes the popup's selection; if every
	/// name is empty, the popup is set to an empty string.
	/// </summary>
	void InitSort()
	{
		if (m_PopupSort == null) return;
		
		if (m_SortName.Count > 0)
			return;

		string name = string.Empty;
		for (GameSort.NGuildMemberSort sort = GameSort.NGuildMemberSort.Authority; (int)sort < 4; ++sort)
		{
			string localize = NUtil.Localize(string.Format("GuildMemberSort_{0}", sort.ToString()));
			if (string.IsNullOrEmpty(localize)) continue;
			
			if (!m_SortName.Contains(localize))
				m_SortName.Add(localize);

			m_PopupSort.AddItem(localize);

			if (string.IsNullOrEmpty(name))
				name = localize;
		}

		m_PopupSort.Set(name, true);
	}

	public void UpdateGuildMemberFrameGui()
	{
		if (m_PopupSort != null && false == string.IsNullOrEmpty(m_PopupSort.value))
		{
			// The popup position is cast straight to the sort enum, so this relies on the popup
			// items appearing in enum order.
			int index = m_PopupSort.items.IndexOf(m_PopupSort.value);
			m_Sort = (GameSort.NGuildMemberSort)index;
		}
		// Defaults to high-to-low when no toggle is wired.
		bool high_low = true;
		if (m_HighLow != null)
			high_low = m_HighLow.value;

		// Hides the rows from the previous build before new ones are added.
		UnActiveChild();
		List<NetGuildMemberInfo> memberList = null;
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.MyGuildInst != null)
			memberList = NGuildInven.sm_Instance.MyGuildInst.Memebers;

		if (memberList != null)
		{
			// The sort comparer reads these static fields, so they must be set right before Sort;
			// the guild's own list is reordered, not a copy.
			GameSort.SortTool.sm_MemberSortHigh = high_low;
			GameSort.SortTool.sm_MemberSort = m_Sort;
			memberList.Sort(GameSort.SortTool.SortNetMember);

			int attendance_cnt = 0;
			for (int i = 0; i < memberList.Count; ++i)
			{
				NetGuildMemberInfo info = memberList[i];
				if (info == null)
					continue;

				GameObject obj = AddItemSelf();
				
				if (obj == null)
					continue;

				NGuildMemberObjectGui dlg = obj.GetComponent<NGuildMemberObjectGui>();
				if (dlg != null)
				{
					// Anchors the row to the scroll view's left and right edges, resolves the
					// anchors once, then clears them so the row keeps the computed width.
					UIRect rect = dlg.GetComponent<UIRect>();
					rect.leftAnchor.target = mScrollView.transform;
					rect.rightAnchor.target = mScrollView.transform;
					
					rect.ResetAnchors();
					rect.UpdateAnchors();
					rect.SetAnchor((Transform)null);
					
					dlg.m_MemberInfo = info;
					// Makes the row show its tax object.
					dlg.m_ShowTax = true;
					dlg.UpdateGuildMemberObjectGui();

					if (dlg.IsAttendence())
						attendance_cnt++;
				}
			}

			ResetPosition();

			if (m_txAttendance != null)
				m_txAttendance.text = string.Format("{0}/{1}", attendance_cnt, memberList.Count);
		}
	}

	/// <summary>
	/// Finds every grid row whose member has this user_seq, writes the new grade into that row's
	/// member info and redraws it. The list is not re-sorted.
	/// </summary>
	public void UpdaeGuildMemberGrade(ulong userSeq, NGuildGrade guild_member_grade)
	{
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			GameObject childObj = mGrid.transform.GetChild(i).gameObject;
			if (childObj == null)
				continue;
			
			NGuildMemberObjectGui dlg = childObj.GetComponent<NGuildMemberObjectGui>();
			if (dlg != null && dlg.m_MemberInfo != null && dlg.m_MemberInfo.user_seq == userSeq)
			{
				dlg.m_MemberInfo.guild_member_grade = guild_member_grade;
				dlg.UpdateGuildMemberObjectGui();
			}
		}
	}

	public void OnPopupList_MemberSort(UIPopupList popupList)
	{
        
	}

	/// <summary>
	/// Flips the toggle and rebuilds, so the current order reverses.
	/// </summary>
	public void OnClick_HighLow()
	{
		if (m_HighLow != null)
		{
			m_HighLow.value = !m_HighLow.value;
		}

		UpdateGuildMemberFrameGui();
	}
}
