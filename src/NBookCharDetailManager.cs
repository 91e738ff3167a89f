using System.Collections;
using UnityEngine;

/// <summary>
/// Scene manager of the book's hero detail: the card chosen in the book (session card data
/// index) is shown as a fresh card whose level and enhancement can be tried out.
/// </summary>
public class NBookCharDetailManager : NManagerBase
{
	public static NBookCharDetailManager sm_Instance = null;

	public NPlayer m_DetailPlayer;
	public NMainCamera m_MainCamera;
	public Vector3 m_CamTarOffset;

	[HideInInspector]
	public NCardInstance m_CardInstance = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_BooksDetail;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Builds the card of the session's card data index at its starting level and loads its
	/// model; the detail GUI is refreshed once the model is in.
	/// </summary>
	public void StartSceneDetail()
	{
		if (NSession.sm_Session == null || NDataManager.sm_Instance == null)
			return;

		NCardData cardData = NDataManager.sm_Instance.FindCardData(NSession.sm_Session.m_SelectCardDataIndex);
		if (cardData == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), null, string.Empty);
			return;
		}

		m_CardInstance = new NCardInstance(cardData);

		NSession.sm_Session.m_SelectCardLevel = m_CardInstance.Level;
		NSession.sm_Session.m_SelectCardEnhance = m_CardInstance.GetCardEnhance();

		StartInstanceAssetModelLoading(cardData, 0, false);
	}

	public override void OnEndInstanceAssetLoad()
	{
		if (m_CardInstance == null)
			return;

		if (m_DetailPlayer != null)
		{
			m_DetailPlayer.BuildPlayer(m_CardInstance, false);
			m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
			m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();

			if (m_DetailPlayer.m_Ai != null)
			{
				m_DetailPlayer.m_Ai.AniState_Stand(1);
				m_DetailPlayer.m_Ai.PlayAniState("idlestand");
				m_DetailPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);
			}

			if (m_MainCamera != null)
			{
				Vector3 camTarPos = m_DetailPlayer.GetHitPosition() + m_CamTarOffset;
				System.Collections.Generic.List<GameObject> fitObjList = new System.Collections.Generic.List<GameObject>();
				fitObjList.Add(m_DetailPlayer.gameObject);
				m_MainCamera.SetCameraFit(fitObjList, 0.0f, m_MainCamera.CamPos - camTarPos, camTarPos);
			}
		}

		UpdateDetailGui();
	}

	protected void UpdateDetailGui()
	{
		if (NSceneBooksDetailRootGui.sm_Instance != null)
			NSceneBooksDetailRootGui.sm_Instance.StartCoroutine(NSceneBooksDetailRootGui.sm_Instance.UpdateGuiCo());
	}

	// Level from 1 up to the card's cap.
	public void AddCardLevel(int add)
	{
		if (m_CardInstance == null)
			return;

		m_CardInstance.Level = Mathf.Clamp(m_CardInstance.Level + add, 1, m_CardInstance.MaxLevel);
		if (NSession.sm_Session != null)
			NSession.sm_Session.m_SelectCardLevel = m_CardInstance.Level;

		RebuildAbility();
	}

	// Enhancement from 0 up to MAX_CARD_ENHANCE_LEVEL.
	public void AddCardEnhance(int add)
	{
		if (m_CardInstance == null || m_CardInstance.CardData == null)
			return;

		int enhance = Mathf.Clamp(m_CardInstance.GetCardEnhance() + add, 0, NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
		uint enhancePoint = NCardData.Enhance2EnhancePoint((ushort)m_CardInstance.CardData.m_InitGrade, (ushort)enhance);
		m_CardInstance.SetEnchancePoint((int)enhancePoint);
		if (NSession.sm_Session != null)
			NSession.sm_Session.m_SelectCardEnhance = m_CardInstance.GetCardEnhance();

		RebuildAbility();
	}

	protected void RebuildAbility()
	{
		if (m_DetailPlayer != null && m_DetailPlayer.CardInst == m_CardInstance)
		{
			m_DetailPlayer.BuildPlayerAbility();
			m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
			m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();
		}

		UpdateDetailGui();
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	protected void ChangeToStage(NSceneStage sceneStage)
	{
		if (IsScreenFadePresent() || NSession.sm_Session == null)
			return;

		if (m_CardInstance != null)
			NSession.sm_Session.m_SelectCardDataIndex = m_CardInstance.CardData.m_CardIndex;

		NSession.sm_Session.ToSceneStage = sceneStage;
		LoadToSceneStage();
	}

	// The evolution line of this card.
	public void ChangeToEvoultionDetail()
	{
		ChangeToStage(NSceneStage.SceneStage_PromoteDetail);
	}

	public void ChangeToSpecialCompose()
	{
		ChangeToStage(NSceneStage.SceneStage_SpecialCompose);
	}

	public void ChangeToShowcase()
	{
		ChangeToStage(NSceneStage.SceneStage_ShowcaseLoading);
	}

	/// <summary>
	/// Watches the card, at the level and enhancement tried here, in the battle view.
	/// </summary>
	public void ChangeToGameView()
	{
		if (IsScreenFadePresent() || NSession.sm_Session == null || m_CardInstance == null || NStageInstance.sm_Instance == null)
			return;

		NSession.sm_Session.m_SelectCardInstList.Clear();
		NSession.sm_Session.m_SelectCardInstList.Add(new NCardInstance(m_CardInstance));

		NStageInstance.sm_Instance.SendStartGameView();
	}

	// Practice takes place in the battle view, against this card.
	public void ChangeToPractice()
	{
		ChangeToGameView();
	}
}
