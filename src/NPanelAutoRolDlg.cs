/*
 * Lets the player pick a role for one auto-deck slot. The caller sets SelectSlot first. Each role
 * button then writes its role into that slot of the auto-deck dialog, if that dialog is alive, and
 * closes this dialog either way.
 */
using UnityEngine;

public class NPanelAutoRolDlg : NGuiBase {
	/// <summary>
	/// Slot index passed to SetAutoRolTypeList. It defaults to 0, so a caller that never sets
	/// SelectSlot edits slot 0.
	/// </summary>
	protected int						m_SelectSlot = 0;

	public int SelectSlot
	{
		get {return m_SelectSlot;}
		set {m_SelectSlot = value;}
	}
	
	protected override void Start()
	{
		base.Start();
	}
	 
	public void OnClick_Rolo_Melee()
	{
		if(NPanelAutoDeckDlg.sm_Instance)
		{
			NPanelAutoDeckDlg.sm_Instance.SetAutoRolTypeList(m_SelectSlot, NPanelAutoDeckDlg.NAutoRolType.rol_melee);
		}
		// Close runs even when no auto-deck dialog exists, so in that case the chosen role is
		// dropped without notice.
		OnClick_Close();
	}
	
	public void OnClick_Rolo_Ad()
	{
		if(NPanelAutoDeckDlg.sm_Instance)
		{
			NPanelAutoDeckDlg.sm_Instance.SetAutoRolTypeList(m_SelectSlot, NPanelAutoDeckDlg.NAutoRolType.rol_ad);
		}
		OnClick_Close();
	}
	
	public void OnClick_Rolo_Ap()
	{
		if(NPanelAutoDeckDlg.sm_Instance)
		{
			NPanelAutoDeckDlg.sm_Instance.SetAutoRolTypeList(m_SelectSlot, NPanelAutoDeckDlg.NAutoRolType.rol_ap);
		}
		OnClick_Close();
	}
	
	public void OnClick_Rolo_Support()
	{
		if(NPanelAutoDeckDlg.sm_Instance)
		{
			NPanelAutoDeckDlg.sm_Instance.SetAutoRolTypeList(m_SelectSlot, NPanelAutoDeckDlg.NAutoRolType.rol_support);
		}
		OnClick_Close();
	}
	
	public void OnClick_Rolo_Tanker()
	{
		if(NPanelAutoDeckDlg.sm_Instance)
		{
			NPanelAutoDeckDlg.sm_Instance.SetAutoRolTypeList(m_SelectSlot, NPanelAutoDeckDlg.NAutoRolType.rol_tanker);
		}
		OnClick_Close();
	}
}
