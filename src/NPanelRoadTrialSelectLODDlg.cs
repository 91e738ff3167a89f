/*
 * Lets the player choose a difficulty from 1 to MAX_DIFFICULTY with min, max, step buttons or a
 * slider. The choice is stored in the road trial inventory on OK. Button handlers set m_Lod
 * through the clamping setter and then move the slider. m_UpdateSlider tells OnChange_Lod that the
 * slider move came from code, so it keeps m_Lod rather than converting back from the slider value.
 * OK requests fresh match info or opens the start dialog.
 */
using UnityEngine;
using LitJson;

public class NPanelRoadTrialSelectLODDlg : NGuiBase
{
	public static NPanelRoadTrialSelectLODDlg sm_Instance;

	public UILabel m_lbCount;
	public UISlider m_Slider;
	public UILabel m_Level;

	bool m_UpdateSlider;
	int m_Lod = 1;

	public int Lod
	{
		set
		{
			// Every write is clamped to 1..MAX_DIFFICULTY, so the step buttons stop at the ends.
			m_Lod = Mathf.Clamp( value, 1, ( int )NConstantsCS.RoadTrialDefine.MAX_DIFFICULTY );
		}
	}

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if( NRoadTrialInven.sm_Instance != null )
		{
			Lod = NRoadTrialInven.sm_Instance.LevelOfDifficulty;
		}

		UpdateSlider();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	void Update()
	{
	}

	public void UpdateSlider()
	{
		if( m_Slider == null )
		{
			return;
		}

		// Set before the value changes so OnChange_Lod skips converting the slider value back into
		// a difficulty.
		m_UpdateSlider = true;
		m_Slider.value = ( float )m_Lod / ( float )( NConstantsCS.RoadTrialDefine.MAX_DIFFICULTY );
	}

	public void OnClick_Min()
	{
		Lod = 1;

		UpdateSlider();
	}

	public void OnClick_Max()
	{
		Lod = ( int )NConstantsCS.RoadTrialDefine.MAX_DIFFICULTY;

		UpdateSlider();
	}

	public void OnClick_Up()
	{
		Lod = m_Lod + 1;

		UpdateSlider();
	}

	public void OnClick_Dn()
	{
		Lod = m_Lod - 1;

		UpdateSlider();
	}

	public void OnChange_Lod()
	{
		if( m_UpdateSlider == false )
		{
			float val = ( m_Slider != null ) ? m_Slider.value : 0.0f;

			// Truncates the slider fraction; with MAX_DIFFICULTY 20 a value of 0.5 gives 10, and 0
			// is raised to 1 by the setter.
			Lod = ( int )( val * NConstantsCS.RoadTrialDefine.MAX_DIFFICULTY );
		}

		// Cleared on every callback, so only the change that immediately follows UpdateSlider is
		// treated as coming from code.
		m_UpdateSlider = false;

		if ( m_lbCount != null )
		{
			m_lbCount.text = string.Format( "{0} {1}", NUtil.Localize("LevelOfDifficulty"), m_Lod );
		}

		if ( m_Level != null )
		{
			// The displayed ability is ten times the difficulty.
			m_Level.text = string.Format( NUtil.Localize( "Format_Ability" ), m_Lod * 10 );
		}
	}

	public void OnClick_OK()
	{
		if( NRoadTrialInven.sm_Instance == null )
		{
			return;
		}

		bool is_playing = ( NRoadTrialInven.sm_Instance.RoadTrialInfo != null && NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialState == NetRoadTrialState.FIRST_SEARCH );
		
		ushort pre_lod = NRoadTrialInven.sm_Instance.LevelOfDifficulty;

		// 서버에 전달 할 가상 난이도 수치가 변경
		NRoadTrialInven.sm_Instance.LevelOfDifficulty = ( ushort )m_Lod;

		// 게임 중인데 난이도가 다르면 매치 정보 갱신
		if( is_playing == false || pre_lod != NRoadTrialInven.sm_Instance.LevelOfDifficulty )
		{
			// New match info is requested when not in FIRST_SEARCH or when the difficulty changed;
			// otherwise the start dialog opens directly. The dialog closes in either case.
			if( NSession.sm_Session )
			{
				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_RoadTrialMatchInfo() );
			}
		}
		else
		{
			if ( NManagerBase.sm_BaseInstance != null )
			{
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}
		}

		OnClick_Close();
	}

	public void OnClick_Cancle()
	{
		OnClick_Close();
	}
}
