// 스테이지 클리어 별 등급
using UnityEngine;

public enum NClearStarGrade
{
	/// <summary>
	/// The value equals the number of stars, so Star_3 is 3 and the cast can be used as a count.
	/// </summary>
	Star_0 = 0,		// 0개
	Star_1,			// 1개
	Star_2,			// 2개
	Star_3,			// 3개
	Star_4,			// 4개
}
