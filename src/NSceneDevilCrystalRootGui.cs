/*
 * Drives the devil crystal scene's interface for the selected hero card: the equipped-crystal
 * panel, a crystal-filtered inventory, and the equip and cancel effects. Start finds the owner
 * card from the session, applies the filter, and calls UpdateGui and SetEquipmentEffect.
 * StartPresent runs PresentCo, which hides the other UI, plays a one-shot effect under the
 * equipped-item panel, refreshes, restores the UI, shows a success notice and re-syncs the looping
 * effect. m_EffectPaths is indexed by EffectType, and HideGui uses m_HiddenSiblings to restore
 * only what it hid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NSceneDevilCrystalRootGui : NSceneRootGuiBase 
{
	/// <summary>
	/// Scene-wide handle set in Awake and cleared in OnDestroy; NDevilCrystalManager reads the
	/// result prefab through it.
	/// </summary>
	static public NSceneDevilCrystalRootGui		sm_Instance = null;

	
	public NPanelItemInvenGui m_ItemInvenGui;
    public GameObject m_NoneCrystalObj;
	public GameObject m_BtnContractObj;
    public NUpdateSkillInfo m_DevilCrystalSkillInfo;
    public GameObject m_DevilCrystalContractPrefab;

	public GameObject m_DevilCrystalResultPrefab;

	protected NItemInstance		m_ItemInst;
	private NCardInstance		m_OwnerCardInst;
	public NUpdateItemInfo m_EquipItemInfo;
	
	public UIWidget m_ScrollWidget;
	
	/// <summary>
	/// Asset paths indexed by EffectType: slot 0 loop, slot 1 equip, slot 2 cancel. A missing or
	/// empty slot skips that effect.
	/// </summary>
	public string[] m_EffectPaths;
	enum EffectType
	{
	     Loop = 0,
		 Equip,
		 UnEquip,
	};
	/// <summary>
	/// Looping effect that is created once and afterwards only toggled to match whether a crystal
	/// is equipped.
	/// </summary>
	protected GameObject m_LoopEffectInstance;

    public void OnClick_GoToShop()
    {
        if (NShopInven.sm_Instance != null)
        {
            // Sets the shop page to request before asking for the summon shop scene.
            NShopInven.sm_Instance.TrySummonShopPage = NShopPage.ShopPage_DevilLottery;
        }

        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_SummonShop);
        }
    }

    public GameObject[] m_PresentHide;

    /// <summary>
    /// Siblings that HideGui deactivated; only these are reactivated when the UI is shown again.
    /// </summary>
    private List<GameObject> m_HiddenSiblings = new List<GameObject>();
	
	[HideInInspector] public GameSort.FilterType[] DevilFilter = new GameSort.FilterType[]
    {
        GameSort.FilterType.Devil,
    };
    
    protected override void Awake()	
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()	
	{
        base.Start();


        if (m_DevilCrystalSkillInfo != null)
        {
            m_DevilCrystalSkillInfo.InitSkillInfo();
        }

        if (NSession.sm_Session != null)
        {
            // The owner card is resolved once here, and later refreshes read its equipped crystal
            // from this cached reference.
            m_OwnerCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
        }
		
		if (m_ScrollWidget)
		{
			m_ScrollWidget.SetAnchor(null);
		}
        
		if (m_ItemInvenGui != null)
        {
            m_ItemInvenGui.SetFilter(DevilFilter);
        }
		
		UpdateGui();

		StartCoroutine(SetEquipmentEffect());
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
       
        sm_Instance = null;
    }
    
	public void ChangeToPrep()
    {
        if (NDevilCrystalManager.sm_Instance != null)
        {
            NDevilCrystalManager.sm_Instance.ChangeToPrep();
        }
    }

	public void UpdateGui()
	{
		NItemInstance equipItem = null;
		if (m_OwnerCardInst != null)
		{
			// This stays null when the card has nothing equipped; the info panel then gets null
			// and the no-crystal object is shown.
			equipItem = m_OwnerCardInst.GetEquipItem(NItemType.DevilCrystal);
		}
		
		if (m_EquipItemInfo)
		{
			m_EquipItemInfo.Item_Inst = equipItem;
		}

        if (m_ItemInvenGui != null)
        {
            m_ItemInvenGui.UpdateItemInven();
        }

		if (m_NoneCrystalObj != null)
		{
			m_NoneCrystalObj.SetActive(equipItem == null);
		}
	}

    /// <summary>
    /// Hiding deactivates the present-hide objects and every active sibling of this GUI. Showing
    /// reactivates those objects and only the siblings recorded earlier.
    /// </summary>
    void HideGui(bool isHide)
    {
        if (m_PresentHide != null)
        {
            foreach (GameObject obj in m_PresentHide)
            {
                if (obj == null)
                {
                    continue;
                }

                obj.SetActive(!isHide);
            }
        }

        if (transform.parent != null)
        {
            Transform root = transform.parent;
            int cnt = root.childCount;
            for (int i = 0; i < cnt; ++i)
            {
                Transform child = root.GetChild(i);
                if (child == null || child == transform)
                {
                    continue;
                }

                // Hiding skips siblings that are already inactive, and showing skips siblings that
                // were not recorded, so siblings hidden elsewhere stay hidden afterwards.
                if (isHide ? !child.gameObject.activeSelf : !m_HiddenSiblings.Contains(child.gameObject))
                {
                    continue;
                }

                if (isHide)
                {
                    m_HiddenSiblings.Add(child.gameObject);
                }

                child.gameObject.SetActive(!isHide);
            }

            if (!isHide)
            {
                m_HiddenSiblings.Clear();
            }
        }

        // The price dialog is set active in both directions, so it stays visible through the
        // effect.
        if (NYSPriceDlg.sm_NYSPriceDlg != null)
        {
            NYSPriceDlg.sm_NYSPriceDlg.SetActive(true);
        }

        // 공지
        if (NNotice.sm_Instance != null && isHide)
        {
            // Only the hide call closes an open notice.
            NNotice.sm_Instance.OnNotify_Close();
        }
    }

    public void StartPresent(bool equip)
    {
        // The hold after the effect is 1.5 for equip and 1.0 for cancel.
        float fWait = equip ? 1.5f : 1.0f;
        StartCoroutine(PresentCo(fWait, equip));
    }

    IEnumerator PresentCo(float fWait, bool equip)
    {
        yield return new WaitForSeconds(0.4f);

        HideGui(true);

        GameObject prefab = null;
        // Picks slot 1 for equip or slot 2 for cancel.
        int index = equip ? (int)EffectType.Equip : (int)EffectType.UnEquip;
        if (AssetLoader.sm_Instance != null && m_EffectPaths != null && index < m_EffectPaths.Length && !string.IsNullOrEmpty(m_EffectPaths[index]))
        {
            // Waits for the loader; the callback stores the loaded prefab, and if nothing is
            // stored the spawn step is skipped.
            yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(m_EffectPaths[index], r => { prefab = r; }, false, false, GameLoad.CachingType.Mortality_LoadStep));
        }

        if (prefab != null)
        {
            GameObject effect = (GameObject)GameObject.Instantiate(prefab);
            if (effect != null)
            {
                if (m_EquipItemInfo != null)
                {
                    // The effect is parented under the equipped-item panel and takes its layer,
                    // then is reset to the parent's local origin.
                    effect.transform.parent = m_EquipItemInfo.transform;
                    effect.layer = m_EquipItemInfo.gameObject.layer;
                }

                effect.transform.localPosition = Vector3.zero;
                effect.transform.localRotation = Quaternion.identity;
                effect.transform.localScale = Vector3.one;
                effect.SetActive(true);
            }
        }

        // Refreshes the panel while the UI is hidden, so the new state is already in place when
        // the UI reappears.
        UpdateGui();

        if (fWait > 0.0f)
        {
            // The duration is fWait times Time.timeScale; at timeScale 1, an equip waits 1.5 and a
            // cancel waits 1.0.
            yield return new WaitForSeconds(fWait * Time.timeScale);
        }
        
        HideGui(false);

        // 성공 문구
        yield return new WaitForSeconds(0.5f * Time.timeScale);
        string label_tag = equip ? "Label_DevilContractSuccess" : "Label_DevilContractCancleSuccess";
        string notice_message = NUtil.Localize(label_tag);
        if (!string.IsNullOrEmpty(notice_message))
        {
            NNotice.OpenNotice(notice_message);
        }

                
        // Re-syncs the loop effect with the new equip state after the present.
        StartCoroutine(SetEquipmentEffect());
    }

    /// <summary>
    /// Creates the loop effect the first time it is needed and afterwards only toggles it, so after
    /// a cancel the instance is deactivated rather than destroyed.
    /// </summary>
    IEnumerator SetEquipmentEffect()
    {
        NItemInstance equip_item = null;
        if (m_OwnerCardInst != null)
        {
            equip_item = m_OwnerCardInst.GetEquipItem(NItemType.DevilCrystal);
        }

        // 계약 상태인데 인스턴스 없으면 만들자
        if (equip_item != null && m_LoopEffectInstance == null)
        {
            GameObject prefab = null;
            int index = (int)EffectType.Loop;
            if (AssetLoader.sm_Instance != null && m_EffectPaths != null && index < m_EffectPaths.Length && !string.IsNullOrEmpty(m_EffectPaths[index]))
            {
                yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(m_EffectPaths[index], r => { prefab = r; }, false, false, GameLoad.CachingType.Mortality_LoadStep));
            }

            if (prefab != null)
            {
                m_LoopEffectInstance = (GameObject)GameObject.Instantiate(prefab);
                if (m_LoopEffectInstance != null)
                {
                    if (m_EquipItemInfo != null)
                    {
                        m_LoopEffectInstance.transform.parent = m_EquipItemInfo.transform;
                        m_LoopEffectInstance.layer = m_EquipItemInfo.gameObject.layer;
                    }

                    m_LoopEffectInstance.transform.localPosition = Vector3.zero;
                    m_LoopEffectInstance.transform.localRotation = Quaternion.identity;
                    m_LoopEffectInstance.transform.localScale = Vector3.one;
                }
            }
        }

        if (m_LoopEffectInstance != null)
        {
            m_LoopEffectInstance.SetActive(equip_item != null);
        }
    }
}
