/*
 * Fills one battle log row from an NInvadeBattleLogInfo. Both assigning a non-null INVADE_LOGINFO
 * and Start run Load_Gui, so a row assigned before Start is filled twice with the same values.
 * With no entry, Load_Gui exits at once.
 */
using UnityEngine;
using System.Collections;

public class NInvadeObjectBaseGui : MonoBehaviour
{
	[HideInInspector] public NInvadeBattleLogInfo	m_loginfo = null;

	public UILabel			m_TxUserName;
	public UILabel			m_TxUserLevel;
	public UILabel			m_TxUserHonor;
	public UILabel			m_TxUserGold;
	public UILabel			m_TxTime;
	public UILabel			m_TxAorD;
	public UIButton			m_BtnRevenge;
	public UIButton			m_BtnReplay;
	public GameObject[]		m_GradeSprites;

	//===================================================================================================
	public NInvadeBattleLogInfo INVADE_LOGINFO
	{
		get
		{
			return m_loginfo;
		}
		set
		{
			m_loginfo = value;
			if (m_loginfo != null)
			{
				//Load GUI
				StartCoroutine(Load_Gui());
			}
		}
	}
	
	
	//===================================================================================================
	void Start()
	{
		StartCoroutine(Load_Gui());
	}
	
    //===================================================================================================
	private IEnumerator Load_Gui()
	{
		// Load_Gui never yields a value, so StartCoroutine runs it to completion immediately.
		if (m_loginfo == null)
		{
			yield break;
		}
		
		// attack == 1 marks a row where the player attacked, and clear_step 3 counts as success.
		// Any other values read as defence and failure.
		bool isAttack = false;
		if (m_loginfo.attack == 1)
		{
			isAttack = true;
		}
		
		int clearStep = m_loginfo.clear_step;
		bool bSuccess = false;
		if(clearStep == 3)
			bSuccess = true;
		
		if (m_TxUserName)
		{
			m_TxUserName.text = m_loginfo.enemy_nick_name;	//##set label
		}
		
		if (m_TxUserLevel)
		{
			int level = 1;
			// An experience of 0 shows level 1 without a table lookup.
			if (m_loginfo.enemy_user_exp != 0)
			{
				level = NDataManager.GetUserLevel((int)m_loginfo.enemy_user_exp);
			}

			m_TxUserLevel.text = level.ToString();	//##set label
		}
		
		if (m_TxUserHonor)
		{
			int honor = m_loginfo.get_point;
			string strHonor = honor.ToString();
			// Defence rows negate honor and gold and wrap them in the [ff1212]...[-] colour tags,
			// so they show in red.
			if (isAttack == false)
			{
				honor *= -1;
				strHonor = "[ff1212]" + honor.ToString() + "[-]";
			}
			m_TxUserHonor.text = strHonor;	//##set label
		}
		
		if (m_TxUserGold)
		{
			int gold = m_loginfo.get_gold;
			string strGold = gold.ToString();
			if (isAttack == false)
			{
				gold *= -1;
				strGold = "[ff1212]" + gold.ToString() + "[-]";
			}
			m_TxUserGold.text = strGold;	//##set label
		}
		
		if (m_TxTime)
		{
			m_TxTime.text = m_loginfo.battle_time.ToString();	//##set label
		}

		if (m_TxAorD)
		{
			string temp = NUtil.Localize("Armor");
			if(isAttack == true)
			{
				temp = NUtil.Localize("공격");
			}

			if(bSuccess == true)
			{
				temp = temp + " " + NUtil.Localize("성공");
			}
			else
			{
				temp = temp + " " + NUtil.Localize("실패");
				string str = "[ff1212]" + temp + "[-]";
				temp = str;
			}
			m_TxAorD.text = temp;	//##set label
		}

		if (m_BtnRevenge)
		{
			// Revenge is offered only on defence rows, and replay stays disabled on every row.
			m_BtnRevenge.gameObject.SetActive(!isAttack);
		}
		
		if (m_BtnReplay)
		{
			m_BtnReplay.isEnabled = false;
		}

		if (m_GradeSprites != null)
		{
			for (int i = 0; i < m_GradeSprites.Length; ++i)
			{
				bool isSetAbled = false;
				// Shows the first clear_step grade sprites. Example: clear_step 2 with three
				// sprites turns on sprites 0 and 1 and hides sprite 2.
				if (clearStep > i)
				{
					isSetAbled = true;
				}

				if (m_GradeSprites[i] != null)
				{
					m_GradeSprites[i].SetActive(isSetAbled);
				}
			}
		}
	}
	
	//===================================================================================================
	public void OnClick_Revenge()
	{
	}
	
	//===================================================================================================
	public void OnClick_Replay()
	{
	}
}
