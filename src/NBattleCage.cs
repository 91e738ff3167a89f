/*
 * At Start, builds one axis-aligned world box covering every listed box collider. While the game
 * is in the battle-begin state, any deck or enemy player found outside that box is moved back to a
 * spawn spot. Deck players use the spot for the next wave index and enemies use the spot for the
 * current one.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 *
 * 자기 구역 벗어나면 강제이동
 * 
 * */
public class NBattleCage : MonoBehaviour
{
	public BoxCollider[] m_ColliderList = null;
	protected Bounds m_Bounds;

	void Start()
	{
		// Starts as a 1x1x1 box at this object's position, so the result includes that box even
		// when no colliders are set.
		m_Bounds = new Bounds(transform.position, Vector3.one);

		// set bounding
		if( m_ColliderList != null ) {
			for( int i = 0; i < m_ColliderList.Length ; ++i ) {
				BoxCollider boxCollider = m_ColliderList[i];
				if( boxCollider == null ) continue;

				Vector3[] cubicPoints = NUtil.GetPointsInBoxCollider(boxCollider);
				if( cubicPoints == null ) continue;

				Vector3 offPos = boxCollider.transform.position;

				for( int j = 0 ; j < cubicPoints.Length ; ++j ) {
					// Moves each corner into world space by applying the collider transform's
					// rotation and then its position.
					cubicPoints[j] = boxCollider.transform.rotation * cubicPoints[j];
					cubicPoints[j] += boxCollider.transform.position;
				}
				// Taking the min and max of the moved corners gives an axis-aligned box. A
				// collider rotated 45° about Y therefore yields a wider box than its own
				// footprint.
				Vector3 minPoint = cubicPoints.Length > 0 ? cubicPoints[0] : Vector3.zero;
				Vector3 maxPoint = minPoint;

				for( int j = 0 ; j < cubicPoints.Length ; ++j ) {
					if( minPoint.x > cubicPoints[j].x ) minPoint.x = cubicPoints[j].x;
					if( minPoint.y > cubicPoints[j].y ) minPoint.y = cubicPoints[j].y;
					if( minPoint.z > cubicPoints[j].z ) minPoint.z = cubicPoints[j].z;
					if( maxPoint.x < cubicPoints[j].x ) maxPoint.x = cubicPoints[j].x;
					if( maxPoint.y < cubicPoints[j].y ) maxPoint.y = cubicPoints[j].y;
					if( maxPoint.z < cubicPoints[j].z ) maxPoint.z = cubicPoints[j].z;
				}

				Bounds bounds = new Bounds();
				bounds.min = minPoint;
				bounds.max = maxPoint;
				m_Bounds.Encapsulate( bounds );
			}
		}
	}

	void Update()
	{
		// Runs only in the BattleBegin state and only when both managers exist, and it corrects
		// positions every frame in that state.
		if( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin
			&& NDeckManager.sm_Instance != null 
			&& NEnemyManager.sm_Instance != null )
		{
			TroopType troopType = NSession.sm_Session.GetStageTroopType();

			NTroopsNo troopNo = NCardTroopInven.sm_Instance.GetTroopsNo();

			List<NPlayer> playerList = NDeckManager.sm_Instance.GetPlayerList() as List<NPlayer>;
			if(playerList != null) {
				for( int i = 0; i < playerList.Count ; ++i ) {
					NPlayer player = playerList[i] as NPlayer;
					
					if(CheckInside(player) == false) {
						// Deck players go to the spot one past the current wave index. For
						// example, wave index 2 sends them to spot 3.
						Vector3 newPos = NDeckManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex + 1);
						
						player.SetPosition(newPos);
					}
				}
			}

			List<NPlayer> enemyList = NEnemyManager.sm_Instance.GetPlayerList() as List<NPlayer>;
			if(enemyList != null) {
				for( int i = 0 ; i < enemyList.Count ; ++i ) {
					NPlayer player = enemyList[i] as NPlayer;
					if( CheckInside(player) == false ) {
						Vector3 newPos = NEnemyManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex);
						
						player.SetPosition(newPos);
					}
				}
			}
		}
	}


	bool CheckInside( NPlayer nPlayer )
	{
		return m_Bounds.Contains( nPlayer.transform.position );
	}

	void OnDrawGizmos()
	{
		// Draws only after Start has given the box a non-zero size; a default Bounds has size
		// zero.
		if ( m_Bounds.size != Vector3.zero )
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(m_Bounds.center, m_Bounds.size);
		}
	}
}
