/*
 * Drives the adventure school dialog. It has one toggle tab per achievement type from Beginning to
 * Master, a grid with one row per detail step of the selected type, a detail view of the current
 * step, a final view of Master's last step, and finish icons for each tab. When
 * Request_AchieveList(false) does not return true, Start records the first open school achievement
 * in NConfigManager and turns on the first tab whose rewards are not all collected. Turning a
 * toggle on calls UpdateGui(int), which rebuilds the grid and the views. m_LastSelected and
 * LastStep carry the chosen tab and step between calls.
 */
using UnityEngine;
using System;

public class NAdventureSchoolDlgGui : NGuiBase
{
	public static NAdventureSchoolDlgGui sm_Instance = null;

	public UIToggle[] m_Toggles = null;
	public UIGrid m_Grid = null;
	public UIScrollView m_ScrollView = null;
	public GameObject m_ChildPrefab = null;

	protected int m_LastSelected
	{ get; set; }

	public NAdventureSchoolObjGui m_FinalView = null;
	public NAdventureSchoolObjGui m_DetailView = null;

	public GameObject[] m_FinishIcon = null;

	protected ushort LastStep
	{ get; set; }

	protected void Awake()
	{
		sm_Instance = this;
		LastStep = 0;
	}
	
	protected override void Start()
	{
		base.Start();
		UpdateGuiByAchieveList();

		// While a tutorial other than index 40 is playing, the dialog destroys itself right after
		// setting up.
		if (NTutorialManagerGui.sm_Instance != null &&
		    NTutorialManagerGui.sm_Instance.IsTutoPlaying() && NTutorialManagerGui.sm_Instance.TutoIndex != 40)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateGuiByAchieveList()
	{
		// Returns early when Request_AchieveList(false) returns true. Otherwise it works from the
		// list the inventory already holds.
		if (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.Request_AchieveList(false))
			return;

		UpdateLastSchool();
		Find_LastAchieveTab();
	}

	/// <summary>
	/// Stores the first achievement that is still in state None and belongs to the adventure
	/// school. If none is left, the stored index and step are not changed.
	/// </summary>
	private void UpdateLastSchool()
	{
		NAchieveInven.AchieveInstance lastSchool = NAchieveInven.sm_Instance.m_AchieveInstances.Find(s => s != null && s.State == NAchieveState.None && s.IsAdvSchoolAchieve);
		bool isAllFinished = lastSchool == null;
		if(lastSchool != null)
		{
			NConfigManager.LastSchoolIndex = (int)lastSchool.Data_ID;
			NConfigManager.LastSchoolStep = lastSchool.Step;
		}
	}
	
	/// <summary>
	/// Walks the types from Beginning through Master and stops at the first one whose first
	/// instance has not collected all rewards; types with no instances are skipped. If the loop
	/// never stops, achieveType ends as Master and the last tab is chosen. The tab index is the
	/// offset from Beginning, e.g. Beginning+2 selects m_Toggles[2].
	/// </summary>
	private void Find_LastAchieveTab()
	{
		if(m_Toggles == null)
			return;

		NAchieveType achieveType = NAchieveType.Beginning;
		if (NAchieveInven.sm_Instance != null && NDataManager.sm_Instance != null)
		{
			int start = Convert.ToInt32(NAchieveType.Beginning);
			int end = Convert.ToInt32(NAchieveType.Master)+1;
			for(int i = start; i < end; i++)
			{
				NAchieveType at = (NAchieveType)i;
				achieveType = at;

				NAchieveInven.AchieveInstance[] units = NAchieveInven.sm_Instance.FindAll(at);
				if (units == null || units.Length <= 0 || units[0] == null)
					continue;

				if (units[0].IsCompleteAllReward == false)
				{
					break;
				}
			}
		}
		
		int tabIndex = achieveType - NAchieveType.Beginning;
		if(tabIndex < m_Toggles.Length && m_Toggles[tabIndex] != null)
			m_Toggles[tabIndex].value = true;
	}

	/// <summary>
	/// Acts only for a toggle whose value is now true, so a toggle being switched off neither
	/// rebuilds the grid nor changes m_LastSelected.
	/// </summary>
	public void OnChange_Toggle(int index)
	{
		if (m_Toggles == null)
			return;

		if (index < m_Toggles.Length && m_Toggles[index] != null && m_Toggles[index].value == true)
		{
			UpdateGui(index);
			m_LastSelected = index;
		}
	}

	public void UpdateGui()
	{
		UpdateGui(m_LastSelected);
	}

	/// <summary>
	/// Refreshes only existing rows whose unit Data_ID is in take. It then re-reads the selected
	/// type's first instance to update LastStep, the detail view, the finish icons and the stored
	/// last school. An out-of-range m_LastSelected falls back to Beginning.
	/// </summary>
	public void UpdateGui(uint[] take)
	{
		if (m_Grid == null || take == null)
			return;
		
		for (int i = 0; i < m_Grid.transform.childCount; i++)
		{
			NAdventureSchoolObjGui w = m_Grid.transform.GetChild(i).GetComponent<NAdventureSchoolObjGui>();
			if (w == null)
				continue;

			int idx = Array.FindIndex(take, s => { return s == w.Unit.Data_ID; } );
			if (idx < 0)
				continue;

			w.UpdateGui();
		}

		NAchieveType achieveType = (NAchieveType)(m_LastSelected+NAchieveType.Beginning);
		if((int)achieveType < (int)NAchieveType.Beginning || (int)achieveType > (int)NAchieveType.Master)
			achieveType = NAchieveType.Beginning;
		
		NAchieveInven.AchieveInstance achieve = null;
		if (NAchieveInven.sm_Instance != null)
		{
			NAchieveInven.AchieveInstance[] units = NAchieveInven.sm_Instance.FindAll(achieveType);
			if (units != null && units.Length > 0)
			{
				achieve = units[0];
				LastStep = units[0].Step;
			}
			else
				LastStep = 0;
		}
		
		// Uses the player instance's data when one exists, and otherwise the first static data
		// entry for this type.
		NAchieveData data = null;
		if (NDataManager.sm_Instance != null)
		{
			if (achieve != null) data = achieve.m_Data;
			else
			{
				NAchieveData[] units = NDataManager.sm_Instance.FindAchieveDataMap(achieveType);
				if (units != null && units.Length > 0)
					data = units[0];
			}
		}
		
		if (data != null)
			UpdateDetailView(achieve, LastStep, data.m_AchieveDataIndex);

		UpdateNewMark();
		UpdateLastSchool();
	}
	
	/// <summary>
	/// Rebuilds the grid for the tab at index. It hides the old rows, then fills one row per entry
	/// in m_DetailStep; every row shares the same achievement instance and has its own Step.
	/// </summary>
	public void UpdateGui(int index)
	{
		if (m_Grid == null || m_ChildPrefab == null)
			return;

		NAchieveType achieveType = (NAchieveType)(index+NAchieveType.Beginning);
		if((int)achieveType < (int)NAchieveType.Beginning || (int)achieveType > (int)NAchieveType.Master)
			achieveType = NAchieveType.Beginning;

		NGuiBase.UnActiveChild(m_Grid);
		
		NAchieveInven.AchieveInstance achieve = null;
		if (NAchieveInven.sm_Instance != null)
		{
			NAchieveInven.AchieveInstance[] units = NAchieveInven.sm_Instance.FindAll(achieveType);
			if (units != null && units.Length > 0)
			{
				achieve = units[0];
				LastStep = units[0].Step;
			}
			else
				LastStep = 0;
		}
		
		NAchieveData data = null;
		if (NDataManager.sm_Instance != null)
		{
			if (achieve != null) data = achieve.m_Data;
			else
			{
				NAchieveData[] units = NDataManager.sm_Instance.FindAchieveDataMap(achieveType);
				if (units != null && units.Length > 0)
					data = units[0];
			}
		}

		if (data == null)
			return;

		// With no player instance, a local placeholder at step 0, state None and count 0 is built
		// so the rows can still display. IsLocalObject marks it as such.
		if(achieve == null)
		{
			achieve = new NAchieveInven.AchieveInstance(
				new AchievementParser.Achievement.Unit()
				{	id = (uint)data.m_AchieveDataIndex
					, step = 0
					, state = NAchieveState.None
					, count = 0
				});
			achieve.IsLocalObject = true;
		}

		Transform lastChild = null;

		for (int next = 0; next < data.m_DetailStep.Count; next++)
		{
			GameObject child = NGuiBase.GetUnActiveChild<NAdventureSchoolObjGui>(m_Grid.transform);
			if (child == null)
				child = NGuiBase.AddChild(m_Grid.gameObject, m_ChildPrefab, false);

			if (child == null)
				continue;

			NAdventureSchoolObjGui gui = child.GetComponent<NAdventureSchoolObjGui>();

			if (gui != null)
			{
				gui.Unit = achieve;
				gui.Step = (ushort)next;
				gui.DataKey = data.m_AchieveDataIndex;
				gui.UpdateGui();

				// Only the row for the current step is kept for centering, and only when its index
				// is at least maxPerLine. E.g. with maxPerLine 5, LastStep 7 centers row 7, while
				// LastStep 3 leaves the view at its reset position.
				if(LastStep != next)
					continue;

				if (next < m_Grid.maxPerLine)
					continue;
				lastChild = gui.transform;
			}
		}

		// Layout has to happen before centering, because CenterOn reads the row's position.
		m_Grid.Reposition();
		
		if (m_ScrollView)
			m_ScrollView.ResetPosition();

		if(lastChild != null)
			CenterOn(lastChild);

		if (achieve == null)
		{
			UpdateDetailView(data.m_AchieveDataIndex, LastStep);
		}
		else
		{
			UpdateDetailView(achieve, LastStep, data.m_AchieveDataIndex);
		}

		UpdateFinalView();

		UpdateNewMark();
	}

	/// <summary>
	/// Always shows the Master type's last detail step, whichever tab is selected. achieve stays
	/// null here when the player has no Master instance, and that null is passed to the view.
	/// </summary>
	public void UpdateFinalView()
	{
		NAchieveType achieveType = NAchieveType.Master;
		
		NAchieveInven.AchieveInstance achieve = null;
		ushort step = 0;

		if (NAchieveInven.sm_Instance != null)
		{
			NAchieveInven.AchieveInstance[] units = NAchieveInven.sm_Instance.FindAll(achieveType);
			if (units != null && units.Length > 0)
			{
				achieve = units[0];
				step = units[0].Step;
			}
			else
				step = 0;
		}

		NAchieveData data = null;
		if (NDataManager.sm_Instance != null)
		{
			if (achieve != null) data = achieve.m_Data;
			else
			{
				NAchieveData[] units = NDataManager.sm_Instance.FindAchieveDataMap(achieveType);
				if (units != null && units.Length > 0)
					data = units[0];
			}
		}

		if (data == null)
			return;
		
		int next = data.m_DetailStep.Count - 1;
		if (next >= 0 && m_FinalView != null)
		{
			m_FinalView.Unit = achieve;
			m_FinalView.Step = (ushort)next;
			m_FinalView.DataKey = data.m_AchieveDataIndex;
			m_FinalView.UpdateGui();
		}
	}
	
	/// <summary>
	/// Builds a local step-0 placeholder instance for data_key and shows it at last_step. Returns
	/// without change when no data exists for the key.
	/// </summary>
	public void UpdateDetailView(int data_key, ushort last_step)
	{
		NAchieveData nData = NDataManager.sm_Instance.FindAchieveDataMap(data_key);
		if(nData == null)
			return;
		NAchieveInven.AchieveInstance achieve = new NAchieveInven.AchieveInstance(
			new AchievementParser.Achievement.Unit()
			{	id = (uint)data_key
				, step = 0
				, state = NAchieveState.None
				, count = 0
			});
		achieve.IsLocalObject = true;

		UpdateDetailView(achieve, last_step, data_key);
	}
	
	/// <summary>
	/// Walks the types from Beginning up to Max. Each icon in m_FinishIcon is shown only when some
	/// instance of that type is in state Complete; types beyond the end of the icon array are
	/// skipped.
	/// </summary>
	public void UpdateNewMark()
	{
		if (m_FinishIcon == null)
			return;
		
		int CountVal = m_FinishIcon.Length;
		int i = 0;
		for(NAchieveType achieveType = NAchieveType.Beginning; (int)achieveType < (int)NAchieveType.Max; achieveType++)
		{
			NAchieveInven.AchieveInstance data = null;
			if (NAchieveInven.sm_Instance != null && NAchieveInven.sm_Instance.m_AchieveInstances != null)
				data = NAchieveInven.sm_Instance.m_AchieveInstances.Find(s => s != null && s.State == NAchieveState.Complete && s.AchieveType == achieveType);

			if (i < CountVal && m_FinishIcon[i] != null)
				m_FinishIcon[i].SetActive(data != null);

			++i;
		}
	}
	
	/// <summary>
	/// Stores last_step into LastStep, then points the detail view at that unit, step and data key.
	/// </summary>
	public void UpdateDetailView(NAchieveInven.AchieveInstance unit, ushort last_step, int data_key)
	{
		if(unit == null)
			return;
		
		if(LastStep != last_step)
			LastStep = last_step;

		if (m_DetailView != null)
		{
			m_DetailView.Unit = unit;
			m_DetailView.Step = (ushort)LastStep;
			m_DetailView.DataKey = data_key;
			m_DetailView.UpdateGui();
		}
	}

	/// <summary>
	/// Handed to the SpringPanel that CenterOn starts, so it runs when the centering motion ends.
	/// </summary>
	public SpringPanel.OnFinished onFinished;

	/// <summary>
	/// Springs the scroll panel, with strength 8, so that target sits at the panel's center. The
	/// offset is the target minus the panel center in panel-local space, with z and any axis the
	/// scroll view can't move along zeroed. Without a target or a panel, mCenteredObject is cleared
	/// and nothing moves.
	/// </summary>
	private void CenterOn(Transform target)
	{
		if(target != null && m_ScrollView != null && m_ScrollView.panel != null)
		{
			Vector3[] corners = m_ScrollView.panel.worldCorners;
			// corners[0] and corners[2] are opposite corners, so their midpoint is the panel's
			// center in world space.
			Vector3 vector = (corners[2] + corners[0]) * 0.5f;
			Transform cachedTransform = m_ScrollView.panel.cachedTransform;
			
			mCenteredObject = target.gameObject;
			Vector3 vector2 = cachedTransform.InverseTransformPoint(target.position);
			Vector3 vector3 = cachedTransform.InverseTransformPoint(vector);
			Vector3 vector4 = vector2 - vector3;
			
			if (!m_ScrollView.canMoveHorizontally)
			{
				vector4.x = 0f;
			}
			if (!m_ScrollView.canMoveVertically)
			{
				vector4.y = 0f;
			}
			vector4.z = 0f;
			
			SpringPanel.Begin(m_ScrollView.panel.cachedGameObject, cachedTransform.localPosition - vector4, 8f).onFinished = this.onFinished;
		}
		else
		{
			mCenteredObject = null;
		}
	}

	private GameObject mCenteredObject;
}
