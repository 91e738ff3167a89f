// Stand-in for the Thunder and Lightning plug-in (DigitalRuby.ThunderAndLightning): LightningBoltPathScript, lightning
// drawn through a list of objects. It holds the list and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	public class LightningBoltPathScript : MonoBehaviour
	{
		public class PathList
		{
			public List<GameObject> List = new List<GameObject>();
		}

		// The objects the bolt passes through, in order.
		public PathList LightningPath = new PathList();
	}
}
