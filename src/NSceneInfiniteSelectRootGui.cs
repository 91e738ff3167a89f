/*
 * Runs the tower-selection screen for two towers, angel and dragon, chosen by a toggle where
 * unchecked means angel. The gate GUI is built only when Start's tower-info request returns false.
 * UpdateTowerGui and OnToggle_SwitchTower do the same three steps in order: rebuild one gate
 * widget per floor, store the toggle's choice in the saved last-tower setting and the inventory,
 * then refresh the attribute sprites. The chosen tower and the player's reached depth pick a
 * floor, and OpenTowerInfo opens an info dialog for it after a short delay. It remembers the last
 * tower and floor, so a repeat call does not reopen the dialog. A separate coroutine refreshes the
 * remaining-time label once per second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSceneInfiniteSelectRootGui : NSceneRootGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code reaches the live screen only while it
	/// exists.
	/// </summary>
	public static NSceneInfiniteSelectRootGui sm_Instance = null;

	public GameObject				m_TowerEnterPrefab;
	public GameObject				m_AngelTowerInfoPrefab;
	public GameObject				m_DragonTowerInfoPrefab;

	public UILabel					m_RemainTime;

	public UISprite[]				m_Attribute;
	public UISprite					m_AttributeFlag;
	public UISprite					m_SelectAttribute;
	public UISprite					m_UnSelectAttribute;
	
	public UIToggle					m_tgSwitchTower;
	public GameObject				m_AngelTowerFlag;
	public GameObject				m_DragonTowerFlag;

	public UILabel					m_lbAttrJoin;

	/// <summary>
	/// The tower and floor from the last OpenTowerInfo call. The floor starts at -1, so the first
	/// request for floor 0 or above is never skipped as a repeat.
	/// </summary>
	private bool					m_TowerInfoAngel = false;
	private int						m_TowerInfoFloor = -1;

	private NAngelTowerInfoDlg	m_TowerInfoDlg = null;

	/// <summary>
	/// Holds the countdown coroutine so that SetUpdateTime starts it at most once.
	/// </summary>
	private System.Collections.IEnumerator	m_RemainderCoroutine = null;

	public List<NTowerEnterGui>		TowerEnterObjList { get { return m_TowerEnterObjList; } }
	protected List<NTowerEnterGui>	m_TowerEnterObjList;

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;

		m_TowerEnterObjList = new List<NTowerEnterGui>();
	}

	protected override void Start()
	{
		base.Start();

		if(m_tgSwitchTower != null && NInfiniteInven.sm_Instance != null)
		{
			// A checked toggle means the dragon tower, while LastTower holds true for the angel
			// tower, so the toggle is restored as the inverse of the saved value.
			m_tgSwitchTower.value = !NConfigManager.LastTower;
		}

		if(NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.Request_InfinityTowerInfo() == false)
		{
			SetUpdateTime(NInfiniteInven.sm_Instance.NextUpdateTime);
			UpdateTowerGui();
		}
	}

	public virtual void UpdateTowerGui()
	{
		NTowerData tower = null;
		if(NInfiniteInven.sm_Instance != null)
		{
			tower = NInfiniteInven.sm_Instance.TowerData;
		}

		if(tower == null)
			return;

		// Nothing is rebuilt while a spin is running, which keeps the gates and the spinning tower
		// in step.
		if(NInfiniteSelectManager.sm_Instance != null && NInfiniteSelectManager.sm_Instance.m_TowerSpin != null && NInfiniteSelectManager.sm_Instance.m_TowerSpin.SpinProgress)
			return;

		if(NInfiniteSelectManager.sm_Instance != null && NInfiniteSelectManager.sm_Instance.m_TowerSpin != null)
		{
			// The attribute's numeric value minus one is the tower index. For example, an
			// attribute with value 1 creates tower 0.
			NInfiniteSelectManager.sm_Instance.m_TowerSpin.CreateTower((int)tower.m_Attribute - 1);
		}

		UpdateSceneInfiniteGateGui();
		UpdateSwitchTower();
		UpdateAttribute();
	}

	/// <summary>
	/// Reads NInfiniteInven.sm_Instance.TowerData without null checks, so it relies on its callers
	/// having checked both, as UpdateTowerGui and OnToggle_SwitchTower do.
	/// </summary>
	private void UpdateAttribute()
	{
		if(m_Attribute != null)
		{
			for(int i = 0; i < m_Attribute.Length; ++i)
			{
				if(m_Attribute[i] != null)
				{
					m_Attribute[i].spriteName = string.Format("elemental_{0}", NInfiniteInven.sm_Instance.TowerData.m_Attribute.ToString());
				}
			}
		}

		if(m_AttributeFlag != null)
		{
			m_AttributeFlag.spriteName = string.Format("infi_{0}_top_flag", NInfiniteInven.sm_Instance.TowerData.m_Attribute.ToString());
		}

		if(m_SelectAttribute != null)
		{
			m_SelectAttribute.spriteName = string.Format("infi_attribute_{0}_top", NInfiniteInven.sm_Instance.TowerData.m_Attribute.ToString());
		}

		if(m_UnSelectAttribute != null)
		{
			m_UnSelectAttribute.spriteName = string.Format("infi_attribute_{0}_top", NInfiniteInven.sm_Instance.TowerData.m_Attribute.ToString());
		}

		if(m_lbAttrJoin != null)
		{
			NAttribute attribute = NInfiniteInven.sm_Instance.TowerData.m_Attribute;
			string attrJoinText = string.Empty;

			// For NAttribute.None the join label is set to an empty string.
			if(attribute != NAttribute.None)
			{
				Color attrColor = NCardData.GetAttributeColor(attribute);
				string attrStr = NUtil.Localize(string.Format("Label_Attribute_{0}", attribute.ToString()));
				// Wraps the localized attribute name in a bracketed hex colour tag so the label
				// shows it in the attribute's colour inside the DragonTower_Desc format.
				string richText = string.Format("[{0}]{1}", NUtil.ToRGBHex(attrColor), attrStr);
				attrJoinText = string.Format(NUtil.Localize("DragonTower_Desc"), richText);
			}

			m_lbAttrJoin.text = attrJoinText;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void OnClick_ChangeToPreSceneStage()
	{
		if(NInfiniteSelectManager.sm_Instance != null)
		{
			NInfiniteSelectManager.sm_Instance.ChangeToPreSceneStage();
		}
	}

	/// <summary>
	/// Closes each gate widget before clearing the list, so a rebuild never leaves the old widgets
	/// on screen.
	/// </summary>
	protected virtual void ClearTowerEnterObjList()
	{
		foreach(var go in m_TowerEnterObjList)
		{
			go.OnClick_Close();
		}
		m_TowerEnterObjList.Clear();
	}

	public void OnToggle_SwitchTower()
	{
		NTowerData tower = null;
		if(NInfiniteInven.sm_Instance != null)
		{
			tower = NInfiniteInven.sm_Instance.TowerData;
		}

		if(tower == null)
			return;

		// The toggle normally holds the inverse of LastTower, so inequality means the tower did
		// not actually change (for example, LastTower true and toggle false). In that case, or
		// while a spin runs, the toggle is put back in step and nothing is rebuilt.
		if(NConfigManager.LastTower != m_tgSwitchTower.value || (NInfiniteSelectManager.sm_Instance != null && NInfiniteSelectManager.sm_Instance.m_TowerSpin != null && NInfiniteSelectManager.sm_Instance.m_TowerSpin.SpinProgress))
		{
			m_tgSwitchTower.value = !NConfigManager.LastTower;
			return;
		}

		UpdateSceneInfiniteGateGui();
		UpdateSwitchTower();
		UpdateAttribute();
	}

	public void UpdateSwitchTower()
	{
		if(m_tgSwitchTower == null)
			return;

		bool lastTower = NConfigManager.LastTower;
		// An unchecked toggle selects the angel tower, and this choice is written to both the
		// config and the inventory.
		bool isAngelTower = m_tgSwitchTower != null ? !m_tgSwitchTower.value : lastTower;
		NConfigManager.LastTower = isAngelTower;

		if(NInfiniteInven.sm_Instance)	NInfiniteInven.sm_Instance.IsAngelTower = isAngelTower;

		if(NInfiniteSelectManager.sm_Instance != null)
		{
			// Plays the spin animation when a spinner exists, and otherwise moves the camera
			// instead.
			if(NInfiniteSelectManager.sm_Instance.m_TowerSpin != null)
				NInfiniteSelectManager.sm_Instance.m_TowerSpin.SpinForward(isAngelTower);
			else
				NInfiniteSelectManager.sm_Instance.MoveHeightCamera(true);
		}

		// The player's reached depth for the chosen tower, clamped to the last floor index. For
		// example, depth 12 with 10 floors gives 9. It stays 0 when there is no user instance.
		int tryFloor = 0;
		if(NUserInstance.sm_Instance != null)
		{
			if(isAngelTower)
			{
				tryFloor = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity);
				if(tryFloor >= NInfiniteSelectManager.sm_Instance.m_AngelTowerFloorList.Length)
				{
					tryFloor = NInfiniteSelectManager.sm_Instance.m_AngelTowerFloorList.Length - 1;
				}
			}
			else
			{
				tryFloor = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon);
				if(tryFloor >= NInfiniteSelectManager.sm_Instance.m_DragonTowerFloorList.Length)
				{
					tryFloor = NInfiniteSelectManager.sm_Instance.m_DragonTowerFloorList.Length - 1;
				}
			}
		}

		if(isAngelTower)
		{
			if(m_AngelTowerFlag != null)	m_AngelTowerFlag.SetActive(true);
			if(m_DragonTowerFlag != null)	m_DragonTowerFlag.SetActive(false);
			if(m_lbAttrJoin != null)		m_lbAttrJoin.gameObject.SetActive(false);
		}
		else
		{
			if(m_AngelTowerFlag != null)	m_AngelTowerFlag.SetActive(false);
			if(m_DragonTowerFlag != null)	m_DragonTowerFlag.SetActive(true);
			if(m_lbAttrJoin != null)		m_lbAttrJoin.gameObject.SetActive(true);
		}

		// Does nothing if this tower and floor are already the ones being shown.
		OpenTowerInfo(isAngelTower, tryFloor);
	}

	/// <summary>
	/// Rebuilds one gate per non-null floor object. Floors at or below the reached depth are
	/// enabled, and the floor equal to it also gets isSuccess. For example, at depth 2, floors 0 to
	/// 2 are enabled, only floor 2 has isSuccess, and floor 3 and above are disabled.
	/// </summary>
	protected virtual void UpdateSceneInfiniteGateGui()
	{
		bool isAngelTower = !m_tgSwitchTower.value;
		ClearTowerEnterObjList();

		int tryFloor = 0;
		GameObject[] towerFloorList = null;

		if(isAngelTower)
		{
			tryFloor = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity);
			towerFloorList = NInfiniteSelectManager.sm_Instance.m_AngelTowerFloorList;
		} 
		else 
		{
			tryFloor = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon);
			towerFloorList = NInfiniteSelectManager.sm_Instance.m_DragonTowerFloorList;
		}

		if(towerFloorList != null)
		{
			for(int i = 0; i < towerFloorList.Length; ++i)
			{
				GameObject towerEnter = towerFloorList[i];

				if(towerEnter == null) { continue; }

				GameObject inst = NGuiBase.AddChild(gameObject, m_TowerEnterPrefab, false);
				if(inst == null) { continue; }

				NTowerEnterGui towerEnterGui = inst.GetComponent<NTowerEnterGui>();
				if(towerEnterGui == null) { continue; }

				towerEnterGui.m_AttachObj = towerEnter;
				towerEnterGui.IsAngelTower = isAngelTower;
				// Floor is the list index, so it stays correct even when earlier null entries were
				// skipped.
				towerEnterGui.Floor = i;
				{
					bool isEnable = false;
					bool isSuccess = false;

					if(tryFloor >= i) 
					{ 
						isEnable = true;

						if(tryFloor == i)
						{
							isSuccess = true;
						}
					}

					towerEnterGui.OpenGate(isEnable, isSuccess);
				}

				m_TowerEnterObjList.Add(towerEnterGui);
			}
		}
	}

	/// <summary>
	/// Returns the first gate's position, or the origin when no gates exist.
	/// </summary>
	public Vector3 GetTutoTowerPosition()
	{
		if(m_TowerEnterObjList.Count > 0)
		{
			return m_TowerEnterObjList[0].transform.position;
		}

		return new Vector3(0, 0, 0);
	}

	public void CloseTowerInfo()
	{
		if(m_TowerInfoDlg != null)
		{
			m_TowerInfoDlg.OnClick_Close();
			m_TowerInfoDlg = null;
		}
	}

	public void OpenTowerInfo(bool isAngelTower, int floor)
	{
		if(m_TowerInfoAngel == isAngelTower && m_TowerInfoFloor == floor)
			return;

		// Any open dialog is closed at once, then the new one is opened by a coroutine after 0.3
		// seconds.
		CloseTowerInfo();

		m_TowerInfoAngel = isAngelTower;
		m_TowerInfoFloor = floor;

		StartCoroutine(OpenTowerInfoCo(0.3f, isAngelTower, floor));
	}

	protected System.Collections.IEnumerator OpenTowerInfoCo(float waitTime, bool isAngelTower, int floor)
	{
		if(waitTime > 0.0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		// Closes again after the wait, so when two coroutines overlap, the later one replaces the
		// dialog opened by the earlier one.
		CloseTowerInfo();

		GameObject tInfoObj = null;
		if(isAngelTower)
		{
			tInfoObj = NGuiBase.AddChild(gameObject, m_AngelTowerInfoPrefab, false);
		}
		else
		{
			tInfoObj = NGuiBase.AddChild(gameObject, m_DragonTowerInfoPrefab, false);
		}

		if(tInfoObj != null)
		{
			// Both prefabs are read through NAngelTowerInfoDlg, so the dragon prefab must carry
			// that component too.
			m_TowerInfoDlg = tInfoObj.GetComponent<NAngelTowerInfoDlg>();
			if(m_TowerInfoDlg != null)
			{
				m_TowerInfoDlg.m_IsAngelTower = isAngelTower;
				// Negative floors, which can come from an empty floor list, are shown as floor 0.
				m_TowerInfoDlg.m_Floor = floor < 0 ? 0 : floor;
			}
		}

		yield return null;
	}

	public void SetUpdateTime(DateTime update_time)
	{		
		// Uses server time when a session exists, and local time otherwise.
		DateTime cur_time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		float time = 0;
		if(update_time > cur_time)
		{
			time = Convert.ToSingle((update_time - cur_time).TotalSeconds);
			// The countdown starts only for a future update time and only once; it then reads the
			// inventory's time by itself.
			if(null == m_RemainderCoroutine)
			{
				m_RemainderCoroutine = UpdateRemainder();
				StartCoroutine(m_RemainderCoroutine);
			}
		}
		else
		{
			time = 3f;
		}
	}

	/// <summary>
	/// Loops forever, once per second, and reads NextUpdateTime on each pass so later changes
	/// appear. A negative span leaves the label as it was. Spans of a day or more show only the day
	/// count, so 1 day 5 hours shows "1" followed by the day label.
	/// </summary>
	private System.Collections.IEnumerator UpdateRemainder()
	{
		while (true)
		{
			DateTime curTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			DateTime update_time = DateTime.MinValue;
			if(NInfiniteInven.sm_Instance != null)
				update_time = NInfiniteInven.sm_Instance.NextUpdateTime;

			TimeSpan span = update_time - curTime;
			if(span >= TimeSpan.Zero)
			{
				if(m_RemainTime != null)
				{
					if(span.Days > 0)
						m_RemainTime.text = string.Format("{0}{1}", span.Days, NUtil.Localize("Time_Label_Day"));
					else
						m_RemainTime.text = NUtil.GetTimeString(span);
				}
			}

			yield return new WaitForSeconds(1.0f);
		}
	}

	public void OnClick_OpenHelp()
	{
		if(NHelpInven.sm_Instance != null)
		{
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Tower, 0);
		}
	}
}
