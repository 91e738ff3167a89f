// Stand-in for the standard image effects (UnityStandardAssets.ImageEffects): DepthOfField, a camera depth-of-field
// blur. It holds its settings and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public enum BlurType
		{
			DiscBlur,
			DX11,
		}

		public enum BlurSampleCount
		{
			Low,
			Medium,
			High,
		}

		public Shader dofHdrShader;
		public float focalLength = 10f;
		public float focalSize = 0.05f;
		public float aperture = 0.5f;
		// When set, the focus follows this transform instead of focalLength.
		public Transform focalTransform;
		public float maxBlurSize = 2f;
		public bool highResolution = false;
		public BlurType blurType = BlurType.DiscBlur;
		public BlurSampleCount blurSampleCount = BlurSampleCount.High;
		public bool nearBlur = false;
		public float foregroundOverlap = 1f;
	}
}
