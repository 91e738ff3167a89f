/*
 * Collects which hero grades and which of four hero categories a batch sell or batch decomposition
 * should cover, then hands those choices to the hero inventory GUI. The static Mode has to be set
 * before Start runs, because Start picks the caption and button texts from it. Any value other
 * than Sell gets the decomposition texts. The toggle callbacks copy each UIToggle's value into
 * private flags, and OnClick_SelectOK passes all of the flags on before closing.
 */
using UnityEngine;

public class NHeroGradeSelectDlg : NGuiBase
{
    public enum SelectMode
    {
        None,
        Sell,
        Decomposition
    }
    public static SelectMode Mode { get; set; }

    public UILabel m_lbCaption;
    public UIGrid m_checkGrid;
    public UIToggle[] m_checkBtns;
    public UIToggle m_checkReinforceHero;
    public UIToggle m_checkEnhanceAmpHero;
    public UIToggle m_checkCoreHero;
    public UIToggle m_checkSuccessorHero;
    public UILabel m_lbBtn;

    /// <summary>
    /// Indexed by the int that Toggle_SelectGrade receives. Grades whose toggle never fires stay
    /// false.
    /// </summary>
    private bool[] m_Grades = new bool[6];
    private bool m_ReinforceHero = false;
    private bool m_EnhanceAmpHero = false;
    private bool m_CoreHero = false;
    private bool m_Successor = false;

    protected override void Start()
    {
        base.Start();

        if (m_lbCaption != null)
        {
            // Mode None falls into the decomposition branch as well, so an unset Mode shows
            // decomposition texts.
            string caption = (Mode == SelectMode.Sell ? NUtil.Localize("Label_Hero_Batch_Select_Sell") : NUtil.Localize("Label_Hero_Batch_Select_Decomposition"));
            m_lbCaption.text = caption;
        }

        if (m_lbBtn != null)
        {
            string btn = (Mode == SelectMode.Sell ? NUtil.Localize("Label_Item_AllSell") : NUtil.Localize("Label_Item_AllDecomposition"));
            m_lbBtn.text = btn;
        }

        if (m_checkBtns != null)
        {
            for(int i=0; i<m_checkBtns.Length; i++)
            {
                if(m_checkBtns[i] == null)
                    continue;

                m_checkBtns[i].gameObject.SetActive(true);
            }
        }

        if (m_checkGrid != null)
            m_checkGrid.Reposition();
    }
    protected override void OnDestroy()
    {
        // Clearing the static Mode here means the next opener must set it again.
        Mode = SelectMode.None;

        base.OnDestroy();
    }

    /// <summary>
    /// param indexes both m_Grades and m_checkBtns, so each toggle's callback argument must equal
    /// its position in m_checkBtns.
    /// </summary>
    public void Toggle_SelectGrade(int param)
    {
        m_Grades[param] = m_checkBtns[param].value;
    }
    public void Toggle_ReinforceHero()
    {
        if (m_checkReinforceHero != null)
            m_ReinforceHero = m_checkReinforceHero.value;
    }
    public void Toggle_EnhanceAmpHero()
    {
        if (m_checkEnhanceAmpHero != null)
            m_EnhanceAmpHero = m_checkEnhanceAmpHero.value;
    }
    public void Toggle_CoreHero()
    {
        if (m_checkCoreHero != null)
            m_CoreHero = m_checkCoreHero.value;
    }
    public void Toggle_SuccessorHero()
    {
        if (m_checkSuccessorHero != null)
            m_Successor = m_checkSuccessorHero.value;
    }
    
    public void OnClick_SelectOK()
    {
        // With no live inventory GUI the choices are dropped, but the dialog still closes.
        if (NHeroDeckInvenGui.sm_Instance != null)
            NHeroDeckInvenGui.sm_Instance.HeroGradeSelect(m_Grades, m_ReinforceHero, m_EnhanceAmpHero, m_CoreHero, m_Successor);

        OnClick_Close();
    }

    public override void OnClick_Close()
    {
        base.OnClick_Close();
    }
}
