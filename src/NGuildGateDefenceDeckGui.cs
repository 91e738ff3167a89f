/*
 * Fills a scroll view with the cards defending one gate of the enemy guild's castle in the current
 * guild war. The enemy guild sequence comes from NGuildInven's war instance, and that guild's
 * castle troop dictionary supplies the deck for the gate. Each non-null card gets a list item
 * whose NUpdateCardInstInfo receives it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGuildGateDefenceDeckGui : NAddScrollViewItem {
    #region mono

    protected override void Start() {
    }

    #endregion

    public void UpdateGateDefenceDeckGui(NGuildGate guildGate) {
        // 덱 정보.

        ulong soldier_seq = 0;
        // 내가 해당 길드에 방어팀을 보내는 입장이라면 적 길드의 목록을 보여준다 여기서는 원정포스 정보를 보여주지 않는다.  
        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildWarInst != null) {
            // Without a war instance the sequence stays 0, and 0 is still looked up below.
            soldier_seq = NGuildInven.sm_Instance.GuildWarInst.NetGuildWarInfo.enemy_guild_seq;
        }

        List<NCardInstance> deckData = null;
        NGuildInstance guildInst = null;

        if (NGuildInven.sm_Instance != null)
            guildInst= NGuildInven.sm_Instance.Find_GuildInst(soldier_seq);

        // Clearing comes before the deck lookup, so a missing war, guild or deck leaves an empty,
        // repositioned list.
        ClearScrollView();

        if (guildInst != null && guildInst.GuildCastleInst != null)
            deckData = guildInst.GuildCastleInst.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, (NTroopsNo)guildGate);

        if (null != deckData) {
            for (int i = 0; i < deckData.Count; i++) {
                if (null == deckData[i])
                    continue;

                GameObject new_go = AddItemSelf();

                if (null != new_go) {
                    NUpdateCardInstInfo item_gui = new_go.GetComponent<NUpdateCardInstInfo>();

                    if (null != item_gui) {
                        item_gui.Card_Inst = deckData[i];
                    }
                }
            }
        }

        RePosition();
    }
}
