using System;
using UnityEngine;

/// <summary>
/// Scene manager of the tower select screen (angel and dragon towers). The tower model turns
/// between the two towers, the floor anchors place the gate GUIs, and the camera follows the
/// chosen tower.
/// </summary>
public class NInfiniteSelectManager : NManagerBase
{
	/// <summary>
	/// The tower model: one turn of 180 degrees swaps the angel side for the dragon side.
	/// </summary>
	[Serializable]
	public class NTowerSpin
	{
		public GameObject m_TowerRoot;			// turns around y
		public GameObject[] m_TowerPrefabList;	// one model per tower attribute
		public float m_SpinTime = 1.0f;

		protected GameObject m_TowerObj = null;
		protected float m_SpinFrom = 0.0f;
		protected float m_SpinTo = 0.0f;
		protected float m_SpinTimer = 0.0f;
		protected bool m_SpinProgress = false;

		public bool SpinProgress
		{
			get { return m_SpinProgress; }
		}

		/// <summary>
		/// Replaces the tower model by the one at index; a missing model leaves the root empty.
		/// </summary>
		public void CreateTower(int index)
		{
			if (m_TowerObj != null)
			{
				UnityEngine.Object.Destroy(m_TowerObj);
				m_TowerObj = null;
			}

			if (m_TowerRoot == null || m_TowerPrefabList == null || index < 0 || index >= m_TowerPrefabList.Length || m_TowerPrefabList[index] == null)
				return;

			m_TowerObj = UnityEngine.Object.Instantiate<GameObject>(m_TowerPrefabList[index]);
			m_TowerObj.transform.parent = m_TowerRoot.transform;
			m_TowerObj.transform.localPosition = Vector3.zero;
			m_TowerObj.transform.localRotation = Quaternion.identity;
		}

		// Angel side faces the camera at 0 degrees, dragon side at 180.
		public void SpinForward(bool isAngelTower)
		{
			if (m_TowerRoot == null)
				return;

			float toYaw = isAngelTower ? 0.0f : 180.0f;
			float curYaw = m_TowerRoot.transform.localEulerAngles.y;
			if (Mathf.Abs(Mathf.DeltaAngle(curYaw, toYaw)) < 0.01f)
				return;

			m_SpinFrom = curYaw;
			m_SpinTo = toYaw;
			m_SpinTimer = 0.0f;
			m_SpinProgress = true;
		}

		public void UpdateSpin(float deltaTime)
		{
			if (!m_SpinProgress || m_TowerRoot == null)
				return;

			m_SpinTimer += deltaTime;
			float ratio = (m_SpinTime > 0.0f) ? Mathf.Clamp01(m_SpinTimer / m_SpinTime) : 1.0f;

			float yaw = NgMath.easeOutQuart(m_SpinFrom, m_SpinFrom + Mathf.DeltaAngle(m_SpinFrom, m_SpinTo), ratio);
			m_TowerRoot.transform.localRotation = Quaternion.Euler(0.0f, yaw, 0.0f);

			if (ratio >= 1.0f)
				m_SpinProgress = false;
		}
	}

	public static NInfiniteSelectManager sm_Instance = null;

	public NTowerSpin m_TowerSpin;

	// Gate anchors per floor, from the first floor up.
	public GameObject[] m_AngelTowerFloorList;
	public GameObject[] m_DragonTowerFloorList;

	public GameObject m_AngelOpenPotalEff;			// open gate effect of the angel tower
	public GameObject[] m_DragonOpenPotalEffList;	// per attribute, Fire first

	public NMainCamera m_MainCamera;
	public GameObject m_AngelCamPos;
	public GameObject m_AngelCamTar;
	public GameObject m_DragonCamPos;
	public GameObject m_DragonCamTar;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_InfiniteSelect;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		NSession.TimeScale = 1.0f;

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	protected override void Update()
	{
		base.Update();

		if (m_TowerSpin != null && m_TowerSpin.SpinProgress)
		{
			m_TowerSpin.UpdateSpin(Time.deltaTime);

			// The camera moves on once the tower has turned.
			if (!m_TowerSpin.SpinProgress)
				MoveHeightCamera(true);
		}
	}

	/// <summary>
	/// Points the camera at the tower chosen last; smooth moves it there, otherwise it jumps.
	/// </summary>
	public void MoveHeightCamera(bool smooth)
	{
		if (m_MainCamera == null)
			return;

		bool isAngelTower = NConfigManager.LastTower;
		GameObject camPos = isAngelTower ? m_AngelCamPos : m_DragonCamPos;
		GameObject camTar = isAngelTower ? m_AngelCamTar : m_DragonCamTar;
		if (camPos == null || camTar == null)
			return;

		if (smooth)
		{
			m_MainCamera.SetCameraMove(camPos.transform.position, camTar.transform.position, false, 0.0f);
		}
		else
		{
			m_MainCamera.CamPos = camPos.transform.position;
			m_MainCamera.CamTarPos = camTar.transform.position;
		}
	}

	/// <summary>
	/// First stage of the tower; floor n is this stage plus n. The tower table's own start, when
	/// loaded, comes before the default.
	/// </summary>
	public int GetPatternStageIndex(bool isAngelTower)
	{
		NTowerData tower = NInfiniteInven.sm_Instance != null ? NInfiniteInven.sm_Instance.TowerData : null;
		if (tower != null)
			return isAngelTower ? tower.m_AngelStageBegin : tower.m_DragonStageBegin;
		return isAngelTower ? NConstantsCS.InfinityDefine.START_INFI_STAGE_OFFSET : NConstantsCS.InfinityDefine.START_DRAGON_STAGE_OFFSET;
	}

	/// <summary>
	/// Effect prefab for the open gate; the dragon tower's follows its attribute.
	/// </summary>
	public GameObject CreateOpenPotalEffect(bool isAngelTower, NAttribute attribute)
	{
		if (isAngelTower)
			return m_AngelOpenPotalEff;

		int index = (int)attribute - (int)NAttribute.Fire;
		if (m_DragonOpenPotalEffList == null || index < 0 || index >= m_DragonOpenPotalEffList.Length)
			return null;

		return m_DragonOpenPotalEffList[index];
	}

	public void ChangeTowerDeck()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_InfinityDeck;

		LoadToSceneStage();
	}

	/// <summary>
	/// Back to the screen that opened the towers; coming from a game, the lobby.
	/// </summary>
	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
		{
			NSceneStage preStage = NSession.sm_Session.PopSceneStage();
			if (preStage == NSceneStage.SceneStage_Game || preStage == NSceneStage.SceneStage_None)
				preStage = NSceneStage.SceneStage_Lobby;

			NSession.sm_Session.ToSceneStage = preStage;
		}

		LoadToSceneStage();
	}
}
