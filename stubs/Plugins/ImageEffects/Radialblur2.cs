// Stand-in for the standard image effects (UnityStandardAssets.ImageEffects): Radialblur2, a radial blur on a camera.
// It holds its settings and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Radialblur2 : MonoBehaviour
	{
		public Shader fastBloomShader;
		public float fSampleDist = 1f;
		public float fSampleStrength = 1f;

		// The effect can run once its shader is set.
		public bool IsSuppert()
		{
			return fastBloomShader != null;
		}
	}
}
