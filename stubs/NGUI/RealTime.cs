// Stand-in for NGUI: RealTime, the time step that ignores Time.timeScale (screens that keep moving
// while the game is slowed or paused).
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
