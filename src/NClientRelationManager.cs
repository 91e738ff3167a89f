/// <summary>
/// How the servers rate an account (the user type sent at login).
/// </summary>
public class NClientRelationManager
{
	// Account states from the relation server; Block and above are shut out of the game.
	public enum RTUserType
	{
		Normal = 0,
		Block = 10,
	}
}
