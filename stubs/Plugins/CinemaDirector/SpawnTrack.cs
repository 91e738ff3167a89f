// Stand-in for the Cinema Director cut-scene plug-in: SpawnTrack, a track that keeps the objects it spawned.
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	public class SpawnTrack : MonoBehaviour
	{
		public List<GameObject> m_SpawnList = new List<GameObject>();
	}
}
