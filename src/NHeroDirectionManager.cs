/*
 * Base manager for a hero direction scene. Awake registers the instance in the static
 * sm_DirectionInstance, and Start plays the optional startup cutscene. Build_TargetPlayer turns
 * the session's selected card into the target model, and material slots are filled one card at a
 * time. Awake and OnDestroy both clear the session's selected-card list. Backups of the target and
 * materials let subclasses read the pre-change state, and the virtual steps let them change this
 * flow.
 */
using System;

using UnityEngine;

using CinemaDirector;

public class NHeroDirectionManager : NManagerBase
{
    public NPlayer m_TargetPlayer = null;
    public NPlayer[] m_MaterialPlayers = null;
    public GameObject m_SpawnEffPrefab = null;
    public NCardInstance TargetCardInst { get { return m_TargetCardInst; } }
    protected NCardInstance m_TargetCardInst = null;
    /// <summary>
    /// Snapshot taken with NCardInstance's copying constructor when the target is built, while
    /// m_TargetCardInst keeps pointing at the inventory's card.
    /// </summary>
    protected NCardInstance m_BackUpTarget = null;

    /// <summary>
    /// Filled by BackUp_MaterialCards. ToArray copies the references, so the entries are the same
    /// instances held in the session list.
    /// </summary>
    protected NCardInstance[] m_BackupMaterials = null;
    public int BackUpMatCount { get { return m_BackupMaterials != null ? m_BackupMaterials.Length : 0; } }

    protected override void Awake()
    {
        base.Awake();

        sm_DirectionInstance = this;

        // clear select list!
        if (NSession.sm_Session != null)
            NSession.sm_Session.m_SelectCardInstList.Clear();
    }

    protected override void Start()
    {
        base.Start();

        // play start up cutscene.
        if (m_StartUpCutScene != null)
            m_StartUpCutScene.Play();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        this.ClearBackUp();
        sm_DirectionInstance = null;

        // clear select list!
        if (NSession.sm_Session != null)
            NSession.sm_Session.m_SelectCardInstList.Clear();
    }

    protected virtual void ClearBackUp()
    {
        m_BackUpTarget = null;
        m_BackupMaterials = null;
    }

    protected virtual void Build_TargetPlayer()
    {
        if (NSession.sm_Session != null && NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            // The target is looked up by the session's SelectCardGuid; if no card is found, no
            // backup is made and no model is built.
            m_TargetCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
            if(m_TargetCardInst != null)
                m_BackUpTarget = new NCardInstance(m_TargetCardInst);
        }

        if (m_TargetPlayer != null && m_TargetCardInst != null)
        {
            m_TargetPlayer.BuildPlayer(m_TargetCardInst);
            // Life and mana are filled to their maxima so the displayed model starts whole.
            m_TargetPlayer.m_Ability.Hp = m_TargetPlayer.m_Ability.GetTotalLifeMax();
            m_TargetPlayer.m_Ability.Mana = m_TargetPlayer.m_Ability.GetTotalManaMax();

            if (m_TargetPlayer.m_Ai != null)
            {
                m_TargetPlayer.m_Ai.AniState_Stand(1);
                m_TargetPlayer.m_Ai.PlayAniState("idlestand");
            }
        }
    }

    protected virtual void Init_MaterialPlayers()
    {
        if (m_MaterialPlayers == null)
            return;

        foreach (NPlayer p in m_MaterialPlayers)
        {
            if (p == null)
                continue;

            // Deactivating a slot marks it free, because SetCardInMaterialPlayer picks the first
            // inactive slot.
            p.CardInst = null;
            p.ClearModel();
            p.gameObject.SetActive(false);
        }
    }

    protected virtual void SetCardInMaterialPlayer(NCardInstance card)
    {
        if (m_MaterialPlayers == null || card == null)
            return;

        foreach (NPlayer p in m_MaterialPlayers)
        {
            if (p == null)
                continue;

            // Active slots are taken. When every slot is active, the card is not shown at all.
            if (p.gameObject.activeSelf)
                continue;

            p.gameObject.SetActive(true);
            p.SetRenderModel(true);
            p.BuildPlayer(card);
            p.m_Ability.Hp = p.m_Ability.GetTotalLifeMax();
            p.m_Ability.Mana = p.m_Ability.GetTotalManaMax();
            if (p.m_Ai != null)
            {
                p.m_Ai.AniState_Stand(1);
                p.m_Ai.PlayAniState("idlestand");
            }

            if (m_SpawnEffPrefab != null)
            {
                // A spawn effect is placed at the slot's position when a prefab is set.
                GameObject effObj = GameObject.Instantiate(m_SpawnEffPrefab) as GameObject;
                if (effObj != null)
                    effObj.transform.position = p.transform.position;
            }

            break;
        }
    }

    protected virtual NPlayer FindPlayerByCard(NCardInstance card)
    {
        if (m_MaterialPlayers == null || m_MaterialPlayers.Length == 0)
            return null;

        // Array.Find returns the first slot holding this exact instance, or null if none does.
        return Array.Find<NPlayer>(m_MaterialPlayers, (NPlayer s) =>
        {
            return s.CardInst == card;
        });
    }

    protected NCardInstance GetMaterialCard(int index)
    {
        // Returns null when there is no backup or the index is past its end.
        return (m_BackupMaterials != null && index < m_BackupMaterials.Length) ? m_BackupMaterials[index] : null;
    }

    static public NHeroDirectionManager sm_DirectionInstance = null;
    public virtual void BackUp_MaterialCards()
    {
        if (NSession.sm_Session != null && NSession.sm_Session.m_SelectCardInstList.Count > 0)
            m_BackupMaterials = NSession.sm_Session.m_SelectCardInstList.ToArray();
    }

    public CinemaDirector.Cutscene m_StartUpCutScene = null;
}
