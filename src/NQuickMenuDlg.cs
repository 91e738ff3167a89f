using UnityEngine;

/// <summary>
/// Quick menu for jumping between screens; the button for the current screen is hidden.
/// </summary>
public class NQuickMenuDlg : NGuiBase
{
	public static NQuickMenuDlg sm_Instance = null;

	public UIGrid m_UIGrid;
	public GameObject m_BtnLobby;			//!< 로비 화면 시작 버튼
	public GameObject m_BtnHero;			//!< 캐릭터 화면 시작 버튼
	public GameObject m_BtnInven;			//!< 아이템 인벤 화면 시작 버튼
	public GameObject m_BtnGuild;			//!< 길드 화면 시작 버튼
	public GameObject m_BtnCombine;			//!< 조합 화면 시작 버튼
	public GameObject m_BtnShop;			//!< 상점 화면 시작 버튼
	public GameObject m_BtnSummonShop;		//!< 소환상 화면 시작 버튼

	protected override void Start()
	{
		base.Start();

		// 업데이트
		UpdateGui();
	}

	/// <summary>
	/// Only hides a button here and nothing in this class turns one back on, so it is meant to run
	/// once for the stage the dialog opened in.
	/// </summary>
	public void UpdateGui()
	{
		if( NSession.sm_Session == null )
			return;

		// Stages with no case here leave every button visible.
		switch( NSession.sm_Session.CurrentStage )
		{
		case NSceneStage.SceneStage_Lobby:
			if( m_BtnLobby )
				m_BtnLobby.SetActive( false );
			break;

		case NSceneStage.SceneStage_Hero:
			if( m_BtnHero )
				m_BtnHero.SetActive( false );
			break;

		case NSceneStage.SceneStage_Item:
			if( m_BtnInven )
				m_BtnInven.SetActive( false );
			break;

		case NSceneStage.SceneStage_Guild:
			if( m_BtnGuild )
				m_BtnGuild.SetActive( false );
			break;

		case NSceneStage.SceneStage_ItemMake:
			if( m_BtnCombine )
				m_BtnCombine.SetActive( false );
			break;

		case NSceneStage.SceneStage_Shop:
			if( m_BtnShop )
				m_BtnShop.SetActive( false );
			break;

		case NSceneStage.SceneStage_SummonShop:
			if( m_BtnSummonShop )
				m_BtnSummonShop.SetActive( false );
			break;
		}

		// The grid is repositioned after the button is hidden so the rest close the gap.
		if( m_UIGrid )
			m_UIGrid.Reposition();
	}

	/// <summary>
	/// Every ChangeTo method sets the destination stage before asking for the load, so the load
	/// sees the new target; with no session only the load runs.
	/// </summary>
	public void ChangeToShop()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;

		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToSummonShop() 
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SummonShop;
		
		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToHero()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Hero;
		
		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToItem()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Item;

		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToGuild()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Guild;
		
		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToItemMake()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_ItemMake;
		
		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}

	public void ChangeToLobby()
	{
		// 이동 하는 값 설정.
		if( NSession.sm_Session != null )
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;

		// 로딩 화면으로.
		if( NManagerBase.sm_BaseInstance != null )
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
	}
}
