using UnityEngine;

/// <summary>
/// One row of the guild war member ranking; it holds the member it stands for.
/// </summary>
public class NGuildWarRankInfoGui : MonoBehaviour
{
	public NetGuildWarMember MemberInfo { get; set; }
}
