using UnityEngine;

namespace CinemaDirector
{
	/// <summary>
	/// Cut-scene signal that darkens the scene for its Duration (NPlayer.OnCineSignal_FadeScene);
	/// a team flag limits it to the cut-scenes of that team.
	/// </summary>
	public class SetFadeEvent : TimelineAction
	{
		public NTeamFlag m_TeamFlag = NTeamFlag.None;
		public bool m_ExceptTarget = false;
		public float m_FadeInRatio = 0.1f;
		public float m_FadeOutRatio = 0.1f;
		public float m_LightFactor = 0.5f;
	}
}
