/*
 * Drives one adventure tutorial step in which the player is led to a stage slot. Element 0 hides
 * every difficulty object in the adventure scene. Element 1 finds the slot GUI for m_StageSlot and
 * keeps the Next button on top of it, and pressing Next selects that slot. Element 2 hides the
 * start dialog, clears the slot list, and either shows the reward dialog or asks the server to
 * clear the tutorial. When the tutorial finishes, game acceleration is switched on and the
 * adventure game is started through the start dialog, if it exists.
 */
using UnityEngine;

public class NTutoEle_Adv15 : NTutoElementGui
{
    public int m_StageSlot; // 선택 대상 스테이지 슬롯

    /// <summary>
    /// Cached slot GUI, looked up when element 1 begins and looked up again every frame in Update
    /// while it is still null.
    /// </summary>
    private NAdventureSlotSelectGui m_SlotSelectGui = null;


    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        // Update runs every frame, but only element 1 does any work.
        int ElementIndex = m_TutoStepGui.TutoElementIndex;
        switch( ElementIndex )
        {
            case 1:
                {
                    // 가변적인 스테이지 위치에 맞추어 설정
                    if( m_SlotSelectGui == null && NSceneAdventureRootGui.sm_Instance != null )
                        m_SlotSelectGui = NSceneAdventureRootGui.sm_Instance.FindSlotSelectGui( m_StageSlot );

                    // The position is copied every frame rather than once, so the Next button
                    // follows the slot wherever it is placed.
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
                    // Each non-null entry is deactivated; a missing root or list leaves the scene
                    // as it is.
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
        // Acceleration is switched on even when no start dialog exists to start the game.
        NConfigManager.GameAcceleration = true;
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
                    // SetTutoElement has already moved the step, and false, as in case 1, keeps it
                    // from being advanced again.
                    m_TutoStepGui.SetTutoElement( 4 );      // 마지막 엘리먼트로...
                    return false;
                }
                break;

            case 1: // 조작할 스테이지 선택
                {
                    // 다음 진행이 가능한 단계별로 카운팅 인덱스를 갱신한다.
                    NConfigManager.LastDeck = 1;

                    if( m_SlotSelectGui != null )
                        m_SlotSelectGui.OnClick_SelectSlot();
                    else
                        return false; // 버튼이 없으면 다음 스탭으로 넘기지 않음.
                }
                break;

            case 2:     // 마무리
                {
                    if( NStartAdventureGameDlg.sm_Instance != null )
                    {
                        NStartAdventureGameDlg.sm_Instance.gameObject.SetActive( false );
                    }

                    if( NSceneAdventureRootGui.sm_Instance != null )
                    {
                        NSceneAdventureRootGui.sm_Instance.ClearSlotSelectGuiList();
                    }

                    // 튜토리얼 진행중 보상이 있는 경우 관리클래스에서 보상창에 사용합니다.
                    if( NTutorialManagerGui.sm_Instance.TutoData.m_TutoReward != null )
                        NTutorialManagerGui.sm_Instance.PushTutoRewardDlg();
                    else
                    {
                        int tutoKey = NTutorialManagerGui.sm_Instance.TutoData.m_TutoIndex;
                        if( tutoKey != 0 )
                        {
                            // 튜토이벤트가 성공하면 반드시 전처리되는 부분은 끝나기 때문에
                            // 다음 진행에 대한 요청은 서버로 보낸다.
                            NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_TutorialClear( tutoKey ) );
                        }
                    }
                }
                break;
        }

        // Every case that does not return early, including indices outside 0 to 2, advances the
        // step.
        return true;
    }
}
