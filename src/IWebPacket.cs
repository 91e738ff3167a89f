/// <summary>
/// Marks a game server packet (every NetProxy).
/// </summary>
public interface IWebPacket
{
}
