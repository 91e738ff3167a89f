/*
 * Coroutines that each build one web request packet, call Send with a completion callback, and
 * then yield a single null. All response handling happens inside that callback: it copies server
 * values into client singletons (user, item, card troop, story and survival inventories, stage
 * instance) and then refreshes whichever GUI singletons exist. The callbacks share no state of
 * their own; they read and write the static sm_Instance objects and this session's
 * m_SelectCardGuid. The features covered are skill enhance, skill macro load and save, story info
 * and story start, survival (death temple) start, clear, info, rank and season reward, and troop
 * info, detail, formation, card moves and battle point updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public partial class NSession : MonoBehaviour
{
    #region Skill Enchance Session

    /// <summary>
    /// Sends a skill enhance request for skill index skillidx on the card named by
    /// m_SelectCardGuid. The callback applies the server's gold, removes the used materials from
    /// the local inventory, and writes the new skill level into the enhance scene and the cached
    /// troop card. For devil skills it also writes the devil crystal's enhance point.
    /// </summary>
    public IEnumerator Process_SkillEnhance(int skillidx, bool bDevilCrystal, List<NetUseMaterial> useMaterials)
    {
        // Stays null when bDevilCrystal is false or when no devil crystal is equipped on the
        // selected card.
        NItemInstance devilCrystalItemInst = null;
        if (bDevilCrystal)
        {
            devilCrystalItemInst = NItemInven.sm_Instance.FindItemByEquipType(m_SelectCardGuid, global::NItemType.DevilCrystal);
        }
        WebPacket.SkillEnhance webSender = new WebPacket.SkillEnhance();
        // The selected card guid is held as a string and is converted to the numeric seq the
        // packet expects.
        webSender.SendPacket.base_card_seq = NEncoder.StrToULong(m_SelectCardGuid);
        webSender.SendPacket.base_skill_index = (uint)skillidx;
        // 0 marks "no devil crystal". It is replaced only when a crystal instance was actually
        // found above.
        webSender.SendPacket.devil_item_seq = 0;
        if (devilCrystalItemInst != null)
        {
            webSender.SendPacket.devil_item_seq = devilCrystalItemInst.ItemSeq;
        }
        webSender.SendPacket.use_material = useMaterials;

        webSender.Send(() =>
        {
            WebPacket.SkillEnhance.Response res = webSender.RecvPacket;

            // Gold is overwritten with the server's after_gold, not decremented locally, so client
            // and server cannot drift apart.
            NUserInstance.sm_Instance.Gold = res.after_gold;
            // Consumption is applied locally from the list captured at send time. A stack of 5
            // with UseCount 3 keeps 2. A stack of 5 with UseCount 5 reaches 0 and is removed. Null
            // entries and materials not found in the inventory are skipped.
            foreach (NetUseMaterial useMaterial in useMaterials)
            {
                if (useMaterial == null)
                    continue;

                NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(useMaterial.ItemSeq);
                if (itemInst != null)
                {
                    itemInst.m_ItemCount -= (int)useMaterial.UseCount;
                    if (itemInst.m_ItemCount <= 0)
                    {
                        NItemInven.sm_Instance.RemoveItem(itemInst);
                    }
                }
            }

            // Refreshes the top menu so the new gold figure shows.
            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

            // The level write-back below runs only while the skill enhance scene exists. Without
            // that scene, this callback updates only gold and materials.
            if (NSceneSkillEnhanceRootGui.sm_Instance)
            {
                NSkillInstance skillInstGui = null;
                if ((NSceneSkillEnhanceRootGui.sm_Instance.m_SelectSkill != null)
                     && (NSceneSkillEnhanceRootGui.sm_Instance.m_SelectSkill.SkillInst != null))
                {
                    skillInstGui = NSceneSkillEnhanceRootGui.sm_Instance.m_SelectSkill.SkillInst;
                }
                if (skillInstGui != null)
                {
                    // Convert.ToByte throws OverflowException for values above 255, so the server
                    // level must fit in a byte.
                    skillInstGui.m_SkillLevel = Convert.ToByte(res.after_skill_level); ;
                    NSceneSkillEnhanceRootGui.sm_Instance.m_SelectSkill.SkillInst = skillInstGui;
                    NSceneSkillEnhanceRootGui.sm_Instance.UpdateSkillDesc(skillInstGui);

                    // 서버로부터 result받아서 skill레벨 업그레이드가 성공했다면, 클라 캐싱 데이터도 업그레이드 해줘야 한다.
                    if ((NCardTroopInven.sm_Instance != null) && (NSceneSkillEnhanceRootGui.sm_Instance.m_Player != null) && (NSceneSkillEnhanceRootGui.sm_Instance.m_Player.CardInst != null))
                    {
                        // Looks up the troop inventory's copy of the card shown in the scene. Both
                        // its BaseInfo skill level table and its built skill instance receive the
                        // new level, so other screens do not keep showing the old one.
                        NCardInstance cardInst4SkillEnhance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSceneSkillEnhanceRootGui.sm_Instance.m_Player.CardInst.Card_Seq);
                        if (cardInst4SkillEnhance != null)
                        {
                            cardInst4SkillEnhance.BaseInfo.SetSkillLevel(skillInstGui.m_SkillData.m_SkillIndex, skillInstGui.m_SkillLevel);
                            var skillInst = cardInst4SkillEnhance.GetSkillInst(skillInstGui.m_SkillData);
                            if (skillInst != null)
                            {
                                skillInst.m_SkillLevel = skillInstGui.m_SkillLevel;
                            }
                        }
                    }

                    // Only devil skills touch a devil crystal. The crystal is found by the seq the
                    // server returned and keeps its current grade while its enhance point is
                    // replaced.
                    if (skillInstGui.m_SkillType == NSKillInstType.Skill_Devil)
                    {
                        if (NItemInven.sm_Instance)
                        {
                            NItemInstance devilItemInst = NItemInven.sm_Instance.FindItemByEquipSeq(m_SelectCardGuid, res.devil_item_seq);
                            if (devilItemInst != null)
                            {
                                devilItemInst.SetEnchancePoint(devilItemInst.GetItemGrade(), (int)res.after_enhance_point);
                            }
                        }
                    }

                    // Notice text is the skill name followed by the localized success string.
                    NNotice.OpenNotice(string.Format("{0} {1}", skillInstGui.m_SkillData.GetSkillName(), NUtil.Localize("Skill_Enhance_Success")));
                }
            }
        });

        yield return null;
    }

    #endregion

    #region Skill Macro Session

    /// <summary>
    /// Fetches every saved skill macro and hands the list to NUserInstance. Nothing is loaded when
    /// the response or its list is null.
    /// </summary>
    public IEnumerator Process_SkillMacroInfo()
    {
        WebPacket.SkillMacroInfo webSender = new WebPacket.SkillMacroInfo();
        webSender.Send(() =>
        {
            WebPacket.SkillMacroInfo.Response res = webSender.RecvPacket;
            if ((res != null) && (res.skillmacro_info_list != null))
            {
                NUserInstance.sm_Instance.LoadSkillMacro(res.skillmacro_info_list);
            }
        });



        yield return null;
    }

    /// <summary>
    /// Saves the skill macros for one troop type and troop number. On success, the client cache is
    /// filled from the list that was sent, not from the response. If no cached list exists for that
    /// troop, nothing is stored locally.
    /// </summary>
    public IEnumerator Process_SkillMacroSave(TroopType troopType, NTroopsNo troopNo, List<NetSkillMacroInfo> listSkillMacro)
    {
        WebPacket.SkillMacroSave webSender = new WebPacket.SkillMacroSave();
        webSender.SendPacket.troopType = troopType;
        webSender.SendPacket.troopsNo = troopNo;
        webSender.SendPacket.skillmacro_info_list = listSkillMacro;

        webSender.Send(() =>
        {
            List<NetSkillMacroInfo> oldList = NUserInstance.sm_Instance.GetSkillMacro(troopType, troopNo);
            if (oldList != null)
            {
                // The cached list is cleared and refilled in place, so any other holder of the
                // same list object sees the new contents.
                oldList.Clear();
                oldList.AddRange(webSender.SendPacket.skillmacro_info_list);
            }
        });

        yield return null;
    }

    #endregion

    #region Story Session

    /// <summary>
    /// Requests story info for one chapter and difficulty and passes it to the story inventory
    /// through AddStoryInfoDirty. If the chapter change presentation is currently covering the
    /// screen, it is told to continue with true.
    /// </summary>
    public IEnumerator Process_AdventureStoryInfo(int nChapter, NLevelOfDifficulty difficulty)
    {
        WebPacket.AdventureStoryInfo webSender = new WebPacket.AdventureStoryInfo();
        webSender.SendPacket.chapterIdx = (uint)nChapter;
        webSender.SendPacket.difficulty = difficulty;
        webSender.Send(() =>
        {
            WebPacket.AdventureStoryInfo.Response res = webSender.RecvPacket;
            if ((res.info != null) && (NStoryInven.sm_Instance != null))
            {
                NStoryInven.sm_Instance.AddStoryInfoDirty(res.info);
            }

            if ((NSceneStoryRootGui.sm_Instance != null) && NSceneStoryRootGui.sm_Instance.m_WorldChapterChangePresentGu.Covering)
            {
                NSceneStoryRootGui.sm_Instance.OnNotify_ChapterChangePresent(true);
            }
        });

        yield return null;
    }

    /// <summary>
    /// Makes no request. It only selects the story chapter toggle for the user's last played
    /// chapter, and only when both singletons exist.
    /// </summary>
    public IEnumerator Process_GetStorySaveData()
    {
        if ((NSceneStoryRootGui.sm_Instance != null) && (NUserInstance.sm_Instance != null))
        {
            NSceneStoryRootGui.sm_Instance.SelectChapterToggle(NUserInstance.sm_Instance.LastStoryChapter);
        }

        yield return null;
    }

    /// <summary>
    /// Starts a story stage attempt using the stage index of TryStageData and the selected troop
    /// number, with consecutivelyPlay fixed at 0. The response's game key and check value are
    /// stored on TryGameData, which result requests such as the survival clear send back later.
    /// </summary>
    public IEnumerator Process_StoryStart()
    {
        WebPacket.AdventureStoryStart webSender = new WebPacket.AdventureStoryStart();
        // The stage index is converted with NUtil.IntToUint rather than a raw cast.
        webSender.SendPacket.stage_index = NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
        webSender.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;
        webSender.SendPacket.consecutivelyPlay = 0;

        webSender.Send(() =>
        {
            NStageInstance.sm_Instance.TryGameData.m_GameKey = webSender.RecvPacket.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = webSender.RecvPacket.check;
            // The crystal count is replaced with the server's value.
            NUserInstance.sm_Instance.Crystal = (uint)webSender.RecvPacket.CrystalCount;
            // When this balance check passes, the stamina timestamp is reset to the current server
            // time, calculated as local DateTime.Now plus m_ServerOffsetTime.
            if (NUserInstance.CheckWealthBalance(WealthType.Crystal, 9))
            {
                NUserInstance.sm_Instance.BaseInfo.stamina_update_time = DateTime.Now + NSession.sm_Session.m_ServerOffsetTime;
            }
            if (NPanelTopMenu.sm_Instance)
                NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
            // Old drop flags are cleared before the new drop reward info is applied, so flags from
            // a previous attempt do not carry over.
            NStageInstance.sm_Instance.TryGameData.ClearDropFlag();
            NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Drop, webSender.RecvPacket.drop_reward_info);
            // Runs last, after the game key, check value and drops are in place.
            NStageInstance.sm_Instance.OnProcess_StoryStart();
        });

        yield return null;
    }

    /// <summary>
    /// Reports a survival run's result: the game key from the start request, the play time, the
    /// result, the points and the reached wave. The callback stores the server's totals and ranks,
    /// records the pre-reward experience, applies rewards and switches the game to the clear state.
    /// </summary>
    public IEnumerator Process_SurvivalClear(int survivalPoint, float waitTime, NGameResult gameResult)
    {
        WebPacket.DeathTemplelClearGame webSender = new WebPacket.DeathTemplelClearGame();
        webSender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
        webSender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
        webSender.SendPacket.result.result = gameResult;
        webSender.SendPacket.point = (uint)survivalPoint;
        // The byte cast keeps only the low 8 bits in an unchecked context. For example, wave index
        // 260 would be sent as 4.
        webSender.SendPacket.wave = (byte)NEnemyManager.sm_Instance.m_WaveIndex;
        webSender.Send(() =>
        {
            WebPacket.DeathTemplelClearGame.Response res = webSender.RecvPacket;
            // For EXIT the request is still sent, but the client applies nothing from the
            // response.
            if (gameResult == NGameResult.EXIT)
                return;

            // Result data is reset first. Success is true only for CLEAR; any other result, apart
            // from the early-returned EXIT, counts as a failure.
            NStageInstance.sm_Instance.ResultGameData.Clear();
            NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

            // 서버 데이터 변경
            if (NSurvivalInven.sm_Instance != null)
            {
                // The info is read into a local, updated, and then assigned back. The final
                // assignment is what makes the changes stick if NDeathTempleInfo is a value type.
                NDeathTempleInfo deathTempleData = NSurvivalInven.sm_Instance.m_DeathTempleInfo;
                deathTempleData.SurvivalPoint = res.total_point;
                deathTempleData.m_playTime = res.play_time;
                deathTempleData.m_lastWave = res.wave;
                deathTempleData.m_tierRank = res.tierRank;
                deathTempleData.m_myRank = res.rank;
                NSurvivalInven.sm_Instance.m_DeathTempleInfo = deathTempleData;
                NSurvivalInven.sm_Instance.m_RewardList = res.reward_data_list;
            }

            if (NUserInstance.sm_Instance != null)
            {
                // Experience is recorded before ApplyRewardDatas runs below, so the result data
                // holds the value from before this run's rewards.
                NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
            }
            // 최대 레벨 갱신
            NStageInstance.sm_Instance.ProcWaveLevelUp();

            // The same reward list was stored in m_RewardList above. Here it is copied to an array
            // and applied to the user.
            NUserInstance.ApplyRewardDatas(res.reward_data_list.ToArray());

            if (NGameManager.sm_GameManager != null)
            {
                // The clear state is set only after every data update above, so anything triggered
                // by the state change sees final values.
                NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameClear);
            }
        });

        yield return null;
    }

    /// <summary>
    /// Starts a survival run for stageIndex. The skull count and its update time from the response
    /// are written both to the survival inventory and to the user's skull stamina. The game key and
    /// check value are stored for the clear request, and then the stage instance is notified.
    /// </summary>
    public IEnumerator Process_SurvivalStart(int stageIndex)
    {
        WebPacket.DeathTempleStartGame webSender = new WebPacket.DeathTempleStartGame();
        webSender.SendPacket.stage_index = stageIndex;
        webSender.Send(() =>
        {
            WebPacket.DeathTempleStartGame.Response res = webSender.RecvPacket;
            NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_Skull = res.po_skull;
            NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_SkullLastUpdateTime = res.skull_update_time;
            if (NUserInstance.sm_Instance != null)
            {
                NUserInstance.sm_Instance.SkulStamina = res.po_skull;
                NUserInstance.sm_Instance.BaseInfo.skull_update_time = res.skull_update_time;
            }
            NStageInstance.sm_Instance.TryGameData.m_GameKey = res.game_key;
            NStageInstance.sm_Instance.TryGameData.m_HackCheck = webSender.RecvPacket.check;

            NStageInstance.sm_Instance.OnProcess_SurvivalStart();
        });

        yield return null;
    }

    /// <summary>
    /// Fetches survival info, lets the survival inventory consume the whole response, and then
    /// refreshes the survival select screen if it is open.
    /// </summary>
    public IEnumerator Process_SurvivalInfo()
    {
        WebPacket.DeathTempleInfo webSender = new WebPacket.DeathTempleInfo();
        webSender.Send(() =>
        {
            WebPacket.DeathTempleInfo.Response res = webSender.RecvPacket;
            if (NSurvivalInven.sm_Instance != null)
            {
                NSurvivalInven.sm_Instance.OnProcess_SurvivalInfo(res);
            }

            if (NSceneSurvivalSelectRootGui.sm_Instance != null)
            {
                NSceneSurvivalSelectRootGui.sm_Instance.UpdateGuiBySurvivalInfo();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Requests a survival ranking list of the given type and tier. The type is sent as a byte. The
    /// response list goes to the survival inventory as an array, or as null when the server sent
    /// none, and the select screen is refreshed.
    /// </summary>
    public IEnumerator Process_SurvivalRank(RankingsType type, TierGroup tier = TierGroup.None)
    {
        WebPacket.DeathTempleRank webSender = new WebPacket.DeathTempleRank();
        webSender.SendPacket.type = (byte)type;
        // TierGroup.None is sent as Brons.
        webSender.SendPacket.tier = tier == TierGroup.None ? TierGroup.Brons : tier;
        if (tier != TierGroup.None)
            webSender.SendPacket.tier = tier;

        webSender.Send(() =>
        {
            WebPacket.DeathTempleRank.Response res = webSender.RecvPacket;
            if (NSurvivalInven.sm_Instance != null)
            {
                if (res.rank_list != null)
                {
                    NSurvivalInven.sm_Instance.OnRecv_PvpRankingLists(type, res.rank_list.ToArray());
                }
                else
                {
                    NSurvivalInven.sm_Instance.OnRecv_PvpRankingLists(type, null);
                }
            }

            if (NSceneSurvivalSelectRootGui.sm_Instance != null)
            {
                NSceneSurvivalSelectRootGui.sm_Instance.UpdateGuiBySurvivalInfo();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Claims the survival season reward. The reward table entry is looked up by m_seasonRewardID
    /// and shown in a notice dialog loaded from a prefab path. The reward fields are then zeroed,
    /// the survival info GUI is refreshed, and the post inventory is marked dirty.
    /// </summary>
    public IEnumerator Process_SurvivalSeasonReward()
    {
        WebPacket.DeathTempleReward webSender = new WebPacket.DeathTempleReward();
        webSender.Send(() =>
        {
            WebPacket.DeathTempleReward.Response res = webSender.RecvPacket;

            if (NSurvivalInven.sm_Instance != null)
            {
                NRewardDeathTempleData data = null;
                if (NDataManager.sm_Instance != null)
                {
                    // The lookup must come before both season reward fields are zeroed below, or
                    // the ID would already be 0.
                    data = NDataManager.sm_Instance.FindRewardDeathTempleData((int)NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_seasonRewardID);
                }

                if (data != null && NManagerBase.sm_BaseInstance != null)
                {
                    NSurvivalRewardNoticeGui rewardNotiGui = null;
                    // No dialog is shown if the prefab fails to load or lacks an
                    // NSurvivalRewardNoticeGui component. The reward fields are zeroed either way.
                    GameObject obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/survival/NSurvivalRewardNoticeGuiPreFab.prefab");
                    if (obj != null)
                    {
                        rewardNotiGui = obj.GetComponent<NSurvivalRewardNoticeGui>();
                    }
                    if (rewardNotiGui != null)
                    {
                        rewardNotiGui.UpdateGui(data);
                    }
                }

                NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_seasonReward = 0;
                NSurvivalInven.sm_Instance.m_DeathTempleInfo.m_seasonRewardID = 0;
            }

            if (NSurvivalInfoGui.sm_Instance != null)
            {
                NSurvivalInfoGui.sm_Instance.UpdateGui();
            }

            if (NPostInven.sm_Instance != null)
            {
                NPostInven.sm_Instance.PostDirty = true;
            }
        });

        yield return null;
    }

    /// <summary>
    /// Fetches the card list of one troop. Each valid card is merged into an existing TroopDic
    /// instance or joined as a new one, the master card's BaseInfo is synced, and the hero deck
    /// inventory is updated per card. Afterwards every open troop-related GUI is refreshed.
    /// </summary>
    public IEnumerator Process_TroopsInfo(TroopType troopType, NTroopsNo troopsNo)
    {
        WebPacket.TroopsInfo webSender = new WebPacket.TroopsInfo();
        webSender.SendPacket.troops_type = troopType;
        webSender.SendPacket.troops_no = troopsNo;
        webSender.Send(() =>
        {
            WebPacket.TroopsInfo.Response res = webSender.RecvPacket;

            if (NCardTroopInven.sm_Instance != null)
            {
                if (res.troop_card_list != null)
                {
                    foreach (NetCardInfo card_info in res.troop_card_list)
                    {
                        // A null entry or a card index missing from the data tables is logged and
                        // skipped, and the rest of the list is still processed.
                        if (card_info == null)
                        {
                            Debug.LogError("Process_TroopsInfo NetCardInfo is null");
                            continue;
                        }

                        // 카드 데이터가 없으면 어차피 만들수 없음
                        if (NDataManager.sm_Instance.FindCardData(card_info.card_index) == null)
                        {
                            Debug.LogError("not exist card : card index : " + card_info.card_index);
                            continue;
                        }

                        // An existing instance is updated in place with AppendNetCardInfo, so the
                        // same object stays in the dictionary. Only unseen card seqs create and
                        // join a new instance.
                        NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(card_info.card_seq);
                        if (cardInst == null)
                        {
                            cardInst = new NCardInstance(NCardInfo.ConverToNCardInfo(card_info));
                            NCardTroopInven.sm_Instance.TroopDic.TroopJoin(cardInst);
                        }
                        else
                        {
                            cardInst.AppendNetCardInfo(NCardInfo.ConverToNCardInfo(card_info));
                        }

                        // The master card copy takes this card's BaseInfo only when the seqs match
                        // and the master card is flagged dirty.
                        if (cardInst != null &&
                            NUserInstance.sm_Instance != null &&
                            NUserInstance.sm_Instance.MasterCardInst != null &&
                            NUserInstance.sm_Instance.MasterCardInst.Card_Seq == card_info.card_seq &&
                            NUserInstance.sm_Instance.MasterCardInst.DirtyFlag)
                        {
                            NUserInstance.sm_Instance.MasterCardInst.BaseInfo = cardInst.BaseInfo;
                        }
                        if (NHeroDeckInvenGui.sm_Instance != null)
                        {
                            // 카드 정보로 히어로 덱 인벤 갱신
                            NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInven(cardInst);
                        }
                    }
                }
            }

            // The troop number comes from the packet that was sent, not from the response.
            if (NHeroDeckInfoGui.sm_Instance != null)
            {
                // 카드 정보 갱신 이후 선택된 덱의 번호 변경
                NHeroDeckInfoGui.sm_Instance.UpdateChangeTroopNo(webSender.SendPacket.troops_no);
            }
            // Each GUI below is refreshed only if its singleton exists. The bare checks use
            // Unity's object truth test, which also treats a destroyed object as absent.
            if (NPanelItemViewGui.sm_Instance)
            {
                // 히어로 장착 옵션 보여지는 부분 갱신
                NPanelItemViewGui.sm_Instance.UpdateGuiByTroopsInfo();
            }
            if (NChallengeInfoGui.sm_Instance)
            {
                NChallengeInfoGui.sm_Instance.UpdateGuiByTroopsInfo();
            }

            if (NSurvivalInfoGui.sm_Instance)
            {
                NSurvivalInfoGui.sm_Instance.UpdateGuiByTroopsInfo();
            }

            if (NRoadTrialInfoGui.sm_Instance)
            {
                NRoadTrialInfoGui.sm_Instance.UpdateGuiByTroopsInfo();
            }

            if (NSceneRaidRootGui.sm_Instance)
            {
                NSceneRaidRootGui.sm_Instance.UpdateRaidCardInfo();
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }

            if (NSceneInvadeRootGui.sm_Instance)
            {
                NSceneInvadeRootGui.sm_Instance.UpdateModeGui();
            }

            if (NStartAdventureGameDlg.sm_Instance != null)
            {
                NStartAdventureGameDlg.sm_Instance.UpdateChangeTroopNo();
            }

            if (NStartDailyGameDlg.sm_Instance != null)
            {
                NStartDailyGameDlg.sm_Instance.UpdateChangeTroopNo();
            }

            if (NStartInfiGameDlg.sm_Instance)
            {
                NStartInfiGameDlg.sm_Instance.UpdateChangeTroopNo();
            }

            if (NPanelGameReadyGui.sm_Instance != null)
            {
                NPanelGameReadyGui.sm_Instance.UpdateChangeTroopNo();
            }

            if (NGuildWarAttackDlg.sm_Instance != null)
            {
                NGuildWarAttackDlg.sm_Instance.UpdateChangeTroopNo();
            }

        });

        yield return null;
    }

    /// <summary>
    /// Fetches equipment and skills for one troop's deck. Only cards with DirtyFlag set are filled,
    /// and the flag is cleared afterwards, so a second call leaves those cards untouched. The item
    /// view, hero scene and game ready panel are refreshed at the end.
    /// </summary>
    public IEnumerator Process_TroopsDetailInfo(TroopType troopType, NTroopsNo troopsNo)
    {
        WebPacket.TroopsDetailInfo webSender = new WebPacket.TroopsDetailInfo();
        webSender.SendPacket.troops_type = troopType;
        webSender.SendPacket.troops_no = troopsNo;
        webSender.Send(() =>
        {
            WebPacket.TroopsDetailInfo.Response res = webSender.RecvPacket;

            List<NCardInstance> cardInstList = null;

            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            {
                cardInstList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troopType, troopsNo);
            }

            if (cardInstList != null)
            {
                foreach (NCardInstance inst in cardInstList)
                {
                    if (inst == null)
                        continue;

                    if (inst.DirtyFlag == false)
                        continue;

                    List<NetItemInfo> listEquipItems = null;
                    if (res.equip_items != null)
                    {
                        // FindAll returns an empty list when nothing matches, so a card with no
                        // equipment in the response simply gets no EquipItem calls.
                        listEquipItems = res.equip_items.FindAll((NetItemInfo s) => { return s.card_seq == inst.Card_Seq; });
                    }

                    if (listEquipItems != null)
                    {
                        foreach (NetItemInfo equip_item in listEquipItems)
                        {
                            if (equip_item == null)
                                continue;

                            inst.EquipItem(NItemInfo.ConverToNItemInfo(equip_item));
                        }
                    }

                    List<NetCardSkillInfo> listCardSkill = null;
                    if (res.card_skills != null)
                    {
                        listCardSkill = res.card_skills.FindAll((NetCardSkillInfo s) => { return s.card_seq == inst.Card_Seq; });
                    }

                    if (listCardSkill != null)
                    {
                        // The skill info list is replaced whole. When the response has no
                        // card_skills, the card's existing skills are kept.
                        inst.BaseInfo.card_skill_info = NCardSkillInfo.ConvertToList(listCardSkill);
                    }

                    // Skill instances are rebuilt only after both equipment and skills are
                    // applied, so the rebuild reflects both.
                    inst.BuildSkillInstance(null);
                    inst.DirtyFlag = false;
                }
            }

            if (NPanelItemViewGui.sm_Instance != null)
            {
                // The refresh runs as a coroutine on the item view panel itself.
                NPanelItemViewGui.sm_Instance.StartCoroutine(NPanelItemViewGui.sm_Instance.ReflashPanelItemViewCo());
            }

            if (NSceneHeroRootGui.sm_Instance)
            {
                NSceneHeroRootGui.sm_Instance.UpdateGui();
            }

            if (NPanelGameReadyGui.sm_Instance != null)
            {
                NPanelGameReadyGui.sm_Instance.UpdateTroop();
            }
        });

        yield return null;
    }

    /// <summary>
    /// Changes the camp formation of the troop number that GetTroopNum returns for this troop type.
    /// On success the cached formation is stored, the hero manager's spawn deck list is reset, open
    /// GUIs are refreshed, and a localized notice names the new camp.
    /// </summary>
    public IEnumerator Process_TroopsFormationChange(NFormationType changeFmt, TroopType toopType)
    {
        NTroopsNo troopNo = GetTroopNum(toopType);

        WebPacket.TroopsFormationChange webSender = new WebPacket.TroopsFormationChange();

        // When the troop inventory does not exist, troops_no keeps the packet's default value.
        if (NCardTroopInven.sm_Instance != null)
        {
            webSender.SendPacket.troops_no = troopNo;
        }
        webSender.SendPacket.troops_fmt = changeFmt;
        webSender.SendPacket.troop_type = toopType;
        webSender.Send(() =>
        {
            // troopno는 선택중인 덱번호다.
            if (troopNo == NTroopsNo.TroopsNo_None)
                troopNo = NTroopsNo.TroopsNo_1;

            NCardTroopInven.sm_Instance.SetCampFormation(toopType, troopNo, changeFmt);

            if (NHeroManager.sm_Instance)
            {
                NHeroManager.sm_Instance.SetSpawnDeckList(troopNo, changeFmt, 0);
            }

            if (NPanelGameReadyGui.sm_Instance)
            {
                NPanelGameReadyGui.sm_Instance.UpdateGui(changeFmt);
            }

            if (NPanelHeroCamp.sm_Instance != null)
            {
                NPanelHeroCamp.sm_Instance.UpdateForcus();
            }

            if (NStartChallengeDlg.sm_Instance != null)
            {
                NStartChallengeDlg.sm_Instance.UpdateGui(changeFmt);
            }

            // The as-cast yields null unless the hero scene is the V3 variant, so only that
            // variant updates its camp type.
            var gui = NSceneHeroRootGui.sm_Instance as NSceneHeroV3RootGui;
            if (gui != null)
            {
                gui.UpdateCampType();
            }

            if (NHeroDeckInfoGui.sm_Instance)
            {
                NHeroDeckInfoGui.sm_Instance.ChangeTroopIn();
            }
            if (NSceneInvadeRootGui.sm_Instance != null)
            {
                NSceneInvadeRootGui.sm_Instance.UpdateTroopList();
            }
            NNotice.OpenNotice(string.Format(NUtil.Localize("Message_Formation_ChangeAlarm"), NConstants.GetCampName(changeFmt)));
        });

        yield return null;
    }

    /// <summary>
    /// Moves srcCardInst into slot destTroopPos of one troop. The troop's best battle point after
    /// the move is computed before sending and travels with the request. A null source card returns
    /// without sending anything.
    /// </summary>
    public IEnumerator Process_TroopsCardChange(NCardInstance srcCardInst, TroopType troopType, NTroopsNo toTroopsNo, int destTroopPos, bool printLog = true)
    {
        if (srcCardInst == null)
            yield break;

        WebPacket.TroopsCardChange webSender = new WebPacket.TroopsCardChange();
        webSender.SendPacket.src_card_seq = srcCardInst.BaseInfo.card_seq;
        webSender.SendPacket.troop_type = troopType;
        webSender.SendPacket.troops_no = toTroopsNo;
        webSender.SendPacket.dest_troop_pos = (byte)destTroopPos;

        uint battlePoint = 0;
        if (NCardTroopInven.sm_Instance && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            battlePoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(srcCardInst, troopType, toTroopsNo, destTroopPos);
        }
        webSender.SendPacket.battle_point = battlePoint;

        webSender.Send(() =>
        {
            NCardInstance destCardInst = null;
            List<NCardInstance> deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troopType, toTroopsNo);
            if (deckCardList != null)
            {
                // Finds the card currently in the target slot. The result is null when the slot is
                // empty, and ProcTroopCardChange receives it either way.
                destCardInst = deckCardList.Find((NCardInstance card) => { return card.BaseInfo.GetDeckSlotPos(troopType, toTroopsNo) == (byte)destTroopPos; });
            }

            // This path passes true and the caller's printLog, unlike the batch version, which
            // passes false for both flags.
            ProcTroopCardChange(srcCardInst, destCardInst, troopType, toTroopsNo, destTroopPos, true, printLog);
        });

        yield return null;
    }

    /// <summary>
    /// Applies a batch of slot moves to one troop in a single request. A null or empty list returns
    /// without sending. The callback replays each move in order through ProcTroopCardChange and
    /// then rebuilds the hero manager's spawn list for the troop.
    /// </summary>
    public IEnumerator Process_TroopsCardChangeAll(TroopType troop_type, NTroopsNo troops_no, List<NetTroopCardChange> troopCardChangeList)
    {
        if (troopCardChangeList == null || troopCardChangeList.Count == 0)
            yield break;

        WebPacket.TroopsCardChangeAll webSender = new WebPacket.TroopsCardChangeAll();
        webSender.SendPacket.troop_type = troop_type;
        webSender.SendPacket.troops_no = troops_no;
        webSender.SendPacket.netTroopCardChangeList = troopCardChangeList;

        uint battlePoint = 0;
        if (NCardTroopInven.sm_Instance && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            battlePoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(troopCardChangeList, troop_type, troops_no);
        }
        webSender.SendPacket.battle_point = battlePoint;
        webSender.Send(() =>
        {
            NCardInstance destCardInst = null;
            // The deck list is fetched once before the loop, but each Find reads slot positions
            // fresh, so earlier moves in the batch affect which card later moves find.
            List<NCardInstance> deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(troop_type, troops_no);
            for (int i = 0; i < troopCardChangeList.Count; i++)
            {
                NCardInstance srcCardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(troopCardChangeList[i].src_card_seq);

                if (deckCardList != null)
                {
                    destCardInst = deckCardList.Find((NCardInstance card) => { return card.BaseInfo.GetDeckSlotPos(troop_type, troops_no) == troopCardChangeList[i].dest_troop_pos; });
                }
                // A change whose source card is not in TroopDic is skipped without stopping the
                // batch.
                if (srcCardInst != null)
                {
                    ProcTroopCardChange(srcCardInst, destCardInst, troop_type, troops_no, troopCardChangeList[i].dest_troop_pos, false, false);
                }
            }

            if (NHeroManager.sm_Instance)
            {
                // The DirectDetail flag is cleared while the spawn list is rebuilt, then restored
                // together with the direct detail camera. This happens only if it was set before.
                bool DirectDetail = false;

                if (NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.DirectDetail)
                {
                    NRtHeroManager.sm_RtInstance.DirectDetail = false;
                    DirectDetail = true;
                }

                // m_SpawnTroopsNo is reset to None immediately before SetSpawnDeckList runs for
                // the troop.
                NHeroManager.sm_Instance.m_SpawnTroopsNo = NTroopsNo.TroopsNo_None;
                NHeroManager.sm_Instance.SetSpawnDeckList(troops_no);

                if (DirectDetail && NRtHeroManager.sm_RtInstance != null)
                {
                    NRtHeroManager.sm_RtInstance.SetCameraForDirectDetail();
                    NRtHeroManager.sm_RtInstance.DirectDetail = true;
                }
            }
        });

        yield return null;
    }

    /// <summary>
    /// Sends the best battle point for this troop type to the server. The value stays 0 when the
    /// troop inventory is missing. The empty callback means no client state changes on the
    /// response.
    /// </summary>
    public IEnumerator Process_TroopBattlePointUpdate(TroopType troop_type, NTroopsNo troops_no)
    {
        WebPacket.TroopBattlePointUpdate webSender = new WebPacket.TroopBattlePointUpdate();
        webSender.SendPacket.troop_type = troop_type;
        webSender.SendPacket.troops_no = troops_no;
        uint bestPoint = 0;
        if (NCardTroopInven.sm_Instance && NCardTroopInven.sm_Instance.TroopDic != null)
        {
            bestPoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(troop_type);
        }
        webSender.SendPacket.battle_point = bestPoint;
        webSender.Send(() =>
        {
        });

        yield return null;
    }

    #endregion


}
