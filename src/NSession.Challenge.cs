/*
 * Coroutines that build challenge (PvP) request packets, pass them to Send, and apply each
 * response to whichever singleton inventories and GUI panels exist at that moment. Each method
 * fills SendPacket before calling Send and yields once afterwards, without waiting for the
 * response. The work happens in the lambda passed to Send, which reads express.RecvPacket.
 * Process_PvpSelectMatch fills NChallengeInven.SelectMatchList, and Process_PvpRivalInfo later
 * searches that list to attach a rival's cards and formation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NSession : MonoBehaviour
{
	public IEnumerator Process_PvpTierRank(TierGroup tierGroup)
	{
		WebPacket.PvpTierRank express = new WebPacket.PvpTierRank();

		// None is not sent as is: a caller with no tier yet gets the Brons ranking.
		express.SendPacket.tierGroup = (tierGroup == TierGroup.None) ? TierGroup.Brons : tierGroup;

		express.Send(new Action( () =>
		{
			WebPacket.PvpTierRank.Response proto = express.RecvPacket;

			if (NChallengeInven.sm_Instance != null)
			{
				// A missing rank_list is forwarded to OnRecv_PvpRankingLists as null, not as an
				// empty array.
				if(proto.rank_list != null)
					NChallengeInven.sm_Instance.OnRecv_PvpRankingLists(RankingsType.Tier, proto.rank_list.ToArray());
				else
					NChallengeInven.sm_Instance.OnRecv_PvpRankingLists(RankingsType.Tier, null);
			}
			if (NSceneChallengeRootGui.sm_Instance != null)
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpRankingLists();

		}));

		yield return null;
	}

	public IEnumerator Process_PvpHistoryInfo()
	{
		WebPacket.PvpHistoryInfo express = new WebPacket.PvpHistoryInfo();

		express.Send(new Action( () =>
		{
			WebPacket.PvpHistoryInfo.Response proto = express.RecvPacket;

			if(NChallengeHistoryListGui.sm_Instance)
				NChallengeHistoryListGui.sm_Instance.UpdateGuiByPvpHistoryList(proto.pvphistory_list);
		}));

		yield return null;
	}

	public IEnumerator Process_PvpSelectMatch(byte isRuby)
	{
		WebPacket.PvpSelectMatch express = new WebPacket.PvpSelectMatch();

		express.SendPacket.is_ruby = isRuby;

		express.Send(() =>
		{
			WebPacket.PvpSelectMatch.Response proto = express.RecvPacket;

			// Ruby is overwritten from po_ruby only when isRuby is 1; any other value leaves the
			// local balance as it was.
			if(NUserInstance.sm_Instance && isRuby == 1)
				NUserInstance.sm_Instance.Ruby = proto.po_ruby;
			
			if(NChallengeInven.sm_Instance != null)
				NChallengeInven.sm_Instance.RecvSelectMatchList(proto.rival_Info);

			if(NPanelChallengeSelectMatchGui.sm_Instance)
				NPanelChallengeSelectMatchGui.sm_Instance.UpdateMathObjs();

			if(NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
		},
		() =>
		{
			// This second action given to Send closes the select-match panel if it is open; it
			// applies no response data.
			if (NPanelChallengeSelectMatchGui.sm_Instance != null)
				NPanelChallengeSelectMatchGui.sm_Instance.OnClick_Close();
		});
		yield return null;
	}

	public IEnumerator Process_PvpRivalInfo(ulong seq)
	{
		WebPacket.PvpRivalInfo express = new WebPacket.PvpRivalInfo();

		express.SendPacket.rival_seq = seq;

		express.Send(new Action( () =>
		{
			WebPacket.PvpRivalInfo.Response proto = express.RecvPacket;
			if (NChallengeInven.sm_Instance != null && NChallengeInven.sm_Instance.SelectMatchList != null)
			{
				// The entry is matched by the rival's user_seq, and entries without net data are
				// skipped. If nothing matches, the received data is dropped, but the dialog below
				// still opens.
				NChallengeInven.RivalInstance rivalInstance = NChallengeInven.sm_Instance.SelectMatchList.Find(s => s.net != null && s.net.user_seq == seq);

				if (rivalInstance != null)
				{
					rivalInstance.dirty = true;
					rivalInstance.rival_card_list = proto.rival_card_list;
					rivalInstance.fmt = proto.fmt;
					rivalInstance.fmt_lv = proto.fmt_lv;
				}
			}
			// The detail dialog is pushed only when it is not already open, so repeated rival
			// requests reuse one dialog.
			if (NPanelChallengeSelectMatchDetailGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NPanelChallengeSelectMatchDetailGui.prefab", GameLoad.CachingType.Mortality_LoadStep);

		}));

		yield return null;
	}
}
