/// <summary>
/// Ruby is held in separate accounts; a price can name the account it must be paid from.
/// </summary>
public class RubyAccount
{
	public enum AccountType
	{
		FreeAccount,	// 무료 루비
	}
}
