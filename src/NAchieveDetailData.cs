using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The texts of one achievement detail type: the step title, the target and description NS keys,
/// and override texts that a step can pick by number.
/// </summary>
[Serializable]
public class NAchieveDetailData
{
	/// <summary>
	/// A replacement text for steps of one method.
	/// </summary>
	[Serializable]
	public class OverrideFormat
	{
		public NAchieveMethod method;
		public string desc;
	}

	public NAchieveDetailType m_DetailType;
	public string m_DetailTitleNs;
	public List<string> m_TargetNs = new List<string>();
	public List<string> m_DescNs = new List<string>();
	public List<OverrideFormat> m_OverrideTarget = new List<OverrideFormat>();
	public List<OverrideFormat> m_OverrideDesc = new List<OverrideFormat>();

	/// <summary>
	/// Unknown text is logged and gives None.
	/// </summary>
	public static NAchieveDetailType StrToAchieveDetailType(string str)
	{
		try
		{
			return (NAchieveDetailType)Enum.Parse(typeof(NAchieveDetailType), str.Trim());
		}
		catch (Exception)
		{
			Debug.LogErrorFormat("StrToAchieveDetailType Error, Can not find {0}", str);
			return NAchieveDetailType.None;
		}
	}
}
