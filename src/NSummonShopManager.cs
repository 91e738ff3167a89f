/*
 * Scene manager for the summon shop. Start registers the scene stage with the session and
 * refreshes shop info or the root GUI. It reopens a pending purchase dialog after a serial
 * purchase, and schedules the first intro voice and a delayed birthday-reward check. Update counts
 * down only while no dialog is open and plays a random intro voice every 7 to 20 seconds. A touch
 * voice also resets that timer, and each new voice stops the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameLoad;

public class NSummonShopManager : NManagerBase
{
    public static NSummonShopManager sm_Instance = null;

    public GameObject m_PurchaseGuiPreFab;
    public GameObject m_ItemLotteryDirectDlg;

	public AudioClip[] m_IntroVoiceList;
    public AudioClip[] m_TouchVoiceList;

    protected float m_IntroVoiceTime;
    /// <summary>
    /// Only the latest voice is tracked, so the next voice can stop it.
    /// </summary>
    protected AudioSource m_LastVoice;

	public Texture2D m_TexSR;
	public Renderer m_SisterRender;

    protected override void Awake()
    {
        base.Awake();
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if(NSession.sm_Session)
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_SummonShop;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        // A dirty shop inventory triggers a server refresh. Otherwise the existing data only
        // redraws the root GUI.
        if (NShopInven.sm_Instance.DirtyFlag)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopInfo());
        else if (NSceneSummonShopRootGui.m_Instance != null)
            NSceneSummonShopRootGui.m_Instance.UpdateSceneShopRootGui();

        // Resumes an interrupted purchase. After the dialog opens, the tried product, the dummy
        // data and the session action are cleared, so the condition fails on the next start.
        if (NShopInven.sm_Instance.m_TryShopProductInst != null 
            && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_SerialPurchase)
        {
            GameObject obj = sm_Instance.PushDialog(m_PurchaseGuiPreFab);
            if (obj != null)
            {
                NPanelProductPurchaseGui purchaseGui = obj.GetComponent<NPanelProductPurchaseGui>();
                if (purchaseGui != null)
                    purchaseGui.InitProductPurchaseGui(NShopInven.sm_Instance.m_TryShopProductInst, true);
            }
            NShopInven.sm_Instance.ClearDummy();
            NShopInven.sm_Instance.m_TryShopProductInst = null;
            NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
        }

        NSession.TimeScale = 1.0f;

        if (NPopupManager.sm_Instance != null)
            NPopupManager.sm_Instance.PushPopup();

        // The first intro voice comes 0.5 to 2 seconds after start.
        m_IntroVoiceTime = UnityEngine.Random.Range(0.5f, 2f);

        // 1회 실행 가능한 정보 변화
        if (NUserInstance.sm_Instance != null)
            NUserInstance.sm_Instance.Account1stDone(NAccount1st.SummonShop);

		// 출력 교체

		if (NUserInstance.sm_Instance != null &&
			NUserInstance.sm_Instance.Mileage >= NConstantsCS.Shop_Mileage.SS_Grade_Mileage &&
			m_TexSR != null &&
			m_SisterRender != null &&
			m_SisterRender.material != null) 
		{
			// The sister renderer's texture is swapped once mileage reaches the SS grade
			// threshold.
			m_SisterRender.material.mainTexture = m_TexSR;
		}

		StartCoroutine(CheckBirthdayCo(1.0f));		// 씬 시작 후 1초 뒤 뜨게 조정
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    protected override void Update()
    {
        base.Update();

        if (ExistDialogGui() == false)
        {
            // The timer pauses while any dialog is open.
            m_IntroVoiceTime -= Time.deltaTime;
            if (m_IntroVoiceTime <= 0f)
            {
                m_IntroVoiceTime = UnityEngine.Random.Range(7f, 20f);
                this.PlayIntroVoice();
            }
        }
    }

    public void PlayIntroVoice()
    {
        if (m_LastVoice != null)
            m_LastVoice.Stop();

        // Random.Range with int bounds excludes the upper bound, so this picks an index from 0 to
        // Length-1. The list must not be empty.
        AudioClip voice = m_IntroVoiceList[UnityEngine.Random.Range(0, m_IntroVoiceList.Length)];
        if(voice != null && NAudioManager.sm_Instance != null)
            m_LastVoice = NAudioManager.sm_Instance.Play(voice, Vector3.zero, "bakara_intro_voice", NAudioManager.AudioKind.oneshot);
    }

    public void PlayTouchVoice()
    {
        if (m_LastVoice != null)
            m_LastVoice.Stop();

        AudioClip voice = m_TouchVoiceList[UnityEngine.Random.Range(0, m_TouchVoiceList.Length)];
        if(voice != null && NAudioManager.sm_Instance != null)
            m_LastVoice = NAudioManager.sm_Instance.Play(voice, Vector3.zero, "bakara_touch_voice", NAudioManager.AudioKind.oneshot);
        // A touch delays the next intro voice by a new 7 to 20 second interval.
        m_IntroVoiceTime = UnityEngine.Random.Range(7f, 20f);
    }

    public void ChangePreStage()
    {
        if (IsScreenFadePresent())
            return;

        // Ignored during a screen fade. Otherwise the previous stage is popped from the session's
        // stage stack and loaded.
        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        LoadToSceneStage();
    }

    public void ChangeToLottery()
    {
        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lottery;
        LoadToSceneStage();
    }

    public void OnProcess_ShopInfo()
    {
    }

	/// <summary>
	/// Waits, then starts the birthday reward coroutine on the session. This happens only when the
	/// reward is not yet taken, a birthday is set, and today is that birthday.
	/// </summary>
	IEnumerator CheckBirthdayCo(float waitTime) {

		if (waitTime > 0) {
			yield return new WaitForSeconds (waitTime);
		}

		if (NUserInstance.sm_Instance != null &&
			NUserInstance.sm_Instance.m_IsGetBirthdayReward == false &&
		    NUserInstance.sm_Instance.IsSetBirthday() &&
			NUserInstance.sm_Instance.IsBirthday() &&
			NSession.sm_Session != null) {
			NSession.sm_Session.StartCoroutine (NSession.sm_Session.Process_BirthdayReward ());
		}

		yield return null;
	}
}
