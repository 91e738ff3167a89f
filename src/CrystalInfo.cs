/// <summary>
/// The refill of crystals, one every 10 minutes.
/// </summary>
public class CrystalInfo : WealthInfo
{
	public CrystalInfo()
		: base(WealthType.Crystal, NConstantsCS.WealthDefine.CRYSTAL_AUTO_CHARGE_SEC, NConstantsCS.WealthDefine.CRYSTAL_AUTO_CHARGE_CNT_MAX)
	{
	}
}
