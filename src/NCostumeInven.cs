using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The costumes the user owns, per card group. A group's list is asked for once; later changes
/// come with rewards and purchases. Also holds the price totals of the costume set on sale.
/// </summary>
public class NCostumeInven : MonoBehaviour
{
	public static NCostumeInven sm_Instance = null;

	// 카드 그룹별 보유 코스튬
	protected Dictionary<uint, List<uint>> m_CostumeMap = new Dictionary<uint, List<uint>>();

	// 코스튬 세트 가격 (ReprocessSetProductPrice 에서 계산)
	public static int Sale_Price_Ruby = 0;
	public static int Sale_Price_Dia = 0;
	public static int Deduction_Price_Ruby = 0;
	public static int Deduction_Price_Dia = 0;
	public static int Final_Price_Ruby = 0;
	public static int Final_Price_Dia = 0;
	public static int NotExistCostumeCnt = 0;

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void Clear()
	{
		m_CostumeMap.Clear();
	}

	/// <summary>
	/// Asks for the costumes of a card group not read yet; returns true when a request went out.
	/// </summary>
	public bool Request_CardCostumeList(uint cardGroup)
	{
		return Request_CardCostumeList(new List<uint>() { cardGroup });
	}

	/// <summary>
	/// Asks for the card groups of a costume set's pieces that are not read yet.
	/// </summary>
	public bool Request_CardCostumeList(NProductData setProductData)
	{
		if (setProductData == null || NDataManager.sm_Instance == null)
			return false;

		List<uint> cardGroups = new List<uint>();
		foreach (NCostumeData costumeData in GetSetCostumeDatas(setProductData))
		{
			if (cardGroups.Contains((uint)costumeData.m_CardGroup) == false)
				cardGroups.Add((uint)costumeData.m_CardGroup);
		}
		return Request_CardCostumeList(cardGroups);
	}

	bool Request_CardCostumeList(List<uint> cardGroups)
	{
		List<uint> query = cardGroups.FindAll(s => s > 0 && m_CostumeMap.ContainsKey(s) == false);
		if (query.Count <= 0 || NSession.sm_Session == null)
			return false;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardCostumeList(query));
		return true;
	}

	/// <summary>
	/// The server's answer for these card groups: their owned lists are replaced by the costumes
	/// given.
	/// </summary>
	public void SetCostumeData(List<uint> cardGroups, List<uint> costumeList)
	{
		if (cardGroups != null)
		{
			foreach (uint cardGroup in cardGroups)
			{
				m_CostumeMap[cardGroup] = new List<uint>();
			}
		}

		if (costumeList == null || NDataManager.sm_Instance == null)
			return;

		foreach (uint costumeIndex in costumeList)
		{
			NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)costumeIndex);
			if (costumeData == null)
				continue;

			SetCostumeData((uint)costumeData.m_CardGroup, costumeIndex);
		}
	}

	/// <summary>
	/// Adds one costume the user got.
	/// </summary>
	public void SetCostumeData(uint cardGroup, uint costumeIndex)
	{
		List<uint> costumes = null;
		if (m_CostumeMap.TryGetValue(cardGroup, out costumes) == false)
		{
			costumes = new List<uint>();
			m_CostumeMap.Add(cardGroup, costumes);
		}

		if (costumes.Contains(costumeIndex) == false)
			costumes.Add(costumeIndex);
	}

	public bool ExistCostume(int costumeIndex)
	{
		foreach (List<uint> costumes in m_CostumeMap.Values)
		{
			if (costumes.Contains((uint)costumeIndex))
				return true;
		}
		return false;
	}

	public bool ExistCostume(NCostumeData costumeData)
	{
		return costumeData != null && ExistCostume(costumeData.m_CostumeIndex);
	}

	List<NCostumeData> GetSetCostumeDatas(NProductData setProductData)
	{
		List<NCostumeData> list = new List<NCostumeData>();
		foreach (int productIndex in setProductData.m_CostumeSet)
		{
			NProductData pieceProduct = NDataManager.sm_Instance.FindProductData(productIndex);
			if (pieceProduct == null)
				continue;

			NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData(pieceProduct.m_Costume);
			if (costumeData != null && list.Contains(costumeData) == false)
				list.Add(costumeData);
		}
		return list;
	}

	/// <summary>
	/// Prices the costume set for this user. The set discount applies while two or more pieces
	/// are missing; the price of each owned piece (at the same discount) is deducted, never below 0.
	/// </summary>
	public void ReprocessSetProductPrice(NProductData setProductData)
	{
		Sale_Price_Ruby = 0;
		Sale_Price_Dia = 0;
		Deduction_Price_Ruby = 0;
		Deduction_Price_Dia = 0;
		Final_Price_Ruby = 0;
		Final_Price_Dia = 0;
		NotExistCostumeCnt = 0;

		if (setProductData == null || NDataManager.sm_Instance == null)
			return;

		List<NProductData> pieces = new List<NProductData>();
		foreach (int productIndex in setProductData.m_CostumeSet)
		{
			NProductData pieceProduct = NDataManager.sm_Instance.FindProductData(productIndex);
			if (pieceProduct != null && pieces.Contains(pieceProduct) == false)
				pieces.Add(pieceProduct);
		}

		List<NProductData> owned = pieces.FindAll(s => ExistCostume(s.m_Costume));
		NotExistCostumeCnt = pieces.Count - owned.Count;

		bool serialSale = setProductData.m_SerialSale > 0f && NotExistCostumeCnt > 1;
		Sale_Price_Ruby = setProductData.GetJewelPrice(serialSale);
		Sale_Price_Dia = setProductData.GetDiamondPrice(serialSale);

		foreach (NProductData pieceProduct in owned)
		{
			Deduction_Price_Ruby += serialSale ? Mathf.FloorToInt(pieceProduct.GetJewelPrice(false) * (1f - setProductData.m_SerialSale)) : pieceProduct.GetJewelPrice(false);
			Deduction_Price_Dia += serialSale ? Mathf.FloorToInt(pieceProduct.GetDiamondPrice(false) * (1f - setProductData.m_SerialSale)) : pieceProduct.GetDiamondPrice(false);
		}

		Final_Price_Ruby = Mathf.Max(Sale_Price_Ruby - Deduction_Price_Ruby, 0);
		Final_Price_Dia = Mathf.Max(Sale_Price_Dia - Deduction_Price_Dia, 0);
	}
}
