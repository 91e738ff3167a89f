// Stand-in for the Volumetric Lines plug-in: VolumetricLineStripBehavior, a glowing line through a list of points in
// the local space of its object. It holds the points and draws nothing.
using UnityEngine;

namespace VolumetricLines
{
	public class VolumetricLineStripBehavior : MonoBehaviour
	{
		[SerializeField]
		Vector3[] m_LineVertices = new Vector3[0];

		public Vector3[] LineVertices
		{
			get { return m_LineVertices; }
		}

		// A strip needs at least three points; fewer are ignored.
		public void UpdateLineVertices(Vector3[] newVertices)
		{
			if (newVertices == null || newVertices.Length < 3)
				return;
			m_LineVertices = newVertices;
		}
	}
}
