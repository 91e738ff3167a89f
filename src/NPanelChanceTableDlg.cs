/*
 * Lets a typed id choose a chance table, then drill down: the table fills the column list and
 * clears the info and data lists. Selecting a column highlights it and fills the info list, and
 * selecting an info entry highlights it and shows its data. m_ChanceTable links the steps, so
 * SelectChanceInfo does nothing until a table is loaded.
 */
using UnityEngine;

public class NPanelChanceTableDlg : NGuiBase
{
    public static NPanelChanceTableDlg sm_Instance = null;
    public UIInput m_InputChanceTable;

    public NChanceTableColumnGui m_ChanceTableColumnGui;
    public NChanceTableInfoGui m_ChanceTableInfoGui;
    public NChanceTableDataGui m_ChanceTableDataGui;
    public UILabel m_TxInvenType;

    protected NChanceTable m_ChanceTable;
    protected int m_SelectColumn;
    protected int m_SelectInfo;

    protected void Awake()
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

    public void OnInput_ChanceTable()
    {     
        int chanceTableId = 0;
        if (m_InputChanceTable != null)
        {
            // int.Parse throws on empty or non-numeric text; without an input field the id stays
            // 0.
            chanceTableId = int.Parse(m_InputChanceTable.value);
        }

        NChanceTable chanceTable = NDataManager.sm_Instance.FindChanceTable(chanceTableId);

        if (chanceTable != null)
        {
            UpdateChanceTable(chanceTable);
        }
        else
        {
            // The not-found notice includes the id that was looked up.
            NOkMessageBox.OpenMessageBox("알림", "ChanceTalbe: " + chanceTableId.ToString() + " 찾을수 없습니다.", null, string.Empty);
        }
    }

    private void UpdateChanceTable(NChanceTable chanceTable)
    {
        // A missing child gui or a null table returns early and keeps the previously loaded table.
        if (m_ChanceTableColumnGui == null || m_ChanceTableDataGui == null || m_ChanceTableInfoGui == null || chanceTable == null)
            return;        

        m_ChanceTable = chanceTable;
        m_SelectColumn = 0;
        m_SelectInfo = 0;

        if (m_TxInvenType != null)
        {
            m_TxInvenType.text = m_ChanceTable.m_RewardReposit.ToString();
        }

        m_ChanceTableColumnGui.UpdateChanceTableColumnGui(m_ChanceTable);
        m_ChanceTableInfoGui.ClearScrollView();
        // The lower lists are cleared so no rows from the previous table remain.
        m_ChanceTableDataGui.ClearScrollView();        
    }

    public void SelectChanceInfo(int columnId)
    {
        if (m_ChanceTable == null)
            return;

        if (m_ChanceTableColumnGui != null)
        {
            for (int i = 0; i < m_ChanceTableColumnGui.mGrid.transform.childCount; ++i)
            {
                NChanceTableColumnObj item = m_ChanceTableColumnGui.mGrid.transform.GetChild(i).GetComponent<NChanceTableColumnObj>();
                if (item != null && item.ChanceColumn != null)
                {
                    // columnId is compared as columnId + 1, so 0 highlights the column whose
                    // m_ColumnId is 1, while the info gui receives columnId unchanged.
                    item.SetSelected(item.ChanceColumn.m_ColumnId == columnId + 1);
                }
            }
        }

        if (m_ChanceTableInfoGui != null)
        {
            m_ChanceTableInfoGui.UpdateChanceTableInfoGui(m_ChanceTable, columnId);
        }
    }

    public void SelectChanceData(int dataId)
    {
        if (m_ChanceTableInfoGui != null)
        {
            for (int i = 0; i < m_ChanceTableInfoGui.mGrid.transform.childCount; ++i)
            {
                NChanceTableInfoObj item = m_ChanceTableInfoGui.mGrid.transform.GetChild(i).GetComponent<NChanceTableInfoObj>();
                if (item != null && item.ChanceInfoData != null)
                {
                    item.SetSelected(item.ChanceInfoData.m_DataId == dataId);
                }
            }
        }

        if (m_ChanceTableDataGui != null)
        {
            // The data is fetched by id from NDataManager and shown with the current table's
            // reward inventory.
            NChanceTableData item = NDataManager.sm_Instance.FindChanceTableData(dataId);
            m_ChanceTableDataGui.UpdateChanceTableDataGui(m_ChanceTable.m_RewardReposit, item);
        }
    }
}
