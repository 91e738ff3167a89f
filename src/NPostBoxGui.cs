/*
 * Shows the mailbox: the shown tab's post group in one grid and the letter group in a second grid,
 * both built from the post inventory. Start asks the inventory for the post list and draws
 * straight away. UpdateGui rebuilds both grids, reusing inactive rows before it adds new ones from
 * the prefab. Updates for removal and reading by guid touch only the matching rows instead of
 * rebuilding, and each ends in UpdateNewMark, which scans the inventory once for each tab mark.
 * Taking posts sends every guid of one group to the session in a single request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mailbox: one tab per post group (gifts, stamina, honor, lotteries) listed in m_Grid, and the
/// letters listed in m_LetterGrid. Rows are NPostObjectGui entries; the tabs carry a new mark
/// while an unread post of their group waits.
/// </summary>
public class NPostBoxGui : NGuiBase
{
	public static NPostBoxGui	sm_NPostBoxGui = null;

	public UIScrollView	m_ScrollView;
	public UIGrid		m_Grid;
	public UIGrid		m_LetterGrid;
	public GameObject	m_PostPrefab;
	public GameObject	m_NoPost;
	// Indexed by POST_GROUP.
	public GameObject[]	m_TabNewMarks;

	/// <summary>
	/// OnClick_Tab refuses the letter group, so this tab never shows letters; they have their own
	/// grid.
	/// </summary>
	protected POST_GROUP	m_Tab = POST_GROUP.GIFT;

	protected void Awake()
	{
		sm_NPostBoxGui = this;
	}

	protected override void Start()
	{
		base.Start();

		// The reply redraws the box.
		if (NPostInven.sm_Instance != null)
			NPostInven.sm_Instance.Request_GetPostList(true);

		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_NPostBoxGui == this)
			sm_NPostBoxGui = null;
	}

	public void OnClick_Tab(int postGroup)
	{
		// Bounds guard: for example, a value equal to MAX or a negative value changes nothing.
		if (postGroup < 0 || postGroup >= (int)POST_GROUP.MAX || postGroup == (int)POST_GROUP.LETTER)
			return;

		m_Tab = (POST_GROUP)postGroup;
		UpdateGui();
	}

	/// <summary>
	/// Takes every post of the shown tab.
	/// </summary>
	public void OnClick_TakeAll()
	{
		TakeGroup(m_Tab);
	}

	public void OnClick_TakeAllLetter()
	{
		TakeGroup(POST_GROUP.LETTER);
	}

	void TakeGroup(POST_GROUP postGroup)
	{
		if (NPostInven.sm_Instance == null || NSession.sm_Session == null)
			return;

		List<ulong> guids = new List<ulong>();
		// Null entries are skipped, and an empty group sends no request at all.
		foreach (NPostInstance post in NPostInven.sm_Instance.GetPostInstance(postGroup))
		{
			if (post != null)
				guids.Add(post.m_PostGuid);
		}

		if (guids.Count > 0)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostTake(guids.ToArray(), true, postGroup == POST_GROUP.LETTER));
	}

	/// <summary>
	/// Rebuilds both lists from the post inventory, the newest expiry last.
	/// </summary>
	public void UpdateGui()
	{
		// Only the tab grid's count drives the no-post notice; an empty letter grid does not show
		// it.
		int count = FillGrid(m_Grid, m_Tab);
		FillGrid(m_LetterGrid, POST_GROUP.LETTER);

		if (m_NoPost != null)
			m_NoPost.SetActive(count == 0);

		if (m_ScrollView != null)
			m_ScrollView.ResetPosition();

		UpdateNewMark();
	}

	int FillGrid(UIGrid grid, POST_GROUP postGroup)
	{
		if (grid == null)
			return 0;

		// Rows are hidden rather than destroyed, so they can be reused below.
		NGuiBase.UnActiveChild(grid);

		if (NPostInven.sm_Instance == null)
			return 0;

		// The copy is sorted, so the inventory's own list keeps its order.
		List<NPostInstance> posts = new List<NPostInstance>(NPostInven.sm_Instance.GetPostInstance(postGroup));
		// Ascending by expiry: expiries 300, 100 and 200 are shown as 100, 200, 300.
		posts.Sort((a, b) => a.m_PostExpireTime.CompareTo(b.m_PostExpireTime));

		int count = 0;
		foreach (NPostInstance post in posts)
		{
			// An inactive row is reused first; the prefab is added only when none is left.
			GameObject obj = NGuiBase.GetUnActiveChild<NPostObjectGui>(grid.transform);
			if (obj == null && m_PostPrefab != null)
				obj = NGuiBase.AddChild(grid.gameObject, m_PostPrefab);
			if (obj == null)
				continue;

			NPostObjectGui postGui = obj.GetComponent<NPostObjectGui>();
			if (postGui != null)
			{
				postGui.m_PostBoxGui = this;
				// The row fills itself in a coroutine on its own object, so its content can appear
				// after this method returns.
				postGui.StartCoroutine(postGui.Update_SetPostInst(post));
			}
			++count;
		}

		grid.Reposition();
		return count;
	}

	/// <summary>
	/// The next page of mail, while the last page came full.
	/// </summary>
	public IEnumerator UpdateNextPostList()
	{
		// Waits one frame before asking for the next page.
		yield return null;

		if (NPostInven.sm_Instance != null)
			NPostInven.sm_Instance.Request_GetPostList(false);
	}

	public void UpdateGuiBySession()
	{
		UpdateGui();
	}

	public void UpdateGuiByRemove(ulong[] guids)
	{
		// Only the tab grid is touched here; letters go through UpdateGuiByRemoveForLetter.
		RemoveRows(m_Grid, guids);

		// Active rows are counted because hidden rows left in the pool still sit under the grid.
		if (m_NoPost != null && m_Grid != null)
			m_NoPost.SetActive(CountActiveRows(m_Grid) == 0);

		UpdateNewMark();
	}

	public void UpdateGuiByRemoveForLetter(ulong[] guids)
	{
		RemoveRows(m_LetterGrid, guids);
		UpdateNewMark();
	}

	void RemoveRows(UIGrid grid, ulong[] guids)
	{
		if (grid == null || guids == null)
			return;

		// Matches are collected first because detaching a child while looping would shift the
		// child indexes and skip rows.
		List<Transform> removeList = new List<Transform>();
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			Transform child = grid.transform.GetChild(i);
			NPostObjectGui postGui = child.GetComponent<NPostObjectGui>();
			// Inactive pooled rows are skipped, since they may still hold the guid of an earlier
			// post.
			if (postGui != null && child.gameObject.activeSelf && System.Array.IndexOf(guids, postGui.GetPostGuid()) >= 0)
				removeList.Add(child);
		}

		foreach (Transform child in removeList)
			RemoveChildGui(child);

		grid.Reposition();
	}

	static int CountActiveRows(UIGrid grid)
	{
		int count = 0;
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			if (grid.transform.GetChild(i).gameObject.activeSelf)
				++count;
		}
		return count;
	}

	/// <summary>
	/// Read posts lose their unread mark.
	/// </summary>
	public void UpdateGuiByRead(ulong[] guids)
	{
		if (guids == null)
			return;

		foreach (UIGrid grid in new UIGrid[] { m_Grid, m_LetterGrid })
		{
			if (grid == null)
				continue;

			for (int i = 0; i < grid.transform.childCount; ++i)
			{
				NPostObjectGui postGui = grid.transform.GetChild(i).GetComponent<NPostObjectGui>();
				if (postGui != null && postGui.m_UnReadMark != null && System.Array.IndexOf(guids, postGui.GetPostGuid()) >= 0)
					postGui.m_UnReadMark.SetActive(false);
			}
		}

		UpdateNewMark();
	}

	public void RemoveChildGui(Transform child)
	{
		if (child == null)
			return;

		// Destroy takes effect only at the end of the frame, so the row is detached first, letting
		// Reposition and CountActiveRows stop counting it at once.
		child.parent = null;
		Destroy(child.gameObject);
	}

	public void UpdateNewMark()
	{
		if (m_TabNewMarks == null)
			return;

		// Each mark index is cast to POST_GROUP, so the array order must follow the enum.
		for (int i = 0; i < m_TabNewMarks.Length; ++i)
		{
			if (m_TabNewMarks[i] == null)
				continue;

			bool isNew = false;
			if (NPostInven.sm_Instance != null)
			{
				// A mark turns on as soon as one unread post is found in its group.
				foreach (NPostInstance post in NPostInven.sm_Instance.GetPostInstance((POST_GROUP)i))
				{
					if (post != null && post.m_IsRead == false)
					{
						isNew = true;
						break;
					}
				}
			}
			m_TabNewMarks[i].SetActive(isNew);
		}
	}
}
