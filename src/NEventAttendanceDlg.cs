/*
 * Drives the event attendance dialog: on start it copies and clamps the player's attendance record
 * for m_CheckType, spawns the attendance GUI prefab under a parent, and builds a preview of a
 * representative reward. A coroutine guarded by BuilReward and m_LoadModel builds that preview, as
 * a card model on m_RewardPlayer or an item in m_RewardItem. UpdateGui and RecvReward pass
 * straight to the spawned GUI, and sm_Instance refers to the live dialog from Awake until
 * OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NEventAttendanceDlg : NGuiBase
{
	public NPlayer m_RewardPlayer;
	public NUpdateItemInfo m_RewardItem;
	
	public GameObject m_EventAttendanceParent;
	public GameObject m_EventAttendanceObj;

	public byte m_CheckType = 3;

	protected NEventAttendanceGui m_NEventAttendanceGui;
	
	private NetAttendenceInfo _net;
	private NAttendanceData _data;

	protected bool m_LoadModel;

	public static NEventAttendanceDlg sm_Instance = null;

	/// <summary>
	/// Set while a preview build runs so RefreshReward starts no second coroutine; cleared only at
	/// the end of that coroutine.
	/// </summary>
	private bool BuilReward { get; set; }

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateNetAttendenceInfo();

		if (m_EventAttendanceParent != null && m_EventAttendanceObj != null)
		{
			GameObject recv = NGUITools.AddChild(m_EventAttendanceParent, m_EventAttendanceObj);
			if (recv != null)
				m_NEventAttendanceGui = recv.GetComponent<NEventAttendanceGui>();
		}

		BuilReward = false;

		RefreshReward();
	}

	public void Update()
	{

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;

		if (NSession.sm_Session != null)
		{
			// The tutorial step runs only when the dialog is destroyed inside the lobby and the
			// session is not heading to the title scene.
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Lobby
				&& NSession.sm_Session.ToSceneStage != NSceneStage.SceneStage_Title)
			{
				if (NUserInstance.sm_Instance != null)
				{
					NUserInstance.sm_Instance.ProcessTutorial();
				}
			}
		}
	}

	/// <summary>
	/// Polls once per frame until the reward preview has finished loading, then closes the dialog
	/// the normal way.
	/// </summary>
	public System.Collections.IEnumerator CloseCo()
	{
		while (m_LoadModel)
		{
			yield return new WaitForEndOfFrame();
		}

		OnClick_Close();
	}

	public override void OnClick_Close()
	{
		// Starts a 0.5 second fade-out of the preview model before the base close runs.
		if (m_RewardPlayer != null)
		{
			m_RewardPlayer.SetFadeModel(true, 0.5f);
		}

		base.OnClick_Close();
	}

	public void UpdateNetAttendenceInfo()
	{
		// Fields are copied into a private record so the clamp below never alters the user
		// instance's record; when no record is found, the previous values stay.
		if (_net == null)
			_net = new NetAttendenceInfo();
			
		if (NUserInstance.sm_Instance != null)
		{
			NetAttendenceInfo findinfo = NUserInstance.sm_Instance.FindAttendenceInfo(m_CheckType);
			if (findinfo != null)
			{
				_net.AttendenceIndex = findinfo.AttendenceIndex;
				_net.Attendence = findinfo.Attendence;
				_net.Day = findinfo.Day;
				_net.TodayRewarded = findinfo.TodayRewarded;
			}
		}

		if (NDataManager.sm_Instance != null)
		{
			_data = NDataManager.sm_Instance.FindAttendanceDataMap(_net.AttendenceIndex);
		}

		// Day is clamped to the step count, so 12 becomes 10 for a ten-step table; with no table
		// max_day is 0 and Day becomes 0, and Convert.ToByte throws above 255 steps.
		byte max_day = 0;
		if (_data != null)
			max_day = Convert.ToByte(_data.m_Step.Count);

		if (_net.Day > max_day)
			_net.Day = max_day;
	}

	public void UpdateGui()
	{
		if (m_NEventAttendanceGui != null)
			m_NEventAttendanceGui.UpdateGui();
	}

	public void RecvReward()
	{
		if (m_NEventAttendanceGui != null)
			m_NEventAttendanceGui.RecvReward();
	}

	public void RefreshReward()
	{
		if (BuilReward == false)
		{
			BuilReward = true;
			StartCoroutine(RefreshRewardCo());
		}
	}

	private System.Collections.IEnumerator RefreshRewardCo()
	{
		m_LoadModel = true;
		NCardData find_card = null;
		NItemData find_item = null;
		bool bFind = GetRepresentativeGoods(0, out find_card, out find_item);

		if (find_card != null)
		{
			if (m_RewardItem != null)
			{
				m_RewardItem.InitItemInfo();
				m_RewardItem.gameObject.SetActive(false);
			}

			if (m_RewardPlayer != null)
			{
				m_RewardPlayer.ClearModel();
				m_RewardPlayer.gameObject.SetActive(true);

				string modelPath = find_card.GetModelPath(false);
				GameObject modelObj = null;
				if (AssetLoader.sm_Instance != null && !string.IsNullOrEmpty(modelPath))
				{
					// Waits for AssetLoader to finish; the callback stores the loaded prefab, and
					// modelObj stays null when the loader or path is missing, so BuildModel then
					// gets null.
					yield return AssetLoader.sm_Instance.StartCoroutine(
						AssetLoader.sm_Instance.Load_Asset<GameObject>(modelPath, (GameObject model_value) =>
						{
							modelObj = model_value;
						}
						, false, false, GameLoad.CachingType.Mortality_LoadStep));
				}

				m_RewardPlayer.BuildModel(modelObj, 0);
				m_RewardPlayer.SetUseLOD(false);
				m_RewardPlayer.SetRimColor(Color.black, false);
				m_RewardPlayer.SetFadeModel(false, 0.5f);

                // 시간 지나면서 늘어나지 않도록 다시 초기화
				foreach (GameObject modelObject in m_RewardPlayer.ModelObjList)
				{
					modelObject.transform.localScale = Vector3.one;

					// LOD switchers are pinned to level 0 and disabled so they stop changing level
					// while the preview is shown.
					LODSwitcher[] lods = modelObject.GetComponentsInChildren<LODSwitcher>();
					if (lods != null)
					{
						foreach (LODSwitcher lod in lods)
						{
							if (lod != null)
							{
								lod.SetLODLevel(0);
								lod.enabled = false;
							}
						}
					}
				}

				if (m_RewardPlayer.m_Ai != null)
				{
					m_RewardPlayer.m_Ai.AniState_Stand(1);	// Wait
					m_RewardPlayer.m_Ai.PlayAniState("idlestand");
				}
			}
		}
		else
		{
			if (m_RewardItem != null)
			{
				m_RewardItem.gameObject.SetActive(true);
				m_RewardItem.Item_Data = find_item;
			}

			if (m_RewardPlayer != null)
			{
				m_RewardPlayer.gameObject.SetActive(false);
			}
		}

		m_LoadModel = false;
		BuilReward = false;

		yield break;
	}

	/// <summary>
	/// Uses the step keyed (index + 1) * ATTENDANCE_PAGE_COUNT, so index 0 reads the step equal to
	/// the page count and index 1 twice it; false means no table, step, reward data or first
	/// reward.
	/// </summary>
	public bool GetRepresentativeGoods(int index, out NCardData find_card, out NItemData find_item)
	{
		find_card = null;
		find_item = null;

		if (_data == null)
			return false;

		NAttendanceData.NAttendanceStepData find_data = null;

		int search_step = (index + 1) * NConstants.ATTENDANCE_PAGE_COUNT;
		if (_data.m_Step.ContainsKey((ushort)search_step))
		{
			find_data = _data.m_Step[(ushort)search_step];
		}

		if (find_data == null || find_data.m_RewardData == null)
			return false;

		NRewardData.NRewardBase reward = find_data.m_RewardData.m_Rewards[0];
		if (reward == null)
			return false;

		// With a chance table, its reposit selects cards or items, one entry is drawn and
		// re-fetched by index; other reposits leave both outputs null yet return true.
		NChanceTable ct = reward.GetChanceTable();
		if (ct != null)
		{
			int find_index = 0;
			NRewardReposit reposit = ct.m_RewardReposit;
			switch (reposit)
			{
			case NRewardReposit.CardInven:
				NCardData[] find_cards = reward.GetCards();
				if (find_cards == null || find_cards.Length <= 0)
					return false;

				int rand_card = 0;
				int check_card = find_cards.Length - 1;
				// A random index is drawn only with more than one entry; a single entry uses index
				// 0, and a null entry leaves find_index at 0 for the lookup.
				if (0 < check_card)
				{
					rand_card = UnityEngine.Random.RandomRange(0, check_card);
				}
				if (rand_card < find_cards.Length && find_cards[rand_card] != null)
				{
					find_index = find_cards[rand_card].m_CardIndex;
				}

				find_card = NDataManager.sm_Instance.FindCardData(find_index);
				break;
			case NRewardReposit.ItemInven:
				NItemData[] find_items = reward.GetItems();
				if (find_items == null || find_items.Length <= 0)
					return false;

				int rand_item = 0;
				int check_item = find_items.Length - 1;
				if (0 < check_item)
				{
					rand_item = UnityEngine.Random.RandomRange(0, check_item);
				}
				if (rand_item < find_items.Length && find_items[rand_item] != null)
				{
					find_index = find_items[rand_item].m_ItemIndex;
				}

				find_item = NDataManager.sm_Instance.FindItemData(find_index);
				break;
			}
		}
		else
		{
			// Without a chance table the first card is preferred, falling back to the first item.
			NCardData[] find_cards = reward.GetCards();
			if (find_cards != null && 0 < find_cards.Length)
			{
				find_card = find_cards[0];
			}
			else
			{
				NItemData[] find_items = reward.GetItems();
				if (find_items != null && 0 < find_items.Length)
				{
					find_item = find_items[0];
				}
			}
		}

		return true;
	}
}
