/// <summary>
/// The refill of skulls (death temple stamina), one every 30 minutes.
/// </summary>
public class SkullInfo : WealthInfo
{
	public SkullInfo()
		: base(WealthType.Skull, NConstantsCS.WealthDefine.SKULL_AUTO_CHARGE_SEC, NConstantsCS.WealthDefine.SKULL_AUTO_CHARGE_CNT_MAX)
	{
	}
}
