/*
 * When the panel starts, fills the inspector-assigned label array with the data manager's XML hash
 * strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelMd5Gui : NGuiBase
{
    public UILabel[] m_TxMD5List;

    protected override void Start()
    {
        base.Start();

        UpdateMd5Gui();
    }

    void UpdateMd5Gui()
    {
        if (m_TxMD5List != null && NDataManager.sm_Instance != null)
        {
            List<string> Md5List = NDataManager.sm_Instance.GetXmlMd5List();
            // Entries are paired by index: hashes beyond the number of labels are dropped, and
            // extra labels keep their existing text.
            for (int i = 0; i < Md5List.Count;i++ )
            {
                if (i < m_TxMD5List.Length && m_TxMD5List[i] != null)
                {
                    m_TxMD5List[i].text = Md5List[i];
                }
            }
        }
    }
}
