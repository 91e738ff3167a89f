/*
 * Coroutines on NSession that each build one WebPacket request, fill in its SendPacket fields, and
 * call Send with a callback that applies the server response to shared client singletons such as
 * NGuildInven, NUserInstance and NCardTroopInven. After applying the response, each callback
 * refreshes whichever GUI panels are currently alive. Each coroutine yields a single frame after
 * calling Send and does not wait for the callback itself, so every state change happens inside the
 * callbacks. The requests cover member grades, guild war results and rewards, membership,
 * laboratory and skill research, card training, guild gold and guild storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Nettention.Proud;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.Networking;
using Newtonsoft.Json;
using WebPacket;

public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Asks the server to set userSeq's guild grade and mirrors the change in the local roster.
	/// When the new grade is Master, the inventory's own GuildGrade and the current master are
	/// first set to Normal. That demotion must run before userSeq is promoted, because
	/// GetMasterUserSeq has to find the old master before the roster contains two masters.
	/// </summary>
	public IEnumerator Process_GuildMemberGradeChange(UInt64 userSeq, NGuildGrade grade)
	{
		WebPacket.GuildMemberGradeChange sender = new WebPacket.GuildMemberGradeChange();
		sender.SendPacket.user_seq = userSeq;
		sender.SendPacket.grade = grade;

		sender.Send(() =>
		{
			WebPacket.GuildMemberGradeChange.Response resPacket = sender.RecvPacket;


			if( NGuildInven.sm_Instance != null )
			{

				if( grade == NGuildGrade.Master )
				{
					NGuildInven.sm_Instance.GuildGrade = NGuildGrade.Normal;

					NGuildInven.sm_Instance.UpdateChangeGuildGrade( NGuildInven.sm_Instance.GetMasterUserSeq(), NGuildGrade.Normal );
				}

				if( NGuildInven.sm_Instance != null )
				{
					NGuildInven.sm_Instance.UpdateChangeGuildGrade(userSeq, grade);

					// Once the roster holds the new grades, GetMaster returns the current master,
					// and its nickname is copied into BaseInfo so guild info displays show that
					// member.
					if( NGuildInven.sm_Instance.MyGuildInst != null && NGuildInven.sm_Instance.MyGuildInst.BaseInfo != null )
					{
						NetGuildMemberInfo tempGuildInfo = NGuildInven.sm_Instance.GetMaster();
						if( tempGuildInfo != null )
						{
							NGuildInven.sm_Instance.MyGuildInst.BaseInfo.guild_master_nickname = tempGuildInfo.user_nickname;
						}
					}
				}

				if( NGuildMemberFrameGui.sm_Instance != null )
				{
					NGuildMemberFrameGui.sm_Instance.UpdateGuildMemberFrameGui();
				
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Fetches the latest guild war result and opens the result dialog with the result and rank
	/// list. CheckEndOfWar is only passed through to that dialog.
	/// </summary>
	public IEnumerator Process_GuildWarResult( bool CheckEndOfWar)
	{
		WebPacket.GuildWarResult sender = new WebPacket.GuildWarResult();

		sender.Send(() =>
		{
			WebPacket.GuildWarResult.Response resPacket = sender.RecvPacket;


			if( NGuildInven.sm_Instance != null )
			{
				// This flag is set before the validity check below, so it is raised even when no
				// result exists.
				NGuildInven.sm_Instance.m_Dirty_WarResultWait = true;
			}

			// A missing result, missing war info or a guild_war_seq of 0 all count as having no
			// result, and a localized notice is shown instead of the dialog.
			if( resPacket.result == null || resPacket.result.guildWarInfo == null || resPacket.result.guildWarInfo.guild_war_seq == 0 )
			{
				NOkMessageBox.OpenMessageBox( NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Guild_War_NotExistResult"), null, string.Empty );
				return;
			}				

			NPanelGuildWarResultlDlg.Open( CheckEndOfWar, resPacket.result, resPacket.rank_list);
		
		});
		yield return null;
	}



	/// <summary>
	/// Claims the guild war reward. The reward index is reset to 0 first, so the reward table,
	/// castle dialog, new marks and rank dialog all redraw from the cleared state.
	/// </summary>
	public IEnumerator Process_GuildWarReward()
	{
		WebPacket.GuildWarReward sender = new WebPacket.GuildWarReward();

		sender.Send(() =>
		{
			WebPacket.GuildWarReward.Response resPacket = sender.RecvPacket;

			// 길드전 보상 
			if(NGuildInven.sm_Instance)
			{
				NGuildInven.sm_Instance.m_GuildWarRewardIndex = 0;
			}

			if(NPanelGuildWarRewardTableDlg.sm_Instance)
			{
				NPanelGuildWarRewardTableDlg.sm_Instance.UpdateGui();
			}	
		

		
			// 새로운 성 표시 업데이트
			if(NPanelGuildCastleDlg.sm_Instance != null)
			{
				NPanelGuildCastleDlg.sm_Instance.UpdateGuildCastleDlg();
			}

			if(NSceneGuildRootGui.sm_Instance)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildWarRankDlg.sm_Instance)
			{
				NPanelGuildWarRankDlg.sm_Instance.UpdateMyGuildRankDlg();
			}

			// The notice is shown whether or not any of the panels above are open.
			NNotice.OpenNotice(NUtil.Localize("Message_GuildWar_Result_Mail"));
		});
		yield return null;
	}	


	/// <summary>
	/// Reloads the player's guild membership and reacts only when the guild sequence actually
	/// changes.
	/// </summary>
	public IEnumerator Process_GuildMyInfoUpdate()
	{
		WebPacket.GuildMyInfoUpdate sender = new WebPacket.GuildMyInfoUpdate();

		sender.Send(() =>
		{
			WebPacket.GuildMyInfoUpdate.Response resPacket = sender.RecvPacket;
			

			if(NGuildInven.sm_Instance)
			{
				// The old value is kept so the comparison below can tell whether membership
				// changed after the overwrite.
				UInt64 guild_seq_before = NGuildInven.sm_Instance.GuildSeq;

				NGuildInven.sm_Instance.GuildSeq = Convert.ToUInt64(resPacket.guild_seq);

				// Only on a change are the join, create, request and lobby dialogs closed and the
				// main guild GUI rebuilt. Calling again with the same guild_seq skips all of this.
				if(NGuildInven.sm_Instance.GuildSeq != guild_seq_before)
				{
					if(NPanelGuildJoinDlg.sm_Instance)
						NPanelGuildJoinDlg.sm_Instance.OnClick_Close();

					if(NPanelGuildCreateDlg.sm_Instance)
						NPanelGuildCreateDlg.sm_Instance.OnClick_Close();

					if(NPanelGuildRequestDlg.sm_Instance)
						NPanelGuildRequestDlg.sm_Instance.OnClick_Close();


					if(NPanelGuildLobbyDlg.sm_Instance)
						NPanelGuildLobbyDlg.sm_Instance.OnClick_Close();


					// A GuildSeq of 0 is handled as having no guild. Cards flagged as sent to the
					// guild are cleared in the troop dictionary, and the guild inventory is
					// emptied.
					if(NGuildInven.sm_Instance.GuildSeq == 0 )
					{

						if(NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
						{
							NCardTroopInven.sm_Instance.TroopDic.ClearCardFlag( NTroopDic.NTroopFlagClear.SendGuild);
						}

						NGuildInven.sm_Instance.Clear();
					}



					// 창
					if(NGuildManager.sm_Instance != null)
					{
						// SetMainGui runs after any clearing above, so the main guild GUI is built
						// from the updated state.
						NGuildManager.sm_Instance.SetMainGui();
					}
				}
			}


			// 길드 정보 갱신
			if(NGuildInfoGui.sm_Instance != null)
			{
				// This refresh and the top bar refresh run on every response, changed or not.
				NGuildInfoGui.sm_Instance.UpdateGui_GuildInfomation();

			}


			// 상단 바 갱신 
			if(NPanelTopMenu.sm_Instance != null)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
		});
		yield return null;
	}



	/// <summary>
	/// Reloads all laboratory entries. completeLab names a lab whose research has just ended, and
	/// NGuildLaboratory.Max is passed when there is none. With Max, no completion notice is shown
	/// and the tech GUI does a full refresh rather than a single-lab one.
	/// </summary>
	public IEnumerator Process_GuildLabInfo( NGuildLaboratory completeLab )
	{
		WebPacket.GuildLabInfo sender = new WebPacket.GuildLabInfo();

		sender.SendPacket.labType = completeLab;

		sender.Send(() =>
		{
			WebPacket.GuildLabInfo.Response resPacket = sender.RecvPacket;
			

			if(NGuildInven.sm_Instance)
			{
				// The whole local lab list is replaced by the server's list before the completion
				// check and the Castle check read it.
				NGuildInven.sm_Instance.UpdateGuildLabinfo(resPacket.labInfoList.ToArray());

				// The finish notice appears only if the returned entry for completeLab is back in
				// the Normal state. For example, an entry for that lab in any other state produces
				// no notice.
				if(resPacket.labInfoList != null && resPacket.labInfoList.Count > 0 && completeLab != NGuildLaboratory.Max) // 개발 연구 완료 
				{
					NetGuildLabInfo completeLabInfo = resPacket.labInfoList.Find(s => s != null && s.labType == completeLab );
					if(completeLabInfo != null && completeLabInfo.labState == NGuildLabState.Normal)
					{
						NNotice.OpenNotice(NUtil.Localize("LAB_Dev_Finish"));
					}
				}

				// 보       급 정보가 없으면 추가 ㅎㅎ
				NetGuildLabInfo baseSupply = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Castle);
				// When the list has no Castle entry, a level 1 Castle entry in the Normal state is
				// appended locally so later lookups for Castle always find one.
				if(baseSupply == null)
				{
					if(NGuildInven.sm_Instance.GuildLabInfo == null)
						NGuildInven.sm_Instance.GuildLabInfo = new List<NetGuildLabInfo>();

					if(NGuildInven.sm_Instance.GuildLabInfo == null)
						NGuildInven.sm_Instance.GuildLabInfo = new List<NetGuildLabInfo>();

					NetGuildLabInfo newSupply = new NetGuildLabInfo();
					newSupply.labType = NGuildLaboratory.Castle;
					newSupply.labLevel = 1;
					newSupply.labState = NGuildLabState.Normal;

					NGuildInven.sm_Instance.GuildLabInfo.Add(newSupply);
				}
			}

			if(NGuildTechGui.sm_Instance != null)
			{
				// If a specific lab just completed, only that lab is redrawn. Otherwise the whole
				// tech GUI is refreshed.
				if(completeLab != NGuildLaboratory.Max)
				{
					NGuildTechGui.sm_Instance.UpdateGuildTechGui(completeLab);
				}
				else
				{
					NGuildTechGui.sm_Instance.UpdateGuildTechGui();
				}
			}
			
			


			if(NGuildTrainingGui.sm_Instance != null)
			{
				NGuildTrainingGui.sm_Instance.UpdateGuildTrainingGui();
			}

			if(NGuildSkillGui.sm_Instance != null)
			{
				NGuildSkillGui.sm_Instance.UpdateGuildSkillGui();
			}

			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Starts research of labType at labLevel. The response carries the guild gold left after
	/// paying and the lab's new entry.
	/// </summary>
	public IEnumerator Process_GuildLabResearch( NGuildLaboratory labType, ushort labLevel )
	{
		WebPacket.GuildLabResearch sender = new WebPacket.GuildLabResearch();

		sender.SendPacket.labType = labType;
		sender.SendPacket.labLevel = labLevel;

		sender.Send(() =>
		{
			WebPacket.GuildLabResearch.Response resPacket = sender.RecvPacket;


			if(NGuildInven.sm_Instance != null)
			{
				NGuildInven.sm_Instance.MyGuildInst.Gold = resPacket.guildGold;

				// An existing entry is updated field by field, so the object already held in
				// GuildLabInfo stays in place. Only when no entry exists is the response object
				// itself added.
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(labType);
				if(labInfo != null)
				{
					labInfo.labType = resPacket.labInfo.labType;
					labInfo.labLevel = resPacket.labInfo.labLevel;
					labInfo.labState = resPacket.labInfo.labState;
					labInfo.labResearchDate = resPacket.labInfo.labResearchDate;
				}
				else
				{
					NGuildInven.sm_Instance.GuildLabInfo.Add(resPacket.labInfo);
				}

				// Update_NewLab recomputes lab new-mark state before the root and lobby GUIs
				// redraw their marks further down.
				NGuildInven.sm_Instance.Update_NewLab();
			}

			if(NGuildTechGui.sm_Instance)
			{
				NGuildTechGui.sm_Instance.UpdateGuildTechGui(labType);
			}

			if(NPanelGuildLaboratoryDlg.sm_Instance)
			{
				NPanelGuildLaboratoryDlg.sm_Instance.UpdateGuildLaboratoryDlg();
			}

			NNotice.OpenNotice(NUtil.Localize("LAB_Dev_Start_Desc"));



 
			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelTopMenu.sm_Instance != null)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

		});
		yield return null;
	}


	/// <summary>
	/// Cancels research for labType and shows a cancel notice.
	/// </summary>
	public IEnumerator Process_GuildLabResearchCancel( NGuildLaboratory labType)
	{
		WebPacket.GuildLabResearchCancel sender = new WebPacket.GuildLabResearchCancel();

		sender.SendPacket.labType = labType;

		sender.Send(() =>
		{
			WebPacket.GuildLabResearchCancel.Response resPacket = sender.RecvPacket;


			if(NGuildInven.sm_Instance)
			{
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(labType);
				if(labInfo != null)
				{
					// Only the state is reset to Normal locally. Level and research date keep
					// their previous values, since the response is not read for them.
					labInfo.labState = NGuildLabState.Normal;
				}

				NGuildInven.sm_Instance.Update_NewLab();
			}


			if(NGuildTechGui.sm_Instance)
			{
				NGuildTechGui.sm_Instance.UpdateGuildTechGui(labType);
			}


			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}
			NNotice.OpenNotice(NUtil.Localize("LAB_Dev_Cancel_Desc"));
		});
		yield return null;
	}


	/// <summary>
	/// Spends player gold and/or ruby to assist labType's research, then copies level, state and
	/// date from the response. If no local entry exists, nothing is added.
	/// </summary>
	public IEnumerator Process_GuildLabReasearchAssist( NGuildLaboratory labType, ushort labLevel, uint gold, uint ruby)
	{
		WebPacket.GuildLabResearchAssist sender = new WebPacket.GuildLabResearchAssist();

		sender.SendPacket.labType = labType;
		sender.SendPacket.labLevel = labLevel;
		sender.SendPacket.spendGold = gold;
		sender.SendPacket.spendRuby = ruby;

		sender.Send(() =>
		{
			WebPacket.GuildLabResearchAssist.Response resPacket = sender.RecvPacket;

			if(NGuildInven.sm_Instance)
			{
				NetGuildLabInfo labInfo = NGuildInven.sm_Instance.FindGuildLabinfo(labType);
				if(labInfo != null)
				{
					labInfo.labLevel = resPacket.labInfo.labLevel;
					labInfo.labState = resPacket.labInfo.labState;
					labInfo.labResearchDate = resPacket.labInfo.labResearchDate;
				}
			}

			if(NGuildTechGui.sm_Instance)
			{
				NGuildTechGui.sm_Instance.UpdateGuildTechGui(labType);
			}

			if(NUserInstance.sm_Instance)
			{
				// Player gold and ruby are overwritten from the response only for the currency
				// actually spent, so a zero amount leaves that balance untouched.
				if( gold > 0 )
				{
					NUserInstance.sm_Instance.Gold = resPacket.userGold;

				}
				if(ruby > 0)
				{
					NUserInstance.sm_Instance.Ruby = resPacket.userRuby;

				}
			}

			if(NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// The assist count uses integer division per currency, and the two counts are summed.
			// Gold worth 2.5 times ASSIST_MIN_PER_GOLD counts as 2, so any remainder is dropped.
			// The lab name comes from the key GuildLaboratory_ followed by the enum name.
			int goldAssistCount = (int)gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
			int rubyAssistCount = (int)ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
			NNotice.OpenNotice(string.Format(NUtil.Localize("Label_LAB_ASSIST_RESULT"),NUtil.Localize(string.Format("GuildLaboratory_{0}", labType.ToString())), goldAssistCount + rubyAssistCount));

		});
		yield return null;
	}

	/// <summary>
	/// Reloads the guild skill list. complete_key names a skill whose research just ended, and the
	/// default 0 means none.
	/// </summary>
	public IEnumerator Process_GuildSkillInfo( UInt32 complete_key = 0)
	{
		WebPacket.GuildSkillInfo sender = new WebPacket.GuildSkillInfo();
		sender.SendPacket.skillSeq = complete_key;

		sender.Send(() =>
		{
			WebPacket.GuildSkillInfo.Response resPacket = sender.RecvPacket;


			if(NGuildInven.sm_Instance)
			{
				// The finish notice needs a non-zero key, a returned list, and the matching entry
				// in the Normal state. After this check, the local list is replaced by the
				// response's list object.
				if(resPacket.guildSkillInfoList != null && complete_key > 0)
				{
					NetGuildSkillInfo completeSkillInfo = resPacket.guildSkillInfoList.Find(s => s != null && s.skillSeq == complete_key );
					bool isComplete = completeSkillInfo != null && completeSkillInfo.skillState == NGuildSkillState.Normal;
					if(isComplete)
					{
						NNotice.OpenNotice(NUtil.Localize("LAB_SKILL_Dev_Finish"));
					}
				}
				// 새로운 정보 표시
				NGuildInven.sm_Instance.GuildSkillInfo = resPacket.guildSkillInfoList;
			}

			if(NGuildSkillGui.sm_Instance != null)
			{
				NGuildSkillGui.sm_Instance.UpdateGuildSkillGui();
			}


			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Spends player gold and/or ruby to assist a guild skill's research. Unlike lab assist, a
	/// missing local entry is added from the response.
	/// </summary>
	public IEnumerator Process_GuildSkillResearchAssist( UInt32 skillSeq, ushort skillLevel, uint gold, uint ruby)
	{
		WebPacket.GuildSkillResearchAssist sender = new WebPacket.GuildSkillResearchAssist();
		sender.SendPacket.skillSeq = skillSeq;
		sender.SendPacket.skillLevel = skillLevel;
		sender.SendPacket.spendGold = gold;
		sender.SendPacket.spendRuby = ruby;


		sender.Send(() =>
		{
			WebPacket.GuildSkillResearchAssist.Response resPacket = sender.RecvPacket;

			if(NGuildInven.sm_Instance)
			{
				// skillSeq is cast to int for lookups. In unchecked context, a value above
				// int.MaxValue becomes negative.
				NetGuildSkillInfo skillInfo = NGuildInven.sm_Instance.FindGuildSkillinfo((int)skillSeq);
				if(skillInfo != null)
				{
					skillInfo.skillLevel = resPacket.guildSkillInfo.skillLevel;
					skillInfo.skillResearchDate = resPacket.guildSkillInfo.skillResearchDate;
					skillInfo.skillState = resPacket.guildSkillInfo.skillState;
				}
				else
				{
					NGuildInven.sm_Instance.GuildSkillInfo.Add( resPacket.guildSkillInfo );
				}		
			}

			if(NGuildSkillGui.sm_Instance)
			{
				NGuildSkillGui.sm_Instance.UpdateGuildSkillGui( (int)skillSeq);

			}

			if(NUserInstance.sm_Instance)
			{
				// Both balances are overwritten from the response regardless of which currency was
				// spent, unlike the lab assist above.
				NUserInstance.sm_Instance.Gold = resPacket.afterGold;
				NUserInstance.sm_Instance.Ruby = resPacket.afterRuby;
			}

			if( NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// The notice is shown only if skill data exists for skillSeq. Its m_GuildSkillType
			// builds the localized name key LAB_SKILL_ followed by the type name.
			NGuildSkillData skillData = NDataManager.sm_Instance.FindGuildSkillData( (int)skillSeq);

			if(skillData != null )
			{
				// The same integer-division count is used as for lab assists: whole multiples of
				// each minimum per currency, summed.
				int goldAssistCount = (int)gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
				int rubyAssistCount = (int)ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;

				// 연구지원 %d회
				NNotice.OpenNotice(string.Format(NUtil.Localize("Label_LAB_ASSIST_RESULT"), NUtil.Localize(string.Format("LAB_SKILL_{0}", skillData.m_GuildSkillType.ToString())), goldAssistCount + rubyAssistCount));
			}
		});
		yield return null;
	}



	/// <summary>
	/// Starts research of a guild skill. The response gives the guild gold left and the skill's new
	/// entry.
	/// </summary>
	public IEnumerator Process_GuildSkillResearch( UInt32 skillSeq, ushort labLevel )
	{
		WebPacket.GuildSkillResearch sender = new WebPacket.GuildSkillResearch();

		sender.SendPacket.skillSeq = skillSeq;
		// The level argument is sent as the packet's skillLevel.
		sender.SendPacket.skillLevel = labLevel;

		sender.Send(() =>
		{
			WebPacket.GuildSkillResearch.Response resPacket = sender.RecvPacket;


			if(NGuildInven.sm_Instance != null)
			{
				NGuildInven.sm_Instance.MyGuildInst.Gold = resPacket.guildGold;
				
				NetGuildSkillInfo skillInfo = NGuildInven.sm_Instance.FindGuildSkillinfo((int)skillSeq);

				if(skillInfo != null)
				{
					skillInfo.skillResearchDate = resPacket.guildSkillInfo.skillResearchDate;
					skillInfo.skillState = resPacket.guildSkillInfo.skillState;
					skillInfo.skillLevel = resPacket.guildSkillInfo.skillLevel;
				}
				else
				{
					NGuildInven.sm_Instance.GuildSkillInfo.Add(resPacket.guildSkillInfo);
				}
				// Update_NewSkill recomputes skill new-mark state before the root and lobby marks
				// are redrawn below.
				NGuildInven.sm_Instance.Update_NewSkill();
			}

			if(NGuildSkillGui.sm_Instance)
			{
				NGuildSkillGui.sm_Instance.UpdateGuildSkillGui( (int)skillSeq);
			}
			NNotice.OpenNotice(NUtil.Localize("LAB_SKILL_Dev_StartDesc"));


			


			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}

			if( NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
		});
		yield return null;
	}


	/// <summary>
	/// Reloads the guild training list, replacing the local list with the response's list object,
	/// then recomputes training new-marks before refreshing the GUIs.
	/// </summary>
	public IEnumerator Process_GuildTrainingInfo()
	{
		WebPacket.GuildTrainingInfo sender = new WebPacket.GuildTrainingInfo();

		sender.Send(() =>
		{
			WebPacket.GuildTrainingInfo.Response resPacket = sender.RecvPacket;


			if(NGuildInven.sm_Instance)
			{
				// The reference is assigned directly, so later Add and Remove calls in
				// Process_GuildCardSendTraining work on this list.
				NGuildInven.sm_Instance.TrainingInfoList = resPacket.trainingInfoList;
				NGuildInven.sm_Instance.Update_NewTraining();
			}

			if(NGuildTrainingGui.sm_Instance != null)
			{
				NGuildTrainingGui.sm_Instance.UpdateGuildTrainingGui();
			}

			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Moves a card into guild training when sendType is non-zero, or takes it out when sendType is
	/// 0. The card, the user flag and the training list are each updated to match.
	/// </summary>
	public IEnumerator Process_GuildCardSendTraining( UInt64 cardSeq, byte sendType )
	{
		WebPacket.GuildCardSendTraining sender = new WebPacket.GuildCardSendTraining();

		sender.SendPacket.cardSeq = cardSeq;
		sender.SendPacket.sendType = sendType;

		sender.Send(() =>
		{
			WebPacket.GuildCardSendTraining.Response resPacket = sender.RecvPacket;

			// The user flag is taken from the response only when sending, not when withdrawing.
			if(NUserInstance.sm_Instance != null && sendType > 0 )
			{
				NUserInstance.sm_Instance.Flag = resPacket.userFlag;
			}

			// The troop inventory and its dictionary are used here without a null check, unlike
			// most singletons in this file.
			NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst( cardSeq );
			if(cardInst != null)
			{
				// On withdrawal, the card's experience is replaced by the server's cardExp, so the
				// local value never accumulates training experience itself.
				cardInst.IsSendTraining = ( sendType ==0 ? false : true);

				if( sendType == 0)
				{
					int tempExp = cardInst.GetTrainingEXP();
					cardInst.m_CardExp = Convert.ToInt32( resPacket.cardExp );
				}

				if(NHeroDeckInvenGui.sm_Instance != null)
				{
					NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession(true);

				}
			}


			if(NGuildInven.sm_Instance)
			{
				// An existing training entry gets the new enter date in either direction. When
				// sending and no entry exists, a new entry is appended.
				NetGuildTrainingInfo trainingInfo = NGuildInven.sm_Instance.FindGuildTraininfo(cardSeq);

				if(trainingInfo != null )
				{
					trainingInfo.trainingEnterDate = resPacket.trainingEnterDate;
				}
				else if( sendType > 0)
				{
					trainingInfo = new NetGuildTrainingInfo();
					trainingInfo.cardSeq = cardSeq;
					trainingInfo.trainingEnterDate = resPacket.trainingEnterDate;

					NGuildInven.sm_Instance.TrainingInfoList.Add(trainingInfo);
				}


				// On withdrawal, the entry is removed after any date update above, and
				// new-training state is then recomputed.
				if( sendType == 0)
				{
					NGuildInven.sm_Instance.RemoveGuildTraininfo(cardSeq);
				}
				NGuildInven.sm_Instance.Update_NewTraining();
			}

			if(NGuildTrainingGui.sm_Instance)
			{
				NGuildTrainingGui.sm_Instance.UpdateGuildTrainingGui(cardSeq);
			}
			
			if(NSceneGuildRootGui.sm_Instance != null)
			{
				NSceneGuildRootGui.sm_Instance.UpdateGuildNewMark();
			}

			if(NPanelGuildLobbyDlg.sm_Instance != null)
			{
				NPanelGuildLobbyDlg.sm_Instance.UpdateGuildNewMark();
			}

			// 상단 바 갱신 
			if( NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Reloads guild gold into MyGuildInst when the guild inventory and its guild instance exist,
	/// then refreshes the top bar.
	/// </summary>
	public IEnumerator Process_GuildGoldInfo()
	{
		WebPacket.GuildGoldInfo sender = new WebPacket.GuildGoldInfo();

		sender.Send(() =>
		{
			WebPacket.GuildGoldInfo.Response resPacket = sender.RecvPacket;
			

			NGuildInstance guildInst = null;
			if(NGuildInven.sm_Instance != null )
			{	
				guildInst = NGuildInven.sm_Instance.MyGuildInst;
			}

			if(guildInst != null)
			{
				guildInst.Gold = resPacket.guild_gold;
			}


			// 상단 바 갱신 
			if(NPanelTopMenu.sm_Instance != null)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Loads the item list of the guild's storage into the guild inventory and redraws the storage
	/// panel if it is open.
	/// </summary>
	public IEnumerator Process_GuildInven(ulong guild_seq)
	{
		WebPacket.GuildInven sender = new WebPacket.GuildInven();

		sender.SendPacket.guild_seq = guild_seq;

		sender.Send(() =>
		{
			WebPacket.GuildInven.Response resPacket = sender.RecvPacket;


			// 인벤토리 갱신
			if(NGuildInven.sm_Instance != null)
			{
				NGuildInven.sm_Instance.UpdateItems(resPacket.item_list, true);
			}


			if(NPanelGuildStorageInvenGui.sm_Instance != null)
			{
				NPanelGuildStorageInvenGui.sm_Instance.UpdateGui();	// 길드 창고 갱신
			}
		});
		yield return null;
	}


	/// <summary>
	/// Deposits materials into guild storage. The player's gold is replaced from the response, and
	/// the deposited counts are subtracted from the local item inventory.
	/// </summary>
	public IEnumerator Process_GuildItemAdd(List<NetUseMaterial> add_item_list)
	{
		WebPacket.GuildItemAdd sender = new WebPacket.GuildItemAdd();

		sender.SendPacket.add_item_list = add_item_list;

		sender.Send(() =>
		{
			WebPacket.GuildItemAdd.Response resPacket = sender.RecvPacket;

			// 로컬 골드 값 변경
			if(NUserInstance.sm_Instance != null)
			{
				// po_gold from the response replaces the player's gold before the top bar refresh
				// below reads it.
				NUserInstance.sm_Instance.Gold = resPacket.po_gold;
			}			


			// The loop reads the list back from SendPacket, which holds the add_item_list passed
			// in, and skips null entries.
			for(int i = 0; i < sender.SendPacket.add_item_list.Count; i++)
			{
				NetUseMaterial item = sender.SendPacket.add_item_list[i];
				if(item == null)
				{
					continue;
				}
				
				// 아이템 소모 처리 
				if(NItemInven.sm_Instance != null)
				{
					// Each item's count drops by its UseCount. The item is looked up by the string
					// form of ItemSeq.
					NItemInven.sm_Instance.UpdateItemSubCount(item.ItemSeq.ToString(), (int)item.UseCount );
				}
			}


			// 인벤 창 갱신
			if(NPanelGuildStorageInvenGui.sm_Instance != null)
			{
				NPanelGuildStorageInvenGui.sm_Instance.UpdateGui();
			}

			if(NPanelTopMenu.sm_Instance != null)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}
			if(NPanelItemInvenGui.sm_Instance)
			{
				NPanelItemInvenGui.sm_Instance.UpdateItemInvenGuiBySession();
			}

			
			// 다시 받아오기
			if(NGuildInven.sm_Instance != null)
			{
				// Both callbacks end by calling Request_StorageInven, so guild storage is reloaded
				// from the server whichever way the request ends.
				NGuildInven.sm_Instance.Request_StorageInven();
			}
		},
		()=>{
			// 실패하면   
			if(NGuildInven.sm_Instance != null)
			{
				NGuildInven.sm_Instance.Request_StorageInven();
			}
		});
		yield return null;
	}
}
