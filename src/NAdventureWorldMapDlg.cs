/*
 * Dialog that lists the chapters of one adventure world and moves the player to a chosen chapter.
 * Start fills the world name and chapter labels from NDataManager and highlights the chapter the
 * player was last in. OnClick_MoveChapter checks how far the player may go in the selected world
 * and difficulty. It then asks NSceneAdventureRootGui to change world and chapter, and closes the
 * dialog.
 */
using UnityEngine;

public class NAdventureWorldMapDlg : NGuiBase
{
    public static NAdventureWorldMapDlg sm_Instance = null;
    public UILabel m_TxWorldName;
    public UILabel[] m_ChapterNameList;
    public GameObject[] m_ChapterFocusList;
    
    //해당 팝업에서 관리하는 스테이지모드 값(ex WORLD_RULING / WORLD_MOA)
    public NAdvStageDepth m_SelectWorld;

    //Start is called just before any of the Update methods is called the first time.
    protected override void Start()
    {
        base.Start();
        sm_Instance = this;
        if(m_ChapterFocusList != null)
        {
            for(int i = 0; i < m_ChapterFocusList.Length; ++i)
            {
                if(m_ChapterFocusList[i] != null)
                {
                    m_ChapterFocusList[i].SetActive(false);
                }
            }
        }

        NWorldData world_data = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindWorldDataMap((int)m_SelectWorld) : null;
        int chapter = NUserInstance.sm_Instance != null ? NUserInstance.sm_Instance.LastChapter : 1;
        // Chapter labels are offset by this value. For example, an offset of 10 makes label 0 ask
        // for chapter 11, and a chapter index of 11 maps to focus marker 0.
        int minus = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.GetLastChaterIndex(m_SelectWorld) : 0;

        if (world_data == null)
        {
            // All focus markers are already hidden when a missing world returns here.
            return;
        }

        if (m_TxWorldName != null)
        {
            m_TxWorldName.text = world_data.GetWorldName();    // Label内容変更
        }

        // 챕터 정보 표시
        if (m_ChapterNameList != null)
        {
            for (int i = 0; i < m_ChapterNameList.Length; ++i)
            {
                if (m_ChapterNameList[i] == null)
                {
                    continue;
                }
                
                NChapterData data = world_data.FindContainChapter(i + 1 + minus);
                if (data != null)
                {
                    m_ChapterNameList[i].text = string.Format("{0}. {1}", data.m_Chapter, NUtil.Localize(data.m_ChapterName));
                    if (data.m_ChapterIndex == chapter && m_ChapterFocusList != null)
                    {
                        // The clamp keeps the index within 0..Length, and the next check drops
                        // Length itself, so a chapter past the markers highlights nothing.
                        int index = Mathf.Clamp(data.m_ChapterIndex - (minus + 1), 0, m_ChapterFocusList.Length);
                        if (index < m_ChapterFocusList.Length)
                        {
                            if (m_ChapterFocusList[index] != null)
                            {
                                m_ChapterFocusList[index].SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    // A missing chapter shows its label number with a placeholder name.
                    m_ChapterNameList[i].text = string.Format("{0}. {1}", i + 1, "no chapter");
                }
            }
        }
    }

    public void OnClick_MoveChapter(int selectedChapter)
    {
        if (null == NUserInstance.sm_Instance) return;

        if (NSceneAdventureRootGui.sm_Instance != null)
        {
            // Choosing the current chapter of the current world returns without closing the
            // dialog.
            if (m_SelectWorld == (NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld)
            {
                // 이동하려는 세계가 지금 세계와 같으면 무시
                // この世界は今いる場所だから
                if (selectedChapter == NUserInstance.sm_Instance.LastChapter)
                {
                    //챕터도 같으면 여기와도 무시.
                    return;
                }
            }


            // Adventure database 처리
            NAdvStageDepth advInitStage = m_SelectWorld;
            NLevelOfDifficulty diff = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
            int lastAdvStage = NUserInstance.sm_Instance.LastAdvStage;

            int clearChap = 0;
            if (NUserInstance.sm_Instance != null)
            {
                int maxLod = 0;
                // maxLod counts consecutive cleared difficulties starting at 0, capped at 2, and
                // the stored difficulty is lowered to it. For example, only difficulty 0 cleared
                // gives 1, so a stored 2 becomes 1; nothing cleared gives 0.
                for (int i = 0; i < 4; ++i)
                {
                    if (NUserInstance.sm_Instance.IsClearAdventure(advInitStage, (NLevelOfDifficulty)i) == false)
                    {
                        break;
                    }
                    else
                    {
                        maxLod = i + 1;
                    }
                }

                if(maxLod > 2)
                {
                    maxLod = 2;
                }
                
                if(diff > (NLevelOfDifficulty)maxLod)
                {
                    diff = (NLevelOfDifficulty)maxLod;
                }
            }

            NWorldData worldData = null;
            if(NDataManager.sm_Instance != null)
            {
                worldData = NDataManager.sm_Instance.FindWorldDataMap((int)advInitStage);
            }

            if (worldData == null)
            {
                return;
            }

            if (NUserInstance.sm_Instance != null && worldData.m_ChapterList != null)
            {
                // clearChap ends at the last chapter of the unbroken run of cleared chapters, with
                // the first entry counting without a clear. It is only used to see that at least
                // one chapter is reachable.
                for (int i = 0; i < worldData.m_ChapterList.Count; ++i)
                {
                    NChapterData chapData = worldData.m_ChapterList[i];
                    if (chapData == null)
                    {
                        continue;
                    }

                    if (i == 0 || NUserInstance.sm_Instance.IsClearChapter(chapData.m_ChapterIndex, diff, advInitStage))
                    {
                        clearChap = chapData.m_ChapterIndex;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //챕터 이동이 불가능
            if (clearChap == 0 || (worldData.m_LockWorkd && (int)NUserInstance.sm_Instance.m_UserType < (int)UserType.Streamer))
            {
                // Refused when no chapter is reachable, or when the world is locked for users
                // below Streamer; the dialog stays open after the message.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Wait"), null, string.Empty);
                return;
            }

            // The selected chapter is passed as chosen, not limited to clearChap.
            NSceneAdventureRootGui.sm_Instance.ChangeWorldChapter(diff, advInitStage, selectedChapter, lastAdvStage);
        }

        // Reached after a successful move, and also when no NSceneAdventureRootGui exists, in
        // which case the dialog just closes.
        OnClick_Close();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
}
