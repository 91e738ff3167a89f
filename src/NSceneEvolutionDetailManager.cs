/*
 * Builds the evolution chain scene for the selected card. It fills three ordered slots, lowest to
 * highest stage, from the card's demote and promote links. Start pushes its own stage onto the
 * session stack, and ChangeToPreSceneStage pops it to go back. BuildScene is called by the root
 * GUI's Start, creates a card instance and player for each filled slot, and then calls
 * SpawnCardEnd on that GUI so it can show the slot info.
 */
using UnityEngine;

public class NSceneEvolutionDetailManager : NManagerBase 
{
    public static NSceneEvolutionDetailManager  sm_Instance = null;

    public NPlayer[]                            m_EvolutionPlayers = null;
    private NCardData[]                         m_CardDatas = null;
    private NCardData                           m_MainCardData = null;

    /// <summary>
    /// Index 0 is the lowest stage and index 2 the highest, matching m_CardDatas and the player
    /// order.
    /// </summary>
    protected NCardInstance[]                   m_CardInstList = null;
    public NCardInstance[] CardInstList
    {
        get { return m_CardInstList;    }
    }
    
    protected override void Awake ()
    {
        base.Awake();

        sm_Instance = this;

        // Both arrays are fixed at three slots. BuildScene fills at most that many.
        m_CardInstList = new NCardInstance[3];
        m_CardDatas = new NCardData[3];
    }

    protected override void Start()
    {
        base.Start();

        sm_Instance = this;

        if( NSession.sm_Session )
        {
            NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_PromoteDetail;
            // The pushed stage is what ChangeToPreSceneStage later pops to return.
            NSession.sm_Session.PushSceneStage( NSession.sm_Session.CurrentStage );
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void ChangeToPreSceneStage()
    {
        // Ignored during a screen fade, so a stage is not popped twice.
        if( IsScreenFadePresent() == true ) return;
        if( NSession.sm_Session != null ) NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

        LoadToSceneStage();
    }

    public void BuildScene()
    {
        if( NDataManager.sm_Instance == null ) return;

        m_MainCardData = NDataManager.sm_Instance.FindCardData( NSession.sm_Session.m_SelectCardDataIndex ) ;

        if( m_EvolutionPlayers == null || m_MainCardData == null ) return;

        // Cleared so that slots from an earlier build do not remain in the chain.
        for( int i = 0; i < m_CardDatas.Length; i++ )
            m_CardDatas[i] = null;

        // A promote index of 0 makes the main card the top of the chain, so the lookup walks down
        // two levels. Main C with demote B, and B with demote A, gives A,B,C. If B has no demote,
        // the result shifts to B,C with slot 2 left empty.
        if( m_MainCardData.m_PromoteIdx == 0 )
        {
            m_CardDatas[1] = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_DemoteIdx );
            if( m_CardDatas[1] != null )
            {
                m_CardDatas[0] = NDataManager.sm_Instance.FindCardData( m_CardDatas[1].m_DemoteIdx );
            }

            if( m_CardDatas[0] == null )
            {
                m_CardDatas[0] = m_CardDatas[1];
                m_CardDatas[1] = m_MainCardData;
            }
            else
            {
                m_CardDatas[2] = m_MainCardData;
            }
        }
        else if( m_MainCardData.m_DemoteIdx == 0 )
        {
            m_CardDatas[1] = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_PromoteIdx );

            if( m_CardDatas[1] != null )
            {
                m_CardDatas[0] = m_MainCardData;
                m_CardDatas[2] = NDataManager.sm_Instance.FindCardData( m_CardDatas[1].m_PromoteIdx );
            }
            else
            {
                m_CardDatas[1] = m_MainCardData;
            }
        }
        else
        {
            NCardData tempCardData = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_PromoteIdx );

            // A promote target that exists but has m_bShow false is treated as absent, so the main
            // card is handled as the top, as in the first branch.
            if( tempCardData != null && tempCardData.m_bShow == false )
            {
                m_CardDatas[1] = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_DemoteIdx );

                if( m_CardDatas[1] != null )
                {
                    m_CardDatas[0] = NDataManager.sm_Instance.FindCardData( m_CardDatas[1].m_DemoteIdx );
                }

                if( m_CardDatas[0] == null )
                {
                    m_CardDatas[0] = m_CardDatas[1];
                    m_CardDatas[1] = m_MainCardData;
                }
                else
                {
                    m_CardDatas[2] = m_MainCardData;
                }
            }
            else
            {
                // Otherwise the main card sits in the middle, between its demote and promote
                // targets. Either neighbour may be null if its lookup fails.
                m_CardDatas[0] = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_DemoteIdx );
                m_CardDatas[1] = m_MainCardData;
                m_CardDatas[2] = NDataManager.sm_Instance.FindCardData( m_MainCardData.m_PromoteIdx );
            }
        }

        for( int i = 0; i < m_EvolutionPlayers.Length; i++ )
        {
            if( m_EvolutionPlayers[i] == null ) continue;

            
            // Empty slots get no new player build.
            if( i >= m_CardDatas.Length || m_CardDatas[i] == null ) continue;

            m_CardInstList[i] = new NCardInstance( m_CardDatas[i].m_CardIndex );
            m_EvolutionPlayers[i].BuildPlayer( m_CardInstList[i], false, null, false );

            if( m_EvolutionPlayers[i].m_Ai != null ) {
                // Each built player is put into the standing state and starts its idlestand
                // animation.
                m_EvolutionPlayers[i].m_Ai.AniState_Stand( 1 );
                m_EvolutionPlayers[i].m_Ai.PlayAniState( "idlestand", 0, 0f );
            }
        }

        // The GUI is notified after all players are built, so it can read CardInstList.
        if( NSceneEvolutionDetailRootGui.sm_Instance != null ) NSceneEvolutionDetailRootGui.sm_Instance.SpawnCardEnd();
    }
}
