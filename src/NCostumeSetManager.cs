/*
 * Runs the costume-set scene, which shows a preview player wearing a chosen costume. Start records
 * the scene in the session's stage stack and plays the present cutscene. It then starts a
 * coroutine that frames the player once its models exist and the cutscene has ended;
 * ChangeToPreSceneStage pops that stack to leave. SetCostumeData rebuilds the preview from the
 * costume's card group, camera zoom notifications move the camera target between two points on the
 * player, and the static sm_Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class NCostumeSetManager : NManagerBase
{
	public static NCostumeSetManager sm_Instance = null;

	public NMainCamera m_MainCamera;

	public CinemaDirector.Cutscene m_PresentCutScene;	// 선물고르는 시네마디렉터.
	public Vector3 m_CamTarOffset;	// 머리컬링 방지위해 아래조금이동.

	public NPlayer m_DetailPlayer;   // 사장님 옷갈아입는모습 
	
	protected NCardData m_CardData;

	static public int ProductID { get; set; }
	public NCardData CardData { get {return m_CardData;} }
	
	//////////////////////////////////////////////////////////////////////////

	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;

	}
	
	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			// The stage being left becomes ToSceneStage before CurrentStage is overwritten, and
			// the new stage is pushed so ChangeToPreSceneStage can pop back to it.
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_CostumeSet;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		if (m_PresentCutScene != null)
		{
			m_PresentCutScene.Play();
		}

		StartCoroutine(WaitForPlayerChestLookCo());

		if (m_MainCamera != null)
		{
			Vector3 camPanLimit = Vector3.zero;
			if (NSceneCostumeSetRootGui.sm_Instance != null &&
				NSceneCostumeSetRootGui.sm_Instance.m_WgCamCenter != null)
			{
				camPanLimit = m_MainCamera.m_Camera.ScreenToWorldPoint(m_MainCamera.m_Camera.transform.InverseTransformPoint(NSceneCostumeSetRootGui.sm_Instance.m_WgCamCenter.transform.localPosition));
			}
			// X is forced to 1.5 whatever the widget gave; the first limit passed is a quarter of
			// the second, e.g. (1.5, 2) gives (0.375, 0.5).
			camPanLimit.x = 1.5f;
			m_MainCamera.SetCameraAutoPan(true, (Vector2)camPanLimit / 4f, (Vector2)camPanLimit);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
	
	protected override void Update()
	{
		base.Update();
	}

	public void ChangeToPreSceneStage()
	{
		// Returns while a screen fade is running, so back presses during a transition do nothing.
		if (IsScreenFadePresent())
			return;
			
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}
		
		LoadToSceneStage();
	}
	
	public void SetCostumeData(NCostumeData costumeData)
	{
		if (costumeData == null || m_DetailPlayer == null)
		{
			return;
		}

		NCardData cardData = null;
		if (NDataManager.sm_Instance != null)
		{
			cardData = NDataManager.sm_Instance.FindCardData(costumeData.m_CardGroup);
		}

		if (cardData == null)
		{
			return;
		}

		// A fresh instance is built from card data alone, so the preview shows the card group with
		// this costume rather than any owned card.
		NCardInstance cardInst = new NCardInstance(cardData);

		cardInst.BaseInfo.costume_index = (uint)costumeData.m_CostumeIndex;

		m_DetailPlayer.BuildPlayer(cardInst, false, null, false);

		//---------------------------------------------------------
		m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
		m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();
		
		m_DetailPlayer.SetTeamFlag(NTeamFlag.User);
		m_DetailPlayer.SetUseLOD(false);
		
		if (m_DetailPlayer.m_Ai != null)
		{
			m_DetailPlayer.m_Ai.AniState_Stand(1);

			m_DetailPlayer.m_Ai.PlayAniState("idlestand", 0, 0.0f);
		}
		
		if (m_DetailPlayer.m_Ai != null)
		{
			m_DetailPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
		}
	}

	public override void OnNotify_CameraZoom()
	{
		if (m_MainCamera != null && m_DetailPlayer != null)
		{
			float zoomRatio = m_MainCamera.GetZoomRatio();

			Vector3 pos1 = m_DetailPlayer.GetHitPosition();
			Vector3 pos2 = m_DetailPlayer.GetViewPosition();
			
			// Linear blend: zoomRatio 1 targets the hit position and 0 the view position; 0.25
			// gives a quarter of the hit position plus three quarters of the view position.
			Vector3 pos = (pos1 * zoomRatio) + (pos2 *(1f - zoomRatio));
			
			m_MainCamera.CamTarPos = pos + m_CamTarOffset;
		}
	}

	public IEnumerator WaitForPlayerChestLookCo()
	{
		if (m_DetailPlayer == null || m_MainCamera == null)
		{
			yield break;
		}

		while (true)
		{
			// Polls each frame until the player has at least one model and the cutscene has
			// stopped; the condition also needs a cutscene assigned.
			if (m_DetailPlayer.ModelObjList.Count > 0 &&
				m_PresentCutScene != null && m_PresentCutScene.IsPlaying == false)
			{
				List<GameObject> fitObjList = new List<GameObject>();
				fitObjList.Add(m_DetailPlayer.gameObject);

				Vector3 targetPos = m_DetailPlayer.GetHitPosition() + m_CamTarOffset;
				// The fit direction runs from the target toward the fixed point (0, 3, -10).
				Vector3 campPos = new Vector3(0, 3, -10);
				m_MainCamera.SetCameraFit(fitObjList, 0, campPos - targetPos, targetPos);

				break;
			}

			yield return null;
		}
		yield return null;
	}
}
