/*
 * One row of the collect dialog. UpdateGui stores the stage and shows its name and one difficulty
 * marker. It also covers the row while the stage is unreachable, by the same depth rules as
 * NCollectDlg.IsTryStage. Clicks either select this row in the open dialog or push a drop-item
 * dialog for its stage.
 */
using UnityEngine;

public class NCollectStageObjGui : MonoBehaviour {
	
	/// <summary>
	/// Indexed by NLevelOfDifficulty cast to int; only the element matching the shown difficulty is
	/// active.
	/// </summary>
	public GameObject[] m_LevelOfDifficultys;
	public UILabel m_StageName;
	public GameObject m_Cover;	//< 오픈되지 않은 챕터

	/// <summary>
	/// Written only by UpdateGui; NCollectDlg reads it when moving to the selected stage.
	/// </summary>
	public NStageData m_StageData { get; protected set; }

	void Start()
	{
	}

	public void UpdateGui(NStageData stage_data)
	{			
		m_StageData = stage_data;
		
		bool isOpen = false;
		NLevelOfDifficulty dsiff = NLevelOfDifficulty.Easy;
		string stage_name = string.Empty;

		//< 데이터 갱신
		if(m_StageData != null)
		{
			stage_name = m_StageData.GetStageName();
			
			NLevelOfDifficulty last_dsiff = NLevelOfDifficulty.Easy;
			int last_depth = 0;
			if(NUserInstance.sm_Instance != null)
			{
				last_dsiff = NUserInstance.sm_Instance.GetLevelOfDifficulty(NStageDepth.Adventure);
				last_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			}
			
			//< 스테이지 게임 모드 적용
			switch(m_StageData.m_GameMode)
			{
			case NGameMode.Adventure:
				isOpen = m_StageData.m_StageIndex <= last_depth+1;
				dsiff = m_StageData.m_LevelOfDifficulty;
				break;
				
			case NGameMode.CrystalDungeon:
				{
					NStageData data = null;
					if(NDataManager.sm_Instance != null)
					{
						data = NDataManager.sm_Instance.FindStageData((int)stage_data.m_Chapter,9,NLevelOfDifficulty.Epic);
					}
					
					isOpen = (data != null) ? last_depth >= (int)data.m_StageIndex : false;
					// Crystal rows always show the Epic marker, whatever the stage's own
					// difficulty.
					dsiff = NLevelOfDifficulty.Epic;
				}
				break;
			default:{}break;
			}
		}
		
		//< 난의 측정
		if(m_LevelOfDifficultys != null)
		{
			// For example a difficulty value of 2 activates element 2 only; a value at or past
			// Length hides every marker.
			int state_val = (int)dsiff;
			for(int i = 0; i < m_LevelOfDifficultys.Length; i++)
			{
				if(m_LevelOfDifficultys[i] == null)
					continue;
				
			    m_LevelOfDifficultys[i].SetActive(state_val == i);
			}
		}

		//< 스테이지 이름
		if(m_StageName != null)
		{
			m_StageName.text = stage_name;
		}

		//< 잠김
		if(m_Cover != null)
		{
			// The cover is visible exactly when the stage is not open.
			m_Cover.SetActive(!isOpen);
		}
	}

	public void OnClick_Select()
	{
		// Clicks do nothing when no collect dialog is open.
		if(NCollectDlg.sm_Instance == null)
			return;
		NCollectDlg.sm_Instance.SelectedStage(this);
	}

	public void OnClick_Cover()
	{
	}
	
	//< 해당 스테이지의 드랍 아이템 창을 연다.
	public void OnClick_OpenDropItem()
	{
		if(NManagerBase.sm_BaseInstance != null)
		{
			NAdventureDropItemDlgGui drop = (NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/adventure/NAdventureDropItemDlgGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep)).GetComponent<NAdventureDropItemDlgGui>();
			if(drop != null)
			{
				// The stored stage is passed with false; the drop dialog is pushed on each click.
				drop.SetDropItem(m_StageData, false);
			}
		}
	}
}
