/*
 * Shows the card info widgets for the evolution chain scene. Start asks
 * NSceneEvolutionDetailManager to build the chain. The manager then calls SpawnCardEnd, which
 * shows one info widget per filled chain slot and turns on the "next" markers between them.
 */
using UnityEngine;

public class NSceneEvolutionDetailRootGui : NSceneRootGuiBase
{
    public static NSceneEvolutionDetailRootGui  sm_Instance = null;

    public NUpdateCardInstInfo[]                m_UpdateCardInfos = null;
    public GameObject[]                         m_SpNext = null;

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        if( NSceneEvolutionDetailManager.sm_Instance != null ) NSceneEvolutionDetailManager.sm_Instance.BuildScene();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void ChangePrepScene()
    {
        if( NSceneEvolutionDetailManager.sm_Instance != null ) NSceneEvolutionDetailManager.sm_Instance.ChangeToPreSceneStage();
    }

    public void SpawnCardEnd()
    {
        if( NSceneEvolutionDetailManager.sm_Instance == null ) return;

        // Counts the slots that got a card instance. The counter drives how many "next" markers
        // are shown.
        int cardCount = 0;

        for( int i = 0; i < m_UpdateCardInfos.Length; i++)
        {
            if( m_UpdateCardInfos[i] == null ) continue;

            bool active = false;
            // A widget is shown only when its slot in the manager's CardInstList holds an
            // instance. Otherwise it is hidden.
            if( NSceneEvolutionDetailManager.sm_Instance.CardInstList != null && i < NSceneEvolutionDetailManager.sm_Instance.CardInstList.Length && NSceneEvolutionDetailManager.sm_Instance.CardInstList[i] != null )
            {
                m_UpdateCardInfos[i].Card_Inst = NSceneEvolutionDetailManager.sm_Instance.CardInstList[i];
                active = true;
                cardCount++;
            }

            m_UpdateCardInfos[i].gameObject.SetActive( active );
        }

        int nexUseCnt = cardCount - 1; // 현재 사용되는 카드 갯수 에서 -1 한 값 만큼만 켜짐.

        // Worked example: 3 cards give 2 markers, 1 card gives none, and 0 cards give -1, so every
        // marker stays off.
        for( int i = 0; i < m_SpNext.Length; i++ )
        {
            bool active = false;
            if( i < nexUseCnt ) active = true;

            if( m_SpNext[i] != null )
                m_SpNext[i].SetActive( active );
        }
    }
}
