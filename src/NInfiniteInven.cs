using System;
using UnityEngine;

/// <summary>
/// The infinity tower state: which tower (attribute pattern) runs until NextUpdateTime, which of
/// its two towers (angel or dragon) is chosen, and the floor last tried.
/// </summary>
public class NInfiniteInven : MonoBehaviour
{
	public static NInfiniteInven sm_Instance = null;

	// 현재 패턴의 스테이지 시작 인덱스
	[HideInInspector]
	public int m_StageOffset = 0;

	public NTowerData TowerData { get; set; }

	/// <summary>
	/// When the server changes the tower pattern next.
	/// </summary>
	public DateTime NextUpdateTime { get; set; }

	/// <summary>
	/// True for the angel tower, false for the dragon tower.
	/// </summary>
	public bool IsAngelTower { get; set; }

	/// <summary>
	/// The zero-based floor of the last game started.
	/// </summary>
	public int LastTryFloor { get; set; }

	private void Awake()
	{
		sm_Instance = this;
		Clear();
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void Clear()
	{
		TowerData = null;
		NextUpdateTime = DateTime.MinValue;
		IsAngelTower = true;
		LastTryFloor = 0;
		m_StageOffset = 0;
	}

	/// <summary>
	/// Asks for the tower info when none is held or the pattern has changed since; returns true
	/// when a request went out (the screen then waits for the reply).
	/// </summary>
	public bool Request_InfinityTowerInfo()
	{
		if (NSession.sm_Session == null)
			return false;

		if (TowerData != null && NSession.sm_Session.GetServerTimeNow() < NextUpdateTime)
			return false;

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InfinityTowerInfo());
		return true;
	}
}
