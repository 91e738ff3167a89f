/*
 * Displays and drives one guild laboratory entry. Assigning LabInfo refreshes the name, icon,
 * shortcut button, ability rows and state buttons. While the research slider is active, Update
 * recomputes the remaining time and progress against server time once per unscaled second. When
 * the time runs out it marks the lab Normal locally and asks NGuildInven to fetch fresh lab info.
 * GetLabOption turns the lab's current and next level into LapOption rows, which are drawn by
 * pooled NGuildTechOptionGui children, and the click handlers check state, authority and castle
 * level before pushing dialogs that receive this same m_LabInfo.
 */
using UnityEngine;
using System;

using System.Collections.Generic;


//==================================================================
// 子赣 Script Name
//==================================================================
public class NGuildTechGuiObj : MonoBehaviour
{
	//------------------------------------------------------------------
	// 诀歹
	//------------------------------------------------------------------
	public UILabel		m_TxTechName;	// 扁贱疙
	public UISprite		m_SpTechPic;	// 傍己 没罚
	public UISlider		m_SlReserch;	// 楼措 惑怕
	public UILabel		m_TxReserch;	// 楼措 矫埃
	/// <summary>
	/// Accumulates unscaled seconds between countdown refreshes. The Research branch of
	/// UpdateGuildTechGuiObj presets it to 1 so the very next Update refreshes at once instead of
	/// waiting a full second.
	/// </summary>
	protected float		m_ReserchProcTime = 0f;

	// 技何飘 肺靛
	public UIToggle		m_TgSelected;	// 急琶 咯乔

	public GameObject	m_BtnShotcut;	// 官肺啊扁 滚瓢

	/// <summary>
	/// Index 0 is shown for Training labs and index 1 for Skill labs. With fewer than two entries
	/// neither image is toggled.
	/// </summary>
	public GameObject[] m_ShotCutImg;

	// 楼措
	public GameObject	m_BtnDev;	// 楼措 滚瓢
	public GameObject	m_BtnAssi;	// 瘤盔 滚瓢

	// 贸过褒傈 技何飘 汲沥
	public UIGrid		m_OptionGrid;
	/// <summary>
	/// Instantiated under m_OptionGrid only when the grid has no inactive child left to reuse.
	/// </summary>
	public GameObject	m_OptionPrefab;	// 稀 return List 抄前 傲胶磐 鉴辑 楷 荐 乐档废

	public GameObject	m_StateObj;
	public UILabel		m_StateText;
	
	/// <summary>
	/// Shared by reference with the develop and assist dialogs, and mutated in Update when research
	/// finishes.
	/// </summary>
	NetGuildLabInfo		m_LabInfo = null;
	//==================================================================
	// 橇肺柏
	//==================================================================
	public NetGuildLabInfo LabInfo
    {
		get { return m_LabInfo; }
		set 
		{ 
			// The refresh runs after the assignment. Assigning null leaves the previous display as
			// it was, because UpdateGuildTechGuiObj returns early on null.
			m_LabInfo = value; 
			UpdateGuildTechGuiObj();
		}
    }

	//------------------------------------------------------------------
	/** MonoBehaviour Interface.
	@param none
	@return none
	*/	
	void Start() 
	{
		// Hidden first so labs that are not researching never show the slider.
		// UpdateGuildTechGuiObj turns it back on only for the Research state.
		if (m_SlReserch != null)
		{
			m_SlReserch.gameObject.SetActive(false);
		}
		UpdateGuildTechGuiObj();
	}

	//------------------------------------------------------------------
	/** MonoBehaviour Interface.
	@param none
	@return none
	*/	
	void Update() 
	{
		// The slider's active flag doubles as the "is researching" switch. The Research branch
		// turns it on and the default branch turns it off, which also stops this countdown.
		if (m_LabInfo != null && m_SlReserch != null &&
			m_SlReserch.gameObject.active == true)
		{
			// Unscaled time keeps the countdown running even when Time.timeScale is changed, for
			// example while paused.
			m_ReserchProcTime += Time.unscaledDeltaTime;
			if (m_ReserchProcTime >= 1.0f)
			{
				m_ReserchProcTime = 0f;

				// Falls back to the device clock when no session exists, so the remaining time may
				// then differ from the server's.
				DateTime serverTimeNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
				// labResearchDate is treated as the completion moment, so a positive span is the
				// time still to go.
				TimeSpan time = m_LabInfo.labResearchDate - serverTimeNow; // 巢篮 矫埃 拌魂

				{
					if (m_TxReserch)
					{
						m_TxReserch.text = NUtil.GetTimeString(time);
					}

					// At zero or below, the state is flipped to Normal locally before the server
					// answers. The refresh then hides the slider, and the return skips the
					// progress math below.
					if (time.TotalSeconds <= 0)
					{
						m_LabInfo.labState = NGuildLabState.Normal;
						UpdateGuildTechGuiObj();

						if (NGuildInven.sm_Instance)
						{
							NGuildInven.sm_Instance.Request_GuildLabInfo(true, m_LabInfo.labType);
						}
						return;
					}

					// The duration is looked up for the level being researched (labLevel + 1) and
					// is used as minutes. Example: allTime 60, completion 12:00 and now 11:30 give
					// a start of 11:00, span 30 minutes, and x = 0.5.
					int allTime = NGuildInven.GuildLabResearchTime(m_LabInfo.labType, (ushort)(m_LabInfo.labLevel + 1));
					DateTime startTime = m_LabInfo.labResearchDate.Subtract(new TimeSpan(0, allTime, 0)); // 矫累矫埃阑 备窍扁...
					TimeSpan span = serverTimeNow - startTime;
					double x = (double)span.TotalMinutes / allTime;
					// The clamp keeps the slider inside 0..1 when the clock is before the derived
					// start (negative x) or past the end.
					m_SlReserch.value = Mathf.Clamp((float)x, 0f, 1f);
				}
			}
		}
	}

	//------------------------------------------------------------------
	/** Gui 诀单捞飘
	@param none
	@return none
	*/
	void UpdateGuildTechGuiObj()
	{
		// Without lab info nothing on the widget is changed.
		if (m_LabInfo == null) return;

		Color color = Color.white;

		// 扁贱疙
		bool bShowBtn = (m_LabInfo.labType == NGuildLaboratory.Training || m_LabInfo.labType == NGuildLaboratory.Skill);
		if (m_BtnShotcut != null)
		{
			m_BtnShotcut.SetActive(bShowBtn);
		}
		if (m_ShotCutImg != null && m_ShotCutImg.Length >= 2)
		{
			if (m_ShotCutImg[0] != null)
            {
				m_ShotCutImg[0].SetActive(m_LabInfo.labType == NGuildLaboratory.Training);
            }
			if (m_ShotCutImg[1] != null)
			{
				m_ShotCutImg[1].SetActive(m_LabInfo.labType == NGuildLaboratory.Skill);
			}
		}

		string labelName = string.Empty;
		// Level 0 shows only the localized name. Level 3 shows "Lv.3 " followed by the text for
		// the key GuildLaboratory_<type>.
		if (m_LabInfo.labLevel > 0)
        {
			labelName = string.Format("Lv.{0} {1}", m_LabInfo.labLevel, NUtil.Localize(string.Format("GuildLaboratory_{0}", m_LabInfo.labType.ToString())));
        }
        else
        {
			labelName = NUtil.Localize(string.Format("GuildLaboratory_{0}", m_LabInfo.labType.ToString()));
		}

        if (m_TxTechName != null)
        {
			m_TxTechName.text = labelName;
		}
		
		// 傍己 没罚
		if (m_SpTechPic != null)
        {
			// The sprite name is the enum name itself, so the atlas needs a sprite named after
			// each lab type.
			m_SpTechPic.spriteName = m_LabInfo.labType.ToString();
			m_SpTechPic.color = color;
        }

		// 贸过 技何飘 获记 积己
		if (m_OptionGrid != null && m_OptionPrefab != null)
        {
			// All rows are deactivated first so they can be reused. Rows beyond the new option
			// count stay hidden.
			NGuiBase.UnActiveChild(m_OptionGrid);

			List<LapOption> options = GetLabOption();
			for (int i = 0; i < options.Count; i++)
            {
				// An inactive pooled row is reused when one exists; otherwise a new row is
				// instantiated from the prefab.
				GameObject objOption = NGuiBase.GetUnActiveChild(m_OptionGrid);
				if (objOption == null)
                {
					objOption = NGuiBase.AddChild(m_OptionGrid.gameObject, m_OptionPrefab, false);
                }

				if (objOption == null) continue;

				objOption.SetActive(true);

				// 技何飘 Gui 诀单捞飘
				NGuildTechOptionGui optionGui = objOption.GetComponent<NGuildTechOptionGui>();
				// A row without the option component is switched back off and skipped.
				if (optionGui == null)
                {
					objOption.SetActive(false);
					continue;
                }

				// next_flag only controls the arrow. An empty next hides both the arrow and the
				// next label inside UpdateGui.
				optionGui.UpdateGui(options[i].current, options[i].next, options[i].next_flag);
			}
			// Gui Update
			m_OptionGrid.Reposition();
		}


		// 惑怕膏烹
		string state = string.Empty;
		NGuildLabState labState = m_LabInfo.labState;
		// The default branch covers Normal and every state other than Research.
		switch (labState)
		{
			default:
				{
					// At the max level the develop button is hidden, since no further level can be
					// researched.
					bool bMaxLab = (m_LabInfo.labLevel >= NConstantsCS.GuildLaboratory.MAX_LABORATORY_LEVEL);

					// Only level 0 gets a message. Higher idle levels leave state empty, so the
					// state object is hidden further down.
					if (m_LabInfo.labLevel == 0)
					{
						state = NUtil.Localize("GuildLaboratory_Undeveloped");
					}

					if (m_SlReserch != null)
					{
						m_SlReserch.gameObject.SetActive(false);
					}

					// MAX 饭骇捞搁 楼措 滚瓢擎 焊捞瘤 臼扁 贸府 ( 饭骇绚焊包急 鸥 Panel俊辑 贸府腹 )
					if (m_BtnDev != null)
					{
						m_BtnDev.SetActive(!bMaxLab);
					}

					if (m_BtnAssi != null)
					{
						m_BtnAssi.SetActive(false);
					}
				}
				break;

			// Research swaps the develop button for the assist button and shows the slider, which
			// re-enables the countdown in Update.
			case NGuildLabState.Research:
				{
					if (m_SlReserch != null)
					{
						m_SlReserch.gameObject.SetActive(true);
					}
					
					if (m_TxReserch != null)
					{
						// Cleared here and filled by Update on its next tick, which comes right
						// away because of the 1.0 preset below.
						m_TxReserch.text = string.Empty;
					}

					// 楼措 抛胶飘俊 荤侩窍扁困秦 殿废 滚瓢 捞亥飘狼 瘤盔滚瓢 唱款促
					if (m_BtnDev != null)
					{
						m_BtnDev.SetActive(false);
					}

					if (m_BtnAssi != null)
					{
						m_BtnAssi.SetActive(true);
					}

					// 扁夯 某教腐磐 楼措 Update() 虐啊篮 楼措檬扁 嘛技俊辑 荐青箭敌
					m_ReserchProcTime = 1.0f;

					// Level 0 research reads as opening the lab, and higher levels read as a
					// rank-up.
					state = (m_LabInfo.labLevel == 0 ? NUtil.Localize("GuildLaboratory_Opeing") : NUtil.Localize("GuildLaboratory_RankUp"));
				}
				break;
		}

		// 惑怕 皋技瘤
		if (m_StateObj != null)
        {
			// The state panel is visible only when a message was chosen above.
			m_StateObj.SetActive(!string.IsNullOrEmpty(state));
        }
		if (m_StateText != null)
        {
			m_StateText.text = state;
        }
	}

	/// <summary>
	/// 楼措飘 太骨府 沥焊
	/// </summary>
	List<LapOption> GetLabOption()
	{
		// Rows are built in display order. When the lab is at max level, next stays empty, so only
		// the current value is shown. Shop and Dungeon add no rows and return an empty list.
		List<LapOption> options = new List<LapOption>();
		bool maxLab = (m_LabInfo.labLevel >= NConstantsCS.GuildLaboratory.MAX_LABORATORY_LEVEL);
		switch (m_LabInfo.labType)
		{
			case NGuildLaboratory.Castle:
				{
					// 牢盔荐( 窃 啊辨篮 巢篮 Lv 1昔 JSON Data)
					LapOption labOption_1 = new LapOption();
					// LAB_ABILITY_Number and LAB_ABILITY_Level are format strings that take the
					// looked-up value as {0}. The result is appended after the ability's label.
					string labValue = string.Format(NUtil.Localize("LAB_ABILITY_Number"), NGuildInven.GetLabAbility_Castle_MaxGuildMember(m_LabInfo.labLevel));
					labOption_1.current = string.Format("{0}{1}", NUtil.Localize("LAB_ABILITY_Castle_Member"), labValue);
					
					if (maxLab == false)
					{
						// The next level is computed as ushort to match the lookup's parameter
						// type.
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						labOption_1.next = string.Format(NUtil.Localize("LAB_ABILITY_Number"), NGuildInven.GetLabAbility_Castle_MaxGuildMember(nextLab));
					}
					options.Add(labOption_1);


					// 鸥巴掂 摹檬
					LapOption labOption_2 = new LapOption();
					labValue = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Castle_Building(m_LabInfo.labLevel));
					labOption_2.current = string.Format("{0}{1}", NUtil.Localize("LAB_ABILITY_Castle_OtherLab"), labValue);

					if (maxLab == false)
					{
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						labOption_2.next = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Castle_Building(nextLab));
					}
					options.Add(labOption_2);
				}
				break;

			case NGuildLaboratory.Training:
				{
					LapOption labOption_1 = new LapOption();
					string labValue = string.Format(NUtil.Localize("LAB_ABILITY_Number"), NGuildInven.GetLabAbility_Training_TrainMemberCnt(m_LabInfo.labLevel));
					labOption_1.current = string.Format("{0}{1}", NUtil.Localize("LAB_ABILITY_Training_Number"), labValue);

					if (maxLab == false)
					{
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						labOption_1.next = string.Format(NUtil.Localize("LAB_ABILITY_Number"), NGuildInven.GetLabAbility_Training_TrainMemberCnt(nextLab));
					}
					options.Add(labOption_1);

					LapOption labOption_2 = new LapOption();
					// The experience row uses the raw number without a Number or Level format, and
					// the next value is likewise a plain number.
					labOption_2.current = string.Format("{0}{1}", NUtil.Localize("LAB_ABILITY_Training_Exp"), NGuildInven.GetLabAbility_Training_ExpPerTime(m_LabInfo.labLevel));

					if (maxLab == false)
					{
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						labOption_2.next = (NGuildInven.GetLabAbility_Training_ExpPerTime(nextLab)).ToString();
					}
					options.Add(labOption_2);
				}
				break;

			case NGuildLaboratory.Shop:
				{
					
				}
				break;

			case NGuildLaboratory.Dungeon:
				{

				}
				break;

			case NGuildLaboratory.Skill:
				{
					LapOption labOption_1 = new LapOption();
					string labValue = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Skill_SkillLevel(m_LabInfo.labLevel));
					labOption_1.current = string.Format("{0}{1}", NUtil.Localize("LAB_ABILITY_Skill_Level"), labValue);

					if (maxLab == false)
					{
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						labOption_1.next = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Skill_SkillLevel(nextLab));
					}
					options.Add(labOption_1);

					// GuildSkillMap 妮讯 巩磊凯 呼免拌 楷 荐 乐绰 老雀 (饭骇浚 胶懦 馆惑等 版快) 讣内靛 檬扁拳
					if (NDataManager.sm_Instance != null && maxLab == false)
					{
						int nextLab = (m_LabInfo.labLevel + 1);
						foreach (KeyValuePair<int, NGuildSkillData> item in NDataManager.sm_Instance.GuildSkillMap)
						{
							NGuildSkillData itemSkill = item.Value;
							if (itemSkill.m_LabEnhance != nextLab)
								continue;

							LapOption labOption_2 = new LapOption();
							labOption_2.current = NUtil.Localize("LAB_ABILITY_OpenSkillAble");
							labOption_2.next = NUtil.Localize(string.Format("LAB_SKILL_{0}", itemSkill.m_GuildSkillType.ToString()));
							// false hides the arrow, so the row reads as "skill X becomes
							// available" rather than as a current-to-next change.
							labOption_2.next_flag = false;
							
							options.Add(labOption_2);
						}
					}
				}
				break;

			case NGuildLaboratory.Door:
			case NGuildLaboratory.Wall:
			case NGuildLaboratory.Tower:
			case NGuildLaboratory.Room:
				{
					LapOption labOption_1 = new LapOption();
					// The gate level is derived from the lab level once. The HP, attack/defense,
					// armor and HP rows below are all looked up by this gate level rather than by
					// lab level.
					int labValue1 = NGuildInven.GetLabAbility_Gate_GateLevel(m_LabInfo.labLevel);
					string labValue = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Gate_GateLevel(m_LabInfo.labLevel));
					labOption_1.current = string.Format("{0}{1}", NUtil.Localize(string.Format("LAB_ABILITY_{0}", m_LabInfo.labType.ToString())), labValue);

					if (maxLab == false)
					{
						ushort nextLab = (ushort)(m_LabInfo.labLevel + 1);
						// The first row's next value comes from the lab level plus one. The rows
						// below instead compute their next values from labValue1 + 1.
						labOption_1.next = string.Format(NUtil.Localize("LAB_ABILITY_Level"), NGuildInven.GetLabAbility_Gate_GateLevel(nextLab));
					}
					options.Add(labOption_1);


					LapOption labOption_2 = new LapOption();
					// The key is "Gate" plus the enum name, for example GateDoor. Its localized
					// text fills the placeholder of the LAB_ABILITY_Castle_HP format.
					string labType = string.Format("Gate{0}", m_LabInfo.labType.ToString());
					labOption_2.current = string.Format("{0}{1}", string.Format(NUtil.Localize("LAB_ABILITY_Castle_Hp"), NUtil.Localize(labType)), NGuildInven.GetLabAbility_Castle_Hp((ushort)labValue1));

					if (maxLab == false)
					{
						labOption_2.next = (NGuildInven.GetLabAbility_Castle_Hp((ushort)(labValue1 + 1))).ToString();
					}
					options.Add(labOption_2);


					// One attack/defense value is computed per level and reused for both the
					// DeckAd and DeckAp rows.
					int labValue1_ADAP = NGuildInven.GetLabAbility_Gate_ADAP((ushort)labValue1);
					int labValue1_ADAP_Next = NGuildInven.GetLabAbility_Gate_ADAP((ushort)(labValue1 + 1));

					LapOption labOption_5 = new LapOption();
					labOption_5.current = string.Format("{0}+{1}", NUtil.Localize("LAB_ABILITY_Castle_DeckAd"), labValue1_ADAP); // 陋绢滚府
					if (maxLab == false)
					{
						labOption_5.next = string.Format("+{0}", labValue1_ADAP_Next.ToString());
					}
					options.Add(labOption_5);


					LapOption labOption_6 = new LapOption();
					labOption_6.current = string.Format("{0}+{1}", NUtil.Localize("LAB_ABILITY_Castle_DeckAp"), labValue1_ADAP); // 陋绢滚府
					if (maxLab == false)
					{
						labOption_6.next = string.Format("+{0}", labValue1_ADAP_Next.ToString());
					}
					options.Add(labOption_6);


					LapOption labOption_7 = new LapOption();
					labOption_7.current = string.Format("{0}+{1}", NUtil.Localize("LAB_ABILITY_Castle_DeckArmor"), NGuildInven.GetLabAbility_Gate_ArmorRegi((ushort)labValue1)); // 救VS
					if (maxLab == false)
					{
						labOption_7.next = string.Format("+{0}", NGuildInven.GetLabAbility_Gate_ArmorRegi((ushort)(labValue1 + 1)));
					}
					options.Add(labOption_7);


					LapOption labOption_8 = new LapOption();
					labOption_8.current = string.Format("{0}+{1}", NUtil.Localize("LAB_ABILITY_Castle_DeckHp"), NGuildInven.GetLabAbility_Gate_Hp((ushort)labValue1));
					if (maxLab == false)
					{
						labOption_8.next = string.Format("+{0}", NGuildInven.GetLabAbility_Gate_Hp((ushort)(labValue1 + 1)));
					}
					options.Add(labOption_8);
				}
				break;
				
		}

		return options;
	}

	//------------------------------------------------------------------
	/** 急琶 滚瓢 努腐
	@param none
	@return none
	*/
	public void OnClick_SelectLab()
	{
		// Shop and Dungeon only show a "coming soon" notice. Every other type is forwarded to the
		// NGuildTechGui singleton, if one exists.
		if (m_LabInfo == null) return;

		// 惑痢, 瘤窍 规 坷乔 救腮
		switch (m_LabInfo.labType)
        {
			case NGuildLaboratory.Shop:
			case NGuildLaboratory.Dungeon:
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Common_ComingSoon"));
				}
				break;

			default:
				{
					if (NGuildTechGui.sm_Instance != null)
					{
						NGuildTechGui.sm_Instance.SelectGuildTechGui(m_LabInfo.labType);
					}
				}
				break;
        }
	}

	/// <summary>
	/// 扁急己惑 眉农
	/// </summary>
	bool CanDevelop()
    {
		// 惯斑技之绰 瘤阂
		if (m_LabInfo.labType != NGuildLaboratory.Castle)
		{
			// The castle is exempt. Other labs compare their own level with the building allowance
			// of the castle's level. Example: castle level 2 yields an allowance of 3, so a lab at
			// level 2 returns false. Without NGuildInven the method returns true.
			if (NGuildInven.sm_Instance != null)
            {
				int castleLevel = 0;
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Castle);
				if (labInfo != null)
                {
					castleLevel = labInfo.labLevel;
				}

				int canLevel = NGuildInven.GetLabAbility_Castle_Building((ushort)castleLevel);
				if (m_LabInfo.labLevel < canLevel)
                {
					return false;
                }
            }
		}

		return true;
	}

	//------------------------------------------------------------------
	/** 楼措 滚瓢 努腐
	@param none
	@return none
	*/
	public void OnClick_Dev()
	{
		// Development can start only from the Normal state. Research in progress or any other
		// state makes the click do nothing.
		if (m_LabInfo.labState != NGuildLabState.Normal)
        {
			return;
        }

		// The permission check is skipped when NGuildInven is missing.
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Laboratory) == false)
        {
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		// 巩颇 技何飘 吝 楼措 饭骇 1 捞惑 楼措啊 脚青 茄 鸥 技何飘捞 乐绰啊
		if (m_LabInfo.labType != NGuildLaboratory.Castle && NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildLabInfo != null)
        {
			for (int i = 0; i < NGuildInven.sm_Instance.GuildLabInfo.Count; ++i)
            {
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.GuildLabInfo[i];
				if (labInfo == null || labInfo.labType == NGuildLaboratory.Castle)
					continue;

				// 扁夯 Option( 牢盔荐, 楼措 矫埃 殿 )捞 乐栏骨肺 楼措吝牢 技何飘 乐栏搁 困努器靛利栏肺 廉咙
				if (labInfo.labState == NGuildLabState.Research)
                {
					string labelName = string.Empty;
					if (labInfo.labLevel > 0)
					{
						labelName = string.Format("Lv.{0} {1}", labInfo.labLevel, NUtil.Localize(string.Format("GuildLaboratory_{0}", labInfo.labType.ToString())));
					}
					else
					{
						labelName = NUtil.Localize(string.Format("GuildLaboratory_{0}", labInfo.labType.ToString()));
					}

					// 巩颇啊 楼措吝牢 铰硼( 漂沥 技何飘 楼措秦具 皋技瘤父 Rule Template 绊妨 { 0:技何飘疙 }瞒 { 0:Lv û }俊辑 )
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), string.Format(NUtil.Localize("LAB_Possible_After_Comp"), labelName));
					return;
				}
            }
        }



		// castleLevel here holds the building allowance, not the raw castle level. Example: with
		// an allowance of 3, a lab at level 3 needs 4 > 3 and is refused. With no castle info the
		// allowance stays 0, so every non-castle lab is refused.
		if (m_LabInfo.labType != NGuildLaboratory.Castle && NGuildInven.sm_Instance != null)
		{
			// 楼措 且 扁阂 饭骇牢瘤 眉农
			int castleLevel = 0;
			if (NGuildInven.sm_Instance != null)
			{
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Castle);
				if (labInfo != null)
				{
					castleLevel = NGuildInven.GetLabAbility_Castle_Building(labInfo.labLevel);
				}
			}

			if (m_LabInfo.labLevel + 1 > castleLevel)
			{
				// 楼措 巩颇 { 0 } 饭骇 急坷 肺瘤 瘤巩扁 ( 技何飘疙俊 技何飘Lv 积绊 饭骇隔 ) = 饭骇渴阿扁 Default绰 Template 绊妨 敲 巴
				// m_labInfo.labLevel + 1   >   labBuildingLv  搁 昏力 沛 加己
				string labelName = string.Format(NUtil.Localize("LAB_Need_Research"), castleLevel + 1, NUtil.Localize(string.Format("GuildLaboratory_{0}", NGuildLaboratory.Castle.ToString())));

				// 巩颇啊 楼措吝牢 铰硼( 漂沥 技何飘 楼措秦具 皋技瘤父 Rule Template 绊妨 { 0:技何飘疙 }瞒 { 0:Lv û }俊辑 )
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), labelName);
				return;
			}
		}



		// The develop dialog is pushed only when none is open. It receives this object's
		// m_LabInfo.
		if (NPanelGuildTechDevelopDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
        {
			GameObject objDevelop = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTechDevelopDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (objDevelop != null)
            {
				NPanelGuildTechDevelopDlg developDlg = objDevelop.GetComponent<NPanelGuildTechDevelopDlg>();
				if (developDlg != null)
                {
					developDlg.GuildLabInfo = m_LabInfo;
				}
            }
        }
	}

	//------------------------------------------------------------------
	/** 楼措 乔家 滚瓢 努腐
	@param none
	@return none
	*/
	public void OnClick_DevCancle()
	{
		// The permission check comes first, so a member without permission sees an error even when
		// nothing is being researched.
		if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.Laboratory) == false)
        {
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
			return;
		}

		if (m_LabInfo.labState == NGuildLabState.Research)
        {
			// The warning names the level being researched (labLevel + 1) and the lab's localized
			// name.
			string labelName = string.Format(NUtil.Localize("LAB_Dev_Cancel_Warring"), (m_LabInfo.labLevel + 1), NUtil.Localize(string.Format("GuildLaboratory_{0}", m_LabInfo.labType.ToString())));
			NMessageBoxYesNo.OpenMessageBoxYesNo(
			labelName,
			new NEventDelegate(this, "SendLabDevelopCancel"),
			null);
		}
	}
	
	/// <summary>
	/// Reached as the yes-callback of the confirmation dialog, registered by this object and the
	/// method name string.
	/// </summary>
	public void SendLabDevelopCancel()
    {
		// The state is checked again because Update may have flipped the lab to Normal while the
		// dialog was open. The request coroutine runs on the NSession object.
		if (m_LabInfo.labState == NGuildLabState.Research && NSession.sm_Session)
        {
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabResearchCancel(m_LabInfo.labType));
		}
	}

	//------------------------------------------------------------------
	/** 楼措 鸥涝 僻瘤 滚瓢 努腐
	@param none
	@return none
	*/
	public void OnClick_Assist()
	{
		// As with development, the assist dialog is pushed only if none is open, and it gets the
		// shared lab info.
		if (NPanelGuildLabAssistDlg.sm_Instance == null && NGuildManager.sm_Instance != null)
        {
			GameObject objAssist = NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildLabAssistDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			if (objAssist != null)
            {
				NPanelGuildLabAssistDlg labAssistDlg = objAssist.GetComponent<NPanelGuildLabAssistDlg>();
				if (labAssistDlg != null)
                {
					labAssistDlg.GuildLabInfo = m_LabInfo;
				}
            }
        }
	}

	//------------------------------------------------------------------
	/** 官肺啊扁 滚瓢 努腐
	@param none
	@return none
	*/
	public void OnClick_ShotCut()
	{
		// Only Training and Skill open a dialog, matching the types for which the shortcut button
		// is shown. Other types do nothing.
		switch (m_LabInfo.labType)
		{
			case NGuildLaboratory.Training:
				if (NGuildManager.sm_Instance != null)
                {
					NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildTrainingDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
                }
				break;

			case NGuildLaboratory.Skill:
				if (NGuildManager.sm_Instance != null)
                {
					NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildSkillLabDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
				}
				break;
		}
	}

	//====================================//
	// class
	//====================================//
	public class LapOption
    {
		/// <summary>
		/// Text for the current level's ability, shown as is.
		/// </summary>
		public string current = string.Empty;
		/// <summary>
		/// The next level's value. An empty string hides the next label and the arrow, as at max
		/// level.
		/// </summary>
		public string next = string.Empty;
		/// <summary>
		/// When false, the next text is shown without the arrow, as in the Skill unlock rows.
		/// </summary>
		public bool next_flag = true;
	}
}
