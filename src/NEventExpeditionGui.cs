/*
 * Shows an expedition event as a track of mission tiles with a player marker. UpdateGui finds the
 * event for m_EventType, picks its achievement instance, and fills one tile for each detail step.
 * When the recorded step has grown since the last refresh, MovePlayer sets a move range, and
 * Update glides the marker one tile at a time until it reaches m_MoveTo.
 */
using UnityEngine;

public class NEventExpeditionGui : NEventPage
{
	protected NAchieveInven.AchieveInstance Unit { get; set; }
	protected ushort LastStep { get; set; }
	
	public NEventMissionObjGui[] m_MissionTiles;
	public Transform m_PlayerObj;
	public float m_PlayerSpeed = 10.0f;
	public AudioClip m_MoveBlockSound;
	public AudioClip m_ArriveBlockSound;
	/// <summary>
	/// A value of -1 in m_MoveFrom and m_MoveTo means that no move is running.
	/// </summary>
	protected int m_MoveFrom = -1;
	protected int m_MoveTo = -1;

	
	void Start()
	{
		UpdateGui();
	}
	
	protected ushort temp;
	public void OnClick_NextMove()
	{
		MovePlayer(0,temp++);
	}
	
	public override void UpdateGui()
	{
		if(NAchieveInven.sm_Instance == null)
			return;
		// When this call returns true, the refresh stops here; data is read only when it returns
		// false.
		if(NAchieveInven.sm_Instance.Request_AchieveList(false))
		{
			return;
		}
		NetEventInfo net = null;
		if(NEventInven.sm_Instance != null)
			net = NEventInven.sm_Instance.GetEnableEvent(m_EventType);
		if(net == null)
			return;
	
		// Uses eventNum as the achievement type and falls back to Data1 when eventNum is not
		// positive. For example, eventNum 0 with Data1 12 gives 12.
		int achieveInstType = (int)net.eventNum;
		if(achieveInstType<=0)
			achieveInstType = net.Data1;

		NAchieveInven.AchieveInstance achInst = NAchieveInven.sm_Instance.FindAchieveInstances(achieveInstType);
		if(achInst == null)
			return;
		
		// Unit still holds the instance from the previous refresh, so a move is queued only when
		// its Step exceeds the recorded LastStep. On the first refresh the marker jumps straight
		// to its tile.
		if(Unit != null && LastStep < Unit.Step)
		{
			MovePlayer(LastStep,Unit.Step);
		}
		else if (m_PlayerObj != null)
		{
			m_PlayerObj.localPosition = GetBlockPos(achInst.Step);
		}
		
		Unit = achInst;
		LastStep = Unit.Step;

		if(Unit.m_Data != null && m_MissionTiles != null)
		{
			for(int i = 0; i < Unit.m_Data.m_DetailStep.Count; ++i)
			{
				NEventMissionObjGui obj = null;
				// Steps beyond the tiles placed in the scene are skipped.
				if( i < m_MissionTiles.Length)
				{
					obj = m_MissionTiles[i];
				}
				if(obj == null)
					continue;

				obj.Unit = Unit;
				obj.Step = (ushort)i;
				obj.DataKey = Unit.m_Data.m_AchieveDataIndex;
				obj.UpdateGui();
			}
		}
	}
	
	/// <summary>
	/// A running move keeps its start tile and only takes the new target. A move from 1 to 3
	/// followed by MovePlayer(3, 5) runs from 1 to 5.
	/// </summary>
	void MovePlayer(ushort from, ushort to)
	{
		if( m_MoveFrom < 0 )
		{
			m_MoveFrom = from;
		}
		m_MoveTo = to;
	}

	protected override void Update()
	{
		base.Update();
		
		if(m_MoveFrom < 0 || m_MissionTiles == null || m_PlayerObj == null)
			return;

		int nextIndex = m_MoveFrom + 1;
		// A target past the last tile leaves the marker where it is.
		if( m_MoveTo >= m_MissionTiles.Length )
		{
			return;
		}

		Vector3 current = m_PlayerObj.localPosition;
		Vector3 next = GetBlockPos(nextIndex);
		Vector3 direction = next - current;
		float distance = direction.magnitude;
		float move = m_PlayerSpeed * Time.deltaTime;

		// A step larger than the remaining distance snaps the marker onto the next tile and
		// advances m_MoveFrom. For example, speed 10 and deltaTime 0.02 give 0.2, which snaps at a
		// distance of 0.15. Reaching m_MoveTo clears both indices.
		if(move > distance)
		{
			m_PlayerObj.localPosition = next;
			
			if(++m_MoveFrom >= m_MoveTo)
			{
				m_MoveFrom = -1;
				m_MoveTo = -1;
				move = 0.0f;
			}
		}
		
		if(move > 0.0f)
		{
			if( distance > 0.0f )
			{
				direction /= distance;
			}
			m_PlayerObj.localPosition += (direction * move);
		}
	}

	/// <summary>
	/// Gives the tile's local position plus its optional m_MoveTarget offset, or zero for an index
	/// out of range.
	/// </summary>
	Vector3 GetBlockPos( int idx )
	{
		if(m_MissionTiles != null && idx >= 0 && idx < m_MissionTiles.Length)
		{
			if(m_MissionTiles[idx] != null)
			{
				if(m_MissionTiles[idx].m_MoveTarget != null)
					return m_MissionTiles[idx].transform.localPosition + m_MissionTiles[idx].m_MoveTarget.localPosition;
				else
					return m_MissionTiles[idx].transform.localPosition;
			}
		}
		return Vector3.zero;
	}
}
