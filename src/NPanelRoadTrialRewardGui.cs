/*
 * Fills the road trial battle result panel. Set_Result branches on whether the battle succeeded.
 * On a win it plays the win sound, shows the cleared round and shows and rebuilds the reward list.
 * On a loss it plays the lose sound, shows the next round with a failure text and hides the reward
 * grid. It then places an icon for each deck player in that player's troop slot widget. Cards
 * whose road trial hp rate is zero are withdrawn, first from the player list and then from the
 * road trial deck list. The buttons are enabled last, which is what lets OnClick_RewardNext move
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public class NPanelRoadTrialRewardGui : NPanelRewardGui
{
    public NPanelRoadTrialRewardDlg m_RoadTrialRewardDlg;

    public GameObject m_objIcon;
    public GameObject[] m_wgtIcon;

    public UILabel m_TxRound;
    public UILabel m_TxResult;

    public AudioClip m_WinSound;
    public AudioClip m_LoseSound;

    protected List<NUpdateCardInstInfo> m_UpdateCardInfo = new List<NUpdateCardInstInfo>();

    protected override void Set_Result()
    {
        base.Set_Result();

        if (NStageInstance.sm_Instance.ResultGameData.Success == true)
        {
            if (NAudioManager.sm_Instance != null && m_WinSound != null)
            {
                NAudioManager.sm_Instance.PlayMusic(m_WinSound);
            }

            // A win shows stageClearIndex as is; a loss shows one more. For example,
            // stageClearIndex 4 shows 4 after a win and 5 after a loss.
            int gate = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex;

            if (m_TxRound != null)
            {
                m_TxRound.text = gate.ToString();
            }

            if (m_TxResult != null)
            {
                m_TxResult.gameObject.SetActive(false);
            }

            if( m_RoadTrialRewardDlg != null && m_RoadTrialRewardDlg.mGrid != null )
            {
                m_RoadTrialRewardDlg.mGrid.gameObject.SetActive( true );
            }

            if( m_RoadTrialRewardDlg != null )
            {
                // Rebuilt after the grid is reactivated, so the reward slots are added to a
                // visible grid.
                m_RoadTrialRewardDlg.UpdateRoadTrialRewardDlg();
            }
        }
        else
        {
            if (NAudioManager.sm_Instance != null && m_LoseSound != null)
            {
                NAudioManager.sm_Instance.PlayMusic(m_LoseSound);
            }

            int gate = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1;

            if (m_TxRound != null)
            {
                m_TxRound.text = gate.ToString();
            }

            if (m_TxResult != null)
            {
                m_TxResult.gameObject.SetActive(true);
                // The failure text receives the round number as its first format argument.
                m_TxResult.text = string.Format( NUtil.Localize( "Label_RoadTrial_Reward_Fail" ), gate );
            }

            if( m_RoadTrialRewardDlg != null && m_RoadTrialRewardDlg.mGrid != null )
            {
                m_RoadTrialRewardDlg.mGrid.gameObject.SetActive( false );
            }
        }

        if (NDeckManager.sm_Instance != null && m_wgtIcon != null && m_objIcon != null)
        {
            List<NPlayer> playerList = NDeckManager.sm_Instance.GetPlayerList();
            for (int i = 0; i < playerList.Count; ++i)
            {
                NPlayer player = playerList[i];
                if (player == null || player.CardInst == null)
                {
                    continue;
                }

                // Deck slot positions are 1-based, and subtracting one gives the m_wgtIcon index.
                // Slot 0, slots past the array and empty widgets are skipped.
                int nReal = player.CardInst.GetDeckSlotPos(TroopType.Troop_RoadTrial) - 1;
                // 검증
                if (nReal < 0 || nReal >= m_wgtIcon.Length || m_wgtIcon[nReal] == null)
                {
                    continue;
                }

                // A new icon is instantiated under the widget on every call; nothing here removes
                // earlier icons.
                GameObject card = NGuiBase.AddChild(m_wgtIcon[nReal], m_objIcon, false);
                NUpdateCardInstInfo updateCardInfoScript = card.GetComponent<NUpdateCardInstInfo>();
                if (updateCardInfoScript != null)
                {                    
                    updateCardInfoScript.Card_Inst = player.CardInst;
                    updateCardInfoScript.SetShowHpMana(true);
                }

                // A player card whose hp rate reads zero as a byte is withdrawn from the road
                // trial troop.
                if((byte)player.CardInst.BaseInfo.road_trial_hp_rate == 0 && NCardTroopInven.sm_Instance != null)
                {
                    // 내부적으로 참가 부대에 의해 철수
                    ProcTroopCardChange(player.CardInst, TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
                }
            }
        }

        // NDeckManager 에서 왜 제약을 걸엇는지 모르겠지만 NCardTroopInven을 이용해 직접 읽어옴
        var deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
        var playerListLocal = NDeckManager.sm_Instance.GetPlayerList();

        // 로얄로드 대기덱에 있는 카드 중 소멸된 카드 소환 해제
        for (int i = 0; i < deckCardList.Count; ++i)
        {
            var cardInst = deckCardList[i];
            if (cardInst == null)
            {
                continue;
            }

            if ((byte)cardInst.BaseInfo.road_trial_hp_rate == 0)
            {
                // 내부적으로 참가 부대에 의해 철수
                ProcTroopCardChange(cardInst, TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
            }
        }

        SetActive_ButtonContainer(true);
    }

    // 카드 부대 변경 시 NCardTroopInven, NCardInfo 모두 갱신 필요!
    private void ProcTroopCardChange(NCardInstance srcCardInst, TroopType troopType, NTroopsNo toTroopsNo)
    {
        // The troop dictionary and the card's own troop info are updated together, so both stores
        // agree. If the card has no troop info of this type left, TroopJoin runs.
        NCardTroopInven.sm_Instance.TroopDic.Withdraw(srcCardInst, toTroopsNo);
        srcCardInst.BaseInfo.RemoveCardTroopInfo(troopType, toTroopsNo);
        
        if (srcCardInst.BaseInfo.FindCardTroopInfo(troopType) == null)
        {
            NCardTroopInven.sm_Instance.TroopDic.TroopJoin(srcCardInst);
        }
    }

    public override void OnClick_RewardNext()
    {
        // Only acts once Set_Result has enabled the button container.
        if (m_ButtonContainer != null && m_ButtonContainer.gameObject.activeSelf == true)
        {
            if( NGameManager.sm_GameManager != null )
            {
                NGameManager.sm_GameManager.ChangePreStage();
            }
        }
    }
}
