using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cut-scene track that keeps the objects it spawned; NPlayer's hit stop freezes them with the actor.
	/// </summary>
	public class SpawnTrack : MonoBehaviour
	{
		public List<GameObject> m_SpawnList = new List<GameObject>();
	}
}
