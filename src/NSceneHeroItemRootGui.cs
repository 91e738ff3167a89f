/*
 * Root GUI of the hero item screen. On start it asks the hero item manager to load the selected
 * card, and UpdateGui later pushes that manager's player card and ability into the card info,
 * ability and inventory widgets. Buttons route back, or open the recommendation dialog, through
 * the manager. TryItemEquip keeps a list of equip-select panels, so each new attempt first
 * destroys the previous ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class NSceneHeroItemRootGui : NSceneRootGuiBase
{
    public static NSceneHeroItemRootGui sm_Instance = null;

    public NUpdateCardInstInfo m_NUpdateCardInstInfo;
    public NUpdateAbilityInfo m_NUpdateAbilityInfo;
    public NPanelItemInvenGui m_NPanelItemInvenGui;
    public NItemInvenGui m_NItemInvenGui;

    public GameObject m_RecommandItemPreFab;
    
    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (NHeroItemManager.sm_Instance)
        {
            NHeroItemManager.sm_Instance.UpdatePlayer();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    void Update()
    {
        
    }

    public void OnClick_Back()
    {
		// 이전 화면으로 이동한다.
        if (NHeroItemManager.sm_Instance != null)
            NHeroItemManager.sm_Instance.ChangeToPreSceneStage();
    }

    public void OnClick_OpenRecommendItem()
    {
        if (m_RecommandItemPreFab != null && NHeroItemManager.sm_Instance != null)
        {
            NHeroItemManager.sm_Instance.PushDialog(m_RecommandItemPreFab);
        }
    }

    public List<NPanelEquipSelectGui> m_PanelEquipSelectGuiList = new List<NPanelEquipSelectGui>();

    public void ClearPanelEquipSelectGuiList()
    {
        int i = 0;
        // The index stays at 0: each pass destroys and removes the first entry, so the loop ends
        // with the list empty.
        while (i < m_PanelEquipSelectGuiList.Count)
        {
            Destroy(m_PanelEquipSelectGuiList[i].gameObject);
            m_PanelEquipSelectGuiList.RemoveAt(i);
        }
    }


    public void TryItemEquip(NItemInstance itemInst)
    {
        ClearPanelEquipSelectGuiList();

        // Only a direct child with exactly this name is searched for; without it, no panel is
        // shown.
        Transform ItemSimpleSiblingTransform = transform.Find("NSimpleItemInvenGuiPreFab");
        if (ItemSimpleSiblingTransform == null)
        {
            Debug.Log("NSceneHeroItemRootGui::NSimpleItemInvenGuiPreFab cant find.");
            return;
        }

        NItemInvenGui itemInvenGui = ItemSimpleSiblingTransform.GetComponent<NItemInvenGui>();
        if (itemInvenGui != null)
        {
            NPanelEquipSelectGui panelEquipSelectGui = itemInvenGui.AddPanelEquipSelectGui(itemInst);
            if (panelEquipSelectGui != null)
            {
                // The panel gets the card currently held by the card info widget and is tracked,
                // so the next attempt or clear destroys it.
                panelEquipSelectGui.InitInfo(m_NUpdateCardInstInfo.Card_Inst, itemInst, 0);
                m_PanelEquipSelectGuiList.Add(panelEquipSelectGui);
            }
        }
    }

    public void UpdateGui()
    {
        NPlayer GuiPlayer = null;
        if (NHeroItemManager.sm_Instance)
        {
            GuiPlayer = NHeroItemManager.sm_Instance.m_HeroItemPlayer;
        }
        
        // 플레이어의 카드 인스턴스
        NCardInstance cardInst = null;
        NAbilityBase ability = null;
        // Without a manager or player, both stay null, and the widgets below are then handed null
        // instead of the previous card.
        if (GuiPlayer != null)
        {
            cardInst = GuiPlayer.CardInst;
            ability = GuiPlayer.m_Ability;
        }

        if (m_NItemInvenGui)
        {
            // The inventory follows the player's current card; it is set whenever the card differs.
            if (m_NItemInvenGui.CardInst != cardInst)
            {
                m_NItemInvenGui.CardInst = cardInst;
            }

            m_NItemInvenGui.ReflashItemInven();
        }

        if (m_NUpdateCardInstInfo != null)
        {
            m_NUpdateCardInstInfo.Card_Inst = cardInst;
        }

        if (m_NUpdateAbilityInfo != null)
        {
            m_NUpdateAbilityInfo.Ability = ability;
        }
	}

}
