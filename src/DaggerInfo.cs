/// <summary>
/// The refill of daggers (PvP stamina), one every 30 minutes.
/// </summary>
public class DaggerInfo : WealthInfo
{
	public DaggerInfo()
		: base(WealthType.Dagger, NConstantsCS.WealthDefine.DAGGER_AUTO_CHARGE_SEC, NConstantsCS.WealthDefine.DAGGER_AUTO_CHARGE_CNT_MAX)
	{
	}
}
