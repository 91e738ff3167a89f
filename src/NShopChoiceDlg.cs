/*
 * Shows a dialog that lets the player go to either the common shop or the summon shop.
 * OpenShopChoice closes any open copy, pushes a new one and keeps it in sm_Instance. The summon
 * badge lights only when NShopInven reports a free summon, and each button sets the next scene
 * stage, loads it and closes the dialog.
 */
using UnityEngine;


public class NShopChoiceDlg : NGuiBase
{
	public static NShopChoiceDlg sm_Instance = null;
	public GameObject m_CommomShopNew;
	public GameObject m_SummonShopNew;

	/// <summary>
	/// Both badges start hidden so that Start decides alone whether the summon badge appears.
	/// </summary>
	public void Awake()
	{
		if(m_CommomShopNew != null)
			m_CommomShopNew.SetActive(false);
		if(m_SummonShopNew != null)
			m_SummonShopNew.SetActive(false);
	}
	public static void OpenShopChoice()
	{
		if(sm_Instance != null)
		{
			sm_Instance.OnClick_Close();
		}

		GameObject kObject = NManagerBase.sm_BaseInstance.PushDialog ("bundle/gui/shop/NShopChoiceDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (kObject != null)
		{
			sm_Instance = kObject.GetComponent<NShopChoiceDlg>();
		}

		if(sm_Instance != null)
			sm_Instance.UpdateGui();
	}
	
	protected override void Start()
	{
		base.Start();
		if( NShopInven.sm_Instance != null && NShopInven.sm_Instance.IsFreeSummonProduct() && m_SummonShopNew != null )
		{
			m_SummonShopNew.SetActive(true);
		}
	}

	void Update()
	{
	}

	public void UpdateGui()
	{

	}

	public void OnClick_CommonShop()
	{
		if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();

		}

		// Closing runs even when the session or manager is missing, so the dialog never stays open
		// after a click.
		OnClick_Close();
	}
	public void OnClick_SummonShop()
	{
		if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SummonShop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}

		OnClick_Close();
	}
}
