/*
 * Price confirmation dialog that shows a caption, content text, button description and one price
 * with its currency icon, and runs a callback set through SetEvent when OK is pressed. Callers
 * fill the m_str fields and add prices with AddPrice, which keeps a running total per wealth type.
 * UpdateOkPriceDlg then copies these values onto the labels and icons. Start finds the labels by
 * child name and calls UpdateOkPriceDlg once, so values set before Start show up automatically,
 * but later changes need another UpdateOkPriceDlg call. The most recently awakened instance is
 * exposed through sm_Instance until it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NOkPriceDlg : NGuiBase
{
    /// <summary>
    /// Points at the most recently awakened dialog and is cleared in OnDestroy.
    /// </summary>
    public static NOkPriceDlg sm_Instance;

    /// <summary>
    /// Found by child name in Start. These stay null before Start, or when the matching child has
    /// no UILabel, and updates then skip them.
    /// </summary>
    UILabel m_txCaption;
    UILabel m_txBtnDesc;
    UILabel m_txContent;
    UILabel m_txPrice;

    /// <summary>
    /// Assigned in the inspector rather than looked up. After UpdateOkPriceDlg, at most one of
    /// these icons is active.
    /// </summary>
    public UISprite m_spJewel;
    public UISprite m_spGold;
    public UISprite m_spHonor;


    public string m_strCaption = string.Empty;
    public string m_strBtnDesc = string.Empty;
    public string m_strContent = string.Empty;

    NEventDelegate m_EventDelegate = new NEventDelegate();
    /// <summary>
    /// Holds one entry per wealth type; repeated AddPrice calls for the same type add to the
    /// existing entry.
    /// </summary>
    protected Dictionary<WealthType, NPrice> m_Prices = new Dictionary<WealthType, NPrice>();

    // Use this for initialization
    void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        var aTransList = GetComponentsInChildren<Transform>();
        // Only children named txCaption, txBtnDesc, txContent and txPrice are used; if a name
        // appears more than once, the last match wins.
        foreach (Transform rTrans in aTransList)
        {
            if (rTrans.name == "txCaption")
            {
                m_txCaption = rTrans.GetComponent<UILabel>();
                if (m_txCaption == null)
                {
                    Debug.Log("NOkPriceDlg::txCaption cant find");
                }
            }
            else if (rTrans.name == "txBtnDesc")
            {
                m_txBtnDesc = rTrans.GetComponent<UILabel>();
                if (m_txBtnDesc == null)
                {
                    Debug.Log("NOkPriceDlg::txBtnDesc cant find");
                }
            }
            else if (rTrans.name == "txContent")
            {
                m_txContent = rTrans.GetComponent<UILabel>();
                if (m_txContent == null)
                {
                    Debug.Log("NOkPriceDlg::txContent cant find");
                }
            }
            else if (rTrans.name == "txPrice")
            {
                m_txPrice = rTrans.GetComponent<UILabel>();
                if (m_txPrice == null)
                {
                    Debug.Log("NOkPriceDlg::txPrice cant find");
                }
            }
        }

        UpdateOkPriceDlg();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void AddPrice(WealthType wealth, int count)
    {
        // None is ignored, so it never becomes a displayed price.
        if (wealth == WealthType.None )
        {
            return;
        }
        NPrice price = null;
        // Example: AddPrice(Gold, 100) followed by AddPrice(Gold, 50) leaves a single Gold entry
        // of 150. Negative counts are added as given.
        if (m_Prices.TryGetValue(wealth, out price))
        {
            price.m_Price += count;
        }
        else
        {
            price = new NPrice();
            price.m_Type = wealth;
            price.m_Price = count;
            m_Prices.Add(wealth, price);
        }

    }

    public NPrice GetPrice(WealthType wealth)
    {
        NPrice price = null;
        // Returns null when no price of that type has been added.
        m_Prices.TryGetValue(wealth, out price);

        return price;
    }

    public void OnClick_Ok()
    {
        m_EventDelegate.Execute();
        // The delegate is cleared after it runs, so its target does not run again unless SetEvent
        // is called again.
        m_EventDelegate.Clear();
        OnClick_Close();
    }
    public void SetEvent(MonoBehaviour callObj, string callFunc)
    {
        // The target set here runs from OnClick_Ok.
        m_EventDelegate.Set(callObj, callFunc);
    }

    public void UpdateOkPriceDlg()
    {
        if (m_txCaption != null)
        {
            m_txCaption.text = m_strCaption;
        }

        if (m_txBtnDesc != null)
        {
            m_txBtnDesc.text = m_strBtnDesc;
        }

        if (m_txContent != null)
        {
            m_txContent.text = m_strContent;
        }

        // Only one price is shown, chosen in the order Ruby, Gold, Honor. For example, with Gold
        // 500 and Honor 20 both added, the Gold icon and 500 are shown and Honor is ignored.
        var ruby = GetPrice(WealthType.Ruby);
        var gold = GetPrice(WealthType.Gold);
        var honor = GetPrice(WealthType.Honor);
        if (ruby != null)
        {
            if (m_spJewel != null)
            {
                m_spJewel.gameObject.SetActive(true);
            }

            if (m_spGold != null)
            {
                m_spGold.gameObject.SetActive(false);
            }

            if (m_spHonor != null)
            {
                m_spHonor.gameObject.SetActive(false);
            }

            if (m_txPrice != null)
            {
                m_txPrice.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(ruby.m_Price));
            }
        }
        else if (gold != null)
        {
            if (m_spJewel != null)
            {
                m_spJewel.gameObject.SetActive(false);
            }

            if (m_spGold != null)
            {
                m_spGold.gameObject.SetActive(true);
            }

            if (m_spHonor != null)
            {
                m_spHonor.gameObject.SetActive(false);
            }

            if (m_txPrice != null)
            {
                m_txPrice.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(gold.m_Price));
            }
        }
        else if (honor != null)
        {
            if (m_spJewel != null)
            {
                m_spJewel.gameObject.SetActive(false);
            }

            if (m_spGold != null)
            {
                m_spGold.gameObject.SetActive(false);
            }

            if (m_spHonor != null)
            {
                m_spHonor.gameObject.SetActive(true);
            }

            if (m_txPrice != null)
            {
                m_txPrice.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(honor.m_Price));
            }
        }
        else
        {
            // When no price was added, all three icons are hidden and the price label is blanked.
            if (m_spJewel != null)
            {
                m_spJewel.gameObject.SetActive(false);
            }

            if (m_spGold != null)
            {
                m_spGold.gameObject.SetActive(false);
            }

            if (m_spHonor != null)
            {
                m_spHonor.gameObject.SetActive(false);
            }


            if (m_txPrice != null)
            {
                m_txPrice.text = string.Empty;
            }
        }

    }
}
