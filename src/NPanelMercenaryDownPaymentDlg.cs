/*
 * Lets the player choose a down payment with a slider and Min, Max, up and down buttons, starting
 * from the value held by NMercenaryDlg. Every change goes through the clamping DownPayment setter,
 * then the slider and label are refreshed; OK passes the amount back to NMercenaryDlg and closes.
 */
using UnityEngine;
using WebPacket;

public class NPanelMercenaryDownPaymentDlg : NGuiBase
{
    /// <summary>
    /// Step for the up and down buttons: from 500, up gives 600, then the setter clamps it to the
    /// allowed range.
    /// </summary>
    const int ASKING_PRICE = 100;

    public static NPanelMercenaryDownPaymentDlg sm_Instance = null;

    public UILabel m_lbCount;
    public UISlider m_Slider;
    private bool m_UpdateSlider = false;
    private int m_DownPayment = (int)NConstantsCS.Mercenary.DOWNPAYMENT_MIN;

    public int DownPayment
    {
        set { m_DownPayment = Mathf.Clamp(value, (int)NConstantsCS.Mercenary.DOWNPAYMENT_MIN, (int)NConstantsCS.Mercenary.DOWNPAYMENT_MAX); }
    }

	void Awake()
	{
		sm_Instance = this;
	}

    protected override void Start()
    {
        base.Start();

		if (NMercenaryDlg.sm_Instance) 
		{
			DownPayment = NMercenaryDlg.sm_Instance.DownPaymentSet;
		}

		UpdateSlider();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

		sm_Instance = null;
    }

    void Update()
    {
    }

    public void UpdateSlider()
    {
        if (m_Slider == null)
            return;

        // The flag tells OnChange_Payment that the slider moved from code, so it keeps the exact
        // amount instead of converting the slider position back.
        m_UpdateSlider = true;
        m_Slider.value = (float)m_DownPayment / (float)NConstantsCS.Mercenary.DOWNPAYMENT_MAX;
    }
    public void OnClick_Min()
    {
        // The setter's clamp raises 1 to DOWNPAYMENT_MIN when the minimum is higher.
        DownPayment = 1;
        UpdateSlider();
    }
    public void OnClick_Max()
    {
        DownPayment = (int)NConstantsCS.Mercenary.DOWNPAYMENT_MAX;
        UpdateSlider();
    }
    public void OnClick_Up()
    {
        DownPayment = m_DownPayment + ASKING_PRICE;
        UpdateSlider();
    }
    public void OnClick_Dn()
    {
        DownPayment = m_DownPayment - ASKING_PRICE;
        UpdateSlider();
    }
    public void OnChange_Payment()
    {
        if (!m_UpdateSlider)
        {
            float val = (m_Slider != null) ? m_Slider.value : 0f;
            // Slider position times the maximum, truncated; the setter then clamps it, so position
            // 0 gives the minimum.
            DownPayment = (int)((float)val * NConstantsCS.Mercenary.DOWNPAYMENT_MAX);
        }

        m_UpdateSlider = false;
        if (m_lbCount != null)
        {
            m_lbCount.text = NUtil.GetMoneyString(m_DownPayment.ToString());
        }
    }
    public void OnClick_OK()
    {
		if (NMercenaryDlg.sm_Instance) 
		{
			NMercenaryDlg.sm_Instance.SetDownPayment(m_DownPayment);
		}

        OnClick_Close();
    }
    public void OnClick_Cancle()
    {
        OnClick_Close();
    }
}
