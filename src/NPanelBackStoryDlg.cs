/*
 * Shows the back story of one card in a label. The text is looked up by the key BackStory_ plus
 * the card's group. If there is no card or the lookup gives an empty string, the localized
 * BackStory_None text is shown instead.
 */
using UnityEngine;

public class NPanelBackStoryDlg : NGuiBase
{
    protected NCardData m_CardData = null;
    public UILabel      m_TxBackStory = null;

    public NCardData CardData
    {
        // Must be set before Start runs, because the text is built only once, in Start. Setting it
        // later does not refresh the label.
        set { m_CardData = value; }
    }

    protected override void Start()
    {
        base.Start();

        UpdateBackStoryDlg();
    }

    private void UpdateBackStoryDlg()
    {
        if (m_TxBackStory != null)
        {
            string backstory = string.Empty;
            if (m_CardData != null)
            {
                backstory = NUtil.Localize(string.Format("BackStory_{0}", m_CardData.m_CardGroup));
            }

            if (string.IsNullOrEmpty(backstory) == true)
            {
                m_TxBackStory.text = NUtil.Localize("BackStory_None");
            }
            else
            {
                m_TxBackStory.text = backstory;
            }
        }
    }
}
