using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene manager of the costume screen for the hero chosen in the session. The preview hero wears
/// a copy of the card, so trying costumes on never touches the real card.
/// </summary>
public class NCostumeManager : NManagerBase
{
	public static NCostumeManager sm_Instance = null;

	public NPlayer m_DetailPlayer;
	public NMainCamera m_MainCamera;
	public CinemaDirector.Cutscene m_PresentCutScene;
	public Vector3 m_CamTarOffset;

	protected NCardInstance m_CardInstance = null;

	// The real card of the hero, as in the troop inventory.
	public NCardInstance CardInstance
	{
		get { return m_CardInstance; }
	}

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Costume;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		if (m_PresentCutScene != null)
			m_PresentCutScene.Play();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	/// <summary>
	/// Reads the session's hero again and dresses the preview in its current costume once the
	/// model is loaded.
	/// </summary>
	public void StartSceneDetail()
	{
		m_CardInstance = null;
		if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null)
			m_CardInstance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

		if (m_CardInstance == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), null, string.Empty);
			return;
		}

		StartInstanceAssetModelLoading(m_CardInstance.CardData, (int)m_CardInstance.BaseInfo.costume_index, m_CardInstance.IsSuccessor);
	}

	public override void OnEndInstanceAssetLoad()
	{
		if (m_DetailPlayer == null || m_CardInstance == null)
			return;

		m_DetailPlayer.BuildPlayer(new NCardInstance(m_CardInstance));
		StartCoroutine(UpdateDetailPlayerCo());
	}

	/// <summary>
	/// Settles the preview after a (re)build: full bars, idle pose, and the camera framed on it
	/// once the intro cutscene is over.
	/// </summary>
	public IEnumerator UpdateDetailPlayerCo()
	{
		if (m_DetailPlayer == null)
			yield break;

		if (m_DetailPlayer.m_Ability != null)
		{
			m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
			m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();
		}

		if (m_DetailPlayer.m_Ai != null)
		{
			m_DetailPlayer.m_Ai.AniState_Stand(1);
			m_DetailPlayer.m_Ai.PlayAniState("idlestand");
			m_DetailPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
		}

		while (m_PresentCutScene != null && m_PresentCutScene.IsPlaying)
			yield return null;

		if (m_MainCamera != null && m_DetailPlayer.ModelObjList.Count > 0)
		{
			List<GameObject> fitObjList = new List<GameObject>();
			fitObjList.Add(m_DetailPlayer.gameObject);

			Vector3 targetPos = m_DetailPlayer.GetHitPosition() + m_CamTarOffset;
			m_MainCamera.SetCameraFit(fitObjList, 0.0f, m_MainCamera.CamPos - targetPos, targetPos);
		}
	}

	public override void OnNotify_CameraZoom()
	{
		if (m_MainCamera == null || m_DetailPlayer == null)
			return;

		float zoomRatio = m_MainCamera.GetZoomRatio();
		Vector3 camTarPos = m_DetailPlayer.GetHitPosition() * zoomRatio + m_DetailPlayer.GetViewPosition() * (1.0f - zoomRatio);
		m_MainCamera.CamTarPos = camTarPos + m_CamTarOffset;
	}
}
