using UnityEngine;

/// <summary>
/// Scroll frame of shop products; the shop screens fill it with NShopProductGui cells.
/// </summary>
public class NShopProductFrameGui : NAddScrollViewItem
{
}
