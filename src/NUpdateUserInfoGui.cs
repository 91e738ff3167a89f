using UnityEngine;

/// <summary>
/// The player's card in the lobby: nickname, level, experience and the leader hero's icon.
/// </summary>
public class NUpdateUserInfoGui : MonoBehaviour
{
	public UILabel				m_TxNickName;
	public UILabel				m_TxLevel;
	public UISlider				m_SlExp;
	public NUpdateCardInstInfo	m_MasterCard;

	public string UserNickName
	{
		get { return m_TxNickName != null ? m_TxNickName.text : string.Empty; }
		set
		{
			if (m_TxNickName != null)
				m_TxNickName.text = value;
		}
	}

	public string UserLevel
	{
		get { return m_TxLevel != null ? m_TxLevel.text : string.Empty; }
		set
		{
			if (m_TxLevel != null)
				m_TxLevel.text = value;
		}
	}

	void Start()
	{
		UpdateGui();
	}

	/// <summary>
	/// Redraws everything from the user instance, e.g. after the leader hero changed.
	/// </summary>
	public void UpdateGui()
	{
		NUserInstance user = NUserInstance.sm_Instance;
		if (user == null)
			return;

		UserNickName = user.m_NickName;
		UserLevel = user.UserLevel.ToString();

		// Progress from the current level's exp to the next level's.
		if (m_SlExp != null)
		{
			int curExp = NDataManager.GetUserLevelExp(user.UserLevel);
			int nextExp = NDataManager.GetUserLevelExp(user.UserLevel + 1);
			m_SlExp.value = nextExp > curExp ? Mathf.Clamp01((float)((long)user.UserExp - curExp) / (nextExp - curExp)) : 1f;
		}

		if (m_MasterCard != null)
		{
			m_MasterCard.gameObject.SetActive(user.MasterCardInst != null);
			if (user.MasterCardInst != null)
				m_MasterCard.Card_Inst = user.MasterCardInst;
		}
	}
}
