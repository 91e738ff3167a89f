// Stand-in for the Amplify Motion plug-in: the quality levels of its motion blur.
namespace AmplifyMotion
{
	public enum Quality
	{
		Mobile,
		Standard,
	}
}
