// Stand-in for the Steamworks SDK: SteamInventory. No Steam client runs here, so a request is never made: it answers
// false with an invalid handle, and no item or purchase is ever owned.
namespace Steamworks
{
	public static class SteamInventory
	{
		public static bool GetAllItems(out SteamInventoryResult_t pResultHandle)
		{
			pResultHandle = SteamInventoryResult_t.Invalid;
			return false;
		}
	}
}
