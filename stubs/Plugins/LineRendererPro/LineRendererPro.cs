// Stand-in for the Line Renderer Pro plug-in (TheKnightsOfUnity.LineRendererPro): LineRendererPro, a line mesh through
// a list of points. It keeps the points and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace TheKnightsOfUnity.LineRendererPro
{
	public class LineRendererPro : MonoBehaviour
	{
		public struct LinePoint
		{
			public Vector3 position;
		}

		public List<LinePoint> linePoints = new List<LinePoint>();

		Vector3[] m_MeshPoints = new Vector3[0];

		public Vector3[] MeshPoints
		{
			get { return m_MeshPoints; }
		}

		// Takes the current points into the line.
		public void UpdateMesh()
		{
			m_MeshPoints = new Vector3[linePoints.Count];
			for (int i = 0; i < linePoints.Count; i++)
				m_MeshPoints[i] = linePoints[i].position;
		}
	}
}
