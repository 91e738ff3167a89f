/*
 * Runs a coin-pusher event scene: coins spawn as physics bodies, and scored coins update event
 * counters stored in the session's event info. Changes to those counters pile up per coin type and
 * are sent to the session every ten seconds, or at once for rarer coins. A separate roulette is
 * started with star coins. Its results queue as GUI items, and Update applies them one per second,
 * by spawning reward coins or arming the wall and seven buffs. Start must run before the buffs,
 * because it records the wall rest positions and turns the dozer on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NCoinDozerManager : NManagerBase
{
	//--Dozer
	public class SendCoin
	{
		public NCoinDozerManager.NCoinType coin_type;
		public int coin_cnt;
	}
	
	public enum NCoinMode
	{
		Dozer = 0,
		Roll = 1,
	}
	
	/// <summary>
	/// The integer value of each type is also its index into m_CoinPrefabList, so the prefab array
	/// must follow this order.
	/// </summary>
	public enum NCoinType
	{
		NormalCoin = 0,
		StarCoin,
		WallCoin,
		GoldCoin,
		RubyCoin,
		BoxCoin,
	}
	
	/// <summary>
	/// ReqRolling means a roulette request is out and PlayRollingReward has not started the rollers
	/// yet; Rolling lasts until every roller has stopped.
	/// </summary>
	public enum NRollingStep
	{
		None = 0,
		ReqRolling,
		Rolling,
	}
	
	public static NCoinDozerManager sm_CoinDozerManager = null;
	
	public float m_FixedTimeStep = 0.03f;
	
	protected NRollingReward m_RollingReward;
	
	public GameObject m_CamDozerPos;
	public GameObject m_CamDozerTar;
	public GameObject m_CamRollPos;
	public GameObject m_CamRollTar;
	public NMainCamera m_MainCamera;
	public CinemaDirector.Cutscene m_CutScene;
	
	protected NCoinMode m_CoinMode = NCoinMode.Dozer;
	/// <summary>
	/// Physics step in place before this scene, restored in OnDestroy.
	/// </summary>
	protected float m_PreFixedTimeStep;
	public GameObject[] m_CoinPrefabList;
	
	public GameObject[] m_CoinLightList;
	protected float m_CoinLightTime = 0.0f;
	
	public GameObject m_CoinScoreGuiPrefab;
	
	public GameObject m_RollingRewardGuiPrefab;
	protected NRollingStep m_RollingStep = NRollingStep.None;
	public NCoinRoller[] m_CoinRollerList;
	public GameObject m_ExpCoinPrefab;
	
	public AudioClip m_RollingSound;
	
	public NetEventInfo m_EventInfo;
	
	protected int m_RubyRewardCount = 0;
	protected int m_GoldRewardCount = 0;
	
	protected int m_CoinChain = 0;
	
	public NCoinPushDozer m_CoinPushDozer;
	
	protected float m_ProcRollRewardTime = 0.0f;
	
	/// <summary>
	/// Number of wall buffs still waiting to run; each one drives a single raise, hold and lower
	/// cycle in ProcBuffWall.
	/// </summary>
	protected int m_BuffWallCount;
	protected float m_BuffWallTime;
	/// <summary>
	/// Wall buff state: 0 idle, 1 raising, 2 holding, 3 lowering.
	/// </summary>
	protected int m_BuffWallStep;
	/// <summary>
	/// Rest positions of m_WallObjList captured in Start, matched to it by index.
	/// </summary>
	private List<Vector3> m_WallPosList = new List<Vector3>();
    /// <summary>
    /// Pending seven buffs; each gives three seconds of normal-coin rain in ProcBuffSeven.
    /// </summary>
    protected int m_BuffSevenCount;
    protected float m_BuffSevenTime;
    protected float m_BuffSevenSpawnTime;
	public GameObject[] m_WallObjList;


	//--Manager code--++
	
	protected override void Awake()
	{
		base.Awake();

		sm_CoinDozerManager = this;
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Records the stage being left and pushes the coin dozer stage, which
		// ChangeToPreSceneStageCo pops on exit.
		if(NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_CoinDozer;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		if(NEventInven.sm_Instance != null)
		{
			m_EventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.CoinDozer);
		}

		if(m_CutScene != null)
		{
			m_CutScene.Play();
		}
		
		// Finer physics step for this scene only; OnDestroy puts the saved value back.
		m_PreFixedTimeStep = Time.fixedDeltaTime;
		Time.fixedDeltaTime = m_FixedTimeStep;
		
		if(m_CoinLightList != null)
		{
			for(int i = 0; i < m_CoinLightList.Length; ++i)
			{
				if(m_CoinLightList[i] != null)
				{
					m_CoinLightList[i].SetActive(false);
					// Each call lights at most one more light, so this turns back on up to one
					// light per non-null entry, limited by NorCoin.
					UpdateCoinLight();
				}
			}
		}
		
		if(m_CoinRollerList != null)
		{
			for(int i = 0; i < m_CoinRollerList.Length; ++i)
			{
				if(m_CoinRollerList[i] != null)
				{
					if(m_CoinRollerList[i].m_TwRot != null)
					{
						m_CoinRollerList[i].m_TwRot.enabled = false;
					}
					
					// Rollers start on a random slot of 20, at a multiple of 18 degrees from 0 to
					// 342, because Random.Range with ints excludes 20.
					int count = 20;
					float ang = (360.0f / count * UnityEngine.Random.Range(0, count));
					m_CoinRollerList[i].transform.rotation = Quaternion.Euler(new Vector3(ang, 0.0f, 0.0f));
				}
			}
		}

		if(m_WallObjList != null)
		{
			for(int i = 0; i < m_WallObjList.Length; ++i)
			{
				m_WallPosList.Add(m_WallObjList[i].transform.position);
			}
		}
		
		InitCoinPlatform();
		
		// From here on SpawnCoin works; leaving the scene sets this false again.
		m_ActiveDozer = true;
	}
	
	protected override void OnDestroy()
	{
		Time.fixedDeltaTime = m_PreFixedTimeStep;
		
		base.OnDestroy();

		sm_CoinDozerManager = null;
	}
	
	protected override void Update()
	{
		base.Update();
		
		m_GlobalClickWaitTime = 0.0f;

		m_CoinLightTime += Time.deltaTime;
		// Lights fill in one at a time every 0.6 seconds until NorCoin lights are on.
		if(m_CoinLightTime >= 0.6f)
		{
			m_CoinLightTime = 0.0f;
			UpdateCoinLight();
		}
		
		if(m_RollingStep == NRollingStep.Rolling)
		{
			if(m_CoinRollerList != null)
			{
				// Counts stopped rollers; rolling ends only when that count equals the full array
				// length.
				int rollingCnt = 0;
				for(int i = 0; i < m_CoinRollerList.Length; ++i)
				{
					if(m_CoinRollerList[i] != null && m_CoinRollerList[i].IsRolling() == false)
					{
						++rollingCnt;
					}
				}
				
				if(rollingCnt == m_CoinRollerList.Length)
				{
					EndRolling();
				}
			}
		}
		
		m_ProcRollRewardTime += Time.deltaTime;
		// Applies at most one queued roulette reward per second, and only in Dozer mode. The timer
		// restarts only when the reward GUI exists.
		if(m_ProcRollRewardTime >= 1.0f && m_CoinMode == NCoinMode.Dozer)
		{
			if(NSceneCoinDozerRootGui.sm_Instance != null && NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui != null)
			{
				m_ProcRollRewardTime = 0.0f;
				
				if(NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui.mGrid.transform.childCount > 0)
				{
					// The first child in the grid is the oldest reward that EndRolling queued.
					NRollingRewardGui rollingReward = NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui.mGrid.transform.GetChild(0).GetComponent<NRollingRewardGui>();
					if(rollingReward != null)
					{
						switch(rollingReward.RollingReward)
						{
						case NRollingReward.Seven:
							{
								// Seven spawns nothing here; ProcBuffSeven consumes the count.
								++m_BuffSevenCount;
							}
							break;
						case NRollingReward.Goldbar:
							{
								SpawnCoin(NCoinDozerManager.NCoinType.GoldCoin, new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 2.4f, 0.1f));
							}
							break;
						case NRollingReward.Box:
							{
								SpawnCoin(NCoinDozerManager.NCoinType.BoxCoin, new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 2.4f, 0.1f));
							}
							break;
						case NRollingReward.Ruby:
							{
								SpawnCoin(NCoinDozerManager.NCoinType.RubyCoin, new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 2.4f, 0.1f));
							}
							break;
						case NRollingReward.Wall:
							{
								SpawnCoin(NCoinDozerManager.NCoinType.WallCoin, new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 2.4f, 0.1f));
								// Wall also queues one raise cycle for ProcBuffWall.
								++m_BuffWallCount;
							}
							break;
						}
						Destroy(rollingReward.gameObject);
					}
					
					NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui.RePosition(false);
				}				
			}
		}

		ProcBuffWall();
        ProcBuffSeven();

		Update_EventCoindozer();
	}

	/// <summary>
	/// The setter only stores the mode; SetCoinMode also moves the camera and toggles the pusher.
	/// </summary>
	public NCoinMode CoinMode{
		get{ return m_CoinMode;}
		set{ m_CoinMode = value;}
	}
	
	public NRollingStep RollingStep{
		get{ return m_RollingStep;}
	}
	
	/// <summary>
	/// Normal coin balance kept in the event's UserData1. With no event info it reads 0 and writes
	/// are dropped; the other counters below work the same way on their own slots.
	/// </summary>
	public int NorCoin{
		get
		{
			if(m_EventInfo != null)
			{
				return m_EventInfo.UserData1;
			}
			
			return 0;
		}
		set
		{
			if(m_EventInfo != null)
			{
				m_EventInfo.UserData1 = value;
			}
		}
	}
	
	public int StarCoin{
		get
		{
			if(m_EventInfo != null)
			{
				return m_EventInfo.UserData2;
			}
			
			return 0;
		}
		set
		{
			if(m_EventInfo != null)
			{
				m_EventInfo.UserData2 = value;
			}
		}
	}
	
	public int AddBox{
		get
		{
			if(m_EventInfo != null)
			{
				return m_EventInfo.UserData5;
			}
			
			return 0;
		}
		set
		{
			if(m_EventInfo != null)
			{
				m_EventInfo.UserData5 = value;
			}
		}
	}
	
	public int AddRuby{
		get
		{
			if(m_EventInfo != null)
			{
				return m_EventInfo.UserData6;
			}
			
			return 0;
		}
		set
		{
			if(m_EventInfo != null)
			{
				m_EventInfo.UserData6 = value;
			}
		}
	}
	
	public int AddGold{
		get
		{
			if(m_EventInfo != null)
			{
				return m_EventInfo.UserData7;
			}
			return 0;
		}
		set
		{
			if(m_EventInfo != null)
			{
				m_EventInfo.UserData7 = value;
			}
		}
	}
	
	/// <summary>
	/// Computed once from reward Data3 and cached. The total sums the min amount of every reward
	/// entry stored in the ruby inventory. A total of 0 is not cached, so it is recomputed on every
	/// read.
	/// </summary>
	public int GetRubyRewardCount{
		get{
			if(this.m_RubyRewardCount == 0)
			{
				int reward_id  = 0;
				if(m_EventInfo != null)
				{
					reward_id  = m_EventInfo.Data3;
				}
				NRewardData reward = null;
				if(NDataManager.sm_Instance != null && reward_id > 0)
				{
					reward = NDataManager.sm_Instance.FindRewardData(reward_id);
				}
				
				if(reward != null)
				{
					List<NRewardData.RewardInfo> ruby_list = null;
					List<NRewardData.RewardInfo> all_list = reward.GetRewardAll();
					
					if(all_list != null)
					{
						ruby_list = all_list.FindAll (s => s != null && s.reposit == NRewardReposit.RubyInven);
					}
					
					if(ruby_list != null)
					{
						for(int i=0; i< ruby_list.Count; i++)
						{
							if(ruby_list[i] == null)
							{
								continue;
							}
							m_RubyRewardCount += ruby_list[i].min;
						}
					}				
				}
			}
			return m_RubyRewardCount;
		}
	}
	
	public int GetGoldRewardCount{
		get{
			// Like the ruby count, but it uses reward Data4 and counts only item-inventory entries
			// whose item is of type MoneyMaterial.
			if(this.m_GoldRewardCount == 0)
			{
				int reward_id  = 0;
				if(m_EventInfo != null)
				{
					reward_id  = m_EventInfo.Data4;
				}
				
				NRewardData reward = null;
				if(NDataManager.sm_Instance != null && reward_id > 0)
				{
					reward = NDataManager.sm_Instance.FindRewardData(reward_id);
				}
				
				if(reward != null)
				{
					List<NRewardData.RewardInfo> gold_list = null;
					List<NRewardData.RewardInfo> all_list = reward.GetRewardAll();
					if(all_list != null)
					{
						gold_list = all_list.FindAll (s => s != null && s.reposit == NRewardReposit.ItemInven);
					}
					
					if(gold_list != null)
					{
						for(int i=0; i< gold_list.Count; i++)
						{
							if(gold_list[i] == null)
							{
								continue;
							}
							
							NItemData itemData = null;
							
							if(NDataManager.sm_Instance != null)
							{
								itemData = NDataManager.sm_Instance.FindItemData(gold_list[i].index);
							}
							
							if(itemData == null || itemData.m_ItemType != NItemType.MoneyMaterial)
							{
								continue;
							}
							m_GoldRewardCount += gold_list[i].min;
						}
					}
					
					
				}
			}
			return m_GoldRewardCount;
		}
	}
	
	private const float COIN_SYNC_TIME = 10f;
	/// <summary>
	/// Counts down to the next periodic sync and starts full, so the first sync happens ten seconds
	/// after the scene starts.
	/// </summary>
	protected float m_fCoinSyncAcc = COIN_SYNC_TIME;
	protected Dictionary<NCoinType, SendCoin> m_SendCoins = new Dictionary<NCoinType, SendCoin>();
	/// <summary>
	/// Called every frame. When the countdown reaches zero, or bForce is set, it sends the pending
	/// changes and restarts the countdown at ten seconds.
	/// </summary>
	private void Update_EventCoindozer(bool bForce = false)
	{
		bool req_sync = bForce;
		
		if (m_fCoinSyncAcc > 0f)
		{
			m_fCoinSyncAcc -= Time.deltaTime;
			if (m_fCoinSyncAcc <= 0f)
			{
				req_sync = true;
			}
		}
		
		if (!req_sync)
			return;
		
		// ok. we need to sync.
		m_fCoinSyncAcc = COIN_SYNC_TIME;
		
		// let's send it.
		Req_EventCoindozer();
		
		return;
	}
	
	private void Req_EventCoindozer()
	{
		if (NSession.sm_Session == null)
			return;
		
		// Net changes since the last send; types never registered read as 0.
		int save_norm_coin  = GetCoinCnt(NCoinType.NormalCoin);
		int save_star_coin  = GetCoinCnt(NCoinType.StarCoin);
		int save_box_coin   = GetCoinCnt(NCoinType.BoxCoin);
		int save_ruby_coin  = GetCoinCnt(NCoinType.RubyCoin);
		int save_gold_coin  = GetCoinCnt(NCoinType.GoldCoin);
		
		// Sends only when some type has a nonzero change. The pending changes are cleared either
		// way once a session exists; with no session the early return keeps them for the next
		// attempt.
		if (save_norm_coin != 0 || save_star_coin != 0
			|| save_box_coin != 0 || save_ruby_coin != 0
			|| save_gold_coin != 0)
		{
			NSession.sm_Session.StartCoroutine(
				NSession.sm_Session.Process_EventCoindozer(
				Mathf.Abs(save_norm_coin), save_star_coin,
				save_box_coin, save_ruby_coin, save_gold_coin));
		}
		
		ClearCoinSend();
	}
	
	private void ClearCoinSend()
		{ m_SendCoins.Clear(); }
	
	/// <summary>
	/// Adds to the existing record for this type, so several gains and spends between syncs merge
	/// into one net value.
	/// </summary>
	private void RegistCoinSend(NCoinType coin, int add_cnt)
	{
		SendCoin rec = null;
		if (m_SendCoins.TryGetValue(coin, out rec))
		{
			rec.coin_cnt += add_cnt;
		}
		else
		{
			rec = new SendCoin();
			rec.coin_type = coin;
			rec.coin_cnt = add_cnt;
			m_SendCoins.Add(coin, rec);
		}
	}
	
	private int GetCoinCnt(NCoinType coin)
	{
		SendCoin rec = null;
		if (m_SendCoins.TryGetValue(coin, out rec))
		{
			return rec.coin_cnt;
		}
		return 0;
	}
	
	/// <summary>
	/// Scans from index 0 and turns on the first inactive light whose index is below NorCoin, then
	/// stops. With NorCoin 3 and lights 0 and 1 on, light 2 turns on; lights from index 3 up never
	/// turn on here.
	/// </summary>
	private void UpdateCoinLight()
	{
		for(int i = 0; i < m_CoinLightList.Length; ++i)
		{
			if(i >= NorCoin)
			{
				break;
			}
			
			if(m_CoinLightList[i] != null && m_CoinLightList[i].activeSelf == false)
			{
				m_CoinLightList[i].SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Turns off the highest-indexed lit light and reports whether one was on, so lights empty in
	/// the reverse of the order UpdateCoinLight fills them.
	/// </summary>
	public bool UseCoinLight()
	{
		bool ret = false;
		for(int i = m_CoinLightList.Length - 1; i >= 0; --i)
		{
			if(m_CoinLightList[i] != null && m_CoinLightList[i].activeSelf == true)
			{
				ret = true;
				m_CoinLightList[i].SetActive(false);
				break;
			}
		}
		
		return ret;
	}
	
	protected bool m_ActiveDozer;
	
	public GameObject m_CoinPlatform = null;
	
	public void ChangeToPreSceneStage()
	{
		// Sends pending coin changes before the confirmation box opens, so they go out whether or
		// not the player confirms.
		Update_EventCoindozer(true);
		
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("COIN_WILL_RESET"), new NEventDelegate(this, "ExeChangeToPreSceneStage"));
	}
	
	public void ExeChangeToPreSceneStage()
	{
		// A second call is ignored while a fade is running or once the dozer has already been
		// shut.
		if(IsScreenFadePresent())
		{
			return;
		}
		
		// is dozer closed ?
		if (m_ActiveDozer == false)
			return;

		// disable all update
		m_ActiveDozer = false;

		// we need to remove all coins
		if (m_CoinPlatform != null)
		{
			// GetComponentsInChildren includes the platform's own transform, so the platform is
			// destroyed along with every coin parented under it.
			Transform[] platform_accessor = m_CoinPlatform.GetComponentsInChildren<Transform>();
			List<GameObject> coin_list = new List<GameObject>();
			foreach (Transform transform in platform_accessor)
				coin_list.Add(transform.gameObject);

			foreach (GameObject coin in coin_list)
				DestroyImmediate(coin, true);
		}

		// now rest is coroutine
		StartCoroutine(ChangeToPreSceneStageCo());
	}
	
	protected IEnumerator ChangeToPreSceneStageCo()
	{
		yield return new WaitForSeconds(0.5f);
		
		if(NSession.sm_Session != null)
		{
			// Pops the stage pushed in Start; the values set just after it decide where the scene
			// load goes.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
			NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Lobby;
		}
		
		LoadToSceneStage();
		
		yield return null;
	}
	
	public void SetCoinMode(NCoinMode coinMode)
	{
		m_CoinMode = coinMode;
		
		SetCameraMode(m_CoinMode);
		
		if(m_CoinPushDozer != null)
		{
			// The pusher runs only in Dozer mode and stops while the roulette view is active.
			m_CoinPushDozer.m_Activate = (m_CoinMode == NCoinMode.Dozer) ? true : false;
		}
		
		if(NSceneCoinDozerRootGui.sm_Instance != null)
		{
			NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
		}
	}
	
	private void SetCameraMode(NCoinMode coinMode)
	{
		if(m_MainCamera == null)
		{
			return;
		}
		
		if(coinMode == NCoinMode.Dozer)
		{
			if(m_CamDozerPos != null && m_CamDozerTar != null)
			{
				m_MainCamera.SetCameraMove(m_CamDozerPos.transform.position, m_CamDozerTar.transform.position, false);
			}
		}
		else if(coinMode == NCoinMode.Roll)
		{
			if(m_CamRollPos != null && m_CamRollTar != null)
			{
				m_MainCamera.SetCameraMove(m_CamRollPos.transform.position, m_CamRollTar.transform.position, false);
			}
		}
	}

	/// <summary>
	/// Spawns nothing once the dozer is shut, or when the type has no prefab. Only normal and star
	/// spawns refresh the GUI.
	/// </summary>
	public void SpawnCoin(NCoinType coinType, Vector3 spawnPos)
	{
		// is dozer closed ?
		if (m_ActiveDozer == false)
			return;

		GameObject coinPrefab = null;
		bool updateGUI = false;
		switch(coinType)
		{
		case NCoinType.NormalCoin:
			coinPrefab = GetCoinPrefab(NCoinType.NormalCoin);
			updateGUI = true;
			break;
		case NCoinType.StarCoin:
			coinPrefab = GetCoinPrefab(NCoinType.StarCoin);
			updateGUI = true;
			break;
		case NCoinType.WallCoin:
			coinPrefab = GetCoinPrefab(NCoinType.WallCoin);
			break;
		case NCoinType.GoldCoin:
			coinPrefab = GetCoinPrefab(NCoinType.GoldCoin);
			break;
		case NCoinType.RubyCoin:
			coinPrefab = GetCoinPrefab(NCoinType.RubyCoin);
			break;
		case NCoinType.BoxCoin:
			coinPrefab = GetCoinPrefab(NCoinType.BoxCoin);
			break;
		default:
			break;
		}
		
		if(coinPrefab != null)
		{
			GameObject coinObj = Instantiate(coinPrefab) as GameObject;
			if(coinObj != null)
			{
				// Every spawned coin gets a 2-unit gravity Rigidbody, as the starting coins in
				// InitCoinPlatform do.
				Rigidbody rb = coinObj.AddComponent<Rigidbody>();
				rb.mass = 2.0f;
				rb.useGravity = true;
				
				if(m_CoinPlatform != null)
				{
					// Parenting under the platform lets the exit path in ExeChangeToPreSceneStage
					// remove every spawned coin.
					coinObj.transform.parent = m_CoinPlatform.transform;
				}

				coinObj.transform.position = spawnPos;
			}
		}

		if(updateGUI && NSceneCoinDozerRootGui.sm_Instance != null)
		{
			NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
		}
	}
	
	/// <summary>
	/// Applies a gain or a spend to one counter and records the change for sync. A spend bigger
	/// than the balance fails and changes nothing, while a count of 0 succeeds and does nothing.
	/// Gains are capped per type, and spends are never capped, so with 4 normal coins an add of -3
	/// leaves 1 and records -3. Wall coins always succeed without counting, and unknown types
	/// return false.
	/// </summary>
	public bool AddCoin(NCoinType coinType, int addCount)
	{
		if(addCount == 0)
		{
			return true;
		}
		
		switch(coinType)
		{
		case NCoinType.NormalCoin:
			{
				if(addCount < 0)
				{
					if(NorCoin < Mathf.Abs(addCount))
					{
						return false;
					}
					
				}
				
				// When a gain crosses the cap, only the part that fit is registered. For example,
				// with cap 100, have 98 and add 5: the total is 103, the count becomes 100, and 2
				// is registered.
				int adjCount = addCount;
				// Normal coins are not force-synced; they wait for the ten-second timer.
				int adjTotalCoin	= NorCoin + addCount;
				if ( 0 < addCount && NConstantsCS.EventGame.EVENT_GAME_DOZER_COIN_MAX < adjTotalCoin )
					adjCount	= NConstantsCS.EventGame.EVENT_GAME_DOZER_COIN_MAX - NorCoin;
				
				NorCoin = Mathf.Clamp(adjTotalCoin, 0, NConstantsCS.EventGame.EVENT_GAME_DOZER_COIN_MAX);
				
				// register this to the coin_list
				RegistCoinSend(coinType, adjCount);
				
				return true;
			}
			
		case NCoinType.StarCoin:
			{
				if(addCount < 0)
				{
					if(StarCoin < Mathf.Abs(addCount))
					{
						return false;
					}
					
				}
				
				int adjCount = addCount;
				int adjTotalStar	= StarCoin + addCount;
				if ( 0 < addCount && NConstantsCS.EventGame.EVENT_GAME_DOZER_STAR_MAX < adjTotalStar )
					adjCount	= NConstantsCS.EventGame.EVENT_GAME_DOZER_STAR_MAX - StarCoin;
				
				StarCoin = Mathf.Clamp(adjTotalStar, 0, NConstantsCS.EventGame.EVENT_GAME_DOZER_STAR_MAX);
				
				// register this to the coin_list
				RegistCoinSend(coinType, adjCount);
				
				// sync request now
				Update_EventCoindozer(true);
				
				return true;
			}
			
		case NCoinType.WallCoin:
			{
				return true;
			}
			
		case NCoinType.GoldCoin:
			{
				if(addCount < 0)
				{
					if(AddGold < Mathf.Abs(addCount))
					{
						return false;
					}
				}
				
				int adjCount = addCount;
				int adjTotalGold	= AddGold + addCount;
				if ( 0 < addCount && NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_GOLD_BAR_MAX < adjTotalGold )
					adjCount	= NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_GOLD_BAR_MAX - AddGold;
				
				AddGold = Mathf.Clamp(adjTotalGold, 0, NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_GOLD_BAR_MAX);
				
				// register this to the coin_list
				RegistCoinSend(coinType, adjCount);
				
				// sync request now
				Update_EventCoindozer(true);							
				
				return true;
			}
			
		case NCoinType.RubyCoin:
			{
				if(addCount < 0)
				{
					if(AddRuby < Mathf.Abs(addCount))
					{
						return false;
					}
				}
				
				int adjCount = addCount;
				int adjTotalRuby	= AddRuby + addCount;
				if ( 0 < addCount && NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_RUBY_MAX < adjTotalRuby )
					adjCount	= NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_RUBY_MAX - AddRuby;
				
				AddRuby = Mathf.Clamp(adjTotalRuby, 0, NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_RUBY_MAX);
				
				// register this to the coin_list
				RegistCoinSend(coinType, adjCount);				
				
				// sync request now
				Update_EventCoindozer(true);								
				
				return true;
			}
			
		case NCoinType.BoxCoin:
			{
				if(addCount < 0)
				{
					if(AddBox < Mathf.Abs(addCount))
					{
						return false;
					}
				}
				
				int adjCount = addCount;
				int adjTotalBox		= AddBox + addCount;
				if ( 0 < addCount && NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_BOX_MAX < adjTotalBox )
					adjCount	= NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_BOX_MAX - AddBox;
				
				AddBox = Mathf.Clamp(adjTotalBox, 0, NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_BOX_MAX);
				
				// register this to the coin_list
				RegistCoinSend(coinType, adjCount);
				
				// sync request now
				Update_EventCoindozer(true);							
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Shows a score popup where a coin scored and applies that coin's effect. The popup is placed
	/// by converting the world point to the main camera's viewport, then back into world space on
	/// the GUI layer's camera, with z flattened to 0.
	/// </summary>
	public void CoinScore(NCoinType coinType, Vector3 scorePos)
	{
		NCoinScoreGui comp = null;
		GameObject obj = PushDialog(m_CoinScoreGuiPrefab);
		if(obj != null)
		{
			comp = obj.GetComponent<NCoinScoreGui>();
			Camera mainCam = m_MainCamera.m_Camera;
			Camera currCam = NGUITools.FindCameraForLayer(obj.layer);
			if(mainCam != null && currCam != null)
			{
				Vector3 lookPos = scorePos + comp.m_Offset;
				Vector3 newPos = currCam.ViewportToWorldPoint(mainCam.WorldToViewportPoint(lookPos));
				newPos.z = 0.0f;
				obj.transform.position = newPos;
			}
		}
		
		switch(coinType)
		{
		case NCoinType.NormalCoin:
			{
				// Every fifth normal coin scored resets the chain and drops a star coin from above
				// the pusher.
				++m_CoinChain;
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, m_CoinChain);
				}
				
				if(m_CoinChain >= 5)
				{
					m_CoinChain = 0;
					SpawnCoin(NCoinType.StarCoin, new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 2.4f, 0.1f));
				}
			}
			break;
		case NCoinType.StarCoin:
			{
				// The popup shows the star balance after this add.
				bool result = AddCoin(NCoinType.StarCoin, 1);
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, StarCoin);
				}
			}
			break;
		case NCoinType.WallCoin:
			{
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, 0);
				}
			}
			break;
		case NCoinType.GoldCoin:
			{
				if(AddCoin(NCoinType.GoldCoin, 1))
				{
					NNotice.OpenNotice(NUtil.Localize("GoldCoin"));
				}
				
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, AddGold);
				}
			}
			break;
		case NCoinType.RubyCoin:
			{
				if(AddCoin(NCoinType.RubyCoin, 1))
				{
					NNotice.OpenNotice(NUtil.Localize("RubyCoin"));
				}
				
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, AddRuby);
				}
			}
			break;
		case NCoinType.BoxCoin:
			{
				if(AddCoin(NCoinType.BoxCoin, 1))
				{
					NNotice.OpenNotice(NUtil.Localize("BoxCoin"));
				}
				
				if(comp != null)
				{
					comp.SetCoinInfo(coinType, AddBox);
				}
			}
			break;
		default:
			break;
		}
		
		if(NSceneCoinDozerRootGui.sm_Instance != null)
		{
			NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
		}
	}
	
	/// <summary>
	/// Starts a roulette only when a star coin is available. The step moves to ReqRolling, and
	/// PlayRollingReward accepts only that step.
	/// </summary>
	public void BeginRolling()
	{
		if(StarCoin > 0)
		{
			m_RollingStep = NRollingStep.ReqRolling;
			if(NSession.sm_Session != null)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventCoindozerRoulette());
			}
			
			if(NSceneCoinDozerRootGui.sm_Instance != null)
			{
				NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
			}
		}
	}
	
	/// <summary>
	/// Queues a non-Nothing result in the reward grid, where Update applies it later, then returns
	/// the step to None.
	/// </summary>
	public void EndRolling()
	{
		if(m_RollingReward != NRollingReward.Nothing)
		{
			if(NSceneCoinDozerRootGui.sm_Instance != null && NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui != null)
			{
				GameObject obj = NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui.AddItemSelf();
				NRollingRewardGui comp = obj.GetComponent<NRollingRewardGui>();
				if(comp != null)
				{
					comp.RollingReward = m_RollingReward;
				}
				
				NSceneCoinDozerRootGui.sm_Instance.m_RollingRewardScrollGui.RePosition(false);
			}
		}
		
		// finished rolling
		m_RollingStep = NRollingStep.None;
		
		if(NSceneCoinDozerRootGui.sm_Instance != null)
		{
			NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
		}
	}
	
	public void PlayRollingReward(NRollingReward rollingReward)
	{
		// not expect
		if(m_RollingStep != NRollingStep.ReqRolling)
		{
			EndRolling();
			return;
		}
		
		m_RollingReward = rollingReward;
		
		if(m_CoinRollerList == null)
		{
			return;
		}
		
		int count = 20;
		// Each slot spans 18 degrees (360 / 20).
		float ang = (360.0f / count);
		List<int> value = new List<int>();
		// For Nothing, the slots 0 to 4 are drawn without replacement, so no two rollers stop on
		// the same slot.
		if(rollingReward == NRollingReward.Nothing)
		{
			for(int i = 0; i < 5; ++i)
			{
				value.Add(i);
			}
		}
		
		for(int i = 0; i < m_CoinRollerList.Length; ++i)
		{
			if(m_CoinRollerList[i] == null || m_CoinRollerList[i].m_TwRot == null)
			{
				continue;
			}

			float increase = 0.0f;
			if(rollingReward == NRollingReward.Nothing)
			{
				int idx = UnityEngine.Random.Range(0, value.Count);
				if(idx < value.Count)
				{
					increase = ang * value[idx];
				}
				value.RemoveAt(idx);
			}
			else
			{
				// For a real reward, every roller stops on the slot given by the reward's integer
				// value. For a value of 3 the target is 720 + 54 = 774 degrees.
				increase = ang * (int)rollingReward;
			}

			Vector3 from = NUtil.ClampAngle(m_CoinRollerList[i].transform.rotation.eulerAngles);
			from.y = 0.0f;
			from.z = 0.0f;
			// 720 adds two full turns before the roller settles on its slot.
			Vector3 to = new Vector3(720.0f + increase, 0.0f, 0.0f);
			m_CoinRollerList[i].m_TwRot.from = from;
			m_CoinRollerList[i].m_TwRot.to = to;

			// Restarting the tween from factor 0 makes IsRolling true until it finishes, and
			// Update watches for that.
			m_CoinRollerList[i].m_TwRot.tweenFactor = 0.0f;
			m_CoinRollerList[i].m_TwRot.enabled = true;
		}
		
		if(m_RollingSound != null && NAudioManager.sm_Instance)
		{
			NAudioManager.sm_Instance.Play(m_RollingSound, transform, "RollingSound", NAudioManager.AudioKind.oneshot);
		}
		
		m_RollingStep = NRollingStep.Rolling;
	}

	protected void ProcBuffWall()
	{
		if (m_WallObjList == null) {
			return;
		}

		// Starts one wall cycle when idle and a buff is pending; further buffs wait until the
		// state is back at 0.
		if (m_BuffWallStep == 0 && m_BuffWallCount > 0) {
			--m_BuffWallCount;
			m_BuffWallTime = 0.0f;
			m_BuffWallStep = 1;
		}

		switch (m_BuffWallStep) {
		case 1:
			{
				m_BuffWallTime += Time.deltaTime;
				for (int i = 0; i < m_WallObjList.Length; ++i) {
					Vector3 pos = m_WallPosList [i];
					// Raises each wall 0.1 units over one second. Vector3.Lerp clamps t at 1, so
					// overshooting the last frame still ends exactly at the top.
					m_WallObjList [i].GetComponent<Rigidbody>().MovePosition(Vector3.Lerp (pos, pos + new Vector3 (0.0f, 0.1f, 0.0f), m_BuffWallTime));
				}

				if (m_BuffWallTime >= 1.0f) {
					m_BuffWallTime = 0.0f;
					m_BuffWallStep = 2;
				}
			}
			break;
		case 2:
			{
				m_BuffWallTime += Time.deltaTime;
				// Walls stay raised for five seconds.
				if (m_BuffWallTime >= 5.0f) {
					m_BuffWallTime = 0.0f;
					m_BuffWallStep = 3;
				}
			}
			break;
		case 3:
			{
				m_BuffWallTime += Time.deltaTime;
				for (int i = 0; i < m_WallObjList.Length; ++i) {
					Vector3 pos = m_WallPosList [i];
					// Lowers each wall back to its recorded rest position over one second, then
					// returns to idle.
					m_WallObjList [i].GetComponent<Rigidbody>().MovePosition(Vector3.Lerp (pos + new Vector3 (0.0f, 0.1f, 0.0f), pos, m_BuffWallTime));
				}
				
				if (m_BuffWallTime >= 1.0f) {
					m_BuffWallTime = 0.0f;
					m_BuffWallStep = 0;
				}
			}
			break;
		default:
			break;
		}
	}

    protected void ProcBuffSeven()
    {
        // A zero timer means idle; each pending seven buff starts a three-second burst.
        if (m_BuffSevenTime == 0.0f && m_BuffSevenCount > 0) {
            --m_BuffSevenCount;
            m_BuffSevenTime = 3.0f;
            // Starting the spawn timer at 0.1 makes the first coin drop on the same frame the
            // burst starts.
            m_BuffSevenSpawnTime = 0.1f;
        }

        if (m_BuffSevenTime > 0.0f) {
            m_BuffSevenTime -= Time.deltaTime;
            if (m_BuffSevenTime <= 0.0f) {
                m_BuffSevenTime = 0.0f;
            }

            m_BuffSevenSpawnTime += Time.deltaTime;
            // At most one normal coin per frame, about every 0.1 seconds, which gives roughly 30
            // coins per burst.
            if (m_BuffSevenSpawnTime >= 0.1f) {
                m_BuffSevenSpawnTime = 0.0f;
                
                Vector3 spawnPos = Vector3.zero;
                spawnPos.x = UnityEngine.Random.Range(-0.3f, 0.3f);
                spawnPos.y = 2.3f;
                spawnPos.z = UnityEngine.Random.Range(0.1f, 0.3f);
                SpawnCoin(NCoinType.NormalCoin, spawnPos);
            }
        }
    }

	private GameObject GetCoinPrefab(NCoinType coinType)
	{
		GameObject result = null;
		
		int idx = (int)coinType;
		// A type whose index is past the end of the array returns null, and SpawnCoin then spawns
		// nothing.
		if(idx < m_CoinPrefabList.Length)
		{
			result = m_CoinPrefabList[idx];
		}
		
		return result;
	}

	/// <summary>
	/// Seeds the platform with 15 normal coins before play starts. Nothing is placed if the
	/// platform or the normal prefab is missing.
	/// </summary>
	protected void InitCoinPlatform()
	{
		if(m_CoinPlatform == null)
		{
			return;
		}

		GameObject coinPrefab = GetCoinPrefab(NCoinType.NormalCoin);
		if(coinPrefab == null)
		{
			return;
		}

		Vector3 right = new Vector3(0.11f, 0.0f, 0.0f);
		Vector3 forward = new Vector3(0.0f, 0.0f, 0.11f);
		Vector3 pos	= Vector3.zero;
		
		// this section will act as obstacle
		pos	= m_CoinPlatform.transform.position + (-( right * 2 )) +(-( forward * 2 ));
		// Builds a 3-by-5 grid with 0.11 spacing. The x offsets run -0.22, -0.11, 0, 0.11, 0.22
		// from the platform position, and the z offsets run -0.22, -0.11, 0.
		for(int i = 0; i < 3; ++i)
		{
			for(int j = 0; j < 5; ++j)
			{
				Vector3 newPos = pos + forward * i + right * j;
				
				GameObject coinObj = Instantiate(coinPrefab) as GameObject;
				coinObj.transform.parent = m_CoinPlatform.transform;
				coinObj.transform.position = newPos;
				
				Rigidbody rb = coinObj.AddComponent<Rigidbody>();
				rb.mass = 2.0f;
				rb.useGravity = true;
			}
		}
	}
}
