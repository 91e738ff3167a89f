/*
 * Root GUI for the single-hero detail screen. It sets the back label text, forwards a card
 * instance to the card info and item inventory panels, and forwards a player's ability and skills
 * to the ability and skill panels. UpdateDetailPlayer refreshes whichever panels already have
 * data. sm_Instance exposes the live screen between Awake and OnDestroy.
 */
using UnityEngine;


public class NSceneHeroDetailRootGui : NSceneRootGuiBase
{
    public static NSceneHeroDetailRootGui sm_Instance = null;

    #region Updatable Info Components
    public NUpdateCardInstInfo m_UpdateCardInstInfo;
    public NUpdateAbilityInfo m_UpdateAbilityInfo;
    #endregion

    public NItemInvenGui m_ItemInvenGui;
    public NSkillInvenGui m_SkillInvenGui;

    public UITable m_Table;

    public UILabel m_lbBack;

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (m_lbBack != null)
        {
            m_lbBack.text = NUtil.Localize("Lb_DetailView");
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    /// <summary>
    /// Hands the return to the previous stage to the detail manager, and does nothing when no
    /// manager exists.
    /// </summary>
    public void OnClick_PreStage()
    {
        if (NHeroDetailManager.sm_Instance)
        {
            NHeroDetailManager.sm_Instance.ChangeToPreStage();
        }
    }

    /// <summary>
    /// A null card is ignored. Otherwise the card info panel and item inventory are pointed at the
    /// card and refreshed, and then the table is repositioned to fit the refreshed panels.
    /// </summary>
    public void SetItemInvenCardInst(NCardInstance cardInst)
    {
        if (cardInst == null) return;

        if (m_UpdateCardInstInfo != null)
        {
            m_UpdateCardInstInfo.Card_Inst = cardInst;
        }

        if (m_ItemInvenGui != null)
        {
            m_ItemInvenGui.CardInst = cardInst;
            m_ItemInvenGui.ReflashHeroInfo();
            m_ItemInvenGui.ReflashItemInven();
        }

        if (m_Table != null)
            m_Table.Reposition();
    }

    /// <summary>
    /// A null player is ignored. Otherwise the ability panel gets the player's ability and the
    /// skill inventory is rebound and rebuilt.
    /// </summary>
    public void SetSkillInvenPlayer(NPlayer player)
    {
        if (player == null) return;

        if (m_UpdateAbilityInfo != null)
        {
            m_UpdateAbilityInfo.Ability = player.m_Ability;
        }

        if (m_SkillInvenGui != null)
        {
            m_SkillInvenGui.Player = player;
            m_SkillInvenGui.UpdateSkillInvenGui();
        }
    }



    /// <summary>
    /// Refreshes only panels that were already given a player or card, so calling it before either
    /// setter has no effect.
    /// </summary>
    public void UpdateDetailPlayer()
    {
        if (m_SkillInvenGui != null && m_SkillInvenGui.Player != null)
        {
            m_SkillInvenGui.UpdateSkillInvenGui();
        }

        if (m_ItemInvenGui != null && m_ItemInvenGui.CardInst != null)
        {
            m_ItemInvenGui.ReflashHeroInfo();
            m_ItemInvenGui.ReflashItemInven();
        }
    }
}
