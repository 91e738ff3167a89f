/// <summary>
/// Fixed texts shown by their name.
/// </summary>
public enum TextID
{
	NotExistBuff,
}
