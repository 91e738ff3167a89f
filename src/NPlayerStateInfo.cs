using UnityEngine;

/// <summary>
/// One unit of a card manager's side: the spawned player, its deck slot, death state, the drop it
/// leaves on death, its vital gauge and the battle statistics counted for it.
/// </summary>
public class NPlayerStateInfo
{
	/// <summary>
	/// Drop carried by a unit. The order matters: the drop icon index is the value minus one.
	/// </summary>
	public enum NDeathSpawnType
	{
		None = 0,
		Gold,
		HighCard,
		NorCard,
		HighItem,
		NorItem,
	}

	public NPlayer m_Player = null;
	public byte m_DeckSlot = 0;
	public bool m_Death = false;

	public NVitalGauge m_VitalGauge = null;

	public NDeathSpawnType m_DeathSpawnType = NDeathSpawnType.None;
	public GameObject m_DeathSpawnPrefab = null;

	// 전투 통계
	public int m_AttAd = 0;
	public int m_AttAp = 0;
	public int m_Heal = 0;
	public int m_OnHit = 0;

	public NPlayerStateInfo(NPlayer player, byte deckSlot)
	{
		m_Player = player;
		m_DeckSlot = deckSlot;
	}

	/// <summary>
	/// Shows or hides the model and the vital gauge together. A dead unit keeps its gauge hidden.
	/// </summary>
	public void ShowPlayerModel(bool show)
	{
		if (m_Player != null)
		{
			m_Player.SetRenderModel(show);
		}

		if (m_VitalGauge != null)
		{
			m_VitalGauge.gameObject.SetActive(show && m_Death == false);
		}
	}
}
