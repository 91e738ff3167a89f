//////////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

/////////////////////////////
// NIslandCardageData - Card Option Reset Data
///////////////////////////
[System.Serializable]
public class CradAbilityList
{
	/// <summary>
	/// One row of the ability pool used when resetting a card option.
	/// </summary>
	public int			idx;							//index
	public int			group;							// index group
	/// <summary>
	/// Index into NStatData.
	/// </summary>
	public int			abilityIdx;						// NStatData idx
	public int			cardKind;						// 카드 종류
}
