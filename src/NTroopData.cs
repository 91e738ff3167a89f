/*
 * Serializable troop-table rows whose id fields are resolved through NDataManager.sm_Instance on
 * every call, with nothing cached. NTroopData pairs five class ids with five card ids by position
 * and, with NCardManager.IsFrontLine deciding for a deck slot, picks its front or back
 * NTroopEquipSet and NTroopDevilSet to turn into item lists. NSpawnTroopData lists a wave's troop
 * and trap ids, skipping empty ones, and searches its troops in order for a card of a given class.
 * NOverrideDeck and NTrapData only hold values.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


[System.Serializable]
public class NTroopEquipSet
{
	public int m_TroopEquipSetIndex;
	/// <summary>
	/// Item ids for one set; GetEquipItemList skips any id of zero or less.
	/// </summary>
	public int m_TroopEquip0;
	public int m_TroopEquip1;
	public int m_TroopEquip2;
	public int m_TroopEquip3;
	public int m_TroopEquip4;
}

[System.Serializable]
public class NTroopDevilSet
{
    public int m_TroopDevilSetIndex;
    /// <summary>
    /// Item ids read by GetEquipDevilList, which also skips ids of zero or less.
    /// </summary>
    public int m_TroopDevil0;
    public int m_TroopDevil1;
    public int m_TroopDevil2;
    public int m_TroopDevil3;
    public int m_TroopDevil4;
}

[System.Serializable]
public class NTroopData
{
	public int m_TroopIndex;
	public NFormationType m_CampType;
	
    public int m_ClassListId0;
    public int m_ClassListId1;
    public int m_ClassListId2;
	public int m_ClassListId3;
	public int m_ClassListId4;

    public int m_CardListId0;
    public int m_CardListId1;
    public int m_CardListId2;
	public int m_CardListId3;
	public int m_CardListId4;

	public int m_FrontTroopEquipCount;
	public int m_FrontTroopEquipSet;
	
	public int m_BackTroopEquipCount;
	public int m_BackTroopEquipSet;

    public int m_FrontTroopDevilCount;
    public int m_FrontTroopDevilSet;

    public int m_BackTroopDevilCount;
    public int m_BackTroopDevilSet;

	/// <summary>
	/// Builds a new five-slot array on each read, zeros included; slot i pairs with slot i of
	/// m_CardList.
	/// </summary>
	public int[] m_ClassList {
		get {
			int[] classIds = new int[5];
			
			classIds[0] = m_ClassListId0;
			classIds[1] = m_ClassListId1;
			classIds[2] = m_ClassListId2;
			classIds[3] = m_ClassListId3;
			classIds[4] = m_ClassListId4;

			return classIds;
		}
	}
				
	public int[] m_CardList {
		get {
			int[] cardIds = new int[5];
			
			cardIds[0] = m_CardListId0;
			cardIds[1] = m_CardListId1;
			cardIds[2] = m_CardListId2;
			cardIds[3] = m_CardListId3;
			cardIds[4] = m_CardListId4;
			
			return cardIds;
		}
	}
	
	#region convert String & Enum
	/// <summary>
	/// Same parse pattern as the NCardData converters: case-sensitive, numeric strings accepted,
	/// and any failure logged and returned as FormationType_None. It reads no instance state.
	/// </summary>
	public NFormationType StrToCampType(string str)
	{
		// 공백을 제거한다
		NUtil.StrTrim(str, ' ');        
		
		// 주어진 문자열이 열거형의 멤버 중 하나인지를 확인한다.
		NFormationType eType = NFormationType.FormationType_None;        
		
		try
		{
			eType = (NFormationType)Enum.Parse(typeof(NFormationType), str);
		}
		catch(Exception)
		{
			Debug.LogErrorFormat("StrToCampType Error, Can not find {0}", str);
			return NFormationType.FormationType_None;
		}
		
		return eType;
	}
	#endregion
	
	/// <summary>
	/// 해당 클래스에 맞는 카드데이터를 반환한다.
	/// </summary>
	/// <returns>The card data by class.</returns>
	/// <param name="classId">Class id.</param>
	public NCardData FindCardDataByClass(int classId)
	{
		if (m_ClassList == null || m_ClassList.Length == 0) {
			return null;
		}

		NCardData cardData = null;
        // The first slot whose class matches decides the result; for example, a classId in slot 2
        // returns the card for m_CardListId2. Later duplicates are ignored, and no match returns
        // null. Each access to m_ClassList or m_CardList builds a new array.
        for (int i = 0; i < m_ClassList.Length; i++)
        {
			if (m_ClassList[i] == classId) {
                if (i < m_CardList.Length) {
                    cardData = NDataManager.sm_Instance.FindCardData(m_CardList[i]);
                }
				break;
			}
		}
		return cardData;
	}

	public List<NItemData> GetEquipItemList(byte deckSlot)
	{
		List<NItemData> itemList = new List<NItemData>();
		NTroopEquipSet equipSet = null;

		// The camp type and deck slot decide between the front and back set ids.
		if(NCardManager.IsFrontLine(m_CampType, deckSlot))
		{
			equipSet = NDataManager.sm_Instance.FindTroopEquipSet(m_FrontTroopEquipSet);
		} 
		else 
		{ 
			equipSet = NDataManager.sm_Instance.FindTroopEquipSet(m_BackTroopEquipSet);
		}
		
		// A missing set gives an empty list. Otherwise non-positive ids and failed lookups are
		// dropped, so the list holds zero to five items in set order.
		if(equipSet != null)
		{
			NItemData itemData = null;
			if(equipSet.m_TroopEquip0 > 0)
			{
				itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopEquip0);
			} else {
				itemData = null;
			}
			if(itemData != null) itemList.Add(itemData);
			
			if(equipSet.m_TroopEquip1 > 0)
			{
				itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopEquip1);
			} else {
				itemData = null;
			}
			if(itemData != null) itemList.Add(itemData);
			
			if(equipSet.m_TroopEquip2 > 0)
			{
				itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopEquip2);
			} else {
				itemData = null;
			}
			if(itemData != null) itemList.Add(itemData);
			
			if(equipSet.m_TroopEquip3 > 0)
			{
				itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopEquip3);
			} else {
				itemData = null;
			}
			if(itemData != null) itemList.Add(itemData);
			
			if(equipSet.m_TroopEquip4 > 0)
			{
				itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopEquip4);
			} else {
				itemData = null;
			}
			if(itemData != null) itemList.Add(itemData);			
		}

		return itemList;
	}

    public List<NItemData> GetEquipDevilList(byte deckSlot)
    {
        List<NItemData> itemList = new List<NItemData>();
        NTroopDevilSet equipSet = null;

        // Same front/back choice and filtering as GetEquipItemList, applied to the devil set ids.
        if (NCardManager.IsFrontLine(m_CampType, deckSlot))
        {
            equipSet = NDataManager.sm_Instance.FindTroopDevilSet(m_FrontTroopDevilSet);
        }
        else
        {
            equipSet = NDataManager.sm_Instance.FindTroopDevilSet(m_BackTroopDevilSet);
        }

        if (equipSet != null)
        {
            NItemData itemData = null;
            if (equipSet.m_TroopDevil0 > 0)
            {
                itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopDevil0);
            }
            else
            {
                itemData = null;
            }
            if (itemData != null) itemList.Add(itemData);

            if (equipSet.m_TroopDevil1 > 0)
            {
                itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopDevil1);
            }
            else
            {
                itemData = null;
            }
            if (itemData != null) itemList.Add(itemData);

            if (equipSet.m_TroopDevil2 > 0)
            {
                itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopDevil2);
            }
            else
            {
                itemData = null;
            }
            if (itemData != null) itemList.Add(itemData);

            if (equipSet.m_TroopDevil3 > 0)
            {
                itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopDevil3);
            }
            else
            {
                itemData = null;
            }
            if (itemData != null) itemList.Add(itemData);

            if (equipSet.m_TroopDevil4 > 0)
            {
                itemData = NDataManager.sm_Instance.FindItemData(equipSet.m_TroopDevil4);
            }
            else
            {
                itemData = null;
            }
            if (itemData != null) itemList.Add(itemData);
        }

        return itemList;
    }

}

[System.Serializable]
public class NSpawnTroopData
{
	public int m_WaveCutSceneDataId;
	public NWavePurpose m_WavePurpose;
	public int m_PurposeValue;
	
    public int m_Troop0;
    public int m_Troop1;
	public int m_Troop2;
	public int m_Troop3;
	public int m_Troop4;

	public int m_Trap0;
	public int m_Trap1;
	public int m_Trap2;
	public int m_Trap3;
	public int m_Trap4;
	
	/// <summary>
	/// Keeps only positive ids in field order, so troops 0, 12, 0, 7, 0 give [12, 7]; a new list is
	/// built on each read.
	/// </summary>
	public List<int> m_TroopList {
		get {
			List<int> troops = new List<int>();
			
			if(m_Troop0 > 0) troops.Add (m_Troop0);
			if(m_Troop1 > 0) troops.Add (m_Troop1);
			if(m_Troop2 > 0) troops.Add (m_Troop2);
			if(m_Troop3 > 0) troops.Add (m_Troop3);
			if(m_Troop4 > 0) troops.Add (m_Troop4);
			
			return troops;
		}
	}
	
	/// <summary>
	/// Same positive-only filtering as m_TroopList, applied to the trap fields.
	/// </summary>
	public List<int> m_TrapList {
		get {
			List<int> troops = new List<int>();
			
			if(m_Trap0 > 0) troops.Add (m_Trap0);
			if(m_Trap1 > 0) troops.Add (m_Trap1);
			if(m_Trap2 > 0) troops.Add (m_Trap2);
			if(m_Trap3 > 0) troops.Add (m_Trap3);
			if(m_Trap4 > 0) troops.Add (m_Trap4);
			
			return troops;
		}
	}

	public NCardData FindCardDataByClass(int classId)
	{
		NCardData foundCardData = null;
		// Troops are searched in list order and the first one whose class search finds a card
		// wins; troop ids without a row are skipped, and no match returns null.
		foreach (int troopIndex in m_TroopList) {
			NTroopData troopData = NDataManager.sm_Instance.FindTroopData(troopIndex);
			if (troopData != null) {
				foundCardData = troopData.FindCardDataByClass(classId);
				if (foundCardData != null) {
					break;
				}
			}
		}
		return foundCardData;
	}
	
	public NCutSceneData m_WaveCutSceneData {
		get {
			// Looks the cut scene up again on every read.
			return NDataManager.sm_Instance.FindCutSceneData(m_WaveCutSceneDataId);
		}
	}
}

[System.Serializable]
public class NOverrideDeck{
	public int m_CardIndex;
	public int m_SlotPostion;//0~4, 소환된 순서상 캐릭터위치
	public int m_Wave;
	public bool m_Once;//1회성유무.
	public int m_Level;
}

[System.Serializable]
public class NTrapData
{
	public int m_TrapIndex;
	public NCardData[] m_EpicDataList;
	public int[] m_EpicSocialList;
	public int[] m_EpicLevelList;
	public NCardData m_TrapData;
	public int m_TrapLevel;
    public string m_TrapCinePath;
}
