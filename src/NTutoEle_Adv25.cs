/*
 * Drives an adventure tutorial step with no cached slot GUI: the slot for m_StageSlot is looked up
 * every time it is needed. Element 0 hides the difficulty objects. During element 1, Update moves
 * the Next button onto the slot each frame, and pressing Next selects the slot. Pressing Next at
 * element 2 starts the adventure game. An open start dialog at element 0 makes it jump to element
 * 3. Finishing the tutorial and the end of a talk do nothing here.
 */
using UnityEngine;

public class NTutoEle_Adv25 : NTutoElementGui
{
    public int m_StageSlot; // 선택 대상 스테이지 슬롯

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
                    if( m_BtnNextObj != null && NSceneAdventureRootGui.sm_Instance != null )
                    {
                        // A fresh lookup every frame, so a rebuilt slot list is picked up at once,
                        // at the cost of one search per frame.
                        NAdventureSlotSelectGui slotGui = NSceneAdventureRootGui.sm_Instance.FindSlotSelectGui( m_StageSlot );
                        if( slotGui != null )
                            m_BtnNextObj.transform.position = slotGui.transform.position;
                    }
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

            case 1:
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
                    // This step jumps to element 3 as its last element, unlike the element 4 used
                    // by the stage-15 and stage-20 steps.
                    m_TutoStepGui.SetTutoElement( 3 );      // 마지막 엘리먼트로...
                    return false;
                }
                break;

            case 1: // 조작할 스테이지 선택
                {
                    // 다음 진행이 가능한 단계별로 카운팅 인덱스를 갱신한다.
                    NConfigManager.LastDeck = 1;

                    // Unlike the cached variants, a missing slot does not hold the step back: the
                    // case still returns true and the step advances without a selection.
                    NAdventureSlotSelectGui slotGui = NSceneAdventureRootGui.sm_Instance.FindSlotSelectGui( m_StageSlot );
                    if( slotGui != null )
                        slotGui.OnClick_SelectSlot();
                }
                break;

            case 2: // 게임시작.
                {
                    if( NStartAdventureGameDlg.sm_Instance != null )
                        NStartAdventureGameDlg.sm_Instance.OnClick_StartAdventureGame();
                }
                break;
        }

        // Every case that does not return early advances the step.
        return true;
    }
}
