/*
 * Shows one card in a small dialog and marks which troops it belongs to. A caller passes the card
 * through InitGui. Start then loads the card info prefab, turns every troop toggle off, and
 * UpdateGui turns on the toggle of each troop the card is in. The buttons either start an unlock
 * coroutine on the session or go to the hero detail view, in the hero scene or by switching to it.
 */
using System.Collections.Generic;
using UnityEngine;


public class NTranscendCheckGui : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static NTranscendCheckGui sm_Instance = null;

    public GameObject m_wgtInfoBase = null;

    [HideInInspector]
    protected NUpdateCardInstInfo m_SelectCardInfo = null;

    [HideInInspector]
    protected NCardInstance m_CardInst = null;

    public List<UIToggle> m_tgBase = null;
    public UIToggle m_tgPvp = null;
    public UIToggle m_tgRaid = null;
    public UIToggle m_tgInvade = null;
    public UIToggle m_tgRoadTrial = null;
    public UIToggle m_tgGuildWar = null;
    public UIToggle m_tgTower = null;
    public UIToggle m_tgDragon = null;

    public void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (m_wgtInfoBase != null)
        {
            // Loads the small card info prefab under m_wgtInfoBase and keeps its card component.
            GameObject go = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/pfHeroCardInfoGuiSmall.prefab", m_wgtInfoBase, GameLoad.CachingType.Mortality_LoadStep);
            if (null != go)
            {
                m_SelectCardInfo = go.GetComponent<NUpdateCardInstInfo>();
            }
        }

        // All toggles start off so that only the troops found in UpdateGui end up on.
        if (null != m_tgBase) {
            foreach (var toggle in m_tgBase) {
                toggle.value = false;
            }
        }
        if (null != m_tgPvp) {
            m_tgPvp.value = false;
        }
        if (null != m_tgRaid) {
            m_tgRaid.value = false;
        }
        if (null != m_tgInvade) {
            m_tgInvade.value = false;
        }
        if (null != m_tgRoadTrial) {
            m_tgRoadTrial.value = false;
        }
        if (null != m_tgGuildWar) {
            m_tgGuildWar.value = false;
        }
        if (null != m_tgTower) {
            m_tgTower.value = false;
        }
        if (null != m_tgDragon) {
            m_tgDragon.value = false;
        }

        if (m_SelectCardInfo != null)
        {
            Debug.Log("Error");
        }

        // UpdateGui ignores its argument and reads m_CardInst, so InitGui must run before Start
        // for the dialog to show a card.
        UpdateGui(m_CardInst);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void InitGui(NCardInstance cardInst)
    {
        // Only stores the card; the display is refreshed in Start.
        m_CardInst = cardInst;
    }

    public void UpdateGui(NCardInstance cardInst)
    {
        if (m_CardInst != null)
        {
            if (null != m_SelectCardInfo)
            {
                m_SelectCardInfo.Card_Inst = m_CardInst;
            }

            // Base troops 1 to 4 map to m_tgBase entries 0 to 3 (troop 3 sets m_tgBase[2]); a
            // shorter list skips the missing entries.
            for (int i = 1; i < 5; ++i)
            {
                if (m_CardInst.GetTroopNo(TroopType.Troop_Base, (NTroopsNo)i) > 0 && null != m_tgBase && m_tgBase.Count > (i - 1)) {
                    m_tgBase[i - 1].value = true;
                }
            }

            // The other troop kinds are read from BaseInfo; toggles are only switched on here,
            // never off.
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_Pvp) > 0 && null != m_tgPvp) {
                m_tgPvp.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_Raid) > 0 && null != m_tgRaid) {
                m_tgRaid.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_Invade) > 0 && null != m_tgInvade) {
                m_tgInvade.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_RoadTrial) > 0 && null != m_tgRoadTrial) {
                m_tgRoadTrial.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_GuildWar) > 0 && null != m_tgGuildWar) {
                m_tgGuildWar.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_Tower) > 0 && null != m_tgTower) {
                m_tgTower.value = true;
            }
            if (m_CardInst.BaseInfo.GetTroopNo(TroopType.Troop_Dragon) > 0 && null != m_tgDragon) {
                m_tgDragon.value = true;
            }
        }
    }

    public void OnClick_StateClear()
    {
        if (null != m_CardInst)
        {
            // Runs on the session object, so the coroutine is not stopped when this dialog closes.
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UnLockForUse(m_CardInst.CardGuid, true));
        }

        OnClick_Close();
    }

    public void OnClick_HeroDetail()
    {
        // Both paths first store the card's sequence number as the session's selected guid.
        if (null != m_CardInst && null != m_CardInst.BaseInfo)
        {
            // Inside the hero scene it switches to the detail view and closes this dialog;
            // otherwise it changes to the hero scene and leaves the dialog open.
            if (NSceneHeroRootGui.sm_Instance != null)
            {
                NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();
                if (NRtHeroManager.sm_RtInstance != null)
                {
                    NRtHeroManager.sm_RtInstance.ChangeToDetail();
                }
                OnClick_Close();
            }
            else
            {
                NSession.sm_Session.SelectCardGuid = m_CardInst.BaseInfo.card_seq.ToString();
                if (NManagerBase.sm_BaseInstance)
                {
                    NManagerBase.sm_BaseInstance.ChangeToHero();
                }
            }
        }
    }

    void Update()
    {
    }
}
