using UnityEngine;

/// <summary>
/// Scene manager of a visited player's heroes: the chosen hero is shown, and its equipment and
/// skills are read from the server the first time it is chosen.
/// </summary>
public class NVisitHeroManager : NManagerBase
{
	public static NVisitHeroManager sm_Instance = null;

	public NPlayer m_DetailPlayer;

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
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_VisitHero;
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
	/// Shows the chosen hero. A card whose details are not read yet asks the server first; the
	/// reply rebuilds its equipment and skills and refreshes the screen.
	/// </summary>
	public void UpdateVisitPlayer(NCardInstance cardInst)
	{
		if (cardInst == null)
			return;

		if (m_DetailPlayer != null)
		{
			m_DetailPlayer.BuildPlayer(cardInst, false);
			m_DetailPlayer.m_Ability.Hp = m_DetailPlayer.m_Ability.GetTotalLifeMax();
			m_DetailPlayer.m_Ability.Mana = m_DetailPlayer.m_Ability.GetTotalManaMax();

			if (m_DetailPlayer.m_Ai != null)
			{
				m_DetailPlayer.m_Ai.AniState_Stand(1);
				m_DetailPlayer.m_Ai.PlayAniState("idlestand");
			}
		}

		if (NSceneVisitHeroRootGui.sm_Instance != null)
		{
			if (NSceneVisitHeroRootGui.sm_Instance.m_UpdateCardInstInfo != null)
				NSceneVisitHeroRootGui.sm_Instance.m_UpdateCardInstInfo.Card_Inst = cardInst;
			if (NSceneVisitHeroRootGui.sm_Instance.m_ItemInvenGui != null)
				NSceneVisitHeroRootGui.sm_Instance.m_ItemInvenGui.CardInst = cardInst;
			if (NSceneVisitHeroRootGui.sm_Instance.m_SkillInvenGui != null)
				NSceneVisitHeroRootGui.sm_Instance.m_SkillInvenGui.Player = m_DetailPlayer;
		}

		if (cardInst.DirtyFlag && NSession.sm_Session != null && NVisitInven.sm_Instance != null && NVisitInven.sm_Instance.m_FriendInfo != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendCardDetailInfo(NVisitInven.sm_Instance.m_FriendInfo.user_seq, cardInst.Card_Seq));
			return;
		}

		if (NSceneVisitHeroRootGui.sm_Instance != null)
			NSceneVisitHeroRootGui.sm_Instance.UpdateDetailPlayer();
	}

	public void ChangeToPreStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}
}
