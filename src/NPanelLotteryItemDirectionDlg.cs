/*
 * Plays the reveal of a purchased lottery item. ShowItemBox starts a coroutine that saves the main
 * camera's culling mask and background color, then blanks the camera to black and hides every
 * sibling under the same parent. After the optional wait it shows the gold or silver box, chosen
 * from the grade of the first tried shop item. After m_ItemIntroWaitTime it shows that item and
 * the close button. OnClick_Close restores the saved camera values, and OnNotify_Close turns the
 * siblings back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPanelLotteryItemDirectionDlg : NGuiBase
{
    #region 변수
    public float m_FadeOrderGuiTime = 0.3f;

    public float m_ItemIntroWaitTime = 1.0f;

    public static NPanelLotteryItemDirectionDlg sm_Instance;

    public GameObject m_GoldTreasureBox = null;

    public GameObject m_SilverTreasureBox = null;

    public NUpdateItemInfo m_RewardItemGui;

    public GameObject m_CloseButton = null;

    /// <summary>
    /// These hold the camera values captured when the coroutine starts; until then they are 0 and
    /// black.
    /// </summary>
    private int m_CullingMask = 0;

    private Color m_BackColor = Color.black;
    #endregion

    #region 함수
    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // Init hides the boxes, the reward view and the close button, so nothing appears before
        // ShowItemBox runs.
        Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private void Init()
    {
        if(m_GoldTreasureBox != null)
        {
            m_GoldTreasureBox.SetActive(false);
        }
        if(m_SilverTreasureBox != null)
        {
            m_SilverTreasureBox.SetActive(false);
        }
        if(m_RewardItemGui != null)
        {
            m_RewardItemGui.gameObject.SetActive(false);
        }
        if(m_CloseButton != null)
        {
            m_CloseButton.SetActive(false);
        }
    }

    public void ShowItemBox(float waitTime)
    {
        StartCoroutine(TreasureBoxOpenDiret(waitTime));
    }

    private IEnumerator TreasureBoxOpenDiret(float waitTime)
    {
        m_CullingMask = Camera.main.cullingMask;
        m_BackColor = Camera.main.backgroundColor;

        // A culling mask of 0 renders no layers, so the camera draws only its black background
        // behind the reveal.
        Camera.main.cullingMask = 0;
        Camera.main.backgroundColor = Color.black;
        FadeOrderGui(true);

        if(waitTime > 0.0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        bool bIsGoldTreasureBox = false;
        NItemInstance find = null;
        if (NShopInven.sm_Instance.m_TryShopItems.Count > 0 && NShopInven.sm_Instance.m_TryShopItems[0] != null && NShopInven.sm_Instance.m_TryShopItems[0].ItemData != null)
        {
            // A grade above 1 picks the gold box, so grades 0 and 1 get silver. With no valid
            // first item, the flag stays false and find stays null, so the silver box shows and
            // the reward view receives null.
            bIsGoldTreasureBox = NShopInven.sm_Instance.m_TryShopItems[0].ItemData.m_ItemGrade > 1 ? true : false;
            find = NShopInven.sm_Instance.m_TryShopItems[0];
        }

        if (m_GoldTreasureBox != null)
        {
            m_GoldTreasureBox.SetActive(bIsGoldTreasureBox);
        }
        if (m_SilverTreasureBox != null)
        {
            m_SilverTreasureBox.SetActive(!bIsGoldTreasureBox);
        }


        yield return new WaitForSeconds(m_ItemIntroWaitTime);

        if (m_RewardItemGui != null)
        {
            m_RewardItemGui.gameObject.SetActive(true);
            m_RewardItemGui.Item_Inst = find;
        }
        if (m_CloseButton != null)
        {
            m_CloseButton.SetActive(true);
        }
    }

    //!< @brief 같은 부모 아래 다른 ui들을 끄거나 켠다.
    private void FadeOrderGui(bool fade)
    {
        // This needs a parent transform. The dialog itself is skipped, so only its siblings are
        // switched.
        int child_count = transform.parent.childCount;
        for (int i = 0; i < child_count; ++i)
        {
            Transform child = transform.parent.GetChild(i);
            if (child == null || child == transform)
            {
                continue;
            }

            child.gameObject.SetActive(!fade);
        }
    }

    public override void OnNotify_Close()
    {
        // The siblings hidden at the start of the reveal are reactivated before the base close
        // handling runs.
        FadeOrderGui(false);
        base.OnNotify_Close();
    }

    public override void OnClick_Close()
    {
        base.OnClick_Close();
        Camera.main.cullingMask = m_CullingMask;
        Camera.main.backgroundColor = m_BackColor;
    }
    #endregion
}
