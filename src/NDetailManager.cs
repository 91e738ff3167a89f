using System.Collections;
using UnityEngine;

/// <summary>
/// Scene manager of the hero detail screen: shows the hero chosen in the session with its
/// equipment, and switches to item enhancing.
/// </summary>
public class NDetailManager : NManagerBase
{
	public enum DetailMode
	{
		DetailMode_Def = 0,		// hero and menu
		DetailMode_Item,		// item inventory slid in
	}

	public static NDetailManager sm_Instance = null;

	public NPlayer m_DetailPlayer;

	protected Coroutine m_UpdatePlayerCo = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		// Remembers the stage being left and pushes this one, so ChangeToPreSceneStage pops back.
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Detail;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		UpdatePlayer();

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Shows the card chosen in the session again, after it or its equipment changed. A card no
	/// longer in the inventory gives a notice.
	/// </summary>
	public void UpdatePlayer()
	{
		NCardInstance cardInst = null;
		if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null)
			cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

		if (cardInst == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"), null, string.Empty);
			return;
		}

		if (m_UpdatePlayerCo != null)
			StopCoroutine(m_UpdatePlayerCo);
		m_UpdatePlayerCo = StartCoroutine(UpdateDetailPlayerCo(cardInst));
	}

	protected IEnumerator UpdateDetailPlayerCo(NCardInstance cardInst)
	{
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

		// The root GUI binds its panels in its own Start, so the binding waits a frame.
		yield return null;

		if (NSceneDetailRootGui.sm_Instance != null)
		{
			if (NSceneDetailRootGui.sm_Instance.m_UpdateCardInstInfo != null)
				NSceneDetailRootGui.sm_Instance.m_UpdateCardInstInfo.Card_Inst = cardInst;
			if (NSceneDetailRootGui.sm_Instance.m_ItemInvenGui != null)
				NSceneDetailRootGui.sm_Instance.m_ItemInvenGui.CardInst = cardInst;

			NSceneDetailRootGui.sm_Instance.UpdateGui();
		}

		m_UpdatePlayerCo = null;
	}

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	public void ChangeToItemEnhance()
	{
		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemEnhance;

		LoadToSceneStage();
	}
}
