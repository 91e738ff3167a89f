/*
 * Label for one stage slot on the world map, showing the chapter and slot colored by difficulty
 * and the stars earned on that stage. SetSlotName stores the slot and calls RefreshGui. A click
 * opens the start dialog through NAdventureManager with the stored chapter and slot. While
 * enabled, it listens to EasyTouch drag events and passes them to NCameraDragGui, so dragging over
 * a slot still moves the camera.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class NAdventureSlotSelectGui : NGuiAttachment
{
    public UILabel m_SlotName;  // 	월드맵상에 스테이지 표시 라벨
    public UISprite[] m_ClearStars; // 완료 별 표시
    protected int m_Chapter = 0;  // 	체크시 선택되는 챕터 정보 (OpenStartAdventureGame함수에 전달됨)
    protected int m_Slot = 0; // 	체크시 선택되는 슬롯 정보 (OpenStartAdventureGame함수에 전달됨)
    protected int m_StageIndex = 0; // 	체크 정보에 기반한 최종적으로 실행될 스테이지 넘버

    public int Chapter { get { return m_Chapter; } }
    public int Slot { get { return m_Slot; } }
    public int StageIndex { get { return m_StageIndex; } }

    protected override void Start()
    {
        base.Start();
    }


    void OnEnable()
    {
        // Handlers are added on enable and removed on both disable and destroy. Removing a handler
        // that is not attached has no effect.
        EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Drag);
        EasyTouch.On_DragStart += new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_DragEnd += new EasyTouch.DragEndHandler(On_DragEnd);

    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(On_TouchStart);
        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
        EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_DragEnd -= new EasyTouch.DragEndHandler(On_DragEnd);
    }

    // Update is called once per frame
    override public void Update()
    {
        base.Update();
    }


    public void OnClick_SelectSlot()
    {
        if (null != NAdventureManager.sm_Instance)
        {
            // Opening is still subject to the manager's own duplicate and lock checks.
            NAdventureManager.sm_Instance.OpenStartAdventureGameDlg(m_Chapter, m_Slot);
        }        
    }

    public virtual void RefreshGui()
    {
        NLevelOfDifficulty eDiff = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
        if (m_SlotName != null)
        {            
            //난이도에 따른 텍스트 색상 변경            
            switch (eDiff)
            {
                // Only Easy, Normal and Epic set the text; other difficulties leave the previous
                // label.
                case NLevelOfDifficulty.Easy: m_SlotName.text = string.Format("[FFFFFF]{0} - {1}", m_Chapter, m_Slot); break;
                case NLevelOfDifficulty.Normal: m_SlotName.text = string.Format("[FFFF00]{0} - {1}", m_Chapter, m_Slot); break;
                case NLevelOfDifficulty.Epic: m_SlotName.text = string.Format("[FF7F00]{0} - {1}", m_Chapter, m_Slot); break;                
            }
        }

        bool valid_slot = false;
        if (NDataManager.sm_Instance != null && NUserInstance.sm_Instance != null)
        {
            // A slot is valid only when its stage index is at or below the adventure depth, so the
            // next playable stage, depth + 1, shows no stars. m_StageIndex is replaced by the
            // looked-up stage when one is found.
            NStageData stage_data = NDataManager.sm_Instance.FindStageData(m_Chapter, m_Slot, (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty);
            if (stage_data != null)
            {
                m_StageIndex = stage_data.m_StageIndex;
                int stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
                if (stage_data.m_StageIndex <= stage_depth)
                {
                    valid_slot = true;
                }
            }
        }

        //Star grade 관리 부분
        int star_count = 0;
        if (NUserInstance.sm_Instance != null)
        {
            // Stars are read for m_StageIndex, which is the looked-up stage when found and
            // otherwise the index passed to SetSlotName.
            star_count = NUserInstance.sm_Instance.GetStageClearStar(m_StageIndex);
        }

        if (m_ClearStars != null)
        {
            for (int i = 0; i < m_ClearStars.Length; ++i)
            {
                if (m_ClearStars[i] == null)
                {
                    continue;
                }

                m_ClearStars[i].gameObject.SetActive(valid_slot);

                //별 색상관리
                if (valid_slot)
                {
                    // Example: with 3 star sprites and 2 stars earned, the first two are white and
                    // the third black; invalid slots hide all sprites.
                    m_ClearStars[i].color = (i + 1) <= star_count ? Color.white : Color.black;
                }
            }
        }
    }

    public void SetSlotName(int chapterIndex, int stageSlot, int stageIndex)
    {
        m_Chapter = chapterIndex;
        m_Slot = stageSlot;
        m_StageIndex = stageIndex;
        RefreshGui();        
    }

    void On_TouchStart(Gesture gesture)
    {
    }

    void On_DragStart(Gesture gesture)
    {
        //카메라 이동용
        if (NCameraDragGui.sm_Instance != null)
        {
            NCameraDragGui.sm_Instance.CamMoveStart(gesture);
        }
    }

    void On_Drag(Gesture gesture)
    {
        //카메라 이동용
        if (NCameraDragGui.sm_Instance != null)
        {
            NCameraDragGui.sm_Instance.CamMove(gesture);
        }
    }

    void On_DragEnd(Gesture gesture)
    {
        //카메라 이동용
        if (NCameraDragGui.sm_Instance != null)
        {
            NCameraDragGui.sm_Instance.CamMoveEnd(gesture);
        }
    }
}
