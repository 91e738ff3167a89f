/*
 * Shows a dialog for skipping a run of tutorials, from the tutorial currently in progress up to
 * m_ClearTutoIndex, both ends included. On Start it walks the tutorial data map over that range,
 * adds up the ruby rewards and shows the total as "xN". The skip button collects the tutorial
 * indices in the same range, hands them to the session's skip coroutine and closes the dialog. The
 * go button closes the dialog and, only at the first element of tutorial 15, first advances that
 * tutorial one element. sm_Instance points at the live dialog from Awake until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelSkipTutorialDlg : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no dialog exists.
    /// </summary>
    public static NPanelSkipTutorialDlg sm_Instance;
    public UILabel m_TxTutoReward;
    /// <summary>
    /// Inclusive upper tutorial index for both the reward total and the skip list.
    /// </summary>
    public int m_ClearTutoIndex;

    protected void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Fills the reward label once, when the dialog starts; it is not refreshed later.
        UpdateSkipTutorialDlg();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    private void UpdateSkipTutorialDlg()
    {
        if( m_TxTutoReward != null )
        {
            int RewardCount = 0;
            // The range starts at the tutorial in progress, so with TutoIndex 3 and
            // m_ClearTutoIndex 7 the tutorials 3, 4, 5, 6 and 7 are counted.
            int beginTutoIndex = NTutorialManagerGui.sm_Instance.TutoIndex;
            int endTutoIndex = m_ClearTutoIndex;

            foreach( var tutoItem in NDataManager.sm_Instance.DATA_TUTODATA_MAP )
            {
                // The break relies on the map yielding entries in ascending m_TutoIndex order; an
                // in-range entry that came after a larger index would be missed.
                if( tutoItem.Value.m_TutoIndex > endTutoIndex )
                    break;

                if( tutoItem.Value.m_TutoIndex >= beginTutoIndex )
                {
                    // Looks the entry up again by its index and skips it when no data is found or
                    // it has no reward.
                    NTutoData tutoData = NDataManager.sm_Instance.FindTutoData( tutoItem.Value.m_TutoIndex );

                    if( tutoData != null )
                    {
                        if( tutoData.m_TutoReward != null )
                        {
                            foreach( NRewardData.NRewardBase rewardItem in tutoData.m_TutoReward.m_Rewards )
                            {
                                uint materialIndex = 0;

                                // Only the ruby case adds to RewardCount; every other repository
                                // just picks a wealth data index and leaves the total unchanged.
                                switch( rewardItem.Reposit )
                                {
                                    case NRewardReposit.GoldInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Gold ); break;
                                    case NRewardReposit.RubyInven: { materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Ruby ); RewardCount += rewardItem.GetCount(); } break; // 아이템을 합산한다.
                                    case NRewardReposit.CrystalInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Crystal ); break;
                                    case NRewardReposit.HonorInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Honor ); break;
                                    case NRewardReposit.ScalesInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.DragonScales ); break;
                                    case NRewardReposit.SealInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Seal ); break;
                                    case NRewardReposit.TrophyInven: materialIndex = (uint)NConstants.GetWealthDataIndex( WealthType.Trophy ); break;

                                    default:materialIndex = (uint)tutoData.m_TutoReward.m_RewardIndex; break;
                                }
                            }
                        }
                    }
                }
            }

            // With no ruby rewards in the range the label reads "x0"; two tutorials giving 30 and
            // 50 rubies read "x80".
            m_TxTutoReward.text = string.Format( "x{0}", RewardCount );
        }
    }

    public void OnClick_TutoSkip()
    {
        // 튜토 인덱스의 인벤 업데이트로 인해 0인 경우가 생김 Client error (TTutorialDetail_Submit failed)가 발생
        if( NTutorialManagerGui.sm_Instance != null && NDataManager.sm_Instance != null )
        {
            // Built with the same inclusive range and ascending-order break as the reward total.
            List<uint> tutoList = new List<uint>();

            int beginTutoIndex = NTutorialManagerGui.sm_Instance.TutoIndex;
            int endTutoIndex = m_ClearTutoIndex;

            foreach( var tutoItem in NDataManager.sm_Instance.DATA_TUTODATA_MAP )
            {
                if( tutoItem.Value.m_TutoIndex > endTutoIndex )
                    break;

                if( tutoItem.Value.m_TutoIndex >= beginTutoIndex )
                    tutoList.Add( (uint)tutoItem.Value.m_TutoIndex );
            }

            // The coroutine runs on the session object, so it does not depend on this dialog
            // staying alive after OnClick_Close.
            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TutorialSkip( tutoList ) );
        }

        // Closes even when either manager is missing, in which case nothing is sent.
        OnClick_Close();
    }

    public void OnClick_TutoGo()
    {
        // Advances only when tutorial 15 is at element 0; in every other state the button just
        // closes the dialog.
        if( NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.TutoIndex == 15
            && NTutorialManagerGui.sm_Instance.TutoStepGui != null && NTutorialManagerGui.sm_Instance.TutoStepGui.TutoElementIndex == 0 ) // 첫 스테이지 튜토에서 진행
        {
            // 스킵창에 뜬 스테이지를 눌러준다.
            NTutorialManagerGui.sm_Instance.OnClick_NextTutoElement();
        }

        OnClick_Close();
    }
}
