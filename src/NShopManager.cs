/*
 * Runs the shop scene. On start it registers the shop stage with the session, fetches shop data
 * when it is dirty or refreshes the root GUI otherwise, and reopens the purchase dialog for a
 * pending serial purchase. It also provides navigation back to the previous stage or on to the
 * lottery.
 */
using UnityEngine;

public class NShopManager : NManagerBase 
{
	public static NShopManager sm_Instance = null;
	public GameObject m_PurchaseGuiPreFab = null;
	public GameObject m_ItemLotteryDirectDlg = null;

	override protected void Awake() 
	{
		base.Awake ();
		sm_Instance = this;
	}
	
	override protected void Start()
	{
		base.Start();

		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Shop;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		// A dirty fetch clears DirtyDay and leaves the GUI refresh to the coroutine.
		if (NShopInven.sm_Instance.DirtyFlag == true )
		{
			NShopInven.sm_Instance.DirtyDay = false;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopInfo());
		}
		else
		{
			// Coroutine에서 하지 않아도 되는 곳 체크
			NSceneShopRootGui.m_Instance.UpdateSceneShopRootGui();
		}
		
		if (NShopInven.sm_Instance.m_TryShopProductInst != null && NSession.sm_Session.SessionAction == NSessionAction.SessionAction_SerialPurchase)
		{
			GameObject kObject = sm_Instance.PushDialog(m_PurchaseGuiPreFab);
			if (kObject != null)
			{
				NPanelProductPurchaseGui purchaseGuI = kObject.GetComponent<NPanelProductPurchaseGui>();
				if (purchaseGuI != null)
				{
					purchaseGuI.InitProductPurchaseGui(NShopInven.sm_Instance.m_TryShopProductInst, true);
				}
			}
			
			// Cleared after the dialog opens so a later start of the scene does not reopen the
			// purchase.
			NShopInven.sm_Instance.ClearDummy();
			NShopInven.sm_Instance.m_TryShopProductInst = null;
			NSession.sm_Session.SessionAction = NSessionAction.SessionAction_None;
		}

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.Account1stDone(NAccount1st.Shop);
	}
	
	override protected void OnDestroy ()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
	
	/// <summary>
	/// Returns to the stage popped from the session stack, but sends a return to the game stage
	/// through lobby loading into the lobby. Calls made during a screen fade are ignored.
	/// </summary>
	public void ChangePreStage()
	{	
		if (IsScreenFadePresent()) return;

		NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		if (NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Game)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
			NSession.sm_Session.ToSubSceneStage = NSceneStage.SceneStage_Lobby;
		}
		LoadToSceneStage ();
	}
	
	public void ChangeToLottery()
	{	
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lottery;
		LoadToSceneStage ();
	}	
}
