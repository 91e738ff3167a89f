using System;

/// <summary>
/// Level of each formation, as the server sends it after a formation box is used.
/// </summary>
[Serializable]
public class NFormationLevel
{
	public int Formation_32;
	public int Formation_23;
	public int Formation_41;
	public int Formation_14;
}
