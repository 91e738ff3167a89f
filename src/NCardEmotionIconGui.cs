/*
 * Floating sprite tied to a player; it destroys its own GameObject once the player is gone, has no
 * card instance, leaves the Enable state, or loses its attach target.
 */
using UnityEngine;

public class NCardEmotionIconGui : NGuiAttachment
{
	public UISprite		m_spEmotion;		// 기호 이미지

	[HideInInspector]
	public NPlayer		m_Player = null;

	protected override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		// 소속된 캐릭터가 사망할 경우 destroy
		if( m_Player == null || m_Player.CardInst == null || m_Player.m_PlayerState != NPlayerState.Enable )
		{
			Destroy( gameObject );
			return;
		}
	}

	public override void UpdateGuiAttachment()
	{
		base.UpdateGuiAttachment();

		if( m_AttachObj == null )
		{
			Destroy( gameObject );
		}
	}
}
