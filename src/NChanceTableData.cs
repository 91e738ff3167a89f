/*
 * Plain containers for chance tables. NChanceTable pairs an index and a reward repository with
 * per-column chances and per-entry data chances, and NChanceTableData holds min and max ranges per
 * data id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

#region NChanceTable

public class NChanceTable
{
	public int m_Index;
	public NRewardReposit m_RewardReposit;
	public List<NChanceColumn> m_ChanceColumnList = new List<NChanceColumn>();
	public List<NChanceInfo> m_ChanceInfoList = new List<NChanceInfo>();

	public class NChanceColumn
	{
		public int m_ColumnId;
		public float m_Chance;
	}

	public class NChanceInfoData
	{
		public int m_DataId;
		public float m_Chance;
	}

	public class NChanceInfo
	{
		public List<NChanceInfoData> m_ChanceInfoData = new List<NChanceInfoData>();
	}

	/// <summary>
	/// Compares str case-sensitively with the names of enum values 0 through 21 and returns the
	/// first match; any other string, null included, returns NRewardReposit.None.
	/// </summary>
	public static NRewardReposit ToReposit(string str)
	{
		for (int n = 0; n < 22; ++n)
		{
			NRewardReposit eRivision = (NRewardReposit)n;

			if (string.Equals(eRivision.ToString(), str))
				return eRivision;
		}
		return NRewardReposit.None;
	}
}
#endregion

public class NChanceTableDataInfo
{
	public int m_DataID;
	public int m_Min;
	public int m_Max;
}

public class NChanceTableData
{
	public int m_Index;
	public List<NChanceTableDataInfo> m_DataList = new List<NChanceTableDataInfo>();

}
