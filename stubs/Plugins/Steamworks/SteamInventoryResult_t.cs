// Stand-in for the Steamworks SDK: SteamInventoryResult_t, the handle of an inventory request.
namespace Steamworks
{
	public struct SteamInventoryResult_t
	{
		public static readonly SteamInventoryResult_t Invalid = new SteamInventoryResult_t(-1);

		public int m_SteamInventoryResult;

		public SteamInventoryResult_t(int value)
		{
			m_SteamInventoryResult = value;
		}

		public override string ToString()
		{
			return m_SteamInventoryResult.ToString();
		}
	}
}
