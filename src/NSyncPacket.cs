/// <summary>
/// Empty packet type passed to and returned by NNetSyncManager.
/// </summary>
public class NSyncPacket
{

}
