using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the reward presentation after a cleared stage. Start plays ShowRewardCard with the
/// stage result; the next-signal button is shown while the rewards appear and gives way to the
/// result buttons at the end, or at once when the player taps it.
/// </summary>
public class NGameRewardDirectGui : NGuiBase
{
	public static NGameRewardDirectGui	sm_Instance = null;

	public UILabel						m_TxCaption;
	public GameObject					m_GoldRenderObj;
	public GameObject					m_RubyRenderObj;
	public NUINumberCounter				m_TxRubyCount;
	public GameObject					m_NextSignalButtonObj;
	public NGameResultButtonContainer	m_ButtonContainer;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (m_ButtonContainer != null)
			m_ButtonContainer.gameObject.SetActive(false);
		if (m_NextSignalButtonObj != null)
			m_NextSignalButtonObj.SetActive(true);

		NResultGameData result = NStageInstance.sm_Instance != null ? NStageInstance.sm_Instance.ResultGameData : null;
		StartCoroutine(ShowRewardCard(result));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void SetCaptionString(string caption)
	{
		if (m_TxCaption != null)
			m_TxCaption.text = caption;
	}

	/// <summary>
	/// Shows the gold and ruby totals of the result, then the result buttons. Without a result the
	/// panel closes.
	/// </summary>
	protected virtual IEnumerator ShowRewardCard(NResultGameData result)
	{
		if (result == null)
		{
			OnNotify_Close();
			yield break;
		}

		int clearGold = 0;
		int dropGold = 0;
		result.GetResultGold(out clearGold, out dropGold);

		uint rubyCount = 0;
		bool hasRuby = false;
		if (result.result_reward_datas != null)
		{
			for (int i = 0; i < result.result_reward_datas.Length; ++i)
			{
				NetRewardData reward = result.result_reward_datas[i];
				if (reward == null || reward.RewardReposit != NRewardReposit.RubyInven)
					continue;

				hasRuby = true;
				rubyCount += reward.RewardCount;
			}
		}

		if (m_GoldRenderObj != null)
			m_GoldRenderObj.SetActive(clearGold + dropGold > 0);
		if (m_RubyRenderObj != null)
			m_RubyRenderObj.SetActive(hasRuby);
		if (m_TxRubyCount != null)
			m_TxRubyCount.Number = (int)rubyCount;

		yield return null;

		ShowButtonContainer();
	}

	/// <summary>
	/// The next-signal button: the result buttons show at once while the rewards keep appearing.
	/// </summary>
	public void OnNextSignal()
	{
		ShowButtonContainer();
	}

	void ShowButtonContainer()
	{
		if (m_NextSignalButtonObj != null)
			m_NextSignalButtonObj.SetActive(false);

		if (m_ButtonContainer != null && m_ButtonContainer.gameObject.activeSelf == false)
		{
			m_ButtonContainer.gameObject.SetActive(true);
			m_ButtonContainer.SetButtonActive(true);
		}
	}
}
