/*
 * Manager for the rune scene. It keeps the list of rune items chosen as materials for combining or
 * converting, and prices those actions from a rune's grade. It moves between scene stages through
 * NSession's stage stack. Every change to the material list refreshes the rune root GUI and the
 * inventory check marks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 룬 씬 매니저 </summary>
public class NRuneManager : NManagerBase
{
	public NPlayer m_RunePlayer;

	[HideInInspector]
	public List<NItemInstance> m_MaterialItems = new List<NItemInstance>();
	public static NRuneManager sm_Instance = null;

	public static int GetRuneUpgradeNeedPrice(NItemInstance inst)
	{
		// A null item costs 0; otherwise the gold cost depends only on the item's grade.
		int needGold = 0;
		if (inst != null)
		{
			needGold = NDataManager.GetPriceRuneCombine(inst.GetItemGrade());
		}
		return needGold;
	}

	public static int GetRuneConversionNeedPrice(NItemInstance inst)
	{
		int needRuby = 0;
		if (inst != null)
		{
			needRuby = NDataManager.GetPriceRuneConversion(inst.GetItemGrade());
		}
		return needRuby;
	}

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;
	}

	protected override	void	Start()
	{
		base.Start();

		// Entering the scene pushes the rune stage so that ChangePreStage can pop back. It also
		// clears the selected card guid, so the equip tab starts with no card.
		if (NSession.sm_Session)
		{
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Rune;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);

			NSession.sm_Session.SelectCardGuid = string.Empty;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}


	public void ChangePreStage()
	{
		// Ignored while a screen fade is running, so presses during a transition do nothing.
		if (IsScreenFadePresent() == true)
			return ;

		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	public void ChangeToLobby()
	{
		NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;

		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
		}

		LoadToSceneStage();
	}

	public void EnterToGame()
	{
		NSession.sm_Session.ToSceneStage	=	NSceneStage.SceneStage_GameLoading;

		LoadToSceneStage();
	}

	public void ClearMatItem()
	{
		// Clearing the list also calls the root GUI's UpdateGui, which is how a tab switch redraws
		// the active panel.
		m_MaterialItems.Clear();

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateGui();
		}

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateItemSelectCheck();
		}
	}

	public bool ExistMatItem(NItemInstance inst)
	{
		if (inst == null)
		{
			return false;
		}
		return m_MaterialItems.Contains(inst);
	}

	public bool IsAddAble(NItemInstance inst)
	{
		if (inst == null)
		{
			return false;
		}

		int itemGrade = inst.GetItemGrade();
		// The grade to match is that of the first non-null material. With an empty list the item's
		// own grade is used, so any item can be added. For example, a grade-3 rune cannot join a
		// list that starts with a grade-4 rune.
		for (int i = 0; i < m_MaterialItems.Count; i++)
		{
			if (m_MaterialItems[i] != null)
			{
				itemGrade = m_MaterialItems[i].GetItemGrade();
				break;
			}
		}

		if (itemGrade != inst.GetItemGrade())
		{
			return false;
		}
		return true;
	}

	public void AddMatItem(NItemInstance inst)
	{
		if (inst == null)
		{
			return;
		}
		
		// Adding an item that is already present leaves the list unchanged but still refreshes the
		// GUI.
		if (m_MaterialItems.Contains(inst) == false)
		{
			m_MaterialItems.Add(inst);
		}

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateGui();
		}

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateItemSelectCheck();
		}
	}

	public void RemoveMatItem(NItemInstance inst)
	{
		if (inst == null)
		{
			return;
		}

		if (m_MaterialItems.Contains(inst) == true)
		{
			m_MaterialItems.Remove(inst);
		}

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateGui();
		}

		if (NSceneRuneRootGui.sm_Instance != null)
		{
			NSceneRuneRootGui.sm_Instance.UpdateItemSelectCheck();
		}
	}

	public int GetMaterialItemCount()
	{
		return m_MaterialItems.Count;
	}
}
