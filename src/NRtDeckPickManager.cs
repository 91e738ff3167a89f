/*
 * Picks a hero in the deck view by touch. A press on a collider carrying NPlayer arms a click, and
 * any movement over a collider turns it into a drag. Releasing an armed click stores the hero's
 * card guid in the session and switches the hero manager to its detail view.
 */
using UnityEngine;

public class NRtDeckPickManager : NPickManagerBase
{
	private NPlayer		m_PickPlayer	= null;
	private int			m_ClickStep		= 0;

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void ProcInputDown( NTouchInfo tcInfo, Vector3 newPos )
	{
		m_ClickStep = 0;
		m_PickPlayer = null;

		if(tcInfo.m_Hit.collider == null)
		{
			return;
		}

		m_PickPlayer = tcInfo.m_Hit.collider.GetComponent<NPlayer>();
		if(m_PickPlayer == null)
		{
			return;
		}

		m_ClickStep = 1;
	}

	protected override void ProcInputUp( NTouchInfo tcInfo, Vector3 newPos )
	{
		if(m_ClickStep == 1)
		{
			if(m_PickPlayer != null)
			{
				NSession.sm_Session.SelectCardGuid = m_PickPlayer.CardInst.m_CardGuid;

				if(NHeroManager.sm_Instance != null)
				{
					NHeroManager.sm_Instance.ChangeToDetail();
				}
			}
		}
	}

	protected override void ProcInputMove( NTouchInfo tcInfo, Vector3 newPos, Vector3 delta )
	{
		if(tcInfo.m_Hit.collider == null)
		{
			return;
		}

		if(delta.magnitude > 0.0f)
		{
			m_ClickStep = 2;
		}
	}
}
