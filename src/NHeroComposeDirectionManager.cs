using System.Collections;
using UnityEngine;

/// <summary>
/// Rebirth presentation: the cards that went in are shown, the cutscene plays, and the new hero
/// from the session takes their place. A paid retry replays it with the replaced card.
/// </summary>
public class NHeroComposeDirectionManager : NManagerBase
{
	public static NHeroComposeDirectionManager sm_Instance = null;

	public NPlayer m_BasePlayer;		// owner card, or the replaced card on a retry
	public NPlayer m_MaterialPlayer;
	public NPlayer m_ResultPlayer;
	public CinemaDirector.Cutscene m_CutScene;
	public float m_DirectionTime = 3.0f;	// used when there is no cutscene

	protected Coroutine m_DirectionCo = null;
	protected NPanelHeroDetailDlg m_ResultDlg = null;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ComposeDirection;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		StartDirection();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	protected void StartDirection()
	{
		if (m_DirectionCo != null)
			StopCoroutine(m_DirectionCo);

		IsScenePresentation = true;
		m_DirectionCo = StartCoroutine(ComposeDirectionCo());
	}

	protected IEnumerator ComposeDirectionCo()
	{
		if (NSceneHeroComposeDirectionGui.sm_Instance != null)
			NSceneHeroComposeDirectionGui.sm_Instance.SetActiveSkipButton(true);

		NCardInstance baseCard = null;
		NCardInstance matCard = null;
		if (NSession.sm_Session != null)
		{
			if (NSession.sm_Session.m_SelectCardInstList.Count > 0)
				baseCard = NSession.sm_Session.m_SelectCardInstList[0];
			if (NSession.sm_Session.m_SelectCardInstList.Count > 1)
				matCard = NSession.sm_Session.m_SelectCardInstList[1];
		}

		BuildDirectionPlayer(m_BasePlayer, baseCard);
		BuildDirectionPlayer(m_MaterialPlayer, matCard);
		if (m_ResultPlayer != null)
			m_ResultPlayer.ClearModel();

		float waitTime = m_DirectionTime;
		if (m_CutScene != null)
		{
			waitTime = m_CutScene.Duration;
			m_CutScene.Play();
		}

		if (waitTime > 0.0f)
			yield return new WaitForSeconds(waitTime);

		if (NSceneHeroComposeDirectionGui.sm_Instance != null)
			NSceneHeroComposeDirectionGui.sm_Instance.SetActiveSkipButton(false);

		// A skip speeds the cutscene up; normal speed is back for the result.
		NSession.TimeScale = 1.0f;

		if (m_BasePlayer != null)
			m_BasePlayer.ClearModel();
		if (m_MaterialPlayer != null)
			m_MaterialPlayer.ClearModel();

		NCardInstance resultCard = null;
		if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null)
			resultCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

		BuildDirectionPlayer(m_ResultPlayer, resultCard);
		if (m_ResultPlayer != null && resultCard != null && m_ResultPlayer.m_Ai != null)
			m_ResultPlayer.m_Ai.AniState_Social(NConstants.sm_Instance.Social_Intro);

		// The result dialog shows the new hero; closing it leads back (OnDestroyGui).
		PushDialog(NConstants.NComposeResultDlgPreFab_Path, GameLoad.CachingType.Mortality_LoadStep);
		m_ResultDlg = NPanelHeroDetailDlg.sm_Instance;
		if (m_ResultDlg != null)
			m_ResultDlg.CardInst = resultCard;

		IsScenePresentation = false;
		m_DirectionCo = null;
	}

	protected void BuildDirectionPlayer(NPlayer player, NCardInstance cardInst)
	{
		if (player == null)
			return;

		if (cardInst == null)
		{
			player.ClearModel();
			return;
		}

		player.BuildPlayer(cardInst, false);
		player.m_Ability.Hp = player.m_Ability.GetTotalLifeMax();

		if (player.m_Ai != null)
		{
			player.m_Ai.AniState_Stand(1);
			player.m_Ai.PlayAniState("idlestand");
		}
	}

	// The result dialog closed ends the presentation: back to the compose screen.
	public override void OnDestroyGui(NGuiBase guiBase)
	{
		base.OnDestroyGui(guiBase);
		if ((object)m_ResultDlg != null && ReferenceEquals(guiBase, m_ResultDlg))
		{
			m_ResultDlg = null;
			ChangeToPreSceneStage();
		}
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent() || IsScenePresentation)
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	// A paid retry replaced the result card; the presentation plays again.
	public void ChangeToCardComposeReTry()
	{
		StartDirection();
	}
}
