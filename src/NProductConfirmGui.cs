/*
 * Confirmation panel for a single product. Setting ProdectInst stores the instance and, while the
 * game object exists, starts a coroutine. The coroutine fills the name label and loads the
 * product's prefab into the container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NProductConfirmGui : NGuiBase 
{
	NProductInstance m_ProdectInst = null;
	
	public NProductInstance ProdectInst
	{
		set
		{
			m_ProdectInst = value;
			
			if (gameObject != null)
				StartCoroutine(UpdateProductConfirmGuiCo());
		}
		get { return m_ProdectInst; }
		
	}
	
	public UILabel		 		m_txItemName;
	public UILabel              m_txGiveCount;
	public GameObject			m_PrefabContainer;
	
	protected override void Start ()
	{
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Stops without changing anything if the instance or its product data is missing.
	/// </summary>
	IEnumerator UpdateProductConfirmGuiCo()
	{
		if (m_ProdectInst == null || m_ProdectInst.ProductData == null)
			yield break;
		
		if (m_txItemName != null)
		{
			m_txItemName.text = m_ProdectInst.ProductData.GetProductNameNS();
		}
		
		
		// The prefab is loaded only while the container is empty, so setting the product again
		// does not add a second copy.
		if (m_PrefabContainer != null && m_PrefabContainer.transform.childCount == 0)
		{
			NManagerBase.sm_BaseInstance.PushDialog(m_ProdectInst.ProductData.m_ProductPrefabPath, m_PrefabContainer.gameObject, GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
