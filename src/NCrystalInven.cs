/*
 * Keeps per-chapter charge points and entrance times in an array that InitCrystalChapterInfo
 * creates, where 1-based chapter numbers map to index chapter - 1. The component publishes itself
 * as a single static instance between Awake and OnDestroy. Setters do nothing until the array
 * exists or when a chapter is out of range. Getters then fall back on 0 or on the current server
 * time (local time when there is no session), and GetEnterEnableCrystal compares a stored entrance
 * time against that same clock.
 */
using System;
using UnityEngine;

public class NCrystalInven : MonoBehaviour
{
	/// <summary>
	/// Holds the values for one chapter; m_EntranceTime stays DateTime.MinValue until it is set.
	/// </summary>
	private class NCrystalChapterInfo
	{
		public int m_ChargePoint;

		public DateTime m_EntranceTime;

		public NCrystalChapterInfo()
			: base()
		{
		}
	}

	[SerializeField]
	private NCrystalChapterInfo[] m_CrystalChapterInfoList;

	public static NCrystalInven sm_Instance;

	public NCrystalInven()
		: base()
	{
	}

	private void Awake()
	{
		sm_Instance = this;
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Resets the values in place without resizing the array, so later setters for the same
	/// chapters still apply.
	/// </summary>
	public void Clear()
	{
		if (m_CrystalChapterInfoList != null)
		{
			for (int i = 0; i < m_CrystalChapterInfoList.Length; i++)
			{
				m_CrystalChapterInfoList[i].m_ChargePoint = 0;
				m_CrystalChapterInfoList[i].m_EntranceTime = DateTime.MinValue;
			}
		}
	}

	/// <summary>
	/// A count of zero or less keeps whatever array was there before, including none. For example,
	/// 3 creates slots for chapters 1..3 at indexes 0..2 and drops any earlier values.
	/// </summary>
	public void InitCrystalChapterInfo(int nChapterCount)
	{
		if (nChapterCount > 0)
		{
			m_CrystalChapterInfoList = new NCrystalChapterInfo[nChapterCount];
			for (int i = 0; i < m_CrystalChapterInfoList.Length; i++)
			{
				m_CrystalChapterInfoList[i] = new NCrystalChapterInfo();
			}
		}
	}

	/// <summary>
	/// Chapter 1 writes index 0; chapter 0 or Length + 1 is ignored without error.
	/// </summary>
	public void SetCrystalChargePoint(int nChapter, int nChargePoint)
	{
		if (m_CrystalChapterInfoList != null && nChapter > 0 && nChapter <= m_CrystalChapterInfoList.Length)
		{
			m_CrystalChapterInfoList[nChapter - 1].m_ChargePoint = nChargePoint;
		}
	}

	public void SetCrystalEnterTime(int nChapter, DateTime entranceTime)
	{
		if (m_CrystalChapterInfoList != null)
		{
			int num = nChapter - 1;
			if (num >= 0 && num < m_CrystalChapterInfoList.Length)
			{
				m_CrystalChapterInfoList[num].m_EntranceTime = entranceTime;
			}
		}
	}

	public int GetCrystalChargePoint(int nChapter)
	{
		if (m_CrystalChapterInfoList != null && nChapter > 0 && nChapter <= m_CrystalChapterInfoList.Length)
		{
			return m_CrystalChapterInfoList[nChapter - 1].m_ChargePoint;
		}
		return 0;
	}

	public int GetCrystalLastDifficult(int nChapter)
	{
		if (m_CrystalChapterInfoList == null)
		{
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// When the array is missing or the chapter is out of range, this returns the current server or
	/// local time. For a chapter in range it returns the stored time, which is MinValue if it was
	/// never set.
	/// </summary>
	public DateTime GetCrystalEnterTime(int nChapter)
	{
		if (m_CrystalChapterInfoList == null)
		{
			if (NSession.sm_Session == null)
			{
				return DateTime.Now;
			}
			return NSession.sm_Session.GetServerTimeNow();
		}
		DateTime dateTime = ((!(NSession.sm_Session == null)) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now);
		if (nChapter > 0 && nChapter <= m_CrystalChapterInfoList.Length)
		{
			return m_CrystalChapterInfoList[nChapter - 1].m_EntranceTime;
		}
		return dateTime;
	}

	/// <summary>
	/// Returns true only when the stored entrance time lies after the current time. A slot that was
	/// never set holds MinValue and gives false.
	/// </summary>
	public bool GetEnterEnableCrystal(int nChapter)
	{
		if (m_CrystalChapterInfoList == null)
		{
			return false;
		}
		DateTime t = GetCrystalEnterTime(nChapter);
		DateTime dateTime = ((!(NSession.sm_Session == null)) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now);
		if (t > dateTime)
		{
			return true;
		}
		return false;
	}
}
