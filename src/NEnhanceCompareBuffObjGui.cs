/*
 * Shows one buff's before-and-after values on three labels: a before line and an after line, each
 * the localized buff name plus a value, and a coloured adjustment line for the difference. Setting
 * Origin or Next raises a dirty flag, and Update redraws once on the next frame, so several
 * assignments in one frame cost a single redraw. Buff type and percent flag come from Origin when
 * it is set, else from Next. Nothing is drawn until Next is set, and a missing Origin reads as 0.
 */
using UnityEngine;

public class NEnhanceCompareBuffObjGui : MonoBehaviour
{
    protected NBuffCompare m_Origin;
    protected NBuffCompare m_Next;
    
    public UILabel m_lbBefore;
    public UILabel m_lbAfter;
    public UILabel m_lbAdjustment;
    
    /// <summary>
    /// Dirty flag. It starts true, so the first Update redraws again after Start has drawn. Update
    /// clears it before each redraw.
    /// </summary>
    protected bool m_Update = true;

    public Color m_DecreaseColor = Color.red;
    public Color m_IncreaseColor = Color.green;

    public NBuffType BuffType
    {
        get 
        {
            if (m_Origin != null)
                return m_Origin.buff;
            else if(m_Next != null)
                return m_Next.buff;

            return NBuffType.None;
        }
    }

    public bool IsPer
    {
        get
        {
            if (m_Origin != null)
                return m_Origin.IsPer;
            else if (m_Next != null)
                return m_Next.IsPer;

            return false;
        }
    }
     public float DefaultValue 
     {
         get;
         set;
     }

    public NBuffCompare Origin
    {
        get { return m_Origin; }
        set
        {
            m_Origin = value;
            m_Update = true;
        }
    }
     public float Origin_Value
     {
         get
         {
             if (Origin != null)
                 return Origin.Value;

             return 0.0f;
         }
     }


    public NBuffCompare Next
    {
        get { return m_Next; }
        set
        {
            m_Next = value;
            m_Update = true;
        }
    }
    public float Next_Value
    {
        get
        {
            if (Next != null)
                return Next.Value;

            return 0.0f;
        }
    }
    
	private void Start ()
    {
        UpdateGui();
	}
	
	private void Update ()
    {
        if (m_Update == false)
            return;

        m_Update = false;
        UpdateGui();
	}

    public void UpdateGui()
    {
        // Without Next there is no target value, so the labels keep whatever they last showed.
        if (Next == null)
            return;

        string buffName = NUtil.Localize(string.Format("BuffType_Name_{0}", BuffType.ToString()));

        if(m_lbBefore)
            m_lbBefore.text = string.Format("{0} +{1}", buffName, Origin_Value.ToString());

        if(m_lbAfter)
            m_lbAfter.text = string.Format("{0} +{1}", buffName, Next_Value.ToString());

        if(m_lbAdjustment != null)
        {
            // Example: Origin 12.5 and Next 15 give 2.5, which takes the up branch with the
            // increase colour.
            float fResult = Next_Value - Origin_Value;

            // A zero difference keeps the plain "{0}" format, white, and the default float text,
            // such as "0".
            string symbol = fResult.ToString();
            string strf = "{0}";
            Color clr = Color.white;

            if(fResult > 0.0f)
            {
                strf = NUtil.Localize("BuffCompareUp");
                clr = m_IncreaseColor;

                // The "##0.#0" pattern gives at least one integer digit and two decimals, so 2.5
                // prints as "2.50".
                symbol = fResult.ToString("##0.#0");
            }
            else if(fResult < 0.0f)
            {
                strf = NUtil.Localize("BuffCompareDn");
                clr = m_DecreaseColor;

                // A negative difference is flipped positive because the down text already carries
                // the direction, so -3 prints as "3.00".
                symbol = (fResult * -1.0f).ToString("##0.#0");
            }

            string hexClr = NUtil.ToRGBHex(clr);

            // The colour goes in as a bracketed hex prefix, which is the label's inline colour
            // markup. It is followed by the localized text holding the magnitude.
            m_lbAdjustment.text = string.Format("[{0}]{1}", hexClr, string.Format(strf, symbol));
        }
    }
}
