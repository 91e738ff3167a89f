/*
 * Shows one collection group: its localized name, whether it can be taken now, whether it is
 * already taken, and one slot per required card and per required job member, each marked achieved
 * or not. Set stores the data and calls UpdateGui, which hides every slot in m_CollectObject and
 * then hands them out in order through GetEmptyCollect, cards first and jobs after. A slot counts
 * as achieved when NCollectionInven reports the whole group taken; otherwise the collect type
 * decides whether the selected base troop deck or the user's owned cards are checked. Clicking the
 * group passes its data to NCollectionDlg.
 */
using UnityEngine;
using System.Collections.Generic;

// Defines the <see cref="NCollectGroupGui" />
public class NCollectGroupGui : MonoBehaviour
{
    /// <summary>
    /// Defines the m_Data
    /// </summary>
    private NCollectData m_Data;

    /// <summary>
    /// Defines the m_NameTable
    /// </summary>
    public UITable m_NameTable;

    /// <summary>
    /// Defines the m_CollectGroupName
    /// </summary>
    public UILabel m_CollectGroupName;

    /// <summary>
    /// Defines the m_TakeAble
    /// </summary>
    public GameObject m_TakeAble;

    /// <summary>
    /// Defines the m_CollectObject
    /// </summary>
    public NCollectObjGui[] m_CollectObject;

    /// <summary>
    /// Defines the m_TgSelected
    /// </summary>
    public UIToggle m_TgSelected;

    /// <summary>
    /// Defines the m_Clear
    /// </summary>
    public GameObject m_Clear;

    /// <summary>
    /// Gets the Data
    /// </summary>
    public NCollectData Data
    {
        get { return m_Data; }
    }

    /// <summary>
    /// The Start
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// The Update
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// The Set
    /// </summary>
    /// <param name="data">The data<see cref="NCollectData"/></param>
    public void Set(NCollectData data)
    {
        // UpdateGui reads only m_Data, so the data has to be stored before the refresh.
        m_Data = data;

        UpdateGui();
    }

    /// <summary>
    /// The UpdateGui
    /// </summary>
    public void UpdateGui()
    {
        bool IsResult = true;

        // With null data or no data manager, nothing is refreshed and labels and slots keep
        // whatever the previous call left.
        if (m_Data == null || NDataManager.sm_Instance == null)
            return;

        if (m_CollectGroupName != null)
        {
            m_CollectGroupName.text = NUtil.Localize(m_Data.m_NameNS);
        }

        if (m_TakeAble != null)
        {
            // IsResult is true, so this is just the inventory's answer; with no inventory instance
            // the badge is hidden.
            bool result = (NCollectionInven.sm_Instance != null) ? (NCollectionInven.sm_Instance.IsPossibleTake(m_Data.m_Index) == IsResult) : false;

            m_TakeAble.SetActive(result);
        }

        if (m_NameTable != null)
        {
            // Reposition lays the table out again after the name label text has changed.
            m_NameTable.Reposition();
        }

        // Returning here also skips the m_Clear update at the end.
        if (m_CollectObject == null)
            return;

        // Once the group is taken, every slot below shows achieved whatever the deck or owned
        // cards hold.
        bool isTake = (NCollectionInven.sm_Instance != null) ? NCollectionInven.sm_Instance.IsTake(m_Data.m_Index) == IsResult : false;

        for (int i = 0; i < m_CollectObject.Length; i++)
        {
            if (m_CollectObject[i] == null)
                continue;

            // Hiding every slot first is what lets GetEmptyCollect treat an inactive slot as free;
            // without it slots filled by an earlier call would stay shown and never be reused.
            m_CollectObject[i].gameObject.SetActive(false);
        }

        NCardInstance[] troopDeck = null;

        // When there is no troop inventory, troopDeck stays null and TroopIn slots count as
        // achieved only if the group is taken.
        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            troopDeck = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo);

        // 카드
        for (int i = 0; i < m_Data.m_Cards.Count; i++)
        {
            // A card index with no card data gets no slot.
            NCardData cardData = NDataManager.sm_Instance.FindCardData(m_Data.m_Cards[i]);

            if (cardData == null)
                continue;

            NCollectObjGui emptyCollect = GetEmptyCollect();

            // When every slot is in use, the remaining cards are skipped without error.
            if (emptyCollect == null)
                continue;

            emptyCollect.gameObject.SetActive(true);

            bool isAchieve = isTake;

            if (isTake == false)
            {
                // Collect types other than TroopIn and Collect leave isAchieve false here.
                switch (m_Data.m_CollectType)
                {
                    case NCollect.TroopIn:
                        {
                            // TroopIn: achieved when any card in the selected base deck has the
                            // same card index.
                            if (troopDeck != null)
                                isAchieve = System.Array.Find<NCardInstance>(troopDeck, s => s != null && s.m_CardIndex == cardData.m_CardIndex) != null ? true : false;
                        }
                        break;
                    case NCollect.Collect:
                        {
                            // Collect: achieved when the user's owned-card table has the card
                            // index, converted to uint, as a key.
                            if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.ExistedCardData != null)
                                isAchieve = NUserInstance.sm_Instance.ExistedCardData.ContainsKey( System.Convert.ToUInt32(cardData.m_CardIndex) );
                        }
                        break;
                }
            }

            emptyCollect.UpdateGui(cardData, NJobType.None, isAchieve);
        }

        // 직업
        foreach (KeyValuePair<NJobType, int> pair in m_Data.m_Jobs)
        {
            // Jobs of type None or with a required count of zero get no slots.
            if (pair.Key == NJobType.None || pair.Value == 0)
                continue;

            int JobCount = 0;
            if (troopDeck != null)
            {
                // Counts deck cards of this job; each required slot then uses up one. Example: a
                // job needing 3 with 2 in the deck gives two achieved slots and one not achieved.
                NCardInstance[] joinJob = System.Array.FindAll<NCardInstance>(troopDeck, s => s != null && s.GetJobType() == pair.Key);
                if (joinJob != null)
                    JobCount = joinJob.Length;
            }

            for (int i = 0; i < pair.Value; i++)
            {
                NCollectObjGui emptyCollect = GetEmptyCollect();

                if (emptyCollect == null)
                    continue;

                emptyCollect.gameObject.SetActive(true);

                bool isAchieve = isTake;

                // Job slots are earned from the deck only in TroopIn groups; in other groups they
                // show achieved only when the group is taken.
                if (isTake == false && m_Data.m_CollectType == NCollect.TroopIn)
                {
                    if (JobCount > 0)
                    {
                        JobCount--;
                        isAchieve = true;
                    }
                }

                // Null card data with a job type fills the slot as a job requirement instead of a
                // card.
                emptyCollect.UpdateGui(null, pair.Key, isAchieve);
            }
        }

        // 달성 여부
        if (m_Clear != null)
        {
            // The clear marker is shown exactly when the group is taken.
            m_Clear.SetActive(isTake);
        }
    }

    /// <summary>
    /// The GetEmptyCollect
    /// </summary>
    /// <returns>The <see cref="NCollectObjGui"/></returns>
    private NCollectObjGui GetEmptyCollect()
    {
        if (m_CollectObject == null)
            return null;

        for (int i = 0; i < m_CollectObject.Length; i++)
        {
            if (m_CollectObject[i] == null)
                continue;

            // An inactive slot is treated as free, so the first hidden slot in array order is
            // returned.
            if (m_CollectObject[i].gameObject.activeSelf == false)
                return m_CollectObject[i];
        }

        return null;
    }

    /// <summary>
    /// The OnClick_SelectGroup
    /// </summary>
    public void OnClick_SelectGroup()
    {
        if (m_Data == null)
            return;

        if (NCollectionDlg.sm_Instance != null)
        {
            // The dialog method name is used as it stands.
            NCollectionDlg.sm_Instance.SeleteCollectData(m_Data);
        }
    }
}
