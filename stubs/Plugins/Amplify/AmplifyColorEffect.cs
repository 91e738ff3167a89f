// Stand-in for the Amplify Color plug-in: AmplifyColorEffect, a camera colour grading by look-up texture. It holds
// its settings and draws nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
	public Texture LutTexture;
	// 0 shows the plain image, 1 the graded one.
	public float BlendAmount = 0f;
}
