using UnityEngine;

/// <summary>
/// What a skill hit does to the unit it hits: the damage animation, the chance to stop the unit
/// and the buff it gets.
/// </summary>
[System.Serializable]
public class NOnHitData
{
	public int			m_OnHitIndex;
	public int			m_Mecanim;
	public int			m_OnHitBuffId;
	public float		m_StopableBaseChance;

	public NBuffData m_OnHitBuff
	{
		get
		{
			if (m_OnHitBuffId <= 0)
				return null;

			return NDataManager.sm_Instance.FindBuffData(m_OnHitBuffId);
		}
	}
}
