/*
 * Handles taps on a character's skill buttons. Depending on the scene stage, a tap opens the skill
 * enhance scene, shows a skill tooltip anchored on the tapped button, or explains that the slot is
 * empty. Setting Player refreshes the buttons by giving each NSkillEnhanceInfo the player's card
 * and copying each slot's skill index onto the matching button's NOnPressSkillGui. Two more
 * handlers show notices about a missing ultimate or devil crystal skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class NSkillInvenGui : MonoBehaviour{
	NPlayer m_Player;
	public NPlayer Player{
			get{
					return m_Player;
			}
			// A non-null player refreshes the buttons at once; assigning null only clears the
			// reference.
			set{
					m_Player = value;
					if(m_Player != null){
							UpdateSkillInvenGui();
					}
			}
	}
	
	public GameObject m_BtnActiveSkill_1;
	public GameObject m_BtnActiveSkill_2;
	public GameObject m_BtnUltimateSkill;
	public GameObject m_BtnLeaderSkill;
	public GameObject m_BtnDevilSkill;	// 악마의 결정 스킬 버튼
	public GameObject m_BtnSuccessorSkill;

	#region Item_Action
	/// <summary>
	/// Each entry names a slot type, and UpdateSkillInvenGui links it to the card and the button
	/// for that slot.
	/// </summary>
	public List<NSkillEnhanceInfo> m_skillList;
	#endregion

	void Awake()
	{
	}
	
	void Start ()
	{
	}
	
	/// <summary>
	/// selected is 1-based and counted from Skill_Active1, so 1 gives Skill_Active1 and 2 gives
	/// Skill_Active1 + 1. Nothing happens without a player and card.
	/// </summary>
	public void OnClick_Skill(int selected){

			if( m_Player == null || m_Player.CardInst == null)
			{
					return;
			}

			int selectedVal = (int)NSKillInstType.Skill_Active1 + (selected-1);
			switch(NSession.sm_Session.CurrentStage)
			{
			// In deck stages a tap leads to enhancing. Core-job cards are refused with a message.
			// A filled slot stores its skill index in the session and switches to the skill
			// enhance scene. An empty ultimate, leader or successor slot shows a notice box, and
			// other empty slots do nothing.
			case NSceneStage.SceneStage_SurvivalDeck:
			case NSceneStage.SceneStage_ChallengeDeck:
			case NSceneStage.SceneStage_Hero:
			case NSceneStage.SceneStage_GuildDeck:
			case NSceneStage.SceneStage_RaidDeck:
			case NSceneStage.SceneStage_RoadTrialDeck:
			case NSceneStage.SceneStage_InfinityDeck:
                    if (m_Player.CardInst.GetJobType() == NJobType.Core)
                    {
                        string msg = NUtil.Localize("Message_Core_SkillEnhance_Not_Name");
                        string btn_msg = NUtil.Localize("Message_Core_SkillEnhance_Not");
                        NOkMessageBox.OpenMessageBox(msg, btn_msg, null);
                        return;
                    }

					NSKillInstType netSelectedVal = (NSKillInstType)selectedVal;
				NSkillInstance net_skillinfo = m_Player.CardInst.GetSkillInst(netSelectedVal);
				if( net_skillinfo != null){
					if(NSession.sm_Session){
							NSession.sm_Session.m_SelectSkillIndex = net_skillinfo.m_SkillData.m_SkillIndex;
					}
					if( NManagerBase.sm_BaseInstance != null){
							NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_SkillEnhance);
					}
				}else{
						string msg = string.Empty;
						switch(netSelectedVal){
						case NSKillInstType.Skill_Ultimate:
								msg = NUtil.Localize("Skill_Enhance_NoneUltimate");
								break;
						case NSKillInstType.Skill_Leader:
								msg = NUtil.Localize("Skill_Enhance_NoneLeader");
								break;
						case NSKillInstType.Skill_Successor:
							msg = NUtil.Localize("Skill_Enhance_NoneSuccessor");
							break;
						}
						if(!string.IsNullOrEmpty(msg)){
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),
																			msg);
						}
				}
				return;
			// In the lottery stage, any open tooltip is closed and a filled slot shows its tooltip
			// on its button; empty ultimate, leader or successor slots get a notice box instead.
			case NSceneStage.SceneStage_Lottery:
					NSKillInstType lotter_selectedVal = (NSKillInstType)selectedVal;
				NSkillInstance lotter_skillinfo = m_Player.CardInst.GetSkillInst(lotter_selectedVal);
				if (lotter_skillinfo != null)
				{
					// skill tool tips
					NTooltip.CloseToolTip();

					// Stays null for slot types not listed below, and the tooltip then opens with
					// no parent.
					GameObject parentGo = null;
					switch ((NSKillInstType)selectedVal)
					{
					case NSKillInstType.Skill_Active1:
						if (m_BtnActiveSkill_1 != null)
						{
							parentGo = m_BtnActiveSkill_1;
						}
						break;
					case NSKillInstType.Skill_Active2:
						if (m_BtnActiveSkill_2 != null)
						{
							parentGo = m_BtnActiveSkill_2;
						}
						break;
					case NSKillInstType.Skill_Ultimate:
						if (m_BtnUltimateSkill != null)
						{
							parentGo = m_BtnUltimateSkill;
						}
						break;
					case NSKillInstType.Skill_Devil:
						if (m_BtnDevilSkill != null)
						{
							parentGo = m_BtnDevilSkill;
						}
						break;
					case NSKillInstType.Skill_Leader:
						if (m_BtnLeaderSkill != null)
						{
							parentGo = m_BtnLeaderSkill;
						}
						break;
					case NSKillInstType.Skill_Successor:
						if (m_BtnSuccessorSkill != null)
						{
							parentGo = m_BtnSuccessorSkill;
						}
						break;
					}

					Vector3 position = new Vector3(0.0f, 100.0f, 0.0f);					
					NTooltip.OpenToolTip(lotter_skillinfo.GetSkillToolTip(m_Player.m_Ability),
						parentGo,
						position,
                        true);
				}
				else
				{
						string msg = string.Empty;
						switch(lotter_selectedVal)
						{
						case NSKillInstType.Skill_Ultimate:
								msg = NUtil.Localize("Skill_Enhance_NoneUltimate");
								break;
						case NSKillInstType.Skill_Leader:
								msg = NUtil.Localize("Skill_Enhance_NoneLeader");
								break;
						case NSKillInstType.Skill_Successor:
							msg = NUtil.Localize("Skill_Enhance_NoneSuccessor");
							break;
						}
						
						if(!string.IsNullOrEmpty(msg))
						{
							NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"),msg);
						}
				}
				return;
			}
		
			// All other stages also show a tooltip, but an empty ultimate, leader or successor
			// slot is explained in a tooltip on the button rather than a message box.
			NSKillInstType invenselectedVal = (NSKillInstType)selectedVal;
				NSkillInstance invenskillinfo = m_Player.CardInst.GetSkillInst(invenselectedVal);
				GameObject parent = null;
				switch((NSKillInstType)selectedVal)
				{
				case NSKillInstType.Skill_Active1:
					if (m_BtnActiveSkill_1 != null)
					{
						parent = m_BtnActiveSkill_1;
					}
					break;

				case NSKillInstType.Skill_Active2:
					if (m_BtnActiveSkill_2 != null)
					{
						parent = m_BtnActiveSkill_2;
					}
					break;

				case NSKillInstType.Skill_Ultimate:
					if (m_BtnUltimateSkill != null)
					{
						parent = m_BtnUltimateSkill;
					}
					break;

				case NSKillInstType.Skill_Devil:
					if (m_BtnDevilSkill != null)
					{
						parent = m_BtnDevilSkill;
					}
					break;

				case NSKillInstType.Skill_Leader:
					if (m_BtnLeaderSkill != null)
					{
						parent = m_BtnLeaderSkill;
					}
					break;

                case NSKillInstType.Skill_Successor:
                    if (m_BtnSuccessorSkill != null)
                    {
                        parent = m_BtnSuccessorSkill;
                    }
                    break;
                }

                // tool tip show
                NTooltip.CloseToolTip();
						// Tooltips appear 100 units above the tapped button. The previous tooltip
						// was already closed just above, even when no new one opens.
						Vector3 tooltipPosition = new Vector3(0.0f, 100.0f,0.0f);
				if (invenskillinfo != null)
				{
						NTooltip.OpenToolTip(invenskillinfo.GetSkillToolTip(m_Player.m_Ability),
												parent,
												tooltipPosition,
                                                true);
				}

				else
				{
						string msg = string.Empty;
						switch(invenselectedVal)
						{
						case NSKillInstType.Skill_Ultimate:
								msg = NUtil.Localize("Skill_Enhance_NoneUltimate");
								break;
						case NSKillInstType.Skill_Leader:
								msg = NUtil.Localize("Skill_Enhance_NoneLeader");
								break;
						case NSKillInstType.Skill_Successor:
							msg = NUtil.Localize("Skill_Enhance_NoneSuccessor");
							break;
						}
						if(!string.IsNullOrEmpty(msg)){
							NTooltip.OpenToolTip(msg, parent, tooltipPosition, true);
						}
				}
		
	}

	/// <summary>
	/// Does nothing in the VisitHero stage. Otherwise the notice uses one text key when the card
	/// has an ultimate instance, and another when it has none or no card is set.
	/// </summary>
	public void OnClick_NoUltiMate()
	{
		if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_VisitHero)
		{
			return;
		}

		bool isLearning = false;
		string message = string.Empty;

		if (m_Player && m_Player.CardInst != null)
		{
			NSkillInstance ultimate = m_Player.CardInst.GetSkillInst(NSKillInstType.Skill_Ultimate);
			if (ultimate != null)
			{
				isLearning = true;
			}
		}

		if (isLearning)
		{
			message = NUtil.Localize("SKill_Enhance_NoUltimate");
		}
		else
		{
			message = NUtil.Localize("Skill_Enhance_NoneUltimate");
		}

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message);
	}

	/// <summary>
	/// Shows the missing devil crystal notice in every stage except VisitHero, Guild and
	/// LotteryCard_10, where the tap is ignored.
	/// </summary>
	public void OnClick_NoneDevilCrystal()
	{
		string message = string.Empty;
		switch(NSession.sm_Session.CurrentStage)
		{
		case NSceneStage.SceneStage_VisitHero:
		case NSceneStage.SceneStage_Guild:
		case NSceneStage.SceneStage_LotteryCard_10:
			return;
		default:
			message = NUtil.Localize("Skill_Enhance_NoneDevilCrystal");

			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), message);
			break;
		}
	}

	/// <summary>
	/// Does nothing without a player and card. Each non-null entry gets the card, and its slot type
	/// picks the button that receives the skill index. Slot types without a case, and entries
	/// lacking a skill instance or data, leave the buttons unchanged.
	/// </summary>
	public void UpdateSkillInvenGui()
	{
		if( m_Player && m_Player.CardInst != null)
			{
				if(m_skillList != null)
				foreach(NSkillEnhanceInfo skillinfo in m_skillList)
					if(skillinfo != null)
					{
						skillinfo.CardInst = m_Player.CardInst;

						NOnPressSkillGui skillGui = null;
						switch(skillinfo.m_SkillType)
						{
						case NSKillInstType.Skill_Leader:	
							skillGui = m_BtnLeaderSkill.GetComponent<NOnPressSkillGui>();
							break;
						case NSKillInstType.Skill_Active1:	
							skillGui = m_BtnActiveSkill_1.GetComponent<NOnPressSkillGui>();
							break;
						case NSKillInstType.Skill_Active2:	
							skillGui = m_BtnActiveSkill_2.GetComponent<NOnPressSkillGui>();
							break;
						case NSKillInstType.Skill_Ultimate:	
							skillGui = m_BtnUltimateSkill.GetComponent<NOnPressSkillGui>();
							break;
						case NSKillInstType.Skill_Devil:
							skillGui = m_BtnDevilSkill.GetComponent<NOnPressSkillGui>();
							break;
						case NSKillInstType.Skill_Successor:
							skillGui = m_BtnSuccessorSkill.GetComponent<NOnPressSkillGui>();
							break;
						}
						if(skillGui != null && skillinfo.SkillInst!=null	&& skillinfo.SkillInst.m_SkillData!=null)
						{
							skillGui.m_SkillIndex = skillinfo.SkillInst.m_SkillData.m_SkillIndex;
						}
					}
			}
	}
}
