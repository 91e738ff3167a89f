/// <summary>
/// The popup NUserInstance.CheckWealthBalance opens when the balance is short.
/// </summary>
public enum NWEALTH_MESSAGETYPE
{
	LACK_MSGBOX_WITH_OK = 1,
}
