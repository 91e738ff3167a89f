/*
 * Previews enhancing one camp type. It shows stats at the current level and at the current level
 * plus m_EnhanceNum, sums the gold cost over each level being bought, and turns the price red when
 * gold falls short. SelectCampType sets the type and level. The plus and minus buttons change the
 * count, and each of these calls UpdateForcus to redraw everything. StartHeroCampEnhance checks
 * gold, then starts the enhance coroutine on the session and closes the dialog.
 */
using System;
using UnityEngine;

public class NPanelHeroCampEnhance : NGuiBase
{
	/// <summary>
	/// Stays None until SelectCampType is called. Until then UpdateForcus draws type 32, but
	/// StartHeroCampEnhance sends no request.
	/// </summary>
	private NFormationType	m_CampType = NFormationType.FormationType_None;

	protected int			m_CampLevel = 0;

	public UILabel							m_CampName;
	public GameObject[]						m_spBaseCamp;
	public GameObject[]						m_spInvadeCamp;
	public UILabel							m_txCampPirce;

	public UILabel[]						m_txLevel;
	public UILabel[]						m_txLife;
	public UILabel[]						m_txDef;
	public UILabel[]						m_txApReg;
	public UILabel[]						m_txAdAtk;
	public UILabel[]						m_txApAtk;
	
	protected int							m_CampEnhanceCost = 0;
	public UILabel							m_txEnhanceNum;
	
	/// <summary>
	/// Number of levels to buy at once. EnhanceNumMinus keeps it at 1 or more, and the plus methods
	/// keep the current level plus this count at or below maxLevel.
	/// </summary>
	private uint							m_EnhanceNum = 1;
	
	public static NPanelHeroCampEnhance sm_Instance = null;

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
		NFormationType formationType = m_CampType;
		if(formationType == NFormationType.FormationType_None)
			formationType = NFormationType.FormationType_32;

		if(m_CampName)
		{
			m_CampName.text = NConstants.GetCampName(formationType);
		}

		TroopType type = TroopType.Troop_Base;
		if(NCardTroopInven.sm_Instance != null)
		{
			type = NCardTroopInven.sm_Instance.SelectedTroopType;
		}

		if(m_spBaseCamp != null)
		{
			// Only one sprite set is shown: the base set unless the selected troop is Invade. In
			// it, only the entry at formation value minus one is active.
			bool isBase = (type != TroopType.Troop_Invade);
			for(int i=0; i<m_spBaseCamp.Length; ++i)
			{
				GameObject spCamp = m_spBaseCamp[i];
				if(spCamp == null)
					continue;

				if(i == (int)formationType - 1 && isBase)
				{
					spCamp.SetActive(true);
				}
				else
				{
					spCamp.SetActive(false);
				}
			}
		}

		if(m_spInvadeCamp != null)
		{
			bool isInvade = (type == TroopType.Troop_Invade);
			for(int i=0; i<m_spInvadeCamp.Length; ++i)
			{
				GameObject spCamp = m_spInvadeCamp[i];
				if(spCamp == null)
					continue;
				
				if(i == (int)formationType - 1 && isInvade)
				{
					spCamp.SetActive(true);
				}
				else
				{
					spCamp.SetActive(false);
				}
			}
		}

		// Column 0 shows the current level and column 1 the level after enhancing.
		SetCampAbilityValue(formationType, 0, m_CampLevel);
		SetCampAbilityValue(formationType, 1, m_CampLevel+(int)m_EnhanceNum);

		m_txEnhanceNum.text = m_EnhanceNum.ToString();

		m_CampEnhanceCost = 0;
		int strengthenCost = 0;
		for(int i = 0; i < (int)m_EnhanceNum; ++i)
		{
			// Each bought level costs truncate((level+1)/10)*300*L + 1000*L, with L = level
			// clamped up to at least 1. For example, level 9 with count 2 gives 1*300*9+9000 =
			// 11700 plus 1*300*10+10000 = 13000, a total of 24700. Level 0 is charged as level 1.
			strengthenCost = Convert.ToInt32(Math.Truncate((double)(m_CampLevel+i+1) / 10)) * 300 * Mathf.Clamp(m_CampLevel + i, 1, m_CampLevel + i) + 1000 * Mathf.Clamp(m_CampLevel + i, 1, m_CampLevel + i);	
			m_CampEnhanceCost += strengthenCost;
		}

		m_txCampPirce.text = string.Format("{0:#,###}", m_CampEnhanceCost);;

		// The colour is only reassigned when it differs from the target, so repeated redraws leave
		// an unchanged label alone.
		int reqGold = (int)NUserInstance.sm_Instance.Gold;		
		if(reqGold < m_CampEnhanceCost)
		{
			if(m_txCampPirce.color != Color.red)
				m_txCampPirce.color = Color.red;
		}
		else
		{
			if(m_txCampPirce.color != Color.white)
				m_txCampPirce.color = Color.white;
		}
	}
	
	public void EnhanceNumPlusMax()
	{
		if(NConstantsCS.Troops.maxLevel <= m_CampLevel + m_EnhanceNum)
			return;

		// Jumps straight to the count that reaches the cap. For example, at level 7 with a cap of
		// 20 the count becomes 13.
		m_EnhanceNum = (uint)(NConstantsCS.Troops.maxLevel-(ushort)m_CampLevel);
		
		UpdateForcus();
	}

	public void EnhanceNumPlus()
	{
		if(NConstantsCS.Troops.maxLevel <= m_CampLevel + m_EnhanceNum)
			return;

		m_EnhanceNum++;
		
		UpdateForcus();
	}

	public void EnhanceNumMinus()
	{
		// Keeps at least one level selected, so the cost and preview never cover zero levels.
		if(m_EnhanceNum <= 1)
			return;
		
		m_EnhanceNum--;
		
		UpdateForcus();
	}

	public void SelectCampType(NFormationType type, int level = 1)
	{
		// A level of 0 or less becomes 1, so a camp reported at level 0 is previewed and priced as
		// level 1.
		if(level <= 0)
			level = 1;

		m_CampType = type;
		m_CampLevel = level;

		UpdateForcus();
	}

	public void SetCampAbilityValue(NFormationType formation, int idx, int level)
	{
		if(m_txLevel != null && m_txLevel.Length > idx)
		{
			m_txLevel[idx].text = "Lv. " + level.ToString();
		}

		// Looks up two formation skills, types 1 and 5. Since type is only ever 1 or 5, the switch
		// marks type 1 for all four formations and never type 5. So the first pass fills the life,
		// defence and AP regen labels and the second fills the attack labels.
		for(int i=0; i<2; ++i)
		{
			byte type;
			if(i == 0)
				type = 1;
			else
				type = 5;

			NSkillData skillData = NDataManager.sm_Instance.FindFormationSkillData(formation, type);
			bool isInvade = false;
			switch(formation)
			{
			case NFormationType.FormationType_32:
				if(type == 1 || type == 2)
					isInvade = true;
				break;
			case NFormationType.FormationType_23:
				if(type == 1 || type == 2 || type == 3)
					isInvade = true;
				break;
			case NFormationType.FormationType_41:
				if(type == 1)
					isInvade = true;
				break;
			case NFormationType.FormationType_14:
				if(type == 1 || type == 2 || type == 3 || type == 4)
					isInvade = true;
				break;
			}
			
			if(isInvade)
			{
				if(m_txLife != null && m_txLife[idx] != null)
				{
					// In each group, every label shows the same value: the skill's self-buff
					// percent at this level, rounded to 2 places, with "+" and "%".
					m_txLife[idx].text = "+" + NUtil.RoundToStr(skillData.m_SelfBuffData.GetBuffPersent(1, 0, 0, level),2) + "%";
				}
				
				if(m_txDef != null && m_txDef[idx] != null)
				{
					m_txDef[idx].text = "+" + NUtil.RoundToStr(skillData.m_SelfBuffData.GetBuffPersent(1, 0, 0, level),2) + "%";
				}
				
				if(m_txApReg != null && m_txApReg[idx] != null)
				{
					m_txApReg[idx].text = "+" + NUtil.RoundToStr(skillData.m_SelfBuffData.GetBuffPersent(1, 0, 0, level),2) + "%";
				}
			}
			else
			{
				if(m_txAdAtk != null && m_txAdAtk[idx] != null)
				{
					m_txAdAtk[idx].text = "+" + NUtil.RoundToStr(skillData.m_SelfBuffData.GetBuffPersent(1, 0, 0, level),2) + "%";
				}
				
				if(m_txApAtk != null && m_txApAtk[idx] != null)
				{
					m_txApAtk[idx].text = "+" + NUtil.RoundToStr(skillData.m_SelfBuffData.GetBuffPersent(1, 0, 0, level),2) + "%";
				}
			}
		}
	}

	public void StartHeroCampEnhance()
	{
		if(!NUserInstance.CheckWealthBalance(WealthType.Gold, m_CampEnhanceCost))
		{
			// When gold is short, an exchange dialog opens with this object and the method name,
			// so it can call StartHeroCampEnhance again. The dialog stays open until then.
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)m_CampEnhanceCost, this, "StartHeroCampEnhance");
			return;
		}

		if(NSession.sm_Session != null && m_CampType != NFormationType.FormationType_None)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CampTypeEnhance(m_CampType, m_EnhanceNum));
		// Closes even when the session is missing or the type is None, and in those cases no
		// enhance request is sent.
		OnClick_Close();
	}
}
