/*
 * Drives an adventure tutorial step that leads the player to a stage slot and then starts the
 * game. Element 0 hides the difficulty objects. Element 1 keeps the Next button on the cached slot
 * GUI for m_StageSlot, and pressing Next selects that slot. Pressing Next at element 2 starts the
 * adventure game directly, instead of going through a reward or clear request. Finishing the
 * tutorial starts the game as well, through the same dialog call, when the dialog exists.
 */
using UnityEngine;

public class NTutoEle_Adv20 : NTutoElementGui
{
    public int m_StageSlot; // 선택 대상 스테이지 슬롯

    /// <summary>
    /// Looked up when element 1 begins; Update keeps trying while it is still null, for example
    /// when the slot list is not built yet.
    /// </summary>
    private NAdventureSlotSelectGui m_SlotSelectGui = null;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 1:
                {
                    // 가변적인 스테이지 위치에 맞추어 설정
                    if( m_SlotSelectGui == null && NSceneAdventureRootGui.sm_Instance != null )
                        m_SlotSelectGui = NSceneAdventureRootGui.sm_Instance.FindSlotSelectGui( m_StageSlot );

                    // Copied every frame so the Next button stays on the slot even if the slot's
                    // position changes after the lookup.
                    if( m_BtnNextObj != null && m_SlotSelectGui != null )
                        m_BtnNextObj.transform.position = m_SlotSelectGui.transform.position;
                }
                break;
        }
    }

    public override void BeginTutoElement( NTutoStepGui prentTutoStepGui )
    {
        base.BeginTutoElement( prentTutoStepGui );

        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 0:
                {
                    if( NSceneAdventureRootGui.sm_Instance != null && NSceneAdventureRootGui.sm_Instance.m_DiffcultyObjList != null )
                    {
                        foreach( GameObject diffcultyObj in NSceneAdventureRootGui.sm_Instance.m_DiffcultyObjList )
                        {
                            if( diffcultyObj != null )
                                diffcultyObj.SetActive( false );
                        }
                    }
                }
                break;

            case 1:     // Next 버튼 위치 지정
                {
                    if( NSceneAdventureRootGui.sm_Instance != null )
                    {
                        // Overwrites any cached slot GUI, so each entry into element 1 picks up
                        // the current slot.
                        m_SlotSelectGui = NSceneAdventureRootGui.sm_Instance.FindSlotSelectGui( m_StageSlot );
                    }
                }
                break;

            case 2:
                break;
        }
    }

    public override void EndTutoElement()
    {
        base.EndTutoElement();
    }

    public override void OnFinishTutorial()
    {
        // Unlike the stage-15 step, game acceleration is left unchanged here.
        if( NStartAdventureGameDlg.sm_Instance )
            NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
    }

    public override void OnFinishTalk()
    {
    }

    public override bool DoNextTutoElement()
    {
        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 0:
                if( NStartAdventureGameDlg.sm_Instance != null ) // 이미 덱 선택창이 뜬 경우에는 건너 뛴다.
                {
                    // SetTutoElement has already moved to element 4, and false keeps the step from
                    // advancing past it.
                    m_TutoStepGui.SetTutoElement( 4 );      // 마지막 엘리먼트로...
                    return false;
                }
                break;

            case 1: // 조작할 스테이지 선택
                {
                    // 다음 진행이 가능한 단계별로 카운팅 인덱스를 갱신한다.
                    NConfigManager.LastDeck = 1;

                    if( m_SlotSelectGui != null )
                    {
                        m_SlotSelectGui.OnClick_SelectSlot();
                    }
                    else
                        return false; // 버튼이 없으면 다음 스탭으로 넘기지 않음.
                }
                break;

            case 2: // 게임시작.
                {
                    if( NStartAdventureGameDlg.sm_Instance != null )
                        NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
                }
                break;
        }

        return true;
    }
}
