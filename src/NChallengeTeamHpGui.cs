using UnityEngine;

#if UNUSED_REPEAT
public enum NTeamFlag
{
	User,
	Enemy,
}
#endif

/// <summary>
/// Draws one team's remaining health ratio during a challenge match, for the user's team or the
/// enemy's.
/// </summary>
public class NChallengeTeamHpGui : MonoBehaviour
{
	public NTeamFlag m_TeamFlag;
	public UILabel m_TxPvpPoint;
	public UILabel m_TxNickName;
	public UISprite m_SpTitlePic;
	public UISprite m_SpTeamHp;
	public NFillSpring m_fillTeamHp;

	private bool m_Proc;
	private long m_TotalHp;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (m_Proc == false)
			return;

		// total 이 갱신된다.
		InitTotalHp();

		// A zero total leaves the bar unchanged and avoids dividing by zero.
		if (0 == m_TotalHp)
			return;
		
		long hp = 0;

		if (m_TeamFlag == NTeamFlag.User)
		{
			if (NDeckManager.sm_Instance != null)
			{
				foreach (var p in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (p == null || p.m_Death == true || p.m_Player == null)
						continue;

					hp += p.m_Player.m_Ability.Hp;
				}
			}
		}
		else if (m_TeamFlag == NTeamFlag.Enemy)
		{
			if (NEnemyManager.sm_Instance != null)
			{
				foreach (var p in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (p == null || p.m_Death == true || p.m_Player == null)
						continue;

					hp += p.m_Player.m_Ability.Hp;
				}
			}
		}

		// For example, 1500 health left of a 2000 total gives a fill of 0.75; the clamp keeps
		// overheal or a shrunken total from leaving the range 0 to 1.
		double per = NUtil.Clamp((double)hp / m_TotalHp, 0.0, 1.0);

		if (m_fillTeamHp != null)
		{
			m_fillTeamHp.SetFillAmount((float)per);
		}
		
		if (m_SpTeamHp != null)
		{
			m_SpTeamHp.fillAmount = (float)per;
		}
	}

	public void Init()
	{
		// pvp 정보가 없다면
		if (NSession.sm_Session == null || NChallengeInven.sm_Instance == null)
			return;

		m_TotalHp = 0;
		NCardInstance[] cardArray = null;

		if (m_TeamFlag == NTeamFlag.User)
		{
			if (NCardTroopInven.sm_Instance.TroopDic.Empty() == false)
				cardArray = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);

			if (m_TxPvpPoint != null)
				m_TxPvpPoint.text = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint.ToString();

			if (m_TxNickName != null)
				m_TxNickName.text = NUserInstance.sm_Instance.m_NickName;

			if (m_SpTitlePic != null && NUserInstance.sm_Instance.MasterCardInst != null && NUserInstance.sm_Instance.MasterCardInst.m_CardData != null)
			{
				m_SpTitlePic.atlas = NUserInstance.sm_Instance.MasterCardInst.GetCardAtlas();
				m_SpTitlePic.spriteName = NUserInstance.sm_Instance.MasterCardInst.GetCardSpriteName();
			}
		}
		else if (m_TeamFlag == NTeamFlag.Enemy)
		{
			if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.Empty() == false)
				cardArray = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.GetDeckCardArray(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);

			if (m_TxPvpPoint != null)
				m_TxPvpPoint.text = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpPoint.ToString();

			if (m_TxNickName != null)
				m_TxNickName.text = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName;

			if (m_SpTitlePic != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.m_CardData != null)
			{
				m_SpTitlePic.atlas = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.m_CardData.GetCardAtlas();
				m_SpTitlePic.spriteName = NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.m_CardData.GetCardSpriteName();
			}
		}

		m_Proc = true;
	}

	
	public void InitTotalHp()
	{
        long totalHp = 0;
		NCardInstance[] cardArray = null;
		
		if (m_TeamFlag == NTeamFlag.User)
		{
			if (NDeckManager.sm_Instance != null)
			{
				foreach (var p in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (p == null || p.m_Death == true || p.m_Player == null)
						continue;
					totalHp += p.m_Player.m_Ability.GetTotalLifeMax();
				}
			}
		}
		else if (m_TeamFlag == NTeamFlag.Enemy)
		{
			if (NEnemyManager.sm_Instance != null)
			{
				foreach (var p in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if (p == null || p.m_Death == true || p.m_Player == null)
						continue;
					totalHp += p.m_Player.m_Ability.GetTotalLifeMax();
				}
			}
		}
		
		// TotalHP가 항상 0이 되지 않게 한다.
		if(m_TotalHp < totalHp)
			m_TotalHp = totalHp;
	}

	public void Stop()
	{
		m_Proc = false;
	}
}
