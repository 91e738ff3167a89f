using UnityEngine;
using System.Collections;

/// <summary>
/// Base result panel shown after a battle: stage name, play time, gold and the reward list, then
/// the result buttons after m_WaitNextView seconds. Game modes with their own result data derive
/// from it and override Set_Result.
/// </summary>
public class NPanelRewardGui : NGuiBase
{
	public static NPanelRewardGui	sm_Instance = null;

	public UILabel						m_StageName;
	public UILabel						m_TxGameTime;
	public NUINumberCounter				m_RewardGold;
	public UIScrollView					m_ScrollViewRewardList;
	public UIGrid						m_GridRewardList;
	public GameObject					m_RewardItemPrefab;
	public GameObject					m_RewardCardPrefab;
	public NGameResultButtonContainer	m_ButtonContainer;

	// Seconds before the result buttons show, and between two rewards of the list.
	public float	m_WaitNextView = 1.0f;
	public float	m_RewardWaitTime = 0.3f;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		SetActive_ButtonContainer(false);
		Set_Result();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	protected virtual void Set_Result()
	{
		if (m_StageName != null && NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null &&
			NStageInstance.sm_Instance.TryGameData.TryStageData != null)
		{
			m_StageName.text = NStageInstance.sm_Instance.TryGameData.TryStageData.GetStageName();
		}

		Set_GameTimerGui();
		Set_RewardGoldGui();
		StartCoroutine(Set_RewardListGui());
		StartCoroutine(Set_Next());
	}

	protected void Set_GameTimerGui()
	{
		if (m_TxGameTime == null || NGameManager.sm_GameManager == null)
			return;

		m_TxGameTime.text = NUtil.GetTimeString(NGameManager.sm_GameManager.GetPlayTime());
	}

	/// <summary>
	/// Clear gold and dropped gold are counted together.
	/// </summary>
	protected void Set_RewardGoldGui()
	{
		if (m_RewardGold == null)
			return;

		int clearGold = 0;
		int dropGold = 0;
		if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.ResultGameData != null)
			NStageInstance.sm_Instance.ResultGameData.GetResultGold(out clearGold, out dropGold);

		m_RewardGold.Number = clearGold + dropGold;
	}

	/// <summary>
	/// Adds the item and card rewards of the result one at a time; rewards whose data is missing
	/// are skipped.
	/// </summary>
	protected IEnumerator Set_RewardListGui()
	{
		if (m_GridRewardList == null || NStageInstance.sm_Instance == null || NStageInstance.sm_Instance.ResultGameData == null)
			yield break;

		NetRewardData[] rewards = NStageInstance.sm_Instance.ResultGameData.result_reward_datas;
		if (rewards == null)
			yield break;

		for (int i = 0; i < rewards.Length; ++i)
		{
			NetRewardData reward = rewards[i];
			if (reward == null)
				continue;

			GameObject rewardObj = null;
			if (reward.RewardReposit == NRewardReposit.CardInven)
			{
				NCardData cardData = NDataManager.sm_Instance.FindCardData(reward.RewardIndex);
				if (cardData == null || m_RewardCardPrefab == null)
					continue;

				rewardObj = NGuiBase.AddChild(m_GridRewardList.gameObject, m_RewardCardPrefab);
				NUpdateCardInstInfo cardInfo = rewardObj.GetComponent<NUpdateCardInstInfo>();
				if (cardInfo != null)
					cardInfo.Card_Data = cardData;
			}
			else
			{
				NItemData itemData = NDataManager.sm_Instance.FindItemData(reward.RewardIndex);
				if (itemData == null || m_RewardItemPrefab == null)
					continue;

				NItemInstance itemInst = new NItemInstance(itemData);
				itemInst.m_ItemCount = (ushort)reward.RewardCount;

				rewardObj = NGuiBase.AddChild(m_GridRewardList.gameObject, m_RewardItemPrefab);
				NUpdateItemInfo itemInfo = rewardObj.GetComponent<NUpdateItemInfo>();
				if (itemInfo != null)
					itemInfo.Item_Inst = itemInst;
			}

			UIDragScrollView dragScrollView = rewardObj.GetComponent<UIDragScrollView>();
			if (dragScrollView != null)
				dragScrollView.scrollView = m_ScrollViewRewardList;

			m_GridRewardList.Reposition();

			yield return new WaitForSeconds(m_RewardWaitTime);
		}
	}

	protected virtual IEnumerator Set_Next()
	{
		if (m_WaitNextView > 0.0f)
			yield return new WaitForSeconds(m_WaitNextView);

		SetActive_ButtonContainer(true);
	}

	protected void SetActive_ButtonContainer(bool bShow)
	{
		if (m_ButtonContainer == null)
			return;

		m_ButtonContainer.gameObject.SetActive(bShow);
		m_ButtonContainer.SetButtonActive(bShow);
	}

	/// <summary>
	/// Leaves the battle once the result buttons are shown; earlier taps are ignored.
	/// </summary>
	public virtual void OnClick_RewardNext()
	{
		if (m_ButtonContainer != null && m_ButtonContainer.gameObject.activeSelf && NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.ChangePreStage();
	}
}
