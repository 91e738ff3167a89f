/*
 * Shows one rival slot on the match selection screen and handles its two buttons. Assigning
 * PvpNetRivalInfo starts a coroutine that clears the labels with Init, then toggles the filled or
 * empty state and writes the rival's name, guild, points, master card and tier. OnClick_Detail and
 * OnClick_StartGame both use the rival's user_seq from the same stored info, and both do nothing
 * when that info or its net data is null.
 */
using UnityEngine;
using System.Collections;

public class NChallengeSelectMatchObjGui : MonoBehaviour
{
	public GameObject m_StateExist;
	public GameObject m_StateNotExist;
	public UISprite m_SpTitleCard;
	public UILabel m_NickName;
	public UILabel m_GuildName;
	public UILabel m_TireName;
	public UILabel m_PvpPoint;
	public UILabel m_BattlePoint;

	public UISprite m_GroupEmblem;
	public UISprite m_TireEmblem;
	public UILabel m_TireNum;

	public NChallengeInven.RivalInstance m_PvpNetRivalInfo { get; protected set; }
	public NChallengeInven.RivalInstance PvpNetRivalInfo
	{
		get { return m_PvpNetRivalInfo; }
		set
		{
			m_PvpNetRivalInfo = value;
			// Unity cannot start a coroutine on an inactive object, so an assignment made while
			// hidden only stores the value until the next assignment.
			if (gameObject.activeSelf == true)
			{
				StartCoroutine(UpdateChallengeSelectObjGuiCo());
			}
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnClick_Detail()
	{
		if (m_PvpNetRivalInfo == null || m_PvpNetRivalInfo.net == null)
			return;

		// Stored before either branch, so the selected rival is recorded whether the panel is
		// opened or its data is only refreshed.
		NPanelChallengeSelectMatchDetailGui.SelectRivalSeq = m_PvpNetRivalInfo.net.user_seq;

		// dirty가 켜져 있으면, 요청한다.
		if (m_PvpNetRivalInfo.dirty == true)
		{
			// The dialog is pushed only when no detail panel exists yet. If one is already open, a
			// dirty entry triggers nothing further.
			if (NPanelChallengeSelectMatchDetailGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
			{
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NPanelChallengeSelectMatchDetailGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
			}
		}
		else
		{
			// 정보 갱신만 한다.
			if (NSession.sm_Session != null)
			{
				// The request runs on the session object, so it continues independently of this
				// slot.
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpRivalInfo(m_PvpNetRivalInfo.net.user_seq));
			}
		}
	}

	public void OnClick_StartGame()
	{
		if (m_PvpNetRivalInfo == null || m_PvpNetRivalInfo.net == null)
			return;

		// The chosen rival is recorded before the start request is sent.
		if (NChallengeInven.sm_Instance != null)
			NChallengeInven.sm_Instance.TrySelectMatchSeq = m_PvpNetRivalInfo.net.user_seq;

		if (NStageInstance.sm_Instance != null)
			NStageInstance.sm_Instance.SendStartPvpGame(true);
	}

	/// <summary>
	/// Clears only the text labels, while sprites keep whatever the previous rival set.
	/// </summary>
	public void Init()
	{
		if (m_NickName)
			m_NickName.text = string.Empty;

		if (m_GuildName)
			m_GuildName.text = string.Empty;

		if (m_TireName)
			m_TireName.text = string.Empty;

		if (m_PvpPoint)
			m_PvpPoint.text = string.Empty;

		if (m_BattlePoint)
			m_BattlePoint.text = string.Empty;
	}

	IEnumerator UpdateChallengeSelectObjGuiCo()
	{
		// Data Init
		Init();

		if (m_StateExist != null)
		{
			m_StateExist.SetActive(PvpNetRivalInfo != null);
		}

		if (m_StateNotExist != null)
		{
			m_StateNotExist.SetActive(PvpNetRivalInfo == null);
		}

		// With info present but net data null, the filled state stays shown with the labels left
		// empty by Init.
		if (PvpNetRivalInfo == null || PvpNetRivalInfo.net == null)
			yield break;

		if (m_NickName != null)
			m_NickName.text = PvpNetRivalInfo.net.nick_name;

		if (m_GuildName)
			m_GuildName.text = PvpNetRivalInfo.net.guild_name;

		if (m_BattlePoint)
			m_BattlePoint.text = NUtil.GetMoneyString(PvpNetRivalInfo.net.battle_point.ToString());

		// The point label uses this integer conversion, while the tier lookups below take
		// mmr_point directly.
		int point = (int)PvpNetRivalInfo.net.mmr_point;

		if (m_PvpPoint)
			m_PvpPoint.text = NUtil.GetMoneyString(point.ToString());

		if (m_SpTitleCard != null && NDataManager.sm_Instance != null)
		{
			NCardData cardData = NDataManager.sm_Instance.FindCardData(PvpNetRivalInfo.net.marstercard_index);

			if (cardData != null)
			{
				m_SpTitleCard.atlas = cardData.GetCardAtlas();
				m_SpTitleCard.spriteName = cardData.GetCardSpriteName();
			}
		}

		Tier tier = NDataManager.FindPvpTierByLP(PvpNetRivalInfo.net.mmr_point);
		TierGroup tierGroup = NDataManager.FindPvpTierGroupByLP(PvpNetRivalInfo.net.mmr_point);

		string group_sprite = string.Empty;
		string tier_sprite = string.Empty;

		NPvpInfo.GetTierNames(tierGroup, tier, out group_sprite, out tier_sprite);

		if (m_TireName != null)
		{
			m_TireName.text = NUtil.Localize(string.Format("TierGroup_{0}", tierGroup));
		}

		if (m_GroupEmblem != null)
		{
			m_GroupEmblem.spriteName = group_sprite;
		}

		if (m_TireEmblem != null)
		{
			m_TireEmblem.spriteName = tier_sprite;
		}

		if (m_TireNum != null)
		{
			// Champion has no tier number, so the text is cleared without changing the label's
			// active state.
			if (tierGroup == TierGroup.Champion)
			{
				m_TireNum.text = string.Empty;
			}
			else
			{
				int num = NPvpInfo.ConvertTierNum(tier);
				m_TireNum.gameObject.SetActive(num != 0);
				m_TireNum.text = num.ToString();
			}
		}

		// All display work is finished before this yield, which only delays the coroutine's end by
		// one frame.
		yield return null;
	}
}
