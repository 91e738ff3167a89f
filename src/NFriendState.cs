using UnityEngine;

/// <summary>
/// 친구 상태.
/// </summary>
public enum NFriendState
{
    /// <summary>
    /// RecvRequest is 0 and so is the default value, not "no relation". NotFriend is 5.
    /// </summary>
    RecvRequest = 0,				// 요청중 받음.
	SendRequest,					// 요청중 보냄.

	Friend,							// 친구.
	Search,							// 요청 가능.

	Recommand,						// 추천

	NotFriend,						// 친구 아님
}
