/*
 * Root GUI of the PVP deck scene, reached through a static instance that is set in Awake and
 * cleared in OnDestroy. Its button handlers ask the deck manager's singleton to go back a stage or
 * to push the sell or seal dialog prefab. A handler does nothing when the manager or its prefab is
 * unset. The sell result window is pushed through NHeroManager's singleton and is then given the
 * gold before and after the sale.
 */
using UnityEngine;

public class NSceneChallengeDeckRootGui : NSceneRootGuiBase
{
	public static NSceneChallengeDeckRootGui sm_Instance = null;

	// 600002	[정리] 영웅 판매 UI
	public GameObject m_HeroSellPrefab = null;
	// 600003	[정리] 영웅 봉인 UI
	public GameObject m_HeroSealPrefab = null;
	// 600004	[정리] 봉인 후 결과창 
	public GameObject m_HeroSealRewardGui = null;
	// 600005	[정리] 영웅 판매 결과 창
	public GameObject m_HeroSellRewardGui = null;

	public NSceneChallengeDeckRootGui()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		
		sm_Instance = this;
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}
	
	public void OnClick_PreStage()
	{
		if (NChallengeDeckManager.sm_ChallengeDeckInst)
		{
			NChallengeDeckManager.sm_ChallengeDeckInst.ChangeToPreStage();
		}
	}

	// 600002	[정리] 영웅 판매 UI
	public void OnClick_OpenHeroSellDlg()
	{
		if (NChallengeDeckManager.sm_ChallengeDeckInst != null && m_HeroSellPrefab != null)
		{
			NChallengeDeckManager.sm_ChallengeDeckInst.PushDialog(m_HeroSellPrefab);
		}
	}

	// 600003	[정리] 영웅 봉인 UI
	public void OnClick_OpenHeroSealDlg()
	{
			if (NChallengeDeckManager.sm_ChallengeDeckInst != null && m_HeroSealPrefab != null)
			{
			NChallengeDeckManager.sm_ChallengeDeckInst.PushDialog(m_HeroSealPrefab);
		}
	}


	// 600005	[정리] 영웅 판매 결과 창
	public void OpenSellRewardGui(long oldGold, long newGold)
	{
		// A missing manager, prefab, pushed object or NSellRewardGui component skips the update
		// without any notice.
		if (NHeroManager.sm_Instance != null && m_HeroSellRewardGui != null)
		{
			GameObject sellRewardGo = NHeroManager.sm_Instance.PushDialog(m_HeroSellRewardGui);

			if (sellRewardGo != null)
			{
				NSellRewardGui comp = sellRewardGo.GetComponent<NSellRewardGui>();

				if (comp != null)
				{
					// The window gets both gold totals rather than a difference, e.g. 1200 and
					// 1500 for a sale worth 300.
					comp.UpdateSellItemResult(oldGold, newGold);
				}
			}
		}
	}
}
