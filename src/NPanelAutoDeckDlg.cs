/*
 * Lets the player fill a hero troop automatically. A toggle picks one of four deck styles, and
 * UpdateAutoDeckDlg turns that style and the troop's formation into one role per slot, shown as
 * icons. The per-slot role list m_AutoRolTypeList is shared by the refresh, by SetAutoRolTypeList
 * and by AutoDeckCo, and each refresh rebuilds it. AutoDeckCo walks card grades from 6 down to 1
 * and asks FindBestCardInst for the best free hero for each slot's role. FindBestCardInst ranks
 * candidates with two scratch player objects. AutoDeckCo then starts the session's troop-change
 * coroutines and closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Extends NGuiBase's Start and OnDestroy below and ends a finished auto-deck run through the
/// inherited OnClick_Close.
/// </summary>
public class NPanelAutoDeckDlg : NGuiBase
{
    /// <summary>
    /// OnToggle_AutoDeckType casts a toggle's m_ParamA straight to this enum, so these numbers must
    /// match the values set on the toggles. The value picks the outer branch of both role tables.
    /// </summary>
    public enum NAutoDeckType
    {
        AutoDeck_Balans = 0,    // 밸런스형
        AutoDeck_Ad = 1,        // 물리형
        AutoDeck_Ap = 2,        // 마법형
        AutoDeck_Tanker = 3,    // 탱커형
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while a dialog object exists.
    /// </summary>
    public static NPanelAutoDeckDlg sm_Instance = null;

    /// <summary>
    /// Starts as the balance style. After that, only OnToggle_AutoDeckType changes it, and only
    /// while no auto-deck run has started.
    /// </summary>
    protected NAutoDeckType m_SelectAutoDeckType = NAutoDeckType.AutoDeck_Balans;

    /// <summary>
    /// One widget per formation. UpdateAutoDeckDlg shows the element at the formation's enum value
    /// minus one.
    /// </summary>
    public NAutoDeckTroop[] m_AutoDeckTroopList;
    /// <summary>
    /// Invade-stage counterpart of m_AutoDeckTroopList, with the same formation-minus-one indexing.
    /// ShowBaseTroop keeps only one of the two lists visible.
    /// </summary>
    public NAutoDeckTroop[] m_AutoDeckInvadeTroopList;

    /// <summary>
    /// Busy indicator. It is hidden in Start, shown while AutoDeckCo computes, and hidden again
    /// before the dialog closes.
    /// </summary>
    public GameObject m_CalcObj;

    /// <summary>
    /// Role for each slot, at index slot - 1. Its length equals the icon count of the shown troop
    /// widget, and it stays empty when no widget matches the formation. AutoDeckCo stops filling at
    /// this length, so an empty list means no hero is placed.
    /// </summary>
    protected List<NAutoRolType> m_AutoRolTypeList;

    protected NTroopsNo m_SelectedTroopsNo;
    /// <summary>
    /// Troop that the refresh and the auto-deck run work on. Start's refresh reads it, so a value
    /// assigned after Start only shows at the next refresh.
    /// </summary>
    public NTroopsNo SelectedTroopsNo
    {
        get
        {
            return m_SelectedTroopsNo;
        }
        set
        {
            m_SelectedTroopsNo = value;
        }
    }    
    
    /// <summary>
    /// Set when AutoDeckCo begins. The dialog closes at the end of that coroutine, so style toggles
    /// are locked out from the start of a run onward.
    /// </summary>
    protected bool m_IsAutoDeck;

    /// <summary>
    /// Each name is used as a sprite name through ToString, so renaming a member also changes which
    /// icon is shown. rol_max never comes out of the role tables; AutoDeckCo uses it to mean "no
    /// previous role".
    /// </summary>
    public enum NAutoRolType
    {
        rol_ad = 0,
        rol_ap = 1,
        rol_support = 2,
        rol_tanker = 3,
        rol_melee = 4,
        rol_max = 5,
    }

    /// <summary>
    /// Runs before Start, so the list exists before the first refresh and before SetAutoRolTypeList
    /// can index it.
    /// </summary>
    void Awake()
    {
        sm_Instance = this;

        m_AutoRolTypeList = new List<NAutoRolType>();
    }

    protected override void Start()
    {
        base.Start();

        // Moves the hero screen from detail mode to deck mode while this dialog is open. Other
        // modes are left unchanged.
        if (NSceneHeroRootGui.sm_Instance != null)
        {
            if (NSceneHeroRootGui.sm_Instance.HeroDetailMode == NSceneHeroRootGui.NHeroDetailMode.Detail)
            {
                NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck, true, false);
            }
        }

        // The busy indicator stays hidden until a run starts.
        if (m_CalcObj != null)
        {
            m_CalcObj.SetActive(false);
        }

        // First refresh. It builds the role list and icons from the current stage, troop and
        // default style.
        UpdateAutoDeckDlg();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the static reference so callers do not reach a destroyed dialog.
        sm_Instance = null;
    }

    /// <summary>
    /// Shows every base troop widget and hides every invade widget when isBase is true, and the
    /// reverse when it is false. Null elements are skipped.
    /// </summary>
    void ShowBaseTroop(bool isBase)
    {
        if (m_AutoDeckTroopList != null)
        {
            for (int i = 0; i < m_AutoDeckTroopList.Length; ++i)
            {
                if (m_AutoDeckTroopList[i] != null)
                {
                    m_AutoDeckTroopList[i].gameObject.SetActive(isBase);
                }
            }
        }

        if (m_AutoDeckInvadeTroopList != null)
        {
            for (int i = 0; i < m_AutoDeckInvadeTroopList.Length; ++i)
            {
                if (m_AutoDeckInvadeTroopList[i] != null)
                {
                    m_AutoDeckInvadeTroopList[i].gameObject.SetActive(!isBase);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the role list and the role icons for the current stage, formation and style. It
    /// runs on Start and after each style change.
    /// </summary>
    void UpdateAutoDeckDlg()
    {
        // Roles are appended one per icon below, so the old entries must go first or the list
        // would grow on every refresh.
        m_AutoRolTypeList.Clear();

        bool invade = false;
        if (NSession.sm_Session != null)
        {
            if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade)
            {
                invade = true;
            }
        }

        NAutoDeckTroop[] list = null;
        list = m_AutoDeckTroopList;
        if (invade)
        {
            list = m_AutoDeckInvadeTroopList;
        }

        // The whole chosen list is shown first. The loop below then narrows it to one widget. When
        // the formation index is out of range, the loop is skipped, every widget in the list stays
        // visible and the role list stays empty.
        ShowBaseTroop(!invade);

        TroopType troopType = NSession.sm_Session.GetStageTroopType();

        NTroopsNo troopsNo = m_SelectedTroopsNo;
        // The formation of the selected troop decides which widget, and so which slot layout, is
        // shown.
        NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(troopType, m_SelectedTroopsNo);
        // Formation values map to widget positions by subtracting one. A formation whose enum
        // value is 3 shows element 2. A value of 0 gives -1 and fails the range check.
        int index = (int)formationType - 1;
        if (index >= 0 && list != null && index < list.Length)
        {
            for (int i = 0; i < list.Length; ++i)
            {
                NAutoDeckTroop autoDeckTroop = list[i];
                if (autoDeckTroop == null)
                {
                    continue;
                }

                // Only the widget at the formation's position stays active. All others in the list
                // are hidden.
                autoDeckTroop.gameObject.SetActive(i == index);

                if (autoDeckTroop.gameObject.activeSelf)
                {
                    if (autoDeckTroop.m_SpRol != null)
                    {
                        for (int j = 0; j < autoDeckTroop.m_SpRol.Length; ++j)
                        {
                            NAutoRolType at = NAutoRolType.rol_ad;
                            if (invade)
                            {
                                // Role tables use 1-based slot numbers, so icon j stands for slot
                                // j + 1.
                                at = this.GetAutoRolTypeForInvade(j + 1);
                            }
                            else
                            {
                                at = this.GetAutoRolType(j + 1);
                            }
                            // Added in icon order, so index j of the role list always belongs to
                            // slot j + 1.
                            m_AutoRolTypeList.Add(at);

                            if (autoDeckTroop.m_SpRol[j] != null)
                            {
                                // The icon sprite is named after the role, for example
                                // "rol_tanker".
                                autoDeckTroop.m_SpRol[j].spriteName = at.ToString();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a 1-based slot to a role for the invade stage, using the selected style and the camp
    /// formation. Any style or formation outside the cases below leaves the default rol_ad.
    /// </summary>
    NAutoRolType GetAutoRolTypeForInvade(int slot)
    {
        // Formation comes from the parameterless GetCampFormation overload, not from the
        // troop-specific call in UpdateAutoDeckDlg.
        NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation();

        NAutoRolType autoRolType = NAutoRolType.rol_ad;

        switch (m_SelectAutoDeckType)
        {
            // 밸런스형
            case NAutoDeckType.AutoDeck_Balans:
                {
                    // Balance style on FormationType_32 gives slot 1 = tanker, slot 2 = ad, and
                    // every later slot = ap.
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        // In this formation, slots 1 and 2 both get ad, and every later slot gets
                        // ap.
                        case NFormationType.FormationType_41:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else if (slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else if (slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                            }
                            break;
                    }
                }
                break;

            // 물리형
            case NAutoDeckType.AutoDeck_Ad:
                {
                    // In the physical style, slot 1 (and slot 2 in FormationType_23) gets tanker.
                    // Other slots get ad, and FormationType_41 and FormationType_14 are ad
                    // throughout.
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                autoRolType = NAutoRolType.rol_ad;
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                autoRolType = NAutoRolType.rol_ad;
                            }
                            break;
                    }
                }
                break;

            // 마법형
            case NAutoDeckType.AutoDeck_Ap:
                {
                    // The magic style follows the same pattern as the physical one, with ap in
                    // place of ad.
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                autoRolType = NAutoRolType.rol_ap;
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                autoRolType = NAutoRolType.rol_ap;
                            }
                            break;
                    }
                }
                break;

            // 탱커형
            case NAutoDeckType.AutoDeck_Tanker:
                {
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                // Slots 1 to 3 get tanker and slot 4 gets melee. Any slot after 4
                                // falls to support.
                                if (slot == 1 || slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        return autoRolType;
    }

    /// <summary>
    /// Maps a 1-based slot to a role outside the invade stage. The branches match
    /// GetAutoRolTypeForInvade in shape but cover more slots. Unlisted styles and formations keep
    /// the default rol_ad.
    /// </summary>
    NAutoRolType GetAutoRolType(int slot)
    {
        NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation();

        NAutoRolType autoRolType = NAutoRolType.rol_ad;

        switch (m_SelectAutoDeckType)
        {
            // 밸런스형
            case NAutoDeckType.AutoDeck_Balans:
                {
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                // Balance style on FormationType_32: slots 1 and 2 get tanker,
                                // slot 3 gets ad, slot 4 gets support, and slot 5 onward gets ap.
                                // Slot 4 is tested before slot 3, but the branches do not overlap,
                                // so the order does not change the result.
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                                else if (slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                // Slots 1 and 3 get tanker and slot 2 gets melee. Slot 4 gets ad,
                                // and slot 5 onward gets ap.
                                if (slot == 1 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else if (slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                                else if (slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                // Slots 1 and 4 get melee and slots 2 and 3 get tanker. Any later
                                // slot gets ad.
                                if (slot == 1 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else if (slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                    }
                }
                break;

            // 물리형
            case NAutoDeckType.AutoDeck_Ad:
                {
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                // In the physical style, the leading slots get tanker and the rest
                                // get ad. The tanker count is 2, 3, 1 and 4 for the four
                                // formations, in the order they appear below.
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1 || slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                if (slot == 1 || slot == 2 || slot == 3 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ad;
                                }
                            }
                            break;
                    }
                }
                break;

            // 마법형
            case NAutoDeckType.AutoDeck_Ap:
                {
                    // The magic style uses the same tanker counts per formation as the physical
                    // style, with ap for the remaining slots.
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1 || slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                if (slot == 1 || slot == 2 || slot == 3 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_ap;
                                }
                            }
                            break;
                    }
                }
                break;

            // 탱커형
            case NAutoDeckType.AutoDeck_Tanker:
                {
                    switch (formationType)
                    {
                        case NFormationType.FormationType_32:
                            {
                                // Tanker style on FormationType_32: slots 1 and 2 get tanker,
                                // slots 3 and 4 get melee, and anything later gets support.
                                if (slot == 1 || slot == 2)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 3 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                            }
                            break;
                        case NFormationType.FormationType_23:
                            {
                                if (slot == 1 || slot == 2 || slot == 3)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                            }
                            break;
                        case NFormationType.FormationType_41:
                            {
                                // Only slot 1 gets tanker here. Slots 2 to 4 get melee and later
                                // slots get support.
                                if (slot == 1)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else if (slot == 2 || slot == 3 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_melee;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                            }
                            break;
                        case NFormationType.FormationType_14:
                            {
                                if (slot == 1 || slot == 2 || slot == 3 || slot == 4)
                                {
                                    autoRolType = NAutoRolType.rol_tanker;
                                }
                                else
                                {
                                    autoRolType = NAutoRolType.rol_support;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        return autoRolType;
    }

    /// <summary>
    /// Toggle callback that changes the deck style and refreshes the role icons.
    /// </summary>
    public void OnToggle_AutoDeckType(UIToggle tg)
    {
        if (tg == null)
        {
            return;
        }

        // Toggles in a group also call back when they are switched off. Only the newly checked one
        // should set the style.
        if (tg.value == false)
        {
            return;
        }

        // The style value is carried on an NParamComp attached to the toggle. A toggle without one
        // is ignored.
        NParamComp param = tg.GetComponent<NParamComp>();
        if (param == null)
        {
            return;
        }

        // Once a run has started, the style stays fixed so the roles in use do not change under
        // it.
        if (this.m_IsAutoDeck == true)
        {
            return;
        }

        // m_ParamA is taken as the enum's numeric value. A number outside 0 to 3 matches no style
        // case, so every slot gets the default rol_ad.
        m_SelectAutoDeckType = (NAutoDeckType)param.m_ParamA;

        UpdateAutoDeckDlg();
    }

    /// <summary>
    /// Opens the role-selection dialog for one 1-based slot. SetAutoRolTypeList is the public way
    /// to change that slot's role in this dialog.
    /// </summary>
    public void OnClick_OpenRolDlg(int slot)
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            // Pushes the prefab onto the dialog stack. Nothing happens if no manager exists or the
            // push returns null.
            GameObject page = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelAutoRolDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (page != null)
            {
                var comp = page.GetComponent<NPanelAutoRolDlg>();
                if (comp != null)
                {
                    // Hands over the slot so the pushed dialog knows which role it edits.
                    comp.SelectSlot = slot;
                }
            }
        }
    }

    /// <summary>
    /// Runs auto-deck without clearing the deck, so only empty slots are filled.
    /// </summary>
    public void OnClick_AutoDeck()
    {
        StartCoroutine(this.AutoDeckCo(false));
    }

    /// <summary>
    /// Runs auto-deck after clearing the working deck list, so the whole troop is chosen again.
    /// </summary>
    public void OnClick_AutoDeckAll()
    {
        StartCoroutine(this.AutoDeckCo(true));
    }

    /// <summary>
    /// Chooses heroes slot by slot from the highest grade down. It then sends the placements to the
    /// session and closes the dialog. Between heavy steps it yields one frame at a time.
    /// </summary>
    IEnumerator AutoDeckCo(bool allDeck)
    {
        // Locks the style toggles for the rest of the dialog's life.
        m_IsAutoDeck = true;

        if (m_CalcObj != null)
        {
            m_CalcObj.SetActive(true);
        }

        // Waits one frame so the busy indicator can be drawn before the card scans begin.
        yield return null;

        TroopType troopType = NSession.sm_Session.GetStageTroopType();
        NTroopsNo troopsNo = m_SelectedTroopsNo;
        bool invade = false;
        if (NSession.sm_Session != null)
        {
            if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade)
            {
                invade = true;
            }
        }

        NAutoRolType preRolType = NAutoRolType.rol_max;

        // Current members of the selected troop. Their slot positions decide which slots count as
        // occupied.
        List<NCardInstance> deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troopType, troopsNo);

        yield return null;

        // Candidate pool, taken from the parameterless GetDeckCardList overload. The filters below
        // shrink it according to the troop type.
        List<NCardInstance> allDeckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
        switch (troopType)
        {
            // 길드전 상대 서버 종족 금지
            case TroopType.Troop_GuildWar:
                {
                    if (NGuildInven.sm_Instance != null)
                    {
                        if (NGuildInven.sm_Instance.WarState == NGuildWarState.Ready
                            || NGuildInven.sm_Instance.WarState == NGuildWarState.War)
                        {
                            NCountry banCountry = NCountry.None;
                            if (NGuildInven.sm_Instance.GuildWarInst != null
                                && NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo != null)
                            {
                                banCountry = (NCountry)NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_ban_country;
                            }

                            if (banCountry != NCountry.None)
                            {
                                // Matches are collected first and removed afterwards, because
                                // removing from allDeckList while FindAll walks it would break the
                                // scan. Cards without CardData stay in the pool.
                                List<NCardInstance> countryCheckList = allDeckList.FindAll(s =>
                                {
                                    return s.CardData != null && s.CardData.m_Country == banCountry;
                                });

                                for (int i = 0; i < countryCheckList.Count; ++i)
                                {
                                    allDeckList.Remove(countryCheckList[i]);
                                }
                            }
                        }
                    }
                }
                break;

            // 속성 방 속성 우선 처리
            case TroopType.Troop_Dragon:
                {
                    NAttribute attr = NAttribute.None;
                    if (NInfiniteInven.sm_Instance != null)
                    {
                        if (NInfiniteInven.sm_Instance.TowerData != null)
                        {
                            attr = NInfiniteInven.sm_Instance.TowerData.m_Attribute;
                        }
                    }

                    if (attr != NAttribute.None)
                    {
                        List<NCardInstance> countryCheckList = allDeckList.FindAll(s =>
                        {
                            return s.CardData != null && s.CardData.m_Attribute != attr;
                        });

                        for (int i = 0; i < countryCheckList.Count; ++i)
                        {
                            allDeckList.Remove(countryCheckList[i]);
                        }
                    }
                }
                break;
        }

        yield return null;

        // When the troop has no deck list, nothing is chosen. The coroutine just hides the
        // indicator and closes.
        if (deckList != null)
        {
            // Collects the placement requests for the session. Each entry pairs a card sequence
            // with a target slot.
            List<NetTroopCardChange> troopCardChangeList = new List<NetTroopCardChange>();

            if (allDeck == true)
            {
                // In full mode, existing members are dropped from the working list, so the
                // occupancy check below only sees heroes picked during this run.
                deckList.Clear();
            }

            // Invade troops use their own member limit.
            int troopMax = (int)NConstantsCS.Troops.Troop_Member_Max;
            if (invade)
            {
                troopMax = (int)NConstantsCS.Troops.Invade_Troop_Member_Max;
            }

            // slotIdx is not reset per grade. A slot left unfilled at one grade is tried again
            // with the next lower grade.
            int slotIdx = 0;
            List<NCardInstance> gradeDeckList = new List<NCardInstance>();
            // Higher grades are placed first. For example, if grade 6 fills two slots, grade 5
            // starts at the third slot in fill order.
            for (int grade = 6; grade > 0; --grade)
            {
                // Stops once the troop is full or enough placements are queued.
                if (troopCardChangeList.Count >= troopMax || deckList.Count >= troopMax)
                {
                    break;
                }

                gradeDeckList.Clear();
                // Resetting to rol_max forces FindBestCardInst to sort the new grade's list on its
                // first call.
                preRolType = NAutoRolType.rol_max;
                foreach (NCardInstance cardInst in allDeckList)
                {
                    if (cardInst == null)
                    {
                        continue;
                    }

                    // Grade comes from the card's initial grade. A card lands in exactly one grade
                    // pass, or in none if its initial grade is outside 1 to 6.
                    if (cardInst.m_CardData.m_InitGrade == grade)
                    {
                        gradeDeckList.Add(cardInst);
                    }
                }

                if (gradeDeckList.Count == 0)
                {
                    continue;
                }

                for (int i = 0; i < troopMax; ++i)
                {
                    // No more slots than there are roles. With an empty role list, nothing is
                    // placed.
                    if (i >= m_AutoRolTypeList.Count)
                    {
                        break;
                    }

                    if (troopCardChangeList.Count >= troopMax || deckList.Count >= troopMax)
                    {
                        break;
                    }

                    // The tanker style fills slots upward from 1. Every other style fills downward
                    // from troopMax. If troopMax were 5, a non-tanker run would visit slots 5, 4,
                    // 3, 2 and 1 in that order.
                    byte slot = 0;
                    if (m_SelectAutoDeckType == NAutoDeckType.AutoDeck_Tanker)
                    {
                        slot = (byte)(slotIdx + 1);
                    }
                    else
                    {
                        slot = (byte)(troopMax - slotIdx);
                    }

                    if (allDeck == true)
                    {
                        // check becomes true once any hero picked in this run needed a move. After
                        // that, occupied slots are no longer skipped in full mode.
                        bool check = false;
                        if (deckList.Count > 0 && troopCardChangeList.Count > 0)
                        {
                            for (int j = 0; j < deckList.Count; ++j)
                            {
                                NetTroopCardChange find = troopCardChangeList.Find(s => { return s.src_card_seq == deckList[j].Card_Seq; });
                                if (find != null)
                                {
                                    check = true;
                                    break;
                                }
                            }
                        }

                        // Until the first move, a slot where an already picked hero sits is
                        // counted as filled and skipped.
                        if (check == false 
                            && deckList.Find(s => { return s.GetDeckSlotPos(troopType, troopsNo) == slot; }) != null)
                        {
                            slotIdx += 1;
                            continue;
                        }
                    }
                    else
                    {
                        // Without full mode, any slot that holds an existing or newly picked hero
                        // is skipped, so only empty slots are filled.
                        if (deckList.Find(s => { return s.GetDeckSlotPos(troopType, troopsNo) == slot; }) != null)
                        {
                            slotIdx += 1;
                            continue;
                        }
                    }

                    NAutoRolType autoRolType = NAutoRolType.rol_tanker;
                    // The role comes from the slot's own entry, not from the loop counter. A slot
                    // outside the role list falls back to tanker.
                    if (slot - 1 >= 0 && slot - 1 < m_AutoRolTypeList.Count)
                    {
                        autoRolType = m_AutoRolTypeList[slot - 1];
                    }

                    NCardInstance cardInst = FindBestCardInst(autoRolType, preRolType, gradeDeckList, deckList, troopType, troopsNo);
                    // Recorded even when no card is found. The next slot then reuses the current
                    // sort order if its role is the same.
                    preRolType = autoRolType;

                    // When no card qualifies, slotIdx stays put. Later iterations of this grade
                    // retry the same slot, and the next grade gets it if the iterations run out.
                    if (cardInst != null)
                    {
                        // The picked hero joins the working list at once, so later picks skip it
                        // and its card group.
                        deckList.Add(cardInst);
                        slotIdx += 1;

                        // A hero already sitting in this slot needs no request.
                        if (cardInst.GetDeckSlotPos(troopType, troopsNo) == slot)
                        {
                            continue;
                        }

                        // Queues a move of this hero into the chosen slot.
                        NetTroopCardChange change = new NetTroopCardChange();
                        change.src_card_seq = cardInst.Card_Seq;
                        change.dest_troop_pos = slot;
                        troopCardChangeList.Add(change);
                    }

                    // One frame per slot, because each pick may sort with scratch players.
                    yield return null;
                }
            }

            if (troopCardChangeList.Count > 0)
            {
                // Members without a request are added with their current position, so the request
                // list covers the whole working deck.
                if (troopCardChangeList.Count != deckList.Count)
                {
                    for (int i = 0; i < deckList.Count; ++i)
                    {
                        NCardInstance cardInst = deckList[i];
                        if (cardInst == null)
                        {
                            continue;
                        }

                        var find = troopCardChangeList.Find(s => { return s.src_card_seq == cardInst.Card_Seq; });
                        if (find == null)
                        {
                            NetTroopCardChange change = new NetTroopCardChange();
                            change.src_card_seq = cardInst.Card_Seq;
                            change.dest_troop_pos = cardInst.GetDeckSlotPos(troopType, troopsNo);
                            troopCardChangeList.Add(change);
                        }
                    }
                }

                // When fewer requests than the member limit are queued, each current member of the
                // troop is first sent a change with position 0. These coroutines are started but
                // not waited on.
                if (troopCardChangeList.Count < troopMax)
                {
                    deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troopType, troopsNo);

                    for (int i = 0; i < deckList.Count; ++i)
                    {
                        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChange(deckList[i], troopType, troopsNo, 0));

                        yield return null;
                    }
                }

                if (troopCardChangeList.Count > 0)
                {
                    // Runs on the session object, so the request continues after this dialog is
                    // destroyed.
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsCardChangeAll(troopType, troopsNo, troopCardChangeList));
                }

                yield return null;
            }
        }

        if (m_CalcObj != null)
        {
            m_CalcObj.SetActive(false);
        }

        yield return null;

        // Closes the dialog once everything has been started. The session's coroutines may still
        // be running.
        this.OnClick_Close();

        yield return null;
    }

    /// <summary>
    /// Returns the first eligible hero for the role from allDeckList (the grade list during a run),
    /// or null. Sorting happens in place, so a repeated role reuses the previous order.
    /// </summary>
    NCardInstance FindBestCardInst(
        NAutoRolType autoRolType, NAutoRolType preRolType,
        List<NCardInstance> allDeckList, List<NCardInstance> deckList,
        TroopType troopType, NTroopsNo troopsNo)
    {
        // Two scratch players hold each compared card's built skills and abilities, so stat totals
        // can be read. Both are destroyed before the pick loop.
        GameObject playerAObj = NCardData.CreatePlayer();
        GameObject playerBObj = NCardData.CreatePlayer();

        if (playerAObj == null || playerBObj == null)
        {
            return null;
        }

        NPlayer dummyPlayerA = playerAObj.GetComponent<NPlayer>();
        NPlayer dummyPlayerB = playerBObj.GetComponent<NPlayer>();

        if (dummyPlayerA == null || dummyPlayerB == null)
        {
            return null;
        }

        // Sorts only when the role differs from the previous slot's. When the role repeats, the
        // order from the last sort is still valid.
        if (autoRolType != preRolType)
        {
            allDeckList.Sort((c1, c2) =>
            {
                long v1 = 0L;
                long v2 = 0L;

                // Flat bonuses for a matching attack type (2000) and a matching job (800). They
                // are added on top of battle ability and role stats.
                int ranged = 2000;
                int jobType = 800;

                // Each comparison wraps the card in a new NCardInstance and rebuilds skills and
                // abilities. The two player objects are reused for every comparison.
                dummyPlayerA.CardInst = new NCardInstance(c1);
                dummyPlayerA.m_SkillInven.BuildSkill(dummyPlayerA.CardInst);
                dummyPlayerA.m_Ability.BuildAbility(dummyPlayerA.CardInst);
                dummyPlayerA.SetTeamFlag(NTeamFlag.User);

                dummyPlayerB.CardInst = new NCardInstance(c2);
                dummyPlayerB.m_SkillInven.BuildSkill(dummyPlayerB.CardInst);
                dummyPlayerB.m_Ability.BuildAbility(dummyPlayerB.CardInst);
                dummyPlayerB.SetTeamFlag(NTeamFlag.User);

                NJobType job_c1 = c1.GetJobType();
                NJobType job_c2 = c2.GetJobType();

                // Every role starts from the card's battle ability. The role-specific terms below
                // are added to it.
                v1 += NCardManager.GetCardBattleAbility(c1, dummyPlayerA, null, NTeamFlag.User, false);
                v2 += NCardManager.GetCardBattleAbility(c2, dummyPlayerB, null, NTeamFlag.User, false);

                NTargetingType attackType_c1 = c1.CardData.GetBaseTargetingType();
                NTargetingType attackType_c2 = c2.CardData.GetBaseTargetingType();

                // Example for the ad role with equal battle ability: a projectile Hunter gets 2000
                // + 800 = 2800 plus its max AD. A melee Warrior gets only its max AD, so it ranks
                // first only if its AD is more than 2800 higher.
                switch (autoRolType)
                {
                    // 물리
                    case NAutoRolType.rol_ad:
                        {
                            if (attackType_c1 == NTargetingType.Projectile)
                            {
                                v1 += ranged;
                            }

                            if (job_c1 == NJobType.Hunter)
                            {
                                v1 += jobType;
                            }

                            v1 += dummyPlayerA.m_Ability.GetTotalAdMax(null);

                            if (attackType_c2 == NTargetingType.Projectile)
                            {
                                v2 += ranged;
                            }

                            if (job_c2 == NJobType.Hunter)
                            {
                                v2 += jobType;
                            }

                            v2 += dummyPlayerB.m_Ability.GetTotalAdMax(null);
                        }
                        break;

                    // 마법
                    case NAutoRolType.rol_ap:
                        {
                            // The ap role gives the projectile bonus, the job bonus to Mage only,
                            // and adds max AP.
                            if (attackType_c1 == NTargetingType.Projectile)
                            {
                                v1 += ranged;
                            }

                            if (job_c1 == NJobType.Mage)
                            {
                                v1 += jobType;
                            }

                            v1 += dummyPlayerA.m_Ability.GetTotalApMax(null);

                            if (attackType_c2 == NTargetingType.Projectile)
                            {
                                v2 += ranged;
                            }

                            if (job_c2 == NJobType.Mage)
                            {
                                v2 += jobType;
                            }

                            v2 += dummyPlayerB.m_Ability.GetTotalApMax(null);
                        }
                        break;

                    // 서포터
                    case NAutoRolType.rol_support:
                        {
                            // The support role scores like ap, plus the card's support ability for
                            // Mage and Hunter jobs.
                            if (attackType_c1 == NTargetingType.Projectile)
                            {
                                v1 += ranged;
                            }

                            if (job_c1 == NJobType.Mage)
                            {
                                v1 += jobType;
                            }

                            if (job_c1 == NJobType.Mage || job_c1 == NJobType.Hunter)
                            {
                                v1 += NCardManager.GetCardSupportAbility(c1);
                            }

                            v1 += dummyPlayerA.m_Ability.GetTotalApMax(null);

                            if (attackType_c2 == NTargetingType.Projectile)
                            {
                                v2 += ranged;
                            }

                            if (job_c2 == NJobType.Mage)
                            {
                                v2 += jobType;
                            }

                            if (job_c2 == NJobType.Mage || job_c2 == NJobType.Hunter)
                            {
                                v2 += NCardManager.GetCardSupportAbility(c2);
                            }

                            v2 += dummyPlayerB.m_Ability.GetTotalApMax(null);
                        }
                        break;

                    // 탱커
                    case NAutoRolType.rol_tanker:
                        {
                            // The tanker role gives the attack-type bonus to melee and melee-spot
                            // attackers and the job bonus to Warriors. It adds armor, resist and a
                            // tenth of max life.
                            if (attackType_c1 == NTargetingType.Melee
                                || attackType_c1 == NTargetingType.MeleeSpot)
                            {
                                v1 += ranged;
                            }

                            if (job_c1 == NJobType.Warrior)
                            {
                                v1 += jobType;
                            }

                            v1 += dummyPlayerA.m_Ability.GetArmorMax();
                            v1 += dummyPlayerA.m_Ability.GetTotalResistMax(null);
                            v1 += (dummyPlayerA.m_Ability.GetTotalLifeMax(null) / 10);

                            if (attackType_c2 == NTargetingType.Melee
                                || attackType_c2 == NTargetingType.MeleeSpot)
                            {
                                v2 += ranged;
                            }

                            if (job_c2 == NJobType.Warrior)
                            {
                                v2 += jobType;
                            }

                            v2 += dummyPlayerB.m_Ability.GetArmorMax();
                            v2 += dummyPlayerB.m_Ability.GetTotalResistMax(null);
                            v2 += (dummyPlayerB.m_Ability.GetTotalLifeMax(null) / 10);
                        }
                        break;

                    // 근거리
                    case NAutoRolType.rol_melee:
                        {
                            // The melee role gives the same melee and Warrior bonuses as tanker,
                            // but adds max AD plus max AP instead of defenses.
                            if (attackType_c1 == NTargetingType.Melee
                                || attackType_c1 == NTargetingType.MeleeSpot)
                            {
                                v1 += ranged;
                            }

                            if (job_c1 == NJobType.Warrior)
                            {
                                v1 += jobType;
                            }

                            v1 += dummyPlayerA.m_Ability.GetTotalAdMax(null);
                            v1 += dummyPlayerA.m_Ability.GetTotalApMax(null);

                            if (attackType_c2 == NTargetingType.Melee
                                || attackType_c2 == NTargetingType.MeleeSpot)
                            {
                                v2 += ranged;
                            }

                            if (job_c2 == NJobType.Warrior)
                            {
                                v2 += jobType;
                            }

                            v2 += dummyPlayerB.m_Ability.GetTotalAdMax(null);
                            v2 += dummyPlayerB.m_Ability.GetTotalApMax(null);
                        }
                        break;
                }

                // Effects and buffs built for this pair are cleared, so they cannot carry into the
                // next comparison on the same players.
                dummyPlayerA.m_Ability.ClearAblilityEff();
                dummyPlayerA.m_Ability.ClearBuffInstALL();
                dummyPlayerB.m_Ability.ClearAblilityEff();
                dummyPlayerB.m_Ability.ClearBuffInstALL();

                // The higher score sorts first, giving a descending order.
                if (v1 < v2)
                {
                    return 1;
                }
                else if (v1 == v2)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            });
        }

        GameObject.Destroy(playerAObj);
        playerAObj = null;
        GameObject.Destroy(playerBObj);
        playerBObj = null;

        NCardInstance targetCardInst = null;
        // Walks the sorted list and takes the first card that passes every exclusion below.
        for (int i = 0; i < allDeckList.Count; ++i)
        {
            NCardInstance atCardInst = allDeckList[i];
            if (atCardInst == null)
            {
                continue;
            }

            // Core-job cards are never placed.
            if (atCardInst.GetJobType() == NJobType.Core)
            {
                continue;
            }

            // Heroes sent on a troop dispatch or to training are unavailable.
            if (atCardInst.IsSendTroop == true)
            {
                continue;
            }

            if (atCardInst.IsSendTraining == true)
            {
                continue;
            }

            // 영웅 주간 배틀 / 파견 종료시간 체크
            if (atCardInst.GetPeriodEndCheck() == true)
            {
                continue;
            }

            // In road trial, a hero with a road-trial HP rate of 0 is excluded.
            if (troopType == TroopType.Troop_RoadTrial)
            {
                if (atCardInst.BaseInfo.road_trial_hp_rate == 0)
                {
                    continue;
                }
            }

            // A card already in the working deck, by sequence, cannot be placed twice.
            if (deckList.Find(s => { return s.Card_Seq == atCardInst.Card_Seq; }) != null)
            {
                continue;
            }

            // Only one hero per card group may be in the troop.
            if (deckList.Find(s => { return s.CardData.m_CardGroup == atCardInst.CardData.m_CardGroup; }) != null)
            {
                continue;
            }

            // 침공전은 다른 팀에 편성된 영웅 그룹을 제외한다.
            if (NSession.sm_Session != null)
            {
                // In the invade stage, a card group already used in another invade troop is
                // excluded too.
                if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade)
                {
                    bool find = false;
                    // Troop numbers run from 1 to Base_Troop_Max. The troop being built is
                    // skipped.
                    for (int j = 0; j < NConstantsCS.Troops.Base_Troop_Max; ++j)
                    {
                        NTroopsNo invadeTroopNo = (NTroopsNo)(j + 1);
                        if (invadeTroopNo == troopsNo)
                        {
                            continue;
                        }

                        List<NCardInstance> invadeDeckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troopType, invadeTroopNo);
                        if (invadeDeckList != null && invadeDeckList.Find(s => { return s.CardData.m_CardGroup == atCardInst.CardData.m_CardGroup; }) != null)
                        {
                            find = true;
                            break;
                        }
                    }

                    if (find == true)
                    {
                        continue;
                    }
                }
            }

            targetCardInst = atCardInst;
            break;
        }

        // Null when every candidate was excluded. AutoDeckCo then leaves the slot for a later try.
        return targetCardInst;
    }

    /// <summary>
    /// Replaces the role of one 1-based slot and repaints the icons of the visible troop widget.
    /// Slots outside the current role list are ignored.
    /// </summary>
    public void SetAutoRolTypeList(int slot, NAutoRolType autoRolType)
    {
        int index = slot - 1;
        if (m_AutoRolTypeList != null && index >= 0 && index < m_AutoRolTypeList.Count)
        {
            m_AutoRolTypeList[index] = autoRolType;

            for (int i = 0; i < m_AutoDeckTroopList.Length; ++i)
            {
                NAutoDeckTroop autoDeckTroop = null;
                // Takes each widget from the invade list or the base list according to the current
                // stage.
                if (NSession.sm_Session != null
                    && NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Invade)
                {
                    autoDeckTroop = m_AutoDeckInvadeTroopList[i];
                }
                else
                {
                    autoDeckTroop = m_AutoDeckTroopList[i];
                }

                if (autoDeckTroop == null)
                {
                    continue;
                }

                // Only the widget shown for the current formation is repainted.
                if (autoDeckTroop.gameObject.active == true)
                {
                    for (int j = 0; j < autoDeckTroop.m_SpRol.Length; ++j)
                    {
                        // Icons past the end of the role list keep their old sprite.
                        if (autoDeckTroop.m_SpRol[j] != null
                            && j < m_AutoRolTypeList.Count)
                        {
                            autoDeckTroop.m_SpRol[j].spriteName = m_AutoRolTypeList[j].ToString();
                        }
                    }
                }
            }
        }
    }
}
