/*
 * Shows the hero cards that a post's choice-lottery item can grant and lets the player pick one to
 * claim. UpdateGui walks the chance tables for the item attached to NPostInven's current post, and
 * AddCardInfo turns each distinct card index into a scroll-view row kept in m_HeroCard. Selecting
 * a row by index or by object highlights it, stores its position in NPostInven.m_SelectIdx, and
 * shows the card through m_Player and the skill inventory GUI. Confirming sends the stored post
 * and index to the session's lottery request, and closing clears both values in NPostInven.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPostHeroChoiceGui : NAddScrollViewItem
{
    /// <summary>
    /// Set in Awake and nulled in OnDestroy.
    /// </summary>
    public static NPostHeroChoiceGui sm_Instance;

    public NSkillInvenGui m_SkillInvenGui;
    public UILabel m_TxNotice;

    public GameObject m_spNoneSelect;
    [HideInInspector]
    public GameObject m_spSelect;

    [HideInInspector]
    public NUpdateCardInstInfo m_SelectCard;
    [HideInInspector]
    protected NUpdateCardInstInfo m_SelectCardInfo;

    public GameObject m_wgInfoBase;
    public GameObject m_objInfoPrefab;

    public NPlayer m_Player;

    [HideInInspector]
    public List<NUpdateCardInstInfo> m_HeroCard = new List<NUpdateCardInstInfo>();

    [HideInInspector]
    public bool m_bRecovery;

    #region Init Call
    public void Awake()
    {
        sm_Instance = this;   
    }

    /// <summary>
    /// The detail panel is created from m_objInfoPrefab under m_wgInfoBase. The panel begins in the
    /// nothing-selected state, then UpdateGui builds the rows. Recovery runs last because
    /// SetSelectCard needs those rows.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (m_wgInfoBase != null && m_objInfoPrefab != null)
        {
            m_spSelect = NGUITools.AddChild(m_wgInfoBase, m_objInfoPrefab);

            if (m_spSelect != null)
            {
                m_SelectCardInfo = m_spSelect.GetComponent<NUpdateCardInstInfo>();
            }
        }

        if (m_spSelect != null)
            m_SelectCardInfo = m_spSelect.GetComponent<NUpdateCardInstInfo>();

        if (m_spNoneSelect != null)
            m_spNoneSelect.SetActive(true);

        if (m_spSelect != null)
            m_spSelect.SetActive(false);

        UpdateGui();

        if (m_bRecovery)
        {
            SetSelectCard(NPostInven.sm_Instance.m_SelectIdx);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }
    #endregion

   /// <summary>
   /// Resets NPostInven's post and index to -1, so a later open does not pick up this post or its
   /// selection.
   /// </summary>
   public override void OnNotify_Close()
    {
        base.OnNotify_Close();

        if (NPostInven.sm_Instance)
        {
            NPostInven.sm_Instance.m_PostInstanace = null;
            NPostInven.sm_Instance.m_SelectIdx = -1;
        }
    }

    #region Gui Update
    /// <summary>
    /// Requires NPostInven to have a current post with an attached item, since both lookups below
    /// read m_PostInstanace.m_PostAttachItem directly. The walk goes from the chance table to each
    /// info, to each data id, to that data's list. Every entry with m_DataID above 0 becomes a card
    /// index. If two infos both lead to card 1001, only one row is made, because AddCardInfo skips
    /// duplicates.
    /// </summary>
    public void UpdateGui()
    {
        bool bNoneActive = false;

        if (m_SelectCard == null)
            bNoneActive = true;

        if (m_spNoneSelect != null)
            m_spNoneSelect.SetActive(bNoneActive);

        if (m_spSelect != null)
            m_spSelect.SetActive(!bNoneActive);

        List<NChanceTable.NChanceInfo> ChanceInfoList = new List<NChanceTable.NChanceInfo>();
        NChanceTable ChanceTable = null;

        if (NPostInven.sm_Instance != null)
            ChanceTable = NDataManager.sm_Instance.FindChanceTable(NPostInven.sm_Instance.m_PostInstanace.m_PostAttachItem.ItemData.m_ChanceId);

        if (ChanceTable != null)
        {
            ChanceInfoList = ChanceTable.m_ChanceInfoList;
        }

        for (int i = 0; i < ChanceInfoList.Count; ++i)
        {
            NChanceTable.NChanceInfo ChanceInfo = ChanceInfoList[i];

            if (ChanceInfo == null)
            {
                continue;
            }

            List<NChanceTable.NChanceInfoData> ChanceInfoDataList = ChanceInfo.m_ChanceInfoData;

            if (ChanceInfoDataList != null
                && ChanceInfoDataList.Count > 0)
            {
                for (int InfoListLoop = 0; InfoListLoop < ChanceInfoDataList.Count; ++InfoListLoop)
                {
                    NChanceTable.NChanceInfoData ChanceInfoData = ChanceInfoDataList[InfoListLoop];

                    if (ChanceInfoData == null)
                    {
                        continue;
                    }

                    NChanceTableData NewChanceTableData = NDataManager.sm_Instance.FindChanceTableData(ChanceInfoData.m_DataId);

                    if (NewChanceTableData != null
                        && NewChanceTableData.m_DataList != null
                        && NewChanceTableData.m_DataList.Count > 0)
                    {
                        for (int DataListLoop = 0; DataListLoop < NewChanceTableData.m_DataList.Count; ++DataListLoop)
                        {
                            if (NewChanceTableData.m_DataList[DataListLoop] != null
                                && NewChanceTableData.m_DataList[DataListLoop].m_DataID > 0)
                            {
                                AddCardInfo(NewChanceTableData.m_DataList[DataListLoop].m_DataID);
                            }
                        }
                    }
                }
            }
        }

        if (NPostInven.sm_Instance != null)
        {
            int Chance = 0;
            // ChoiceCardLottery hides the notice, so Chance stays 0 and the text is not rewritten.
            // The other types divide their period constant by 1440 with integer division: 4320
            // gives 3, and 2000 gives 1.
            switch ((NItemType)NPostInven.sm_Instance.m_PostInstanace.m_PostAttachItem.GetItemType())
            {
                case NItemType.ChoiceCardLottery:
                    m_TxNotice.gameObject.SetActive(false);
                    break;
                case NItemType.AttendChoiceCardLottery:
                    Chance = (int)NConstantsCS.RemovePeriodDefine.AttendenceChoiceCardLotteryPeriod / 1440;
                    break;
                default:
                    Chance = (int)NConstantsCS.RemovePeriodDefine.ChoiceCardLotteryPeriod / 1440;
                    break;
            }

            if (m_TxNotice && m_TxNotice.gameObject.activeSelf)
                m_TxNotice.text = string.Format(NUtil.Localize("Label_PeriodChoice"), Chance, NUtil.Localize("Label_Hero"));
        }
    }

    /// <summary>
    /// Looks the row up by card index and does nothing if it is not listed. It goes through
    /// SetSelectCard(object), so the highlight and NPostInven.m_SelectIdx are updated as well.
    /// </summary>
    public void SetChoiseCardInfo(int cardIndex)
    {
        NUpdateCardInstInfo info = FindNUpdateCardInstInfo(cardIndex);

        if (info != null)
        {
            SetSelectCard(info);
        }
    }

    /// <summary>
    /// Returns before touching any panel if m_Player is missing. Null data switches to the
    /// nothing-selected panel and leaves m_SelectCardInfo as it was. m_SelectCardInfo is only
    /// assigned in Start, so that must have found the component. The skill GUI is refreshed after
    /// BuildPlayerNoModel so it reads the new card.
    /// </summary>
    public void SetChoiseCardInfo(NUpdateCardInstInfo data)
    {
        if (m_Player == null)
            return;

        bool bSelect = false;

        if (data != null)
            bSelect = true;

        m_spNoneSelect.SetActive(!bSelect);
        m_spSelect.SetActive(bSelect);

        m_SelectCard = data;

        if (m_SelectCard != null )
        {
            m_SelectCardInfo.Card_Inst = m_SelectCard.Card_Inst;
            m_Player.BuildPlayerNoModel(m_SelectCard.Card_Inst);
        }

        if (m_SkillInvenGui != null && m_Player != null)
        {
            m_SkillInvenGui.Player = m_Player;
            m_SkillInvenGui.UpdateSkillInvenGui();
        }
    }
    #endregion

    #region Server Request

    /// <summary>
    /// Needs a selected card and a troop inventory instance. The confirm box names GetPeriodHero as
    /// a string, so keep that string and the method name in step; "No" has no callback.
    /// </summary>
    public void OnClick_Select()
    {
        if (this.m_SelectCard != null && NCardTroopInven.sm_Instance != null)
        {
            NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("PERIOD_HERO_CHOICE"), new NEventDelegate(this, "GetPeriodHero"), null);
        }
    }

    /// <summary>
    /// The coroutine runs on the session object, so it is not tied to this GUI's lifetime. The row
    /// index is sent as a byte.
    /// </summary>
    public void GetPeriodHero()
    {
        if (NPostInven.sm_Instance != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostTakelottery(NPostInven.sm_Instance.m_PostInstanace, (byte)NPostInven.sm_Instance.m_SelectIdx, true));
        }
    }
    #endregion

    #region CardInfo Control
    /// <summary>
    /// Skips card indices that already have a row and cards missing from the data manager. A found
    /// card gets a new scroll row holding a fresh NCardInstance, flagged with IsPostCheck.
    /// ResetPosition runs after every attempt while the data manager exists, even when no row was
    /// added.
    /// </summary>
    public void AddCardInfo(int cardIdx)
    {
        if (FindCardInfo(cardIdx))
        {
            return;
        }

        NUpdateCardInstInfo cardInfo = null;

        if (NDataManager.sm_Instance != null)
        {
            NCardData cardData = NDataManager.sm_Instance.FindCardData(cardIdx);

            if (cardData != null)
            {
                GameObject obj = AddItemSelf();

                if (obj == null)
                {
                    Debug.Log("Not Find Object");
                }
                else
                {
                    cardInfo = obj.GetComponent<NUpdateCardInstInfo>();

                    if (cardInfo != null)
                    {
                        NCardInstance TempNewCard = new NCardInstance(cardData);
                        cardInfo.Card_Inst = TempNewCard;
                        cardInfo.IsPostCheck = true;

                        m_HeroCard.Add(cardInfo);
                    }
                }
            }

            ResetPosition();
        }
    }

    /// <summary>
    /// Linear search over the rows by Card_Data.m_CardIndex, skipping null rows and rows without
    /// card data.
    /// </summary>
    public bool FindCardInfo(int cardIdx)
    {
        for (int i = 0; i < m_HeroCard.Count; ++i)
        {
            if (m_HeroCard[i] != null &&
                m_HeroCard[i].Card_Data != null &&
                m_HeroCard[i].Card_Data.m_CardIndex == cardIdx)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same search as FindCardInfo, but it returns the matching row, or null.
    /// </summary>
    public NUpdateCardInstInfo FindNUpdateCardInstInfo(int cardIndex)
    {
        for (int i = 0; i < this.m_HeroCard.Count; ++i)
        {
            if (m_HeroCard[i] != null &&
                m_HeroCard[i].Card_Data != null &&
                m_HeroCard[i].Card_Data.m_CardIndex == cardIndex)
            {
                return m_HeroCard[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Selects by position in m_HeroCard. An idx outside the list deselects every row but leaves
    /// m_SelectCard unchanged. Showing the card goes through SetChoiseCardInfo(int), then
    /// SetSelectCard(object), so the highlight pass runs a second time for the same row before the
    /// card is displayed.
    /// </summary>
    public void SetSelectCard(int idx)
    {
        if (m_HeroCard != null)
        {
            for (int i = 0; i < m_HeroCard.Count; ++i)
            {
                bool bSelect = false;

                if (i == idx)
                {
                    bSelect = true;
                    m_SelectCard = m_HeroCard[i];

                    if (NPostInven.sm_Instance)
                    {
                        NPostInven.sm_Instance.m_SelectIdx = i;
                    }
                }
                else
                {
                    bSelect = false;
                }

                m_HeroCard[i].SetSelected(bSelect, true);
            }

            if (m_SelectCard != null && m_SelectCard.Card_Data != null)
            {
                SetChoiseCardInfo(m_SelectCard.Card_Data.m_CardIndex);
            }
        }
    }

    /// <summary>
    /// Matches the row by reference. Null data does nothing at all. Data that is not in the list
    /// deselects every row but is still shown in the detail panel.
    /// </summary>
    public void SetSelectCard(NUpdateCardInstInfo data)
    {
        if( data != null && m_HeroCard != null)
        {
            for (int i = 0; i < m_HeroCard.Count; ++i)
            {
                bool bSelect = false;

                if (data == m_HeroCard[i])
                {
                    bSelect = true;

                    if (NPostInven.sm_Instance)
                    {
                        NPostInven.sm_Instance.m_SelectIdx = i;
                    }
                }
                else
                {
                    bSelect = false;
                }

                m_HeroCard[i].SetSelected(bSelect, true);
            }

            if ( data != null )
            {
                SetChoiseCardInfo(data);
            }
        }
    }
    #endregion
}
