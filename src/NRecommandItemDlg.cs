/*
 * Fills a recommended-items dialog for one card. Each child object carries a slot index into the
 * card's recommendation list. UpdateGui looks that entry up in the data manager and either hands
 * it to the child or hides the child when the card has no such entry.
 */
using UnityEngine;
using System.Collections;

public class NRecommandItemDlg : NGuiBase
{
    public static NRecommandItemDlg sm_Instance = null;

    public const string prefab_path = "bundle/gui/item/NRecommendItemDlg.prefab";
    
    public UIToggle[] m_Toggles;
    public NRecommandItemObject[] m_RecommandItemObj;
    
    [HideInInspector]
    public NCardInstance m_CardInst;

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // The first fill waits until the end of the frame, which gives code that created the
        // dialog time to set m_CardInst.
        StartCoroutine(UpdateGuiCo());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private IEnumerator UpdateGuiCo()
    {
        yield return new WaitForEndOfFrame();

        UpdateGui();
    }

    public void UpdateGui()
    {
        if (gameObject.activeSelf == false)
            return;

        if (m_CardInst == null || m_RecommandItemObj == null)
            return;

        for (int i = 0; i < m_RecommandItemObj.Length; i++)
        {            
            if (NDataManager.sm_Instance != null && m_CardInst.m_CardData != null)
            {
                // Example: with two recommendation indices, children with slot 0 or 1 are filled
                // and shown, while a child with slot 2 is hidden.
                if (m_RecommandItemObj[i].RecommandIndex < m_CardInst.m_CardData.m_ItemRecommandIndex.Length)
                {
                    NItemRecommandData itemRecommand = NDataManager.sm_Instance.FindItemRecommandData(m_CardInst.m_CardData.m_ItemRecommandIndex[m_RecommandItemObj[i].RecommandIndex]);

                    // A missing record returns at once, leaving this child and every later child
                    // untouched.
                    if (itemRecommand == null)
                        return;

                    m_RecommandItemObj[i].SetRecommandData(itemRecommand);
                    m_RecommandItemObj[i].gameObject.SetActive(true);
                }
                else
                {
                    m_RecommandItemObj[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
