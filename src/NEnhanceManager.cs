/*
 * Runs the hero-enhancement presentation as a timed step machine driven from Update.
 * StartEnhancePresent resets the material index and sets Step to Start. For each backed-up
 * material, the steps Start, Gui, Wait and End each arm a timer: Start plays the effects, and Gui
 * passes the card to NHeroEnhanceGui.DirectProcess. After the last material, EndEnhancePresent
 * restores the scene and either shows the result dialog or returns the camera. Material selection
 * lives in the session's m_SelectCardInstList, which AddMatPlayer and RemoveMatPlayer keep in step
 * with the material players, while Enhance and SendPacketHeroEnhance validate and start the
 * session's enhance coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class NEnhanceManager : NHeroDirectionManager
{
	public static NEnhanceManager sm_Instance = null;
	/// <summary>
	/// NHeroEnhanceGui.DirectStart and DirectProcess read this as the enhance point the
	/// presentation starts from.
	/// </summary>
	public static int sm_LastSelectEnhancePoint;
    /// <summary>
    /// Written by NHeroEnhanceGui.DirectProcess with the points of the material being shown.
    /// </summary>
    public static int sm_LastPersentPoint;
    public static int sm_NextSelectEnhancePoint;

	#region EnhanceStep

	/// <summary>
	/// Update advances with Step++, so the declaration order Start, Gui, Wait, End is the order the
	/// presentation runs; reordering members changes the sequence.
	/// </summary>
	public enum EnhanceStep
	{
		None,
		Start,
		Gui,
		Wait,
		End,
	}
	private EnhanceStep Step { get; set; }
	/// <summary>
	/// True while the current step's timer is running; Update moves to the next step only when it
	/// is set and EffectWaitTime has reached zero.
	/// </summary>
	private bool StepFalg { get; set; }
	private int EffectStartIndex { get; set; }
	private float EffectWaitTime { get; set; }

	#endregion

	#region Variables
    public const float	EffectWaitProcTime = 0.25f;
	public const float	EffectWaitWaitTime = 0.15f;

	public float		m_MatWaitDuration = 0.05f;

	public GameObject	m_DirectMat = null;
	public GameObject	m_DirectOwner = null;

	public GameObject	m_CamPos1 = null;
	public GameObject	m_CamPos2 = null;
	public GameObject	m_CamTar2 = null;
	public NMainCamera	m_MainCam = null;
	protected bool		m_CamInit = false;

	#endregion

	#region Unity Base Functions

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;

		Step = EnhanceStep.None;
	}

	protected override void Start()
	{
		base.Start();


		SetCurrentStage(NSceneStage.SceneStage_Enhance);

		if (NUserInstance.sm_Instance) {
			NUserInstance.sm_Instance.ProcessTutorial();
		}

		Build_TargetPlayer();
		Init_MaterialPlayers();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
		AssetLoader.UnloadUnUsed(null);
	}

	protected override void SetCurrentStage(NSceneStage curStage)
	{
		
		if(NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Enhance;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
	}


	protected override void Update()
	{
		base.Update();

		// Moves the camera to the second view once, after the startup cut scene stops playing;
		// m_CamInit keeps it from repeating every frame.
		if(!m_CamInit && m_StartUpCutScene != null && !m_StartUpCutScene.IsPlaying && m_MainCam != null && m_CamPos2 != null && m_CamTar2 != null)
		{
			m_CamInit = true;
			m_MainCam.SetCameraMove(m_CamPos2.transform.position, m_CamTar2.transform.position);
		}


		if (Step == EnhanceStep.None)
			return;

		// check session
		if (NSession.sm_Session == null)
		{
			// With no session there is no material list to present, so the presentation is closed
			// at once.
			EndEnhancePresent();
			return;
		}

		// proc wait time
		EffectWaitTime -= Time.deltaTime;
		// When the timer expires, the step advances and is handled in this same frame, so a step's
		// work starts exactly one timer after the previous one.
		if (StepFalg && EffectWaitTime <= 0.0f) {
			StepFalg = false;
			Step++;
		}
		if (StepFalg)
			return;



		// end wait only , next Wait
		if (Step == NEnhanceManager.EnhanceStep.End)
		{
			// End is never timed: it moves to the next material and, if one remains, jumps back to
			// Start in the same frame.
			EffectStartIndex++;
			if (BackUpMatCount <= EffectStartIndex)
			{
				EndEnhancePresent();
				return;
			}
			else
			{
				Step = NEnhanceManager.EnhanceStep.Start;
			}
		}

		// step proc
		switch (Step)
		{
		case EnhanceStep.Start:
			// With default values each material takes about 0.05 s here, 0.25 s in Gui and 0.15 s
			// in Wait, roughly 0.45 s per material.
			EffectWaitTime = SetNextEffect(EffectStartIndex);
			break;
		case EnhanceStep.Gui:
            NCardInstance card = GetMaterialCard(EffectStartIndex);
            if(NHeroEnhanceGui.sm_Instance != null && card != null)
            {
                NHeroEnhanceGui.sm_Instance.DirectProcess(card);
            }
			EffectWaitTime = EffectWaitProcTime;
			break;
		case EnhanceStep.Wait:
			EffectWaitTime = EffectWaitWaitTime;
			break;
		}
		// Every handled step arms the timer, so the next frame waits for EffectWaitTime before
		// advancing.
		StepFalg = true;
	}

	#endregion

	#region NEnhanceManager function

	/// <summary>
	/// Sets Step to Start, so the next Update plays the effects for material 0; the camera moves to
	/// the first view aimed at the target's hit position.
	/// </summary>
	public void StartEnhancePresent()
	{
		if(NHeroEnhanceGui.sm_Instance != null)
		{
			NHeroEnhanceGui.sm_Instance.DirectStart();
		}

		EffectStartIndex = 0;
		Step = EnhanceStep.Start;
		StepFalg = false;


		if (m_MainCam != null && m_CamPos1 != null && m_TargetPlayer != null)
		{
			m_MainCam.SetCameraMove(m_CamPos1.transform.position, m_TargetPlayer.GetHitPosition());
		}

		if(NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.IsScenePresentation = true;
		}
		
	}

	/// <summary>
	/// Setting Step to None stops Update's step processing before the material players are reset to
	/// their original state.
	/// </summary>
	public void EndEnhancePresent()
	{
		if(NHeroEnhanceGui.sm_Instance != null)
		{
			NHeroEnhanceGui.sm_Instance.DirectEnd();

		}

		Step = EnhanceStep.None;
		StepFalg = false;

		// back to origin
		Init_MaterialPlayers();

		// set result anim
		if (m_TargetPlayer != null && m_TargetPlayer.m_Ai != null && NConstants.sm_Instance != null)
		{
			m_TargetPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
		}


		
		// On success the notice opens now and the result dialog follows after 2 seconds; otherwise
		// the presentation flag is cleared and the camera returns to the second view at once.
		if (NHeroEnhanceGui.sm_Instance != null && NHeroEnhanceGui.sm_Instance.EnhanceSuccess)
		{
			// notice success
			NNotice.OpenNotice(NUtil.Localize("Label_HeroEnhant_Success"));


			// process result gui
			StartCoroutine(PushResultDlg(2.0f));
		}
		else
		{
			if (NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.IsScenePresentation = false;
			}
			Vector3 ReTargetPos = new Vector3(-1.7f, 1.2f, 0.0f);
			if (m_MainCam != null && m_CamPos2 != null && m_CamTar2 != null)
			{
				m_MainCam.SetCameraMove(m_CamPos2.transform.position, m_CamTar2.transform.position);
			}
			
		}

	}

	/// <summary>
	/// A non-positive fWait skips the delay; the dialog receives m_BackupMaterials, so it shows the
	/// materials used rather than the current selection.
	/// </summary>
	IEnumerator PushResultDlg(float fWait)
	{
		if (fWait > 0.0f)
		{
			yield return new WaitForSeconds(fWait);
		}
		// push dlg
		if (NSession.sm_Session != null && NSceneEnhanceRootGui.sm_Instance != null && NSceneEnhanceRootGui.sm_Instance.m_ResultDlg != null)
		{
			
			GameObject dlgObj = PushDialog(NSceneEnhanceRootGui.sm_Instance.m_ResultDlg);
			NEnhanceResultDlg resultDlg = dlgObj.GetComponent<NEnhanceResultDlg>();
			if(resultDlg != null)
            {
                resultDlg.UpdateGui(m_BackupMaterials);
            }

		}

		Vector3 ReTargetPos = new Vector3(-1.7f, 1.2f, 0.0f);
		if (m_MainCam != null && m_CamPos2 != null && m_CamTar2 != null)
		{
			m_MainCam.SetCameraMove(m_CamPos2.transform.position, m_CamTar2.transform.position);
		}
	}




    	

	/// <summary>
	/// A card already in the session list is ignored, so one card never fills two material slots.
	/// </summary>
	public virtual void AddMatPlayer(NCardInstance card)
	{
		if (card == null)
			return;

		if (NSession.sm_Session == null)
			return;
		
		// add session list
		if (NSession.sm_Session.m_SelectCardInstList.Contains(card))
			return;

        NSession.sm_Session.m_SelectCardInstList.Add(card);
        


        // set
        SetCardInMaterialPlayer(card);

	}

	/// <summary>
	/// Only a card present in the session list is removed; its material player is cleared and
	/// hidden rather than destroyed.
	/// </summary>
	public virtual void RemoveMatPlayer(NCardInstance card)
	{
		if (card == null)
			return;

		if (NSession.sm_Session == null)
			return;

		// remove from session list
		if (!NSession.sm_Session.m_SelectCardInstList.Contains(card))
			return;

        NSession.sm_Session.m_SelectCardInstList.Remove(card);

		NPlayer player = FindPlayerByCard(card);
		if (player != null)
		{
			player.CardInst = null;
			player.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing during a screen fade; otherwise it pops the stage that SetCurrentStage pushed
	/// and loads it.
	/// </summary>
	public virtual void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent()) return;
		// change to pre scene stage
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
		}

		LoadToSceneStage();
	}

    public void ChangeToHeroItem()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_HeroItem;
        LoadToSceneStage();
    }

	/// <summary>
	/// Rejects targets at enhance level 5 or above and empty selections; otherwise a yes/no box is
	/// opened that names SendPacketHeroEnhance on this object.
	/// </summary>
	public void Enhance()
	{
		NCardInstance TargetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
		if (TargetCardInst == null)
		{
			return;
		}

		// rf max
		if(TargetCardInst.GetCardEnhance() >= 5)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_HeroRf_MaxRfErr_Name"), NUtil.Localize("Message_HeroRf_MaxRfErr"));
			return;
		}

		// sel empty
		if(NSession.sm_Session.m_SelectCardInstList.Count == 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_HeroRf_NoneSelectErr_Name"), NUtil.Localize("Message_HeroRf_NoneSelectErr"));
			return;
		}


        // message box
	NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_Enchant_Name"), NUtil.Localize("Message_HeroRf_RfChk"), this, "SendPacketHeroEnhance");
	}

	/// <summary>
	/// Checks the target and selection again before the gold check, because it can be reached after
	/// the confirmation box has closed.
	/// </summary>
	public void SendPacketHeroEnhance()
	{
        NCardInstance TargetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        if (TargetCardInst == null)
        {
            return;
        }

        int HeroCount = NSession.sm_Session.m_SelectCardInstList.Count;
        if (HeroCount == 0)
        {
            return;
        }

        int NeedGold = NDataManager.GetPriceHeroEnhanceGold(TargetCardInst, NSession.sm_Session.m_SelectCardInstList, false, false);
        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, NeedGold))
        {
        	// When gold is short it opens the exchange dialog and passes this object and this
        	// method's name, the same pattern used by the yes/no box in Enhance.
        	NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)NeedGold, this, "SendPacketHeroEnhance");
            return;
        }
		
		// The enhance coroutine runs on the session object rather than on this manager.
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardEnhance());
	}

	/// <summary>
	/// The returned value becomes the Start step's wait in Update; an index past BackUpMatCount
	/// plays nothing and returns 0.
	/// </summary>
	public float SetNextEffect(int index)
	{
		if (index >= (int)BackUpMatCount)
			return 0.0f;

		if (m_MaterialPlayers != null && index < m_MaterialPlayers.Length && m_MaterialPlayers[index] != null && m_MaterialPlayers[index].m_CineHandle != null && m_DirectMat != null)
		{
			GameObject MatSprite = m_MaterialPlayers[index].m_CineHandle.PlayCine(m_DirectMat, Vector3.one, 1.0f);
			Vector3 MatHitPos = m_MaterialPlayers[index].GetHitPosition();
			// Only the hit position's height is added, so the effect is raised to body height
			// without a horizontal shift.
			MatHitPos.x = 0.0f;
			MatHitPos.z = 0.0f;
			MatSprite.transform.position += MatHitPos;
			m_MaterialPlayers[index].SetFlash(new Color(5, 2.5f, 2.5f), 0.2f);
			m_MaterialPlayers[index].SetFadeModel(true, 0.5f);
		}

		if (m_TargetPlayer != null && m_TargetPlayer.m_CineHandle != null && m_DirectOwner != null)
		{
			GameObject TargetSprite = m_TargetPlayer.m_CineHandle.PlayCine(m_DirectOwner, Vector3.one, 1.0f);
			if (TargetSprite)
			{
				Vector3 TargetHitPos = m_TargetPlayer.GetHitPosition();
				TargetHitPos.x = 0.0f;
				TargetHitPos.z = 0.0f;
				TargetSprite.transform.position += TargetHitPos;
			}
		}

		return m_MatWaitDuration;
	}
	#endregion
}
