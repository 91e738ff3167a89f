// Stand-in for the Volumetric Lines plug-in: VolumetricLineBehavior, a glowing line between two points in the local
// space of its object. It holds the points and draws nothing.
using UnityEngine;

namespace VolumetricLines
{
	public class VolumetricLineBehavior : MonoBehaviour
	{
		[SerializeField]
		Vector3 m_StartPos = Vector3.zero;
		[SerializeField]
		Vector3 m_EndPos = new Vector3(0f, 0f, 100f);

		public Vector3 StartPos
		{
			get { return m_StartPos; }
			set { m_StartPos = value; }
		}

		public Vector3 EndPos
		{
			get { return m_EndPos; }
			set { m_EndPos = value; }
		}
	}
}
