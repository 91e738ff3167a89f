using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item trade market: the listings of the page last searched and the user's own listings,
/// keyed by product seq, each with a flag that says when it must be read again.
/// </summary>
public class NItemTradeInven : MonoBehaviour
{
	public static NItemTradeInven sm_Instance = null;

	// 거래소 상품 목록 (검색 결과)
	[HideInInspector]
	public Dictionary<string, NetTradeProductInfo> m_ItemTradeProductMap = new Dictionary<string, NetTradeProductInfo>();

	// 내 판매 목록
	[HideInInspector]
	public Dictionary<string, NetTradeProductInfo> m_MyItemTradeMap = new Dictionary<string, NetTradeProductInfo>();

	// 검색 결과 전체 수
	[HideInInspector]
	public int m_ProductCount = 0;

	public bool TradeProductDirtyFlag { get; set; }

	public bool MyTradeDirtyFlag { get; set; }

	private void Awake()
	{
		sm_Instance = this;
		TradeProductDirtyFlag = true;
		MyTradeDirtyFlag = true;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void AddItemTradeProductInfo(NetTradeProductInfo info)
	{
		if (info == null || string.IsNullOrEmpty(info.ProductSeq))
			return;

		m_ItemTradeProductMap[info.ProductSeq] = info;
	}

	public void RemoveItemTradeProductInfo(string productSeq)
	{
		if (string.IsNullOrEmpty(productSeq))
			return;

		if (m_ItemTradeProductMap.Remove(productSeq) && m_ProductCount > 0)
			m_ProductCount--;
	}

	public void AddMyItemTradeInfo(NetTradeProductInfo info)
	{
		if (info == null || string.IsNullOrEmpty(info.ProductSeq))
			return;

		m_MyItemTradeMap[info.ProductSeq] = info;
	}

	public bool FindMyItemTradeInfo(string productSeq, out NetTradeProductInfo info)
	{
		info = null;
		if (string.IsNullOrEmpty(productSeq))
			return false;

		return m_MyItemTradeMap.TryGetValue(productSeq, out info);
	}

	public void RemoveMyItemTradeInfo(string productSeq)
	{
		if (string.IsNullOrEmpty(productSeq))
			return;

		m_MyItemTradeMap.Remove(productSeq);
	}
}
