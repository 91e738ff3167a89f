/*
 * Drives one deck slot's battle panel: portrait, attribute tint, skill icons, cooldown and reserve
 * overlays, ultimate lock and skill lock markers, all tied to one player. InitDeckInfoGui must run
 * first. It binds the player, or finds one by m_DeckSlot, fills m_ActiveSkillDataList and
 * m_UltimateSkillData from the card, and builds cooldown widgets under the icons. Update then
 * refreshes the panel every frame. One slot numbering is shared by FindSkillSlot, GetSkillSlotIdx,
 * TryUseSkill and FindSkillSprite: indices below NCommon.MaxActiveSkillCount are active skills,
 * and index MaxActiveSkillCount is the ultimate. A button press passes a slot index to
 * TryUseSkill(int), which runs a chain of checks and then reserves the skill through the player's
 * AI instead of casting it directly.
 */
using UnityEngine;
using System;

[System.Serializable ] 
public class NDeckInfoGui : NVitalGauge
{
    [HideInInspector]
    public byte m_DeckSlot = 0;

    public GameObject m_SelectFrame = null;

    public GameObject m_objSkillLock = null;

    /// <summary>
    /// Per-slot press handlers. InitDeckInfoGui writes each active skill's index into the matching
    /// entry and the ultimate's index into entry MaxActiveSkillCount.
    /// </summary>
    public NOnPressSkillGui[] m_OnPorcessSkillList = null;

    /// <summary>
    /// Skill icons indexed by slot: entries below NCommon.MaxActiveSkillCount show active skills,
    /// and entry MaxActiveSkillCount shows the ultimate. Each icon's parent object is switched on
    /// or off to show or hide the whole slot.
    /// </summary>
    public UISprite[] m_IconSkillList = null;

    public UISprite m_spAttribute = null;
    public UISprite m_spPic = null;
    /// <summary>
    /// HP fraction below which UpdatePic enables the warning color tween. With 0.2, a player at 150
    /// of 1000 HP (0.15) warns, and one at 250 (0.25) does not.
    /// </summary>
    public float m_HpWarnRatio = 0.2f;
    public TweenColor m_TwWarnningColor = null;
    public TweenPosition m_TwOnHitPos = null;
    /// <summary>
    /// HP seen on the previous UpdatePic pass. A lower current value restarts the hit tween. It
    /// starts at 0, so the first pass cannot trigger it.
    /// </summary>
    private long m_LastHp = 0;


    public GameObject m_SkillCoolGuiPrefab = null;
    /// <summary>
    /// Cooldown widgets with one array entry per icon slot. Entries stay null for missing icons and
    /// for slots without skill data. Each InitDeckInfoGui destroys the old widgets and rebuilds
    /// them.
    /// </summary>
    protected NSkillCoolGui[] m_SkillCoolGuiList = null;

    /// <summary>
    /// Tint that UpdateShowSkillEnable gives active skill icons whose permission check reports a
    /// mana shortage.
    /// </summary>
    public Color m_DisableSkillColor;

    /// <summary>
    /// Indexed by the card's attribute value cast to int. A value outside the array leaves the
    /// attribute sprite's color unchanged.
    /// </summary>
    public Color[] m_ColorAttributeList = null;

    /// <summary>
    /// Lock markers indexed by skill slot. UpdateSkillLockList queries NConfigManager with the
    /// 1-based slot number i + 1.
    /// </summary>
    public GameObject[] m_SkillLockList = null;

    /// <summary>
    /// Active skill data per slot, copied from the card. A null entry means the card has no skill
    /// there or the slot lacked an icon or press handler. The length follows the card's skill
    /// array, not the icon array.
    /// </summary>
    protected NSkillData[] m_ActiveSkillDataList = null;
    protected NSkillData m_UltimateSkillData = null;

    /// <summary>
    /// One-shot flag: the next TryUseSkill(int) call clears it and returns without using a skill.
    /// </summary>
    protected bool m_SkipSkillUse = false;

    public bool SkipSkillUse { set { m_SkipSkillUse = value; } }

    #region MONO
    /// <summary>
    /// Empty override, so the base Start does not run here; setup happens in InitDeckInfoGui.
    /// </summary>
    protected override void Start()
    {
    }

    /// <summary>
    /// Per-frame refresh of the bars, the portrait, the enable highlights and the cooldown
    /// overlays. Until a player is attached, the portrait, enable and cooling steps here return
    /// early.
    /// </summary>
    public override void Update()
    {
        UpdateActiveBar();
        UpdateHpBar();
        UpdateManaBar();
        UpdateBuffBar();
        UpdatePic();

        UpdateShowSkillEnable();

        UpdateCooling();
    }
    #endregion MONO

    public void ShowSelectFrame(bool show)
    {
        if (m_SelectFrame != null)
        {
            m_SelectFrame.SetActive(show);
        }
    }

    /// <summary>
    /// Skill_None acts as "all": every enable sprite is toggled. Any other type maps to index
    /// (int)type - 1, and an index outside the array is ignored.
    /// </summary>
    public void ShowSkillEnable(NSKillInstType sKillInstType, bool show)
    {
        if (m_SpSkillEnableList == null)
            return;

        if (sKillInstType == NSKillInstType.Skill_None)
        {
            for (int i = 0; i < m_SpSkillEnableList.Length; ++i)
            {
                UISprite sp = m_SpSkillEnableList[i];
                if (sp == null)
                    continue;
                sp.gameObject.SetActive(show);
            }
        }
        else
        {
            // For example, a type whose int value is 3 toggles m_SpSkillEnableList[2].
            int idx = (int)sKillInstType - 1;
            if (idx >= 0 && idx < m_SpSkillEnableList.Length)
            {
                if (m_SpSkillEnableList[idx] != null)
                {
                    m_SpSkillEnableList[idx].gameObject.SetActive(show);
                }
            }
        }
    }

    /// <summary>
    /// Binds the panel to a player and builds its skill slots, and can be called again to rebuild.
    /// If no card data can be found for the player, the panel's game object is deactivated instead.
    /// </summary>
    public virtual void InitDeckInfoGui(NPlayer deckPlayer)
    {
        // Hide every enable highlight and the selection frame, so a reused panel starts from a
        // neutral state.
        ShowSkillEnable(NSKillInstType.Skill_None, false);      // skillEnableFrame
        ShowSelectFrame(false);

        SetAttachPlayer(deckPlayer);

        // Called after SetAttachPlayer because it returns early when no player is attached.
        UpdateSkillLockList();

        NCardData cardData = null;
        if (deckPlayer != null)
        {
            cardData = deckPlayer.CardInst.CardData;
        }

        if (m_AttachPlayer == null && NDeckManager.sm_Instance != null)
        {
            m_AttachPlayer = NDeckManager.sm_Instance.FindPlayerByDeckSlot(m_DeckSlot);
        }
        if (cardData == null && m_AttachPlayer != null && m_AttachPlayer.CardInst != null)
        {
            cardData = m_AttachPlayer.CardInst.CardData;
        }
        // cardData comes from deckPlayer, or from m_AttachPlayer when deckPlayer is null and
        // the player is then found by deck slot.
        // m_AttachPlayer.CardInst being non-null does not guarantee cardData is set.
        if (m_AttachPlayer != null && m_AttachPlayer.CardInst != null
            && cardData != null && cardData.m_ActiveSkillDatas != null)
        {
            // A new array on every call, sized by the card's active skill count.
            m_ActiveSkillDataList = new NSkillData[cardData.m_ActiveSkillDatas.Length];
            for (int i=0; i<cardData.m_ActiveSkillDatas.Length; ++i )
            {
                // A slot is skipped unless it has both an icon and a press handler, which leaves
                // its array entry null.
                if (m_IconSkillList == null || i >= m_IconSkillList.Length || m_IconSkillList[i] == null)
                    continue;
                if (m_OnPorcessSkillList == null || i >= m_OnPorcessSkillList.Length || m_OnPorcessSkillList[i] == null)
                    continue;

                NSkillData skillData = cardData.m_ActiveSkillDatas[i];
                if (skillData != null)
                {
                    // The icon's parent is shown or hidden, so the whole slot frame follows
                    // whether the card has a skill there.
                    if (m_IconSkillList[i].transform.parent != null)
                    {
                        m_IconSkillList[i].transform.parent.gameObject.SetActive(true);
                    }
                    m_ActiveSkillDataList[i] = skillData;
                    m_IconSkillList[i].atlas = skillData.GetSkillAtlas();
                    m_IconSkillList[i].spriteName = skillData.GetSkillSpriteName();
                    m_OnPorcessSkillList[i].m_SkillIndex = skillData.m_SkillIndex;
                }
                else
                {
                    if (m_IconSkillList[i].transform.parent != null)
                    {
                        m_IconSkillList[i].transform.parent.gameObject.SetActive(false);
                    }
                    m_ActiveSkillDataList[i] = null;
                }
            }

            // Becomes true only when the ultimate icon exists and the card's initial grade is
            // below 4.
            bool showUltimateSkillLock = false;

            NSkillData ultSkillData = cardData.m_UltimateSkillData;
            if (ultSkillData != null)
            {
                m_UltimateSkillData = ultSkillData;

                // The ultimate uses icon index MaxActiveSkillCount, which is checked against the
                // array length first.
                if (m_IconSkillList != null
                        && NCommon.MaxActiveSkillCount < m_IconSkillList.Length
                        && m_IconSkillList[NCommon.MaxActiveSkillCount] != null )
                {
                    if (m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent != null)
                    {
                        m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent.gameObject.SetActive(true);
                    }
                    m_IconSkillList[NCommon.MaxActiveSkillCount].atlas = ultSkillData.GetSkillAtlas();
                    m_IconSkillList[NCommon.MaxActiveSkillCount].spriteName = ultSkillData.GetSkillSpriteName();

                    // The grade is read from the attached player's card rather than from the
                    // cardData local.
                    if (m_AttachPlayer != null && m_AttachPlayer.CardInst.CardData.m_InitGrade < 4)
                    {
                        showUltimateSkillLock = true;
                    }
                }

                if (m_OnPorcessSkillList != null
                        && NCommon.MaxActiveSkillCount < m_OnPorcessSkillList.Length
                        && m_OnPorcessSkillList[NCommon.MaxActiveSkillCount] != null)
                {
                    m_OnPorcessSkillList[NCommon.MaxActiveSkillCount].m_SkillIndex = ultSkillData.m_SkillIndex;
                }
            }
            else
            {
                if (m_IconSkillList != null
                        && NCommon.MaxActiveSkillCount < m_IconSkillList.Length
                        && m_IconSkillList[NCommon.MaxActiveSkillCount] != null
                        && m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent != null)
                {
                    m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent.gameObject.SetActive(false);
                }
                // With no ultimate on the card, its icon slot is hidden and the stored ultimate is
                // cleared, so later lookups never match an old ultimate.
                m_UltimateSkillData = null;
            }

            // Unity's bool conversion on the object is false for a null reference or a destroyed
            // object.
            if( m_objSkillLock )
            {
                m_objSkillLock.SetActive(showUltimateSkillLock);
            }


            // attribute
            if (m_spAttribute != null && (int)cardData.m_Attribute >= 0 && (int)cardData.m_Attribute < m_ColorAttributeList.Length)
            {
                m_spAttribute.color = m_ColorAttributeList[(int)cardData.m_Attribute];
            }
            if (m_spPic != null)
            {
                // The portrait starts with the card art. A nonzero costume index replaces it
                // whenever NDataManager has matching costume data.
                m_spPic.atlas = m_AttachPlayer.CardInst.GetCardAtlas();
                m_spPic.spriteName = m_AttachPlayer.CardInst.GetCardSpriteName();
                if (m_AttachPlayer.CardInst.BaseInfo != null && (uint)m_AttachPlayer.CardInst.BaseInfo.costume_index > 0)
                {
                    NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData(Convert.ToInt32((uint)m_AttachPlayer.CardInst.BaseInfo.costume_index));
                    if (costumeData != null)
                    {
                        m_spPic.atlas = costumeData.GetAtlas();
                        m_spPic.spriteName = costumeData.GetSpriteName();
                    }
                }
            }

            // Icons are white while the player is Enable and gray otherwise. For active slots with
            // data, UpdateShowSkillEnable recolors them on every frame.
            EnableSkillGui(m_AttachPlayer.m_PlayerState == NPlayerState.Enable);

            {
                // make skill cool gui

                if (m_SkillCoolGuiPrefab != null && m_IconSkillList != null)
                {
                    // Widgets from an earlier init are destroyed first, so repeated init does not
                    // stack copies under the icons.
                    if (m_SkillCoolGuiList != null)
                    {
                        foreach (var sElem in m_SkillCoolGuiList)
                        {
                            if (sElem != null)
                            {
                                UnityEngine.Object.Destroy(sElem.gameObject);
                            }
                        }
                        m_SkillCoolGuiList = null;
                    }

                    // One entry per icon. If MaxActiveSkillCount were 3 and there were 4 icons,
                    // indices 0 to 2 would take active skills and index 3 the ultimate.
                    m_SkillCoolGuiList = new NSkillCoolGui[m_IconSkillList.Length];
                    for (int i = 0; i < m_SkillCoolGuiList.Length; ++i)
                    {
                        if (m_IconSkillList[i] == null)
                            continue;
                        NSkillData skillData = null;
                        if (i == NCommon.MaxActiveSkillCount)
                        {
                            skillData = m_UltimateSkillData;
                        }
                        else if(i < m_ActiveSkillDataList.Length)
                        {
                            skillData = m_ActiveSkillDataList[i];
                        }

                        if (skillData == null)
                            continue;
                        {
                            // The widget is parented under the icon. Its cool and reserve parts
                            // both get this panel and the skill index, which UpdateCoolingGui
                            // later matches by skill index.
                            GameObject newGo = NGuiBase.AddChild(m_IconSkillList[i].gameObject, m_SkillCoolGuiPrefab, false);
                            m_SkillCoolGuiList[i] = newGo.GetComponent<NSkillCoolGui>();
                            if (m_SkillCoolGuiList[i] != null)
                            {
                                m_SkillCoolGuiList[i].m_SkillData = skillData;
                                if (m_SkillCoolGuiList[i].m_SkillCool != null)
                                {
                                    m_SkillCoolGuiList[i].m_SkillCool.m_ParentDeckInfoGui = this;
                                    m_SkillCoolGuiList[i].m_SkillCool.m_SkillIndex = skillData.m_SkillIndex;
                                }
                                if (m_SkillCoolGuiList[i].m_SkillReserve != null)
                                {
                                    m_SkillCoolGuiList[i].m_SkillReserve.m_ParentDeckInfoGui = this;
                                    m_SkillCoolGuiList[i].m_SkillReserve.m_SkillIndex = skillData.m_SkillIndex;
                                }
                            }
                        }
                    }


                    // Syncs the new widgets with the current cooldowns at once instead of waiting
                    // for the next Update.
                    UpdateCooling();
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows or hides each slot's lock marker according to config for this player's deck position
    /// in the current troop. In Challenge and PvPFriend modes every marker is hidden. Without a
    /// lock list or an attached player, nothing changes.
    /// </summary>
    public void UpdateSkillLockList()
    {
        if( m_SkillLockList != null && null != m_AttachPlayer )
        {
            NGameMode campGameMode = NGameMode.None;
            if (NGameManager.sm_GameManager != null)
                campGameMode = NGameManager.sm_GameManager.GetGameMode();

            TroopType troopType = NSession.sm_Session.GetStageTroopType();
            NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo();
            // If no troop is selected, TroopsNo_1 is used.
            if (troopsNo == NTroopsNo.TroopsNo_None)
                troopsNo = NTroopsNo.TroopsNo_1;//	no troop: use default troop_0
            
            for( int i=0; i<m_SkillLockList.Length; ++i )
            {
                if( m_SkillLockList[i] == null )
                    continue;

                if (campGameMode != NGameMode.Challenge && campGameMode != NGameMode.PvPFriend)
                {
                    // The slot number is 1-based: marker i is looked up with i + 1.
                    byte DeckSlot = m_AttachPlayer.CardInst.GetDeckSlotPos(troopType, troopsNo);
                    if (NConfigManager.GetSkillLock(troopType, troopsNo, DeckSlot, i + 1))
                    {
                        m_SkillLockList[i].SetActive(true);
                    }
                    else
                    {
                        m_SkillLockList[i].SetActive(false);
                    }
                }
                else
                    m_SkillLockList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Button callbacks map to fixed slots 0, 1 and 2 of TryUseSkill(int).
    /// </summary>
    public void OnClickSkill1()
    {
        TryUseSkill(0);
    }

    public void OnClickSkill2()
    {
        TryUseSkill(1);
    }

    public void OnClickSkill3()
    {
        TryUseSkill(2);
    }

    /// <summary>
    /// Turns skill data into its slot index. Unknown data gives -1, which TryUseSkill(int) treats
    /// as an empty slot and ignores.
    /// </summary>
    public virtual void TryUseSkill(NSkillData skillData)
    {
        if (skillData != null)
        {
            TryUseSkill(GetSkillSlotIdx(skillData));
        }
    }

    /// <summary>
    /// Active slot k returns k, the ultimate returns MaxActiveSkillCount, and a miss returns -1.
    /// For example, Skill_Active1 + 2 gives 2.
    /// </summary>
    public int GetSkillSlotIdx(NSkillData skillData)
    {
        int slotIdx = -1;       // 0 ~ ActiveSkillCount already mapped
        NSKillInstType skillInstType = FindSkillSlot(skillData);
        if (skillInstType >= NSKillInstType.Skill_Active1 && skillInstType < NSKillInstType.Skill_Ultimate)
        {
            slotIdx = (int)skillInstType - (int)NSKillInstType.Skill_Active1;
        }
        if (skillInstType == NSKillInstType.Skill_Ultimate)
        {
            slotIdx = NCommon.MaxActiveSkillCount;
        }

        return slotIdx;
    }

    /// <summary>
    /// Each check that fails returns early, and most of them post a game log message first. The
    /// checks run in this order: the skip flag, game mode, attached player, player state, slot
    /// data, skill type, command state, AI permission and target.
    /// </summary>
    protected virtual void TryUseSkill(int skillSlotIdx)
    {
        if (m_SkipSkillUse)
        {
            m_SkipSkillUse = false;
            return;
        }

        // Manual skill use is blocked in Challenge and PvPFriend modes, and a fixed message is
        // logged.
        if (NGameManager.sm_GameManager != null && (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge
            || NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend))
        {
            // 스킬 수동 사용 불가

            if (NGameManager.sm_GameManager != null)
            {
                NGameManager.sm_GameManager.AddGameLog("자동 전투만 지원합니다.");
            }
            return;
        }

        if (m_AttachPlayer == null)
            return;

        if (m_AttachPlayer.m_PlayerState != NPlayerState.Enable)
        {
            return;
        }

        NSkillData skillData = null;
        // Index MaxActiveSkillCount selects the ultimate. Any other index must lie inside the
        // active list, so -1 finds no skill.
        if (skillSlotIdx == NCommon.MaxActiveSkillCount)
        {
            skillData = m_UltimateSkillData;
        }
        else if (skillSlotIdx >= 0 && skillSlotIdx < m_ActiveSkillDataList.Length)
        {
            skillData = m_ActiveSkillDataList[skillSlotIdx];
        }

        if (skillData == null)
            return;
        // Only Use-type skills can be triggered; any other type logs the passive skill label.
        if (skillData.m_SkillType != NSkillType.Use)
        {
            // 패시브 스킬
            if (NGameManager.sm_GameManager != null)
            {
                NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Label_PassiveSkill"));
            }
            return;
        }

        if (!m_AttachPlayer.m_Ability.GetCommandEnableState(skillData))
        {
            if (NGameManager.sm_GameManager != null)
            {
                NGameManager.sm_GameManager.AddGameLog(NUtil.Localize("Format_Tactical_CantCommnad"));
            }
            return;
        }

        if (m_AttachPlayer != null && m_AttachPlayer.m_Ai != null)
        {
            NSkillPermission skillPermission = m_AttachPlayer.m_Ai.SkillPermission(skillData);
            // A State result is still let through; every other non-success result is printed and
            // stops the attempt.
            if (skillPermission != NSkillPermission.SkillPermission_Success && skillPermission != NSkillPermission.SkillPermission_State)
            {
                // 스킬 사용 불가 메시지 출력
                NGameManager.sm_GameManager.PrintSkillPermission(skillPermission);
                return;
            }

            // Self and the player's own position are the defaults. FindRationalSkillTarget may
            // overwrite them through ref, and a null target means nothing suitable was found.
            NPlayer target = m_AttachPlayer;
            Vector3 targetPosition = m_AttachPlayer.transform.position;
            bool IsTargetPositionSkillType = false;
            m_AttachPlayer.m_Ai.FindRationalSkillTarget(skillData, true, ref target, ref targetPosition, ref IsTargetPositionSkillType);
            if (target == null)
            {
                if (NGameManager.sm_GameManager != null)
                {
                    // Each group of apply types has its own fixed message, and apply types that
                    // are not listed log nothing.
                    switch (skillData.m_ApplyType)
                    {
                        case NApplyType.Enemy:
                        case NApplyType.EnemyAll:
                        case NApplyType.EnemyDeathAny:
                            NGameManager.sm_GameManager.AddGameLog("스킬을 적용할 대상이 없습니다.");
                            break;
                        case NApplyType.EnemyDeath:
                            NGameManager.sm_GameManager.AddGameLog("스킬을 적용할 전투불능 대상이 없습니다.");
                            break;
                        case NApplyType.Team:
                        case NApplyType.TeamAll:
                        case NApplyType.TeamDeathAny:
                        case NApplyType.TeamExcept:
                            NGameManager.sm_GameManager.AddGameLog("스킬을 적용할 아군이 없습니다.");
                            break;
                        case NApplyType.TeamDeath:
                            NGameManager.sm_GameManager.AddGameLog("스킬을 적용할 전투불능 아군이 없습니다.");
                            break;
                        case NApplyType.Self:
                            NGameManager.sm_GameManager.AddGameLog("자신을 찾을수 없음.");
                            break;
                    }
                }
                return;
            }

            // All-target apply types are reserved with a null target, even though a target was
            // found above.
            if (skillData.m_ApplyType == NApplyType.EnemyAll || skillData.m_ApplyType == NApplyType.TeamAll)
                target = null;

            bool bSuccessReserve = false;
            if (m_AttachPlayer.m_Ai.ReserveSkill(skillData, target, IsTargetPositionSkillType, targetPosition, m_AttachPlayer.transform.rotation))
            {
                bSuccessReserve = true;
            }

            if (bSuccessReserve)
            {
                // The focus flag is set only when the AI accepted the reservation.
                m_AttachPlayer.m_FocusForSkill = true;
            }

            // Refreshes the overlays so the reserve state shows at once.
            UpdateCooling();
        }
    }

    /// <summary>
    /// A linear search by reference. Active slots are checked before the ultimate, and the first
    /// match wins. A null argument matches the first null active entry, for example slot 1 gives
    /// Skill_Active1 + 1.
    /// </summary>
    public NSKillInstType FindSkillSlot(NSkillData skillData)
    {
        if (m_ActiveSkillDataList != null)
        {
            for (int i = 0; i < m_ActiveSkillDataList.Length; ++i)
            {
                if (m_ActiveSkillDataList[i] == skillData)
                {
                    return NSKillInstType.Skill_Active1 + i;
                }
            }
        }

        if (m_UltimateSkillData == skillData)
        {
            return NSKillInstType.Skill_Ultimate;
        }
        return NSKillInstType.Skill_None;
    }

    /// <summary>
    /// A Disabled player gets a half-transparent portrait and no warning tween. Otherwise the
    /// portrait is fully opaque, the warning runs below m_HpWarnRatio, and any HP drop restarts the
    /// hit tween.
    /// </summary>
    protected void UpdatePic()
    {
        if (m_AttachPlayer == null)
            return;

        if (m_AttachPlayer.m_PlayerState == NPlayerState.Disable)
        {
            // disable
            // make gray
            if (m_spPic != null)
            {
                m_spPic.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }

            if (m_TwWarnningColor != null)
            {
                m_TwWarnningColor.enabled = false;
            }

            return;
        }

        // normal
        if (m_spPic != null)
        {
            m_spPic.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        if( m_TwWarnningColor != null )
        {
            // The ratio stays 0 when there is no ability or max life is 0, which is below any
            // positive m_HpWarnRatio, so the warning shows. Overheal is clamped to 1.
            double hpRatio = 0.0;
            if (m_AttachPlayer.m_Ability != null)
            {
                Int64 lifeMax= m_AttachPlayer.m_Ability.GetTotalLifeMax();
                if (lifeMax > 0)
                {
                    hpRatio = (double)m_AttachPlayer.m_Ability.Hp / (double)lifeMax;
                }
                if (hpRatio > 1.0)
                    hpRatio = 1.0;
            }
            if (hpRatio < m_HpWarnRatio)
            {
                // warn
                m_TwWarnningColor.enabled = true;
            }
            else
            {
                m_TwWarnningColor.enabled = false;
            }
        }

        if (m_TwOnHitPos != null)
        {
            Int64 hp = 0;
            if (m_AttachPlayer.m_Ability != null)
            {
                hp = m_AttachPlayer.m_Ability.Hp;
            }
            if (hp < m_LastHp)
            {
                // Resetting tweenFactor restarts the hit tween from its beginning, even while it
                // is still playing.
                m_TwOnHitPos.tweenFactor = 0.0f;
                m_TwOnHitPos.enabled = true;
            }

            // Stored on every pass while the tween exists, so each HP drop triggers only once.
            m_LastHp = hp;
        }
    }

    /// <summary>
    /// Active icons get the disabled tint only for a Mana permission result; any other result
    /// leaves them white. The ultimate's enable highlight shows only on a full Success.
    /// </summary>
    protected void UpdateShowSkillEnable()
    {
        if (m_AttachPlayer == null)
            return;

        if (m_ActiveSkillDataList != null && m_IconSkillList != null)
        {
            for (int i=0; i<m_ActiveSkillDataList.Length; ++i)
            {
                if (m_IconSkillList != null && i < m_IconSkillList.Length && m_IconSkillList[i] != null )
                {
                    NSkillData skillData = m_ActiveSkillDataList[i];
                    if (skillData != null)
                    {
                        bool bEnableIcon = true;

                        if (m_AttachPlayer.m_Ai != null)
                        {
                            if (m_AttachPlayer.m_Ai.SkillPermission(skillData) == NSkillPermission.SkillPermission_Mana)
                            {
                                bEnableIcon = false;
                            }
						}

                        if (bEnableIcon)
                        {
                            m_IconSkillList[i].color = Color.white;
                        }
                        else
                        {
                            m_IconSkillList[i].color = m_DisableSkillColor;
                        }
                    }
                }
            }
        }
        if( m_UltimateSkillData != null )
        {
            bool bSkillUsable = false;
            if (m_AttachPlayer.m_Ai != null )
            {
                if (m_AttachPlayer.m_Ai.SkillPermission(m_UltimateSkillData) == NSkillPermission.SkillPermission_Success)
                {
                    bSkillUsable = true;
                }
            }
            ShowSkillEnable(NSKillInstType.Skill_Ultimate, bSkillUsable);
        }
    }

    /// <summary>
    /// Goes through the player's active, ultimate and crystal skill instances. Each one updates the
    /// widget with a matching skill index, and instances without a widget are ignored.
    /// </summary>
    private void UpdateCooling()
    {
        if (m_AttachPlayer == null || m_AttachPlayer.m_SkillInven == null)
            return;

        if (m_AttachPlayer.m_SkillInven.ActiveSkillInstList != null)
        {
            for (int i = 0; i < m_AttachPlayer.m_SkillInven.ActiveSkillInstList.Count; ++i)
            {
                NSkillInstance skillInst = m_AttachPlayer.m_SkillInven.ActiveSkillInstList[i];
                if (skillInst == null)
                    continue;
                UpdateCoolingGui(skillInst);
            }
        }

        if (m_AttachPlayer.m_SkillInven.UltimateSkillList != null)
        {
            for (int i = 0; i < m_AttachPlayer.m_SkillInven.UltimateSkillList.Count; ++i)
            {
                NSkillInstance skillInst = m_AttachPlayer.m_SkillInven.UltimateSkillList[i];
                if (skillInst == null)
                    continue;
                UpdateCoolingGui(skillInst);
            }
        }

        if (m_AttachPlayer.m_SkillInven.CrystalSkillInst != null)
        {
            UpdateCoolingGui(m_AttachPlayer.m_SkillInven.CrystalSkillInst);
        }

    }

    /// <summary>
    /// The widget is found by skill index, not by slot, and the first match wins. The checks run in
    /// order: a cooling skill shows its elapsed and total cool time, then a reserved or running
    /// skill shows the reserve state, and anything else hides the overlay.
    /// </summary>
    private void UpdateCoolingGui(NSkillInstance skillInst)
    {
        if (m_AttachPlayer.m_Ai == null
            || m_SkillCoolGuiList == null
            || skillInst == null || skillInst.m_SkillData == null)
            return;

        NSkillCoolGui skillCoolGui = null;
        if (m_SkillCoolGuiList != null)
        {
            for (int i = 0; i < m_SkillCoolGuiList.Length; ++i)
            {
                if (m_SkillCoolGuiList[i] != null && m_SkillCoolGuiList[i].m_SkillData != null
                    && m_SkillCoolGuiList[i].m_SkillData.m_SkillIndex == skillInst.m_SkillData.m_SkillIndex)
                {
                    skillCoolGui = m_SkillCoolGuiList[i];
                    break;
                }
            }
        }

        if (skillCoolGui == null)
            return;

        if( skillInst.Cooling )
        {
            skillCoolGui.SetCoolActive(skillInst.CoolProcTime, skillInst.CoolTime);
        }
        else if (m_AttachPlayer.m_Ai.IsReserveSkill(skillInst.m_SkillData)
            || (m_AttachPlayer.m_Ai.m_ActiveSkillData != null && m_AttachPlayer.m_Ai.m_ActiveSkillData.m_SkillIndex == skillInst.m_SkillData.m_SkillIndex
            && !(m_AttachPlayer.m_CineHandle.IsPlayCine() && m_AttachPlayer.m_CineHandle.GetCineSkillIndex() == skillInst.m_SkillData.m_SkillIndex) ) )
        {
            // Reached when the AI has the skill reserved, or when it is the AI's active skill and
            // its own cinematic is not playing.
            skillCoolGui.SetReserveActive();
        }
        else
        {
            skillCoolGui.SetDisable();            
        }

    }

    /// <summary>
    /// Only sets each icon to white or gray, skipping null entries and icons without a UISprite on
    /// their own game object.
    /// </summary>
    public void EnableSkillGui( bool enableFalg )
    {
        if (m_IconSkillList != null)
        {
            foreach (var sIcon in m_IconSkillList)
            {
                // Unassigned icon entries are skipped.
                if (sIcon == null)
                    continue;
                GameObject sSkillIcon = sIcon.gameObject;
                if (sSkillIcon == null)
                    continue;

                UISprite iconSprite = sSkillIcon.GetComponent<UISprite>();
                if (iconSprite == null)
                    continue;

                if (enableFalg)
                {
                    iconSprite.color = Color.white;
                }
                else
                {
                    iconSprite.color = Color.gray;
                }
            }
        }
    }

    /// <summary>
    /// A show request is forced to false when there is no ultimate data, so an empty ultimate slot
    /// stays hidden.
    /// </summary>
    public void ShowUltimateSkill( bool show )
    {
        if (m_IconSkillList != null
                && NCommon.MaxActiveSkillCount < m_IconSkillList.Length
                && m_IconSkillList[NCommon.MaxActiveSkillCount] != null)
        {
            if (show && m_UltimateSkillData == null)
            {
                show = false;
            }
            if (m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent != null)
            {
                m_IconSkillList[NCommon.MaxActiveSkillCount].transform.parent.gameObject.SetActive(show);
            }
        }
    }

	/// <summary>
	/// Uses the same slot mapping as GetSkillSlotIdx. Returns that slot's icon, or null when the
	/// skill is not found or the index is beyond the icon array.
	/// </summary>
	public UISprite FindSkillSprite(NSkillData skillData)
	{
        int slotIdx = -1;       // 0 ~ ActiveSkillCount already mapped
        NSKillInstType skillInstType = FindSkillSlot(skillData);
        if (skillInstType >= NSKillInstType.Skill_Active1 && skillInstType < NSKillInstType.Skill_Ultimate)
        {
            slotIdx = (int)skillInstType - (int)NSKillInstType.Skill_Active1;
		}
        if (skillInstType == NSKillInstType.Skill_Ultimate)
        {
            slotIdx = NCommon.MaxActiveSkillCount;
        }
		if (slotIdx >= 0 && slotIdx < m_IconSkillList.Length)
			return m_IconSkillList [slotIdx];
		return null;
	}
}
