/*
 * Invade game-over panel whose OK button calls ChangeToNext(false) when a game manager exists.
 */
using UnityEngine;

public class NPanelInvadeOver : NGuiBase
{
	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
	}

	public void OnClick_Ok()
	{
		if(NGameManager.sm_GameManager)
		{
			NGameManager.sm_GameManager.ChangeToNext(false);
		}
	}
}
