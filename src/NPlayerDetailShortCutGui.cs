/*
 * Opens the hero detail screen for the assigned player's card. It writes the card guid, the action
 * and the target scene to the session, then asks the manager to load that scene.
 */
using UnityEngine;

public class NPlayerDetailShortCutGui : MonoBehaviour
{
	//< PROPATIES	
	protected NPlayer m_Player;
	public NPlayer Player
	{
		get
		{
			return m_Player;
		}
		set
		{
			m_Player = value;
		}
	}

	void Start ()
	{
	}
	
	#region CLICK_EVENT
	public void OnClick_HeroDetail()
	{
		// Without a player or its card instance nothing happens.
		if(m_Player == null || m_Player.CardInst == null)
			return;

		if(NSession.sm_Session)
		{
			NSession.sm_Session.SelectCardGuid = m_Player.CardInst.CardGuid;
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail;
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
		}
		
		// Runs even without a session, in which case no target was written.
		if(NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}
	#endregion

	/// <summary>
	/// Virtual so subclasses can change how the shortcut is removed.
	/// </summary>
	public virtual void DestroySelf()
	{
		Destroy(gameObject);
	}
}
