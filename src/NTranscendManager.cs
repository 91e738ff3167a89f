/*
 * Manages the transcendence scene and its stage stack. Start pushes the transcend stage, and the
 * back button pops it to return. Transcend checks the material, level and stones and opens a
 * confirmation box. That box invokes SendPacketHeroTranscend by name, which checks gold, opening
 * an exchange dialog that calls back the same method when gold is short. It then spends the stones
 * and starts the transcend coroutine on the session.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NTranscendManager : NManagerBase
{
    public static NTranscendManager sm_Instance = null;

	protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if (NSession.sm_Session)
        {
            // The old current stage is stored before it is overwritten, then the new stage is
            // pushed for ChangeToPreSceneStage to pop.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Transcend;
            NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
        }

        // Empties the list that SendPacketHeroTranscend later fills with the material card.
        NSession.sm_Session.m_SelectCardInstList.Clear();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void ChangeToPreSceneStage()
    {
        // Ignored while a screen fade is running.
        if (IsScreenFadePresent())
            return;

        if (null != NSession.sm_Session)
        {
            // Pops the stage pushed in Start to go back.
            NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        }
        LoadToSceneStage();
    }

    public void ChangeToTranscendPresent()
    {
        if (IsScreenFadePresent())
            return;

        NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_TranscendPresent;
        LoadToSceneStage();
    }

    public void Transcend()
    {
        // Checks run in order and stop at the first failure with a message: material chosen, below
        // the absolute level cap, at the card's current max level, enough stones.
        if (null == NSceneTranscendRootGui.sm_Instance || null == NSceneTranscendRootGui.sm_Instance.m_MaterialCard
			|| null == NSceneTranscendRootGui.sm_Instance.m_MaterialCard.Card_Inst)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_HeroTrans_NeedMaterialErr_Name"), NUtil.Localize("Message_HeroTrans_NeedMaterialErr"));
            return;
        }
        if (NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst.Level >= NConstantsCS.ExpDefine.CARD_MAX_LEVEL)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0001"));
            return;
        }

        // Together with the check above, only a card at its current max level and still below the
        // absolute cap can pass.
        if (NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst.Level < NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst.MaxLevel)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Transcend_0002"));
            return;
        }

		int needStoneCount = NSceneTranscendRootGui.sm_Instance.NeedTransStoneCnt; // 필요한 카드 각성석 개수
		int nItemCount = 0;
		if (NItemInven.sm_Instance)
		{
			nItemCount = NItemInven.sm_Instance.GetNetUseMaterialsCount(NItemType.TranscendenceStone);
		}
		// When no stones are needed, any stone count passes.
		if (nItemCount < needStoneCount) {
			NOkMessageBox.OpenMessageBox (NUtil.Localize ("Label_Common_Notify"), NUtil.Localize ("Message_HeroTrans_NeedStoneErr"));
			return;
		}

		// The Yes button calls SendPacketHeroTranscend by name on this object.
		NYNMessageBox.OpenMessageBox(NUtil.Localize("Message_HeroTrans_TransChk_Name"), NUtil.Localize("Message_HeroTrans_TransChk"), this, "SendPacketHeroTranscend" );
    }
        
    /// <summary>
    /// Repeats the slot checks because it runs later, from a dialog callback, after the screen may
    /// have changed.
    /// </summary>
    public void SendPacketHeroTranscend()
    {
        if (null == NSceneTranscendRootGui.sm_Instance)
            return;

        if (null == NSceneTranscendRootGui.sm_Instance.m_OwnerCard || null == NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst)
            return;

        if (null == NSceneTranscendRootGui.sm_Instance.m_MaterialCard || null == NSceneTranscendRootGui.sm_Instance.m_MaterialCard.Card_Inst)
            return;

		// 필요한 골드와 보유골드 비교후 모자라면 루비로 교환
		int gold = NSceneTranscendRootGui.sm_Instance.GetNeedGold();
		// When gold is short, the exchange dialog is given this same method name, so the send can
		// be retried after rubies are converted.
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, gold))
		{
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)gold, this, "SendPacketHeroTranscend", null);
			return;
		}

        NSession.sm_Session.m_SelectCardInstList.Clear();
        // The session's selection list holds only the material card.
        NSession.sm_Session.m_SelectCardInstList.Add(NSceneTranscendRootGui.sm_Instance.m_MaterialCard.Card_Inst);


		int needStoneCount = NSceneTranscendRootGui.sm_Instance.NeedTransStoneCnt; // 필요한 카드 각성석 개수
		List<NetUseMaterial> materialList = new List<NetUseMaterial> ();
		if (needStoneCount > 0) {
			List<NItemInstance> itemList = NItemInven.sm_Instance.FindItemInstListByType (NItemType.TranscendenceStone);
			if (null != itemList && itemList.Count > 0) {
				// 개수가 적은순으로 소팅
				itemList.Sort((s1, s2) => {
					if (s1.m_ItemCount > s2.m_ItemCount)
					{
						return 1;
					}
					else if (s1.m_ItemCount < s2.m_ItemCount)
					{
						return -1;
					}
					return 0;
				});

				// Example: 5 stones needed from stacks of 2, 4 and 10 takes all 2, then 3 of the
				// 4, and stops before the 10.
				for (int i = 0; i < itemList.Count; i++) {
					if (needStoneCount <= 0) {
						break;
					}

					var item = itemList [i];
					if (item == null) {
						continue;
					}

					// 재료 넣기
					NetUseMaterial useMaterial = new NetUseMaterial ();
					useMaterial.ItemSeq = item.ItemSeq;

					// Takes only what is still needed from this stack, or the whole stack and
					// carries the rest forward.
					if (needStoneCount <= item.m_ItemCount) {
						useMaterial.UseCount = (uint)needStoneCount;
						needStoneCount = 0;
					} else {
						useMaterial.UseCount = (uint)item.m_ItemCount;
						needStoneCount -= item.m_ItemCount;
					}

					materialList.Add (useMaterial);
				}
			}
		}


        // Sends the owner guid, material guid and stone list through a session coroutine.
        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardTranscend(NSceneTranscendRootGui.sm_Instance.m_OwnerCard.Card_Inst.m_CardGuid, NSceneTranscendRootGui.sm_Instance.m_MaterialCard.Card_Inst.m_CardGuid, materialList));
    }
}
