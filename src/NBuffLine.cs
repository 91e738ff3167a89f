using UnityEngine;
using System.Collections.Generic;
using DigitalRuby.ThunderAndLightning;

/// <summary>
/// Connects a set of players with a lightning path and a volumetric line strip that follow them.
/// AddPlayer registers a player once and creates a child NAttachParent that follows it, appending
/// that follower to the lightning path. Each frame, Update destroys the followers of players that
/// are gone or not Enable. It then rebuilds the strip through the remaining players and finally
/// prunes those players from the player list.
/// </summary>
public class NBuffLine : MonoBehaviour 
{
	public LightningBoltPathScript m_LightningBolt;
	public VolumetricLines.VolumetricLineStripBehavior m_VolumetricLineStrip;
	public List<NAttachParent> m_AttachParentList;
	public List<NPlayer> m_AttachPlayerList;
	public string m_AttachNodeName;
	// Use this for initialization
	void Start () 
	{	

	}

	void OnDestroy()
	{
		if(m_AttachPlayerList != null)
		{
			m_AttachPlayerList.Clear();
		}

		if(m_AttachParentList != null)
		{
			for(int i = 0; i < m_AttachParentList.Count; i++)
			{
				if(m_AttachParentList[i] != null)
				{
					Destroy(m_AttachParentList[i].gameObject);
				}
			}

			m_AttachParentList.Clear();
		}
	}

	protected void Update()
	{
		if(m_LightningBolt != null && m_LightningBolt.enabled == true)
		{
			// Entry j of m_AttachParentList is treated as the follower of player j, which relies
			// on the two lists sharing one order.
			List<NAttachParent> delList = null;
			List<NPlayer> delPlayerList = null;
			for(int j = 0; j < m_AttachPlayerList.Count; j++)
			{
				if(m_AttachPlayerList[j] == null ||
					m_AttachPlayerList[j].m_PlayerState != NPlayerState.Enable)
				{
					if(delList == null) 
					{
						delList = new List<NAttachParent>();
					}
					delList.Add(m_AttachParentList[j]);

					if(delPlayerList == null) 
					{
						delPlayerList = new List<NPlayer>();
					}
					delPlayerList.Add(m_AttachPlayerList[j]);
				}	
			}

			if(delList != null)
			{
				for(int i = 0; i < delList.Count; i++)
				{
					if(m_LightningBolt != null)
					{
						// The follower leaves the lightning path before it is destroyed, so the
						// path does not keep a destroyed object.
						m_LightningBolt.LightningPath.List.Remove(delList[i].gameObject);
					}
					m_AttachParentList.Remove(delList[i]);

					if(delList[i] != null)
					{
						Destroy(delList[i].gameObject);
					}
				}
			}
		}

		if(m_VolumetricLineStrip != null && m_AttachPlayerList != null)
		{
			if(m_AttachPlayerList.Count >= 2)
			{
				Vector3 endPos;
				// Points are stored as offsets from this object's position.
				Vector3 basePos = this.transform.position;
				List<Vector3> posList = new List<Vector3>();
				for(int i = 0; i < m_AttachPlayerList.Count; i++)
				{
					NPlayer attPlayer = m_AttachPlayerList[i];
					if(attPlayer == null ||
						attPlayer.m_PlayerState != NPlayerState.Enable)
					{
						continue;
					}

					// A child named Bip001 is the preferred anchor; a player without one falls
					// back to its hit position.
					GameObject bip001 = NUtil.FindGameObjectInChild(attPlayer.gameObject, "Bip001", false);
					if(bip001)
					{
						endPos = bip001.transform.position;
					}
					else
					{
						endPos = attPlayer.GetHitPosition();
					}

					posList.Add(endPos - basePos);
					// With exactly two players the strip would have only two points. An extra
					// point 0.1 units along the first player's forward is therefore added, giving
					// three points. The strip is updated only once at least 3 points exist.
					if(i == 0 && m_AttachPlayerList.Count == 2) 
					{
						posList.Add(endPos - basePos + attPlayer.transform.forward * 0.1f);
					}
				}

				if(posList.Count >= 3)
				{
					m_VolumetricLineStrip.UpdateLineVertices(posList.ToArray());
				}
			}
			else
			{
				MeshFilter mf = m_VolumetricLineStrip.GetComponent<MeshFilter>();
				if(mf != null)
				{
					// With fewer than two players, clearing the mesh hides the strip.
					mf.mesh = null;
				}
			}
		}

		if(m_AttachPlayerList != null && m_AttachPlayerList.Count > 0)
		{
			// The scan restarts after each RemoveAt because removal shifts later indices. This
			// pruning runs last, so the index pairing in the lightning removal above still sees
			// the unpruned list.
			while(true)
			{
				bool removeElem = false;
				for(int i = 0; i < m_AttachPlayerList.Count; i++)
				{
					if(m_AttachPlayerList[i] == null ||
						m_AttachPlayerList[i].m_PlayerState != NPlayerState.Enable)
					{
						removeElem = true;
						m_AttachPlayerList.RemoveAt(i);
						break;
					}
				}

				if(removeElem == false)
				{
					break;
				}
			} 
		}
	}

	public void AddPlayer(NPlayer nPlayer, bool sortDist = false)
	{
		if(nPlayer == null)
		{
			return;
		}

		if(m_AttachPlayerList == null)
		{
			m_AttachPlayerList = new List<NPlayer>();
		}
			
		// A player already in the list is not added twice, but the follower check below still runs
		// for it.
		if(m_AttachPlayerList != null && m_AttachPlayerList.Find(s => s == nPlayer) == null)
		{
			m_AttachPlayerList.Add(nPlayer);
			if(sortDist == true && m_AttachPlayerList[0] != null && m_AttachPlayerList.Count >= 3)
			{
				Vector3 basePos = m_AttachPlayerList[0].transform.position;
				// Sorts players by distance from the current head, which has distance zero and so
				// stays in front barring ties. For example, players 5 m and 2 m away end up
				// ordered head, 2 m, 5 m.
				m_AttachPlayerList.Sort(delegate(NPlayer a, NPlayer b) {
					if(a == null || b == null) return 0;
					float aDist = (a.transform.position - basePos).magnitude;
					float bDist = (b.transform.position - basePos).magnitude;

					if(aDist > bDist) return 1;
					else if(aDist < bDist) return -1;
					return 0;
				});
			}
		}

		if(m_AttachParentList == null)
		{
			m_AttachParentList = new List<NAttachParent>();
		}

		if(m_AttachParentList != null && m_AttachParentList.Find(s => s.m_AttachObj == nPlayer.gameObject) == null)
		{
			GameObject attParentObj = new GameObject("AttachObj_" + nPlayer.CardInst.CardData.GetCardNameNS());
			attParentObj.transform.parent = this.transform;
			NAttachParent attachParent = attParentObj.AddComponent<NAttachParent>();
			attachParent.m_AttachPos = true;
			attachParent.m_AttachObj = nPlayer.gameObject;
			if(string.IsNullOrEmpty(m_AttachNodeName) == false)
			{
				attachParent.m_AttachNodeNameList = new string[1];
				attachParent.m_AttachNodeNameList[0] = m_AttachNodeName;
			}

			m_AttachParentList.Add(attachParent);

			if(m_LightningBolt != null && m_LightningBolt.LightningPath != null)
			{
				m_LightningBolt.LightningPath.List.Add(attParentObj);
			}
		}

		if(sortDist == true && m_AttachParentList != null && m_AttachPlayerList != null)
		{
			// Reorders the followers to match the new player order by looking up each follower's
			// player index. A follower whose player is missing gets -1 and sorts to the front.
			m_AttachParentList.Sort(delegate(NAttachParent a, NAttachParent b) {
				int aIdx = m_AttachPlayerList.FindIndex(p => p != null && a != null && p.gameObject == a.m_AttachObj);
				int bIdx = m_AttachPlayerList.FindIndex(p => p != null && b != null && p.gameObject == b.m_AttachObj);
				return aIdx.CompareTo(bIdx);
			});
		}
	}
}
