/// <summary>
/// The kind of account, in rank order: content locks, debug tools and the like compare against
/// it, so a higher type sees everything a lower one does.
/// </summary>
public enum UserType
{
	Normal = 0,
	Streamer,
	Test,
}
