using UnityEngine;

/// <summary>
/// Battle power of the selected troop of one troop type, shown beside the deck.
/// </summary>
public class NHeroDeckAbilityGui : MonoBehaviour
{
	public UILabel	m_TxDeckPower;
	public UILabel	m_TxDeckCount;

	/// <summary>
	/// withMonster also counts summoned monsters in the power.
	/// </summary>
	public void UpdateHeroDeckAbilityGui(TroopType troopType, bool withMonster = true)
	{
		NCardInstance[] deck = null;
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
		{
			NTroopsNo troopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
			if (troopsNo == NTroopsNo.TroopsNo_None)
				troopsNo = NTroopsNo.TroopsNo_1;
			deck = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(troopType, troopsNo);
		}

		int power = deck != null ? NCardManager.GetTotalDeckBattleAbility(deck, null, withMonster, NTeamFlag.User) : 0;
		int count = deck != null ? System.Array.FindAll(deck, s => s != null).Length : 0;

		if (m_TxDeckPower != null)
			m_TxDeckPower.text = NUtil.GetMoneyString(power.ToString());
		if (m_TxDeckCount != null)
			m_TxDeckCount.text = count.ToString();
	}
}
