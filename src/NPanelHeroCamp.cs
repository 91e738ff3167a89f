/*
 * Shows the four camp formation types for the troop selected in NCardTroopInven and highlights the
 * one in use, treating None as type 32. Clicking a different type opens a yes/no box. Its yes
 * handler, named by string, starts a formation-change coroutine on the session. Clicking the
 * current type either opens the enhance dialog, when m_ShotCutEnhance is set, or shows an "already
 * selected" notice. sm_Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class NPanelHeroCamp : NGuiBase
{
	public GameObject			m_HeroCampEnhanceGuiPrefab;
	public GameObject			m_SelectBox;
	public NHeroCampTypeGui[]	m_CampTypeGui;

	/// <summary>
	/// When true, clicking the camp type already in use opens the enhance dialog instead of the
	/// "already selected" notice.
	/// </summary>
	public bool					m_ShotCutEnhance = false;
	
	public static NPanelHeroCamp sm_Instance = null;
	
	private void Awake()
	{
		sm_Instance = this;
	}
	
	protected override void Start()
	{
		base.Start();

		UpdateForcus();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateForcus()
	{
		NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		// None counts as type 32 here, the same fallback IsCurrentCampType uses, so the highlight
		// and the click handlers agree on which type is current.
		if(formationType == NFormationType.FormationType_None)
			formationType = NFormationType.FormationType_32;

		for(int i = 0; i < m_CampTypeGui.Length; ++i)
		{
			if(m_CampTypeGui[i] == null)
				continue;

			// Slots are matched by formation value minus one, so m_CampTypeGui must be ordered by
			// formation value. The select box is re-parented onto the matching slot and moved to
			// its position.
			if(i == (int)formationType - 1)
			{
				if(m_SelectBox)
				{
					m_SelectBox.transform.SetParent(m_CampTypeGui[i].transform);
					m_SelectBox.transform.position = m_CampTypeGui[i].transform.position;
				}

				m_CampTypeGui[i].SetSelect(true);
			}
			else
				m_CampTypeGui[i].SetSelect(false);
		}

		// Runs after all selection flags are set, so each slot refreshes its data with its final
		// selected state.
		foreach(NHeroCampTypeGui gui in m_CampTypeGui)
		{
			gui.UpdateCampData();
		}
	}
	
	public void OnClick_CampType32()
	{
		// All four buttons follow the same pattern and differ only in the type, the enhance index
		// and the handler name.
		if(IsCurrentCampType(NFormationType.FormationType_32))
		{
			if(m_ShotCutEnhance)
			{
				// The int is cast to NFormationType inside OpenHeroCampEnhance, so the 1 to 4
				// passed by the four buttons must equal the enum values of their types.
				OpenHeroCampEnhance(1);
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Camp"), NUtil.Localize("AlreadySelectedCamp"));
			}
		}
		else
		{
			// The last two arguments name this object and the method to run on "yes" as a string,
			// so the string must match the SetCampType method name exactly.
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_FormationChange_Name"),
				string.Format(NUtil.Localize("Message_Hero_FormationChange"), NUtil.Localize("CampType_32_Name")), this, "SetCampType32");
		}
	}
	
	public void OnClick_CampType23()
	{	
		if(IsCurrentCampType(NFormationType.FormationType_23))
		{
			if(m_ShotCutEnhance)
				OpenHeroCampEnhance(2);
			else
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Camp"), NUtil.Localize("AlreadySelectedCamp"));
		}
		else
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_FormationChange_Name"),
				string.Format(NUtil.Localize("Message_Hero_FormationChange"), NUtil.Localize("CampType_23_Name")), this, "SetCampType23");
		}
	}
	
	public void OnClick_CampType41()
	{
		if(IsCurrentCampType(NFormationType.FormationType_41))
		{
			if(m_ShotCutEnhance)
				OpenHeroCampEnhance(3);
			else
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Camp"), NUtil.Localize("AlreadySelectedCamp"));
		}
		else
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_FormationChange_Name"),
				string.Format(NUtil.Localize("Message_Hero_FormationChange"), NUtil.Localize("CampType_41_Name")), this, "SetCampType41");
		}
	}
	
	public void OnClick_CampType14()
	{
		if(IsCurrentCampType(NFormationType.FormationType_14))
		{
			if(m_ShotCutEnhance)
				OpenHeroCampEnhance(4);
			else
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Camp"), NUtil.Localize("AlreadySelectedCamp"));
		}
		else
		{
			NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_Hero_FormationChange_Name"),
				string.Format(NUtil.Localize("Message_Hero_FormationChange"), NUtil.Localize("CampType_14_Name")), this, "SetCampType14");
		}
	}

	private bool IsCurrentCampType(NFormationType campType)
	{
		NFormationType formationType = NCardTroopInven.sm_Instance.GetCampFormation(NCardTroopInven.sm_Instance.SelectedTroopType, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		if(formationType == NFormationType.FormationType_None)
			formationType = NFormationType.FormationType_32;

		if(campType == formationType)
			return true;
		return false;
	}

	/// <summary>
	/// The coroutine is started on the session object, not on this panel, so it keeps running if
	/// the panel closes. The troop type comes from the session's stage, not from NCardTroopInven's
	/// selection.
	/// </summary>
	public void SetCampType32()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsFormationChange(NFormationType.FormationType_32, NSession.sm_Session.GetStageTroopType()));
	}
	
	public void SetCampType23()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsFormationChange(NFormationType.FormationType_23, NSession.sm_Session.GetStageTroopType()));
	}
	
	public void SetCampType41()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsFormationChange(NFormationType.FormationType_41, NSession.sm_Session.GetStageTroopType()));
	}
	
	public void SetCampType14()
	{
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_TroopsFormationChange(NFormationType.FormationType_14, NSession.sm_Session.GetStageTroopType()));
	}

	/// <summary>
	/// A camp already at or above maxLevel only gets an error box. Otherwise the enhance prefab is
	/// pushed as a dialog and handed the type and current level. SelectCampType then raises a level
	/// of 0 or less to 1.
	/// </summary>
	public void OpenHeroCampEnhance(int type)
	{
		int campLevel = NUserInstance.sm_Instance.GetCampTypeLevel((NFormationType)type);
		if(campLevel >= NConstantsCS.Troops.maxLevel)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_HeroRf_MaxRfErr_Name"), NUtil.Localize("Message_HeroRf_MaxRfErr"));
			return;
		}
		
		if(NManagerBase.sm_BaseInstance != null)
		{
			GameObject dialogObj = NManagerBase.sm_BaseInstance.PushDialog(m_HeroCampEnhanceGuiPrefab);
			if(dialogObj != null)
			{
				NPanelHeroCampEnhance panel = dialogObj.GetComponent<NPanelHeroCampEnhance>();
				if(panel != null)
					panel.SelectCampType((NFormationType)type, campLevel);
			}
		}
	}

	public void OnClick_OpenHelp()
	{
		if(NHelpInven.sm_Instance != null)
		{
			NHelpInven.sm_Instance.OpenHelp(NHelpLeftTabType.Buff, 1);
		}
	}
}
