/*
 * Shows the player's PvP troop next to a chosen rival's troop before a selected match. Start fills
 * both sides once. UpdateTroop reads the player's points, nickname, guild, best battle power and
 * deck for PvP troop 1 from the inventory singletons. UpdateEnemyTroop looks up the rival whose
 * user_seq equals the static SelectRivalSeq in the challenge inventory's match list. On each side
 * one deck layout is picked by formation, all its card widgets are cleared and hidden, and each
 * card is placed at its one-based deck slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelChallengeSelectMatchDetailGui : NGuiBase
{
    public static NPanelChallengeSelectMatchDetailGui sm_Instance;

    public UnityEngine.GameObject[] m_CampDecks;

    public UILabel m_lbCampName;
    public UILabel m_lbLP;
    public UILabel m_lbNickName;
    public UILabel m_lbGuildName;
    public UILabel m_lbBattlePower;

    public UnityEngine.GameObject[] m_EnemyCampDecks;

    public UILabel m_lbEnemyCampName;
    public UILabel m_lbEnemyLP;
    public UILabel m_lbEnemyNickName;
    public UILabel m_lbEnemyGuildName;
    public UILabel m_lbEnemyBattlePower;

    /// <summary>
    /// Static and read during Start, so it must be set before this panel starts. When no rival
    /// matches it, the enemy side is left as it was.
    /// </summary>
    public static ulong SelectRivalSeq
    {
        get; set;
    }

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        UpdateTroop();
        UpdateEnemyTroop();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdateTroop()
    {
        if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.m_PvpInfo != null)
        {
            if (m_lbLP != null)
            {
                m_lbLP.text = NUtil.GetMoneyString(NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint.ToString());
            }
        }

        // Each label is filled only when its singleton exists; otherwise the label keeps whatever
        // text it already had.
        if (NUserInstance.sm_Instance != null)
        {
            if (m_lbNickName != null)
            {
                m_lbNickName.text = NUserInstance.sm_Instance.m_NickName;
            }
        }

        if (NGuildInven.sm_Instance != null)
        {
            if (m_lbGuildName != null)
            {
                m_lbGuildName.text = NGuildInven.sm_Instance.GuildName;
            }
        }

        uint powerPoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(TroopType.Troop_Pvp);

        if (m_lbBattlePower != null)
        {
            m_lbBattlePower.text = string.Format("{0} : {1}", NUtil.Localize("Label_AttackPower"), NUtil.GetMoneyString(powerPoint.ToString()));
        }

        // A formation of None falls back to FormationType_32, and a camp level of zero or less is
        // shown as level 1.
        NFormationType camp = NCardTroopInven.sm_Instance.GetCampFormation(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
        if (camp == NFormationType.FormationType_None)
        {
            camp = NFormationType.FormationType_32;
        }

        int CampLevel = NUserInstance.sm_Instance.GetCampTypeLevel(camp);
        if (CampLevel <= 0)
        {
            CampLevel = 1;
        }

        if (m_lbCampName)
        {
            m_lbCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(camp), CampLevel);
        }

        // 내 카드 Update
        NCardInstance[] myDeckCards = null;
        if (NCardTroopInven.sm_Instance != null)
        {
            myDeckCards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
        }

        NUpdateCardInstInfo[] myCardInfos = null;
        int myFinalCamp = 0;

        if (m_CampDecks != null)
        {
            // The layout index is the formation's enum value minus one, clamped to 0..4. For
            // example, a value of 1 selects layout 0, and any value above 5 selects layout 4. Only
            // that layout is activated and its card widgets collected. If the array has no entry
            // at that index, no widgets are collected and no cards are placed.
            myFinalCamp = Mathf.Clamp((int)camp - 1, 0, 4);
            for (int i = 0; i < m_CampDecks.Length; ++i)
            {
                if (m_CampDecks[i] == null)
                {
                    continue;
                }

                if (myFinalCamp != i)
                {

                    m_CampDecks[i].SetActive(false);
                }
                else
                {
                    m_CampDecks[i].SetActive(true);
                    myCardInfos = m_CampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                }
            }
        }

        if (myCardInfos != null)
        {
            // Every widget is cleared and hidden first, so slots with no card in the current deck
            // do not keep a card from an earlier call.
            for (int i = 0; i < myCardInfos.Length; ++i)
            {
                if (myCardInfos[i] == null)
                {
                    continue;
                }

                myCardInfos[i].Card_Inst = null;
                myCardInfos[i].InitCardInfo();
                myCardInfos[i].gameObject.SetActive(false);
            }

            if (myDeckCards != null)
            {
                for (int myDeckIndex = 0; myDeckIndex < myDeckCards.Length; ++myDeckIndex)
                {
                    if (myDeckCards[myDeckIndex] == null)
                    {
                        continue;
                    }

                    // Slot positions are one-based, so slot 1 maps to widget 0. A position of 0 or
                    // less gives a negative index and is skipped, and positions past the last
                    // widget are ignored.
                    int slotPos = myDeckCards[myDeckIndex].GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1) - 1;
                    if (slotPos < 0)
                    {
                        continue;
                    }

                    if (slotPos < myCardInfos.Length && myCardInfos[slotPos] != null)
                    {
                        myCardInfos[slotPos].gameObject.SetActive(true);
                        myCardInfos[slotPos].Card_Inst = myDeckCards[myDeckIndex];
                    }
                }
            }
        }

    }

    public void UpdateEnemyTroop()
    {
        if (NChallengeInven.sm_Instance == null || NChallengeInven.sm_Instance.SelectMatchList == null)
            return;

        // Takes the first rival whose net data matches SelectRivalSeq; entries without net data
        // never match.
        NChallengeInven.RivalInstance qual = NChallengeInven.sm_Instance.SelectMatchList.Find(s => s.net != null && s.net.user_seq == SelectRivalSeq);
        if (qual == null)
            return;

        if (qual.net != null)
        {
            if (m_lbEnemyLP != null)
            {
                m_lbEnemyLP.text = NUtil.GetMoneyString(qual.net.mmr_point.ToString());
            }

            if (m_lbEnemyNickName != null)
            {
                m_lbEnemyNickName.text = qual.net.nick_name;
            }

            if (m_lbEnemyGuildName != null)
            {
                m_lbEnemyGuildName.text = qual.net.guild_name;
            }

            if (m_lbEnemyBattlePower != null)
            {
                m_lbEnemyBattlePower.text = string.Format("{0} : {1}", NUtil.Localize("Label_AttackPower"), NUtil.GetMoneyString(qual.net.battle_point.ToString()));
            }
        }

        // Uses the same fallbacks as the player's side, but the formation and level come from the
        // rival entry instead of the player's own data.
        NFormationType camp = qual.fmt;
        if (camp == NFormationType.FormationType_None)
        {
            camp = NFormationType.FormationType_32;
        }

        int CampLevel = qual.fmt_lv;
        if (CampLevel <= 0)
        {
            CampLevel = 1;
        }

        if (m_lbEnemyCampName)
        {
            m_lbEnemyCampName.text = string.Format("{0} Lv.{1}", NConstants.GetCampName(camp), CampLevel);
        }

        // 적 카드 Update
        List<NCardInstance> enemyDeckCards = new List<NCardInstance>();
        // Each non-null rival card is converted into a new card instance. Placement below reads
        // each card's PvP troop 1 deck slot, so a converted card whose slot is not above zero is
        // not shown.
        if (qual.rival_card_list != null)
        {
            for (int i = 0; i < qual.rival_card_list.Count; i++)
            {
                if (qual.rival_card_list[i] == null)
                {
                    continue;
                }

                NCardInstance cardInstance = new NCardInstance(NCardInfo.ConverToNCardInfo(qual.rival_card_list[i]));
                enemyDeckCards.Add(cardInstance);
            }
        }

        NUpdateCardInstInfo[] enemyCardInfos = null;
        int enemyFinalCamp = 0;

        if (m_EnemyCampDecks != null)
        {
            enemyFinalCamp = Mathf.Clamp((int)camp - 1, 0, 4);
            for (int i = 0; i < m_EnemyCampDecks.Length; ++i)
            {
                if (m_EnemyCampDecks[i] == null)
                {
                    continue;
                }

                if (enemyFinalCamp != i)
                {
                    m_EnemyCampDecks[i].SetActive(false);
                }
                else
                {
                    m_EnemyCampDecks[i].SetActive(true);
                    enemyCardInfos = m_EnemyCampDecks[i].GetComponentsInChildren<NUpdateCardInstInfo>();
                }
            }
        }

        if (enemyCardInfos != null)
        {
            for (int i = 0; i < enemyCardInfos.Length; ++i)
            {
                if (enemyCardInfos[i] == null)
                {
                    continue;
                }

                enemyCardInfos[i].Card_Inst = null;
                enemyCardInfos[i].InitCardInfo();
                enemyCardInfos[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < enemyDeckCards.Count; ++i)
            {
                if (enemyDeckCards[i] == null)
                {
                    continue;
                }

                int slotPos = enemyDeckCards[i].GetDeckSlotPos(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1) - 1;
                if (slotPos < 0)
                {
                    continue;
                }

                if (slotPos < enemyCardInfos.Length && enemyCardInfos[slotPos] != null)
                {
                    enemyCardInfos[slotPos].gameObject.SetActive(true);
                    enemyCardInfos[slotPos].Card_Inst = enemyDeckCards[i];
                }
            }
        }
    }
    public void OnClick_ChangeTroop()
    {
        // Restore is set before ChangeToChallengeDeck so the value is already in place when the
        // deck screen opens. It is set even when no challenge manager exists.
        NSceneChallengeRootGui.Restore = NSceneChallengeRootGui.RestoreGui.SelectMatchDetail;

        if (NChallengeManager.sm_Instance)
        {
            NChallengeManager.sm_Instance.ChangeToChallengeDeck();
        }
    }

    public void OnClick_BookDetail(NUpdateCardInstInfo info)
    {
        // Only cards whose data has m_bShow set open the book detail. Other clicks are ignored and
        // leave Restore unchanged.
        if (info != null && info.Card_Data != null && info.Card_Data.m_bShow == true)
        {
            NSceneChallengeRootGui.Restore = NSceneChallengeRootGui.RestoreGui.SelectMatchDetail;

            info.OnClick_BooksDetail();
        }
    }
}
