using UnityEngine;

/// <summary>
/// One stage slot of the adventure world map: works out whether its stage is closed, open, the
/// next to try or cleared, and shows the matching objects and material.
/// </summary>
public class NStageSlot : MonoBehaviour
{
	public GameObject m_Open = null;
	public GameObject m_Close = null;
	public GameObject m_Try = null;
	public GameObject m_Clear = null;

	// 상태에 따라 재질이 바뀌는 모델
	public Renderer[] m_StateRendererList = null;

	NStageSlotState m_StageSlotState = NStageSlotState.Close;
	public NStageSlotState StageSlotState { get { return m_StageSlotState; } }

	int m_ChapterIndex;
	int m_StageSlot;
	int m_StageIndex;

	public int ChapterIndex { get { return m_ChapterIndex; } }
	public int StageSlot { get { return m_StageSlot; } }
	public int StageIndex { get { return m_StageIndex; } }

	/// <summary>
	/// slotIdx is 0 based; stage data uses 1 based slots. The slot is compared with the next
	/// stage to play: earlier slots of that chapter are cleared, later ones closed.
	/// </summary>
	public void UpdateStageSlot(NAdvWorldMap worldMap, int slotIdx, int nextChapter, int nextSlot, int lastClearSlot, bool beClear)
	{
		if (worldMap == null)
			return;

		m_ChapterIndex = worldMap.m_Chapter;
		m_StageSlot = slotIdx + 1;

		if (NDataManager.sm_Instance != null && NUserInstance.sm_Instance != null)
		{
			NStageData stageData = NDataManager.sm_Instance.FindStageData(m_ChapterIndex, m_StageSlot, (NLevelOfDifficulty)(NUserInstance.sm_Instance.LastLevelOfDifficulty));
			if (stageData != null)
				m_StageIndex = (int)stageData.m_StageIndex;
		}

		if (beClear == true || m_ChapterIndex < nextChapter)
		{
			m_StageSlotState = NStageSlotState.Open;
		}
		else if (m_ChapterIndex == nextChapter)
		{
			if (m_StageSlot == nextSlot)
				m_StageSlotState = (m_StageSlot == lastClearSlot) ? NStageSlotState.OpenNew : NStageSlotState.Try;
			else if (slotIdx < nextSlot)
				m_StageSlotState = NStageSlotState.Clear;
			else
				m_StageSlotState = NStageSlotState.Close;
		}
		else
		{
			m_StageSlotState = NStageSlotState.Close;
		}

		bool open = m_StageSlotState != NStageSlotState.Close;

		if (m_Open != null)
			m_Open.SetActive(open);
		if (m_Close != null)
			m_Close.SetActive(!open);
		if (m_Try != null)
			m_Try.SetActive(m_StageSlotState == NStageSlotState.Try || m_StageSlotState == NStageSlotState.OpenNew);
		if (m_Clear != null)
			m_Clear.SetActive(m_StageSlotState == NStageSlotState.Clear);

		Material material = open ? worldMap.m_OpenMaterial : worldMap.m_CloseMaterial;
		if (material != null && m_StateRendererList != null)
		{
			foreach (Renderer renderer in m_StateRendererList)
			{
				if (renderer != null)
					renderer.sharedMaterial = material;
			}
		}
	}
}
