/*
 * Root GUI of the multiplayer scene; its button handlers forward to NMultiManager when one exists.
 * The Challenge button goes back to the previous stage, the same as the back button.
 */
using UnityEngine;
using WebPacket;


public class NSceneMultiRootGui : NSceneRootGuiBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// Update is called once per frame
	void Update () {
		
	}

	#region For Button Click Event
	public void OnClick_PreSceneStage()
	{
		if(NMultiManager.sm_Instance != null)
		{
			NMultiManager.sm_Instance.ChangeToPreSceneStage();
		}
	}


	public void OnClick_Guild()
	{
		if(NMultiManager.sm_Instance != null)
		{
			NMultiManager.sm_Instance.ChangeToGuild();
		}
	}

	public void OnClick_Invade()
	{
		if(NMultiManager.sm_Instance != null)
		{
			NMultiManager.sm_Instance.ChangeToInvade();
		}
	}

	public void OnClick_Challenge()
	{
		if(NMultiManager.sm_Instance != null)
		{
			NMultiManager.sm_Instance.ChangeToPreSceneStage();
		}
	}
	#endregion
}
