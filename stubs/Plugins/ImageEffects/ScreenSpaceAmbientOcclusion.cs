// Stand-in for the standard image effects (UnityStandardAssets.ImageEffects): ScreenSpaceAmbientOcclusion on a
// camera. It holds its settings and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenSpaceAmbientOcclusion : MonoBehaviour
	{
		public enum SSAOSamples
		{
			Low,
			Medium,
			High,
		}

		public float m_Radius = 0.4f;
		public SSAOSamples m_SampleCount = SSAOSamples.Medium;
		public float m_OcclusionIntensity = 1.5f;
		public int m_Blur = 2;
		public int m_Downsampling = 2;
		public float m_OcclusionAttenuation = 1f;
		public float m_MinZ = 0.01f;

		public Shader m_SSAOShader;
		public Texture2D m_RandomTexture;
	}
}
