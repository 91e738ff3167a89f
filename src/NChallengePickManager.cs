/*
 * Turns a tap on a hero into a request to edit that card. A press on an NPlayer sets step 1. Any
 * nonzero drag over a collider sets step 2. On release with the step still 1, the card guid goes
 * into the session and the view switches to detail.
 */
using UnityEngine;

public class NChallengePickManager : NPickManagerBase
{
	private NPlayer m_PickPlayer;
	private int m_ClickStep = 0; // 0: 클릭대기, 1: 클릭함, 2: 무브함, 
    
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void ProcInputDown(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
		m_ClickStep = 0;
		m_PickPlayer = null;

		if (tcInfo.m_Hit.collider == null)
			return;

		// Touches that hit a collider without NPlayer leave the step at 0.
		m_PickPlayer = tcInfo.m_Hit.collider.GetComponent<NPlayer>();
		if (m_PickPlayer == null)
			return;

		m_ClickStep = 1;
	}

	protected override void ProcInputUp(NTouchInfo tcInfo, Vector3 newScreenPos)
	{
		// Only a press that began on an NPlayer and saw no drag gets here. One move with nonzero
		// delta sets step 2 and cancels the edit.
		if (m_ClickStep == 1 && m_PickPlayer != null)
		{
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_ChallengeDeckEdit;
			NSession.sm_Session.SelectCardGuid = m_PickPlayer.CardInst.m_CardGuid;

			if (NHeroManager.sm_Instance != null)
				NHeroManager.sm_Instance.ChangeToDetail();
		}
	}

	protected override void ProcInputMove(NTouchInfo tcInfo, Vector3 newScreenPos, Vector3 delta)
	{
		if (tcInfo.m_Hit.collider == null)
			return;

		// A move over empty space returns early and leaves the step unchanged.
		if (delta.magnitude > 0f)
			m_ClickStep = 2;
	}

}
