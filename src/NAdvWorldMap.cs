/*
 * Drives one chapter's stage slots on the adventure world map. UpdateAdvWorldMap works out how far
 * the player has reached, refreshes each non-null slot and the crystal slot with that progress,
 * and restarts the lightning line. Update then extends that line one slot at a time. The two
 * methods share m_NextSlot, the number of slots the line should reach, and m_ThunderIdx, the
 * number it has reached, so the line only grows after UpdateAdvWorldMap sets a target.
 */
using UnityEngine;

public class NAdvWorldMap : MonoBehaviour
{
    public static NAdvWorldMap sm_Instance = null;

    public NStageSlot[] m_StageSlotList;
    public NStageCrystalSlot m_StageCrystalSlot;

    public int m_Chapter = 0;       // 챕터 인덱스 월드맵는 0이다.
    public DigitalRuby.ThunderAndLightning.LightningBoltPathScript m_ThunderLine = null;    // 월드맵 라인 관리자
    public float m_ThunderDelay; // 	라인 생성 전 딜레이 초 단위
    public float m_ThunderSpawnTime; // 라인 생성 시간
    public Vector2 m_X_MinMax = Vector2.zero;

    #region +++++ 스테이지 슬롯 머터리얼 +++++
    public Material m_OpenMaterial;
    public Material m_OpenTrMaterial;
    public Material m_CloseMaterial;
    public Material m_CloseTrMaterial;
    #endregion // 스테이지 슬롯 머터리얼

    /// <summary>
    /// Seconds accumulated toward the next lightning point. Update subtracts one spawn interval per
    /// added point, so within a run the initial delay is paid once.
    /// </summary>
    float m_ThunderProcTime = 0.0f;

    //for deactive
    int m_NextSlot = 0;
    /// <summary>
    /// Index of the next slot to add to the lightning path. It chases m_NextSlot and is reset to 0
    /// by UpdateAdvWorldMap.
    /// </summary>
    int m_ThunderIdx = 0;
    // Use this for initialization
    void Awake() { sm_Instance = this; }
    void Start()
    {

    }
    void OnDestroy() { sm_Instance = null; }
    void Update()
    {
        if (m_ThunderLine != null &&
            m_StageSlotList != null &&
            m_ThunderIdx < m_NextSlot &&
            m_ThunderIdx < m_StageSlotList.Length)
        {
            m_ThunderProcTime += Time.deltaTime;

            if (m_ThunderProcTime >= (m_ThunderDelay + m_ThunderSpawnTime))
            {
                // Example: with a delay of 1 and a spawn time of 0.5, the first slot is added at
                // 1.5 seconds and the total drops to 1.0, so each further slot comes 0.5 seconds
                // later. A null slot still uses up its turn.
                m_ThunderProcTime -= m_ThunderSpawnTime;

                if (m_StageSlotList[m_ThunderIdx] != null)
                {
                    m_ThunderLine.LightningPath.List.Add(m_StageSlotList[m_ThunderIdx].gameObject);
                }

                m_ThunderIdx++;
            }
        }
    }

    public void UpdateAdvWorldMap(NAdvStageDepth advStageDepth, NLevelOfDifficulty levelOfDifficulty)
    {
        if (m_StageSlotList == null)
        {
            return;
        }


        if (NSceneAdventureRootGui.sm_Instance != null && NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj != null)
        {
            GameObject.Destroy(NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj);
            NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj = null;
        }

        int stage_slot = 0;     // 스테이지 슬롯.
        int chapter = 0;        // 챕터.


        // The stage after the deepest cleared adventure stage is the next one to play. Its chapter
        // and slot decide how far this map is opened, and both stay 0 when no stage data is found.
        int stage_depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure) + 1;
        NStageData stage_data = null;
        if (NDataManager.sm_Instance != null)
        {
            stage_data = NDataManager.sm_Instance.FindStageData(stage_depth);
        }

        if (stage_data != null)
        {
            stage_slot = stage_data.m_Slot;
            chapter = stage_data.m_Chapter;
        }

        // 완료 플래그
        bool be_clear = false;

        // 플레이어가 클리어 했을 경우 슬롯을 전체 활성화 한다.
        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure(advStageDepth, levelOfDifficulty) == true)
            be_clear = true;

        // 지금 챕터보다 이전이면 전체 활성화, 현재면 사어있는 슬롯까지만
        if (m_Chapter < chapter || be_clear == true)
        {
            // A map chapter earlier than the next stage's chapter, or a fully cleared adventure,
            // opens every slot. The same chapter opens up to that slot, e.g. slot 4 draws the line
            // through indices 0 to 3. A later chapter opens none.
            m_NextSlot = m_StageSlotList.Length;
            stage_slot = m_StageSlotList.Length;
        }
        else if (m_Chapter == chapter)
        {
            m_NextSlot = stage_slot;
        }
        else
        {
            m_NextSlot = 0;
        }

        int clearStage = 0;
        if (null != NStageInstance.sm_Instance)
        {
            clearStage = NStageInstance.sm_Instance.LastClearStage;     // 클리어한 스테이지
        }

        for (int i = 0; i < m_StageSlotList.Length; ++i)
        {
            NStageSlot stageSlot = m_StageSlotList[i];

            if (stageSlot == null)
            {
                continue;
            }

            stageSlot.UpdateStageSlot(this,
                                        i,
                                        chapter,
                                        stage_slot,
                                        clearStage,
                                        be_clear);
        }

        // 에픽
        if (m_StageCrystalSlot != null)
        {
            m_StageCrystalSlot.UpdateStageCrystalSlot(m_Chapter,
                                                    m_StageSlotList.Length,
                                                    chapter,
                                                    stage_slot,
                                                    clearStage,
                                                    levelOfDifficulty);
        }

        //라인 그리는 부분 초기화
        m_ThunderIdx = 0;
        // Restarting from index 0 with an empty path lets Update redraw the line from the first
        // slot toward the new m_NextSlot.
        if (m_ThunderLine != null)
        {
            m_ThunderLine.LightningPath.List.Clear();
        }
    }

    /// <summary>
    /// Linear search that returns the first non-null slot whose chapter and slot both match, or
    /// null.
    /// </summary>
    public NStageSlot FindStageSlot(int chapter, int slot)
    {
        if (m_StageSlotList == null)
        {
            return null;
        }

        foreach (NStageSlot stage in m_StageSlotList)
        {
            if (stage == null)
            {
                continue;
            }

            if (stage.ChapterIndex == chapter && stage.StageSlot == slot)
            {
                return stage;
            }
        }

        return null;
    }
}
