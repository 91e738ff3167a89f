/*
 * Holds a player's skill instances grouped into base, active, ultimate, leader, crystal and
 * successor slots, fills them from a card with BuildSkill, and advances cooldowns each frame
 * during battle. Lookups such as IsSkillCool and the cooldown getters resolve a skill by its skill
 * index through FindSkillInst. OnSkill starts a cooldown and ResetSkillCool clears it.
 * PushSkillInst and RestoreSkillInst save and bring back the active, leader and ultimate slots per
 * card index, and saved entries keep ticking. Awake must run before BuildSkill, since it creates
 * the lists BuildSkill clears.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

public class NSkillInven : MonoBehaviour
{
	public NPlayer m_Player;
	
	// Skills
	protected List<NSkillInstance> m_BaseSkillInstList;
	public List<NSkillInstance> BaseSkillInstList{
		get{return m_BaseSkillInstList;}
	}
	protected List<NSkillInstance> m_ActiveSkillInstList;
	public List<NSkillInstance> ActiveSkillInstList{
		get{return m_ActiveSkillInstList;}
	}
	
	protected NSkillInstance m_LeaderSkillInst;
	public NSkillInstance LeaderSkillInst{
		get{return m_LeaderSkillInst;}
	}

	protected List<NSkillInstance> m_UltimateSkillList;
	public List<NSkillInstance> UltimateSkillList{
		get{return m_UltimateSkillList;}
	}

	// Crystal Skill
	protected NSkillInstance m_CrystalSkillInst;
	public NSkillInstance CrystalSkillInst {
		get
		{
			return m_CrystalSkillInst;
		}
		set
		{
			m_CrystalSkillInst = value;
		}
	}

    protected NSkillInstance m_SuccessorSkillInst;
    public NSkillInstance SuccessorSkillInst
    {
        get
        {
            return m_SuccessorSkillInst;
        }
        set
        {
            m_SuccessorSkillInst = value;
        }

    }

    public static NSkillInstance CreateSkillInstance()
	{
		NSkillInstance newObj = new NSkillInstance();

		return newObj;
	}
	
	// Skill Backup
	public class NSkillBackupInfo
	{
		/// <summary>
		/// Card index of one snapshot, stored together with the lists and leader below. The lists
		/// are new lists holding the same instances that were live when pushed.
		/// </summary>
		public int m_CardIndex = 0;
		public List<NSkillInstance> m_BackActiveSkillInstList = null;
		public NSkillInstance m_BackLeaderSkillInst = null;
		public List<NSkillInstance> m_BackUltimateSkillList = null;

		/// <summary>
		/// Ticks the saved active and ultimate instances so their cooldowns keep running while
		/// stored; the saved leader is not ticked.
		/// </summary>
		public virtual void Update()
		{
			if( m_BackActiveSkillInstList != null )
			{
				foreach( NSkillInstance skill_inst in m_BackActiveSkillInstList)
				{
					if(skill_inst == null)
						continue;
					
					skill_inst.Update();
				}
			}
			
			if( m_BackUltimateSkillList != null )
			{
				foreach( NSkillInstance skill_inst in m_BackUltimateSkillList)
				{
					if(skill_inst == null)
						continue;
					
					skill_inst.Update();
				}
			}
		}
	}

	/// <summary>
	/// Created by the first PushSkillInst; null means nothing has been saved yet.
	/// </summary>
	private List<NSkillBackupInfo> m_SkillBackupInfo = null;
	
	// Unity
	void Awake()
	{
		m_BaseSkillInstList = new List<NSkillInstance>();
		m_ActiveSkillInstList = new List<NSkillInstance>();
		m_UltimateSkillList = new List<NSkillInstance>();
	}
	
	// Use this for initialization
	protected virtual void Start ()
	{
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		// Cooldowns freeze while a cut scene plays. When a game manager exists they also freeze
		// outside the battle state; with no game manager they keep running.
		if (NCutSceneDirector.sm_Instance != null &&
			NCutSceneDirector.sm_Instance.IsPlaying())
		{
			return;
		}

		// 전투가 진행된 상황이 아니면 쿨타임 적용하지 않음.
		if (NGameManager.sm_GameManager != null &&
			NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
		{
			return;
		}
		
		// ActiveSkillList
		if( m_ActiveSkillInstList != null )
		{
			// Only active, ultimate, crystal and backed-up skills are ticked in this method; base,
			// leader and successor instances are not advanced here.
			foreach( NSkillInstance skill_inst in m_ActiveSkillInstList)
			{
				if(skill_inst == null)
					continue;
				
				skill_inst.Update();
			}
		}
		
		// UltimateSkillList
		if( m_UltimateSkillList != null )
		{
			foreach( NSkillInstance skill_inst in m_UltimateSkillList)
			{
				if(skill_inst == null)
					continue;
				
				skill_inst.Update();
			}
		}
				
		// CrystalSkill
		if(m_CrystalSkillInst != null)
		{
			m_CrystalSkillInst.Update();
		}
				
		// SkillBackup
		if( m_SkillBackupInfo != null )
		{
			for( int i = 0; i < m_SkillBackupInfo.Count; ++ i )
			{
				if( m_SkillBackupInfo[i] != null )
				{
					m_SkillBackupInfo[i].Update();
				}
			}
		}
	}
	
	/// <summary>
	/// Swaps in the first backup whose card index matches and removes it, so each push can be
	/// restored once. With no match or nothing saved, the slots stay unchanged; crystal and
	/// successor are never touched.
	/// </summary>
	public void RestoreSkillInst(int cardIndex)
	{
		if( m_SkillBackupInfo == null )
			return;
		
		for( int i = 0; i < m_SkillBackupInfo.Count; ++ i )
		{
			if( m_SkillBackupInfo[i].m_CardIndex == cardIndex )
			{
				m_ActiveSkillInstList = m_SkillBackupInfo[i].m_BackActiveSkillInstList;
				m_LeaderSkillInst = m_SkillBackupInfo[i].m_BackLeaderSkillInst;
				m_UltimateSkillList = m_SkillBackupInfo[i].m_BackUltimateSkillList;
				m_SkillBackupInfo.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Appends a snapshot without checking for an existing one, so pushing the same index twice
	/// stores two entries and a restore takes the earlier. The copied lists share their instances
	/// with the live ones, while the leader gets a new instance built from the current one.
	/// </summary>
	public void PushSkillInst(int cardIndex)
	{
		if( m_SkillBackupInfo == null )
		{
			m_SkillBackupInfo = new List<NSkillBackupInfo>();
		}
		
		NSkillBackupInfo skillBackup = new NSkillBackupInfo();
		skillBackup.m_CardIndex = cardIndex;
		if( m_ActiveSkillInstList != null )
		{
			skillBackup.m_BackActiveSkillInstList = new List<NSkillInstance>();
			skillBackup.m_BackActiveSkillInstList.AddRange(m_ActiveSkillInstList);
		}
		if( m_LeaderSkillInst != null )
		{
			skillBackup.m_BackLeaderSkillInst = new NSkillInstance(m_LeaderSkillInst);
		}
		if( m_UltimateSkillList != null )
		{
			skillBackup.m_BackUltimateSkillList = new List<NSkillInstance>();
			skillBackup.m_BackUltimateSkillList.AddRange(m_UltimateSkillList);
		}
		m_SkillBackupInfo.Add(skillBackup);
	}
	
	/// <summary>
	/// Clears every list and resets leader, crystal and successor to null before refilling, so a
	/// card lacking a slot leaves it empty. Cooldowns are then reset for all but base skills.
	/// Nothing changes for a null card or before Awake has run.
	/// </summary>
	public virtual void BuildSkill(NCardInstance CardInst)
	{
		if(CardInst == null)
			return;
		
		if(m_BaseSkillInstList == null)
			return;

		// Base Skill
		m_BaseSkillInstList.Clear();
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Base1) != null)
		{
			m_BaseSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Base1));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Base2) != null)
		{
			m_BaseSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Base2));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Base3) != null)
		{
			m_BaseSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Base3));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Cri) != null)
		{
			m_BaseSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Cri));
		}
		m_LeaderSkillInst = null;
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Leader) != null)
		{
			m_LeaderSkillInst = CardInst.GetSkillInst(NSKillInstType.Skill_Leader);
		}
		// 악마의 결정 넣은 것 추가.
		m_CrystalSkillInst = null;
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Devil) != null)
		{
			m_CrystalSkillInst = CardInst.GetSkillInst(NSKillInstType.Skill_Devil);
		}

        m_SuccessorSkillInst = null;
        if (CardInst.GetSkillInst(NSKillInstType.Skill_Successor) != null)
        {
            m_SuccessorSkillInst = CardInst.GetSkillInst(NSKillInstType.Skill_Successor);
        }        

        // Ultimate
        m_UltimateSkillList.Clear();
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Ultimate) != null)
		{
			m_UltimateSkillList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Ultimate));
		}
		
		// Active
		m_ActiveSkillInstList.Clear();
		// Empty slots are skipped, so a list index counts filled slots only; FindSkillSlot turns
		// an index back into Skill_Active1 plus that index.
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Active1) != null)
		{
			m_ActiveSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Active1));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Active2) != null)
		{
			m_ActiveSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Active2));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Active3) != null)
		{
			m_ActiveSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Active3));
		}
		if(CardInst.GetSkillInst(NSKillInstType.Skill_Active4) != null)
		{
			m_ActiveSkillInstList.Add(CardInst.GetSkillInst(NSKillInstType.Skill_Active4));
		}
		
		ResetSkillCool();
	}
	
	/// <summary>
	/// Adds a new instance at skillLevel to the active list for each non-null base and active skill
	/// datum of cardData. Nothing is deduplicated, so repeating the call adds each skill again.
	/// cardData is dereferenced without a null check.
	/// </summary>
	public void AppendSkill(int skillLevel, NCardData cardData)
	{
		NSkillData[] skillDatas = cardData.m_BaseSkillDatas;
		if (skillDatas != null)
		{
			for (int i = 0; i < skillDatas.Length; i++)
			{
				if (skillDatas[i] != null)
				{
					NSkillInstance skillInst = new NSkillInstance(skillDatas[i]);
					skillInst.SkillLevel = skillLevel;

					m_ActiveSkillInstList.Add(skillInst);
				}
			}
		}
		
		skillDatas = cardData.m_ActiveSkillDatas;
		if (skillDatas != null)
		{
			for (int i = 0; i < skillDatas.Length; i++)
			{
				if (skillDatas[i] != null)
				{
					NSkillInstance skillInst = new NSkillInstance(skillDatas[i]);
					skillInst.SkillLevel = skillLevel;

					m_ActiveSkillInstList.Add(skillInst);
				}
			}
		}
	}

	/// <summary>
	/// Looks up an instance by the skill index of each base and active datum and removes it from
	/// the active list. List.Remove drops only the first occurrence and ignores instances that list
	/// does not hold.
	/// </summary>
	public void ClearSkill(NCardData cardData)
	{
		NSkillData[] skillDatas = cardData.m_BaseSkillDatas;
		if (skillDatas != null)
		{
			for (int i = 0; i < skillDatas.Length; i++)
			{
				if (skillDatas[i] != null)
				{
					NSkillInstance skillInst = FindSkillInst(skillDatas[i]);
					if (skillInst != null)
					{
						m_ActiveSkillInstList.Remove(skillInst);
					}
				}
			}
		}
		
		skillDatas = cardData.m_ActiveSkillDatas;
		if (skillDatas != null)
		{
			for (int i = 0; i < skillDatas.Length; i++)
			{
				if (skillDatas[i] != null)
				{
					NSkillInstance skillInst = FindSkillInst(skillDatas[i]);
					if (skillInst != null)
					{
						m_ActiveSkillInstList.Remove(skillInst);
					}
				}
			}
		}
	}

	public NSkillInstance FindSkillInst(NSkillData skillData)
	{
		if (skillData != null)
		{
			return FindSkillInst(skillData.m_SkillIndex);
		}

		return null;
	}

	/// <summary>
	/// Searches the base, active and ultimate lists, then the leader, crystal and successor, and
	/// the first instance whose data carries skillIndex wins. Null entries and entries without data
	/// are skipped, and null means no match.
	/// </summary>
	public NSkillInstance FindSkillInst(int skillIndex)
	{
		// BaseSkill
		if(m_BaseSkillInstList != null)
		{
			for (int i = 0; i < m_BaseSkillInstList.Count; i++)
			{
				if (m_BaseSkillInstList[i] == null)
				{
					continue;
				}

				if (m_BaseSkillInstList[i].m_SkillData == null)
				{
					continue;
				}

				if (m_BaseSkillInstList[i].m_SkillData.m_SkillIndex == skillIndex)
				{
					return m_BaseSkillInstList[i];
				}
			}
		}
		
		// ActiveSkill
		if(m_ActiveSkillInstList != null)
		{
			for (int i = 0; i < m_ActiveSkillInstList.Count; i++)
			{
				if (m_ActiveSkillInstList[i] == null)
				{
					continue;
				}
				
				if (m_ActiveSkillInstList[i].m_SkillData == null)
				{
					continue;
				}
				
				if (m_ActiveSkillInstList[i].m_SkillData.m_SkillIndex == skillIndex)
				{
					return m_ActiveSkillInstList[i];
				}
			}
		}
		
		// UltimateSkill
		if(m_UltimateSkillList != null)
		{
			for (int i = 0; i < m_UltimateSkillList.Count; i++)
			{
				if (m_UltimateSkillList[i] == null)
				{
					continue;
				}
				
				if (m_UltimateSkillList[i].m_SkillData == null)
				{
					continue;
				}
				
				if (m_UltimateSkillList[i].m_SkillData.m_SkillIndex == skillIndex)
				{
					return m_UltimateSkillList[i];
				}
			}
		}
		
		// LeaderSkill
		if (m_LeaderSkillInst != null &&
			m_LeaderSkillInst.m_SkillData != null &&
			m_LeaderSkillInst.m_SkillData.m_SkillIndex == skillIndex)
		{
			return m_LeaderSkillInst;
		}

		// CrystalSkill
		if (m_CrystalSkillInst != null &&
			m_CrystalSkillInst.m_SkillData != null &&
			m_CrystalSkillInst.m_SkillData.m_SkillIndex == skillIndex)
		{
			return m_CrystalSkillInst;
		}

        // SuccessorSkill
        if (m_SuccessorSkillInst != null &&
            m_SuccessorSkillInst.m_SkillData != null &&
            m_SuccessorSkillInst.m_SkillData.m_SkillIndex == skillIndex)
        {
            return m_SuccessorSkillInst;
        }


        return null;
	}

	/// <summary>
	/// True only while a cooldown runs, meaning CoolTime is positive and CoolProcTime is below it.
	/// With CoolTime 5, CoolProcTime 3 gives true and 5 gives false; an unknown skill gives false.
	/// </summary>
	public bool IsSkillCool(NSkillData skillData)
	{
		NSkillInstance skillInst = FindSkillInst(skillData);
		if (skillInst != null)
		{
			if (skillInst.CoolTime > 0)
			{
				if (skillInst.CoolProcTime < skillInst.CoolTime)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// A null skill datum falls back to level 1.
	/// </summary>
	public virtual int GetSkillLevel(NSkillData skillData)
	{
		if (skillData != null)
		{
			return GetSkillLevel(skillData.m_SkillIndex);
		}

		return 1;
	}
	
	/// <summary>
	/// The level comes from the player's card; without a player or card it is 1.
	/// </summary>
	public virtual int GetSkillLevel(int skillIndex)
	{
		if (m_Player == null || m_Player.CardInst == null)
		{
			return 1;
		}
		
		return m_Player.CardInst.GetSkillLevel(skillIndex);
	}

	/// <summary>
	/// Returns 0 for a skill this inventory doesn't hold, as GetSkillCoolTime does.
	/// </summary>
	public virtual float GetSkillProcTime(NSkillData skillData)
	{
		NSkillInstance skillInst = FindSkillInst(skillData);
		if (skillInst != null)
		{
			return skillInst.CoolProcTime;
		}

		return 0.0f;
	}

	public virtual float GetSkillCoolTime(NSkillData skillData)
	{
		NSkillInstance skillInst = FindSkillInst(skillData);
		if (skillInst != null)
		{
			return skillInst.CoolTime;
		}
		
		return 0.0f;
	}

	/// <summary>
	/// The cooldown length is computed from the player's ability. A result of 0 or less leaves the
	/// instance untouched, so such skills never start cooling. A missing player or an unknown skill
	/// is ignored.
	/// </summary>
	public virtual void OnSkill(NSkillData skillData)
	{
		if (m_Player == null)
		{
			return;
		}

		NSkillInstance skillInst = FindSkillInst(skillData);
		if (skillInst == null)
		{
			return;
		}

		float coolTime = skillInst.GetSkillCoolTime(m_Player.m_Ability);
		if (coolTime > 0.0f)
		{
			skillInst.Cooling = true;
			skillInst.CoolTime = coolTime;
			skillInst.CoolProcTime = 0.0f;
		}
	}

	/// <summary>
	/// Zeroes the cooldown state of the leader, crystal, successor, active and ultimate instances;
	/// base skills and backups keep theirs.
	/// </summary>
	public virtual void ResetSkillCool()
	{
		// 리더스킬
		if (m_LeaderSkillInst != null)
		{
			m_LeaderSkillInst.Cooling = false;
			m_LeaderSkillInst.CoolTime = 0.0f;
			m_LeaderSkillInst.CoolProcTime = 0.0f;
		}

		// 크리스탈스킬
		if(m_CrystalSkillInst != null)
		{
			m_CrystalSkillInst.Cooling = false;
			m_CrystalSkillInst.CoolTime = 0.0f;
			m_CrystalSkillInst.CoolProcTime = 0.0f;
		}

        // 계승스킬
        if (m_SuccessorSkillInst != null)
        {
            m_SuccessorSkillInst.Cooling = false;
            m_SuccessorSkillInst.CoolTime = 0.0f;
            m_SuccessorSkillInst.CoolProcTime = 0.0f;
        }

        // 일반스킬
		foreach( NSkillInstance skill_inst in m_ActiveSkillInstList)
		{
			if(skill_inst == null)
				continue;
			
			skill_inst.Cooling = false;
			skill_inst.CoolTime = 0.0f;
			skill_inst.CoolProcTime = 0.0f;
		}

		// 궁극기
		foreach( NSkillInstance skill_inst in m_UltimateSkillList)
		{
			if(skill_inst == null)
				continue;
			
			skill_inst.Cooling = false;
			skill_inst.CoolTime = 0.0f;
			skill_inst.CoolProcTime = 0.0f;
		}
	}
	
	// 궁극기, 액티브 스킬만 리턴
	public List<NSkillInstance> GetActiveSkillList()
	{
		// Builds a new list on each call, with ultimate skills first and then active ones, leaving
		// out passive skills and entries without data.
		List<NSkillInstance> newList = new List<NSkillInstance>();
				
		if( m_UltimateSkillList != null )
		{
			for (int i = 0; i < m_UltimateSkillList.Count; i++) 
			{
				if (m_UltimateSkillList[i] != null &&
				    m_UltimateSkillList[i].m_SkillData != null &&
				    m_UltimateSkillList[i].m_SkillData.m_SkillType != NSkillType.Passive) 
				{
					newList.Add(m_UltimateSkillList[i]);
				}
			}
		}

		if( m_ActiveSkillInstList != null )
		{
			for (int i = 0; i < m_ActiveSkillInstList.Count; i++) 
			{
				if (m_ActiveSkillInstList[i] != null &&
				    m_ActiveSkillInstList[i].m_SkillData != null &&
				    m_ActiveSkillInstList[i].m_SkillData.m_SkillType != NSkillType.Passive) 
				{
					newList.Add(m_ActiveSkillInstList[i]);
				}
			}
		}

		return newList;
	}
	
	/// <summary>
	/// Matches by skill data reference. A hit at active index i gives Skill_Active1 plus i, so
	/// index 1 gives Skill_Active1 + 1, and any hit in the ultimate list gives Skill_Ultimate.
	/// Base, leader, crystal and successor slots are not searched, and those give Skill_None.
	/// </summary>
	public NSKillInstType FindSkillSlot(NSkillData skillData)
	{
		if( m_ActiveSkillInstList != null )
		{
			for(int i=0; i<m_ActiveSkillInstList.Count; ++i)
			{
				if(m_ActiveSkillInstList[i].m_SkillData == skillData)
					return (NSKillInstType)(NSKillInstType.Skill_Active1+i);
			}
		}
		
		if( m_UltimateSkillList != null )
		{
			for(int i=0; i<m_UltimateSkillList.Count; ++i)
			{
				if(m_UltimateSkillList[i].m_SkillData == skillData)
					return NSKillInstType.Skill_Ultimate;
			}
		}
		
		return NSKillInstType.Skill_None;
	}
}
