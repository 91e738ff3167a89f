using UnityEngine;

/// <summary>
/// 데미지 타입.
/// </summary>
public enum NDamageType
{
	/// <summary>
	/// Ad and Ap are 1 and 2, and the six elements run 3 to 8.
	/// </summary>
	None = 0,
	Ad,
	Ap,

	Fire,
	Water,
	Wind,
	Earth,
	Dark,
	Light,

	/// <summary>
	/// Super and Static are 9 and 10. Per the comments, both ignore armor and resistance.
	/// </summary>
	Super,			// 피해 증가, 방어율/저항율 무시
	Static,			// 고정 피해, 방어율/저항율 무시

    Max,
}
