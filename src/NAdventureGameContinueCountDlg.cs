/*
 * Lets the player pick how many times an adventure repeats, using up/down buttons and a slider
 * kept in step, with OK passing the count to the open continue dialog. The buttons and the slider
 * both set the count through the clamped ContinueCount property. m_UpdateSlider marks slider moves
 * made by code, so OnChange_Count does not turn them back into a count.
 */
using UnityEngine;

public class NAdventureGameContinueCountDlg : NGuiBase
{
    public static NAdventureGameContinueCountDlg sm_Instance;

    public UILabel m_lbCount;
    public UISlider m_Slider;
    private bool m_UpdateSlider;

    private int m_Count = 2;
    public int ContinueCount
    {
        // Clamping here keeps the buttons and the slider inside the range set by the repeat-count
        // constants.
        set { m_Count = Mathf.Clamp(value, NConstants.ADVENTURE_REPEAT_COUNT_MIN, NConstants.ADVENTURE_REPEAT_COUNT_MAX); }
    }

    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        UpdateSlider();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private void Update()
    {

    }

    public void UpdateSlider()
    {
        if (m_Slider == null)
            return;

        // Setting the flag first makes the slider's change event keep m_Count and only refresh the
        // label.
        m_UpdateSlider = true;
        int up = m_Count - NConstants.ADVENTURE_REPEAT_COUNT_MIN;
        int dn = NConstants.ADVENTURE_REPEAT_COUNT_MAX - NConstants.ADVENTURE_REPEAT_COUNT_MIN;
        // Maps the count onto 0..1. E.g. with a minimum of 1 and a maximum of 10, a count of 4
        // gives 3/9, about 0.33.
        m_Slider.value = (float)up / (float)dn;
    }

    public void OnClick_Up()
    {
        ContinueCount = m_Count + 1;
        UpdateSlider();
    }
    public void OnClick_Dn()
    {
        ContinueCount = m_Count - 1;
        UpdateSlider();
    }

    /// <summary> 
    /// count chane event
    /// </summary>
    public void OnChange_Count()
    {
        if (m_UpdateSlider == false)
        {
            //슬라이더 값 설정 (0~1)
            float slider = (m_Slider != null) ? m_Slider.value : 0f;
            int dn = NConstants.ADVENTURE_REPEAT_COUNT_MAX - NConstants.ADVENTURE_REPEAT_COUNT_MIN;
            // The cast truncates toward the lower step. E.g. a slider at 0.5 over a range of 9
            // gives 4, plus the minimum.
            ContinueCount = (int)(slider * dn) + NConstants.ADVENTURE_REPEAT_COUNT_MIN;
        }
        m_UpdateSlider = false;

        if (m_lbCount != null)
        {
            m_lbCount.text = m_Count.ToString();
        }
    }

    public void OnClick_OK()
    {
        if (NAdventureGameContinueDlg.sm_Instance)
        {
            NAdventureGameContinueDlg.sm_Instance.UpdateContinueCount(m_Count);
        }
        OnClick_Close();
    }

    public void OnClick_Cancle()
    {
        OnClick_Close();
    }
}
