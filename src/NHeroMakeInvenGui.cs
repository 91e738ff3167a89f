/*
 * Builds a scroll-view list of hero cards, one card index at a time, and keeps a single selection
 * across them. SetCardInfo looks the index up in NDataManager, adds a scroll item, gives it a
 * fresh NCardInstance wrapping that data, and records the item in m_HeroCard. SetSelectCard then
 * marks the matching recorded item as selected, marks every other one unselected, and remembers
 * the match's position. sm_Instance points at this component from Awake until OnDestroy.
 */
using UnityEngine;
using CinemaDirector;
using System.Collections.Generic;

public class NHeroMakeInvenGui : NAddScrollViewItem
{
    public static NHeroMakeInvenGui sm_Instance = null;

    public NCardData m_SelectCardData;
    [HideInInspector] public NUpdateCardInstInfo m_SelectCard;
    [HideInInspector] public List<NUpdateCardInstInfo> m_HeroCard = new List<NUpdateCardInstInfo>();
    /// <summary>
    /// Stays -1 until SetSelectCard finds its argument in m_HeroCard, and is left unchanged when
    /// the argument is not found.
    /// </summary>
    [HideInInspector] public int m_SelectIdx = -1;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void SetCardInfo(int cardIdx)
    {
        NUpdateCardInstInfo charGui = null;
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
                    charGui = obj.GetComponent<NUpdateCardInstInfo>();
                    if (charGui != null)
                    {
                        // Each added item gets its own new instance built from the shared card
                        // data.
                        NCardInstance inst = new NCardInstance(cardData);
                        charGui.Card_Inst = inst;
                        charGui.IsPostCheck = true;
                        // Only items that carry NUpdateCardInstInfo are recorded, so m_HeroCard
                        // can hold fewer entries than the scroll items added.
                        m_HeroCard.Add(charGui);
                    }
                }
            }

            // Runs whenever the data manager exists, even when the card index was not found and
            // nothing was added.
            ResetPosition();
        }
    }

    public void SetSelectCard(NUpdateCardInstInfo data)
    {
        if (data != null && m_HeroCard != null)
        {
            m_SelectCard = data;

            for (int i = 0; i < m_HeroCard.Count; i++)
            {
                bool find = false;
                // Matching is by object identity against the recorded GUI items. The loop calls
                // SetSelected on every entry, so exactly the matching one ends up selected.
                if (data == m_HeroCard[i])
                {
                    find = true;
                    m_SelectIdx = i;
                }
                else
                    find = false;

                m_HeroCard[i].SetSelected(find, true);
            }
        }
    }
}
