// Stand-in for the Amplify Motion plug-in: AmplifyMotionEffect, a camera motion blur. It holds its settings and
// draws nothing.
using UnityEngine;

public class AmplifyMotionEffect : MonoBehaviour
{
	public AmplifyMotion.Quality QualityLevel = AmplifyMotion.Quality.Standard;
	public int QualitySteps = 1;
	public float MotionScale = 3f;
	public float CameraMotionMult = 1f;
	public float MinVelocity = 1f;
	public float MaxVelocity = 10f;
	// Layers whose objects get their own motion vectors.
	public int CullingMask = -1;
	// Registers the scene's renderers by itself.
	public bool AutoRegisterObjs = true;
}
