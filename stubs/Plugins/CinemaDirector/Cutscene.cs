// Stand-in for the Cinema Director cut-scene plug-in: Cutscene, a timeline that plays for its Duration over frames,
// runs the global actions placed under it and fires its actor events to their actors.
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	public class Cutscene : MonoBehaviour
	{
		[SerializeField]
		float duration = 30f;
		[SerializeField]
		float playbackSpeed = 1f;

		float runningTime = 0f;
		bool m_Playing = false;

		// Advances by unscaled time, so the cutscene keeps running while game time is paused.
		public bool realTimeUpdate = false;

		// Skill the cutscene plays, 0 for none.
		public int SkillIndex = 0;
		// Spawned under its target rather than the shared spawn root.
		public bool ChildCine = false;
		// A position handed to the cutscene by its caller.
		public Vector3 userDataVec1 = Vector3.zero;

		class ItemState
		{
			public CinemaGlobalAction m_Action;
			public bool m_Triggered;
			public bool m_Ended;
		}

		List<ItemState> m_Items = null;
		List<CinemaActorEvent> m_Events = null;
		readonly List<CinemaActorEvent> m_Fired = new List<CinemaActorEvent>();

		public float Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		public float RunningTime
		{
			get { return runningTime; }
			set { runningTime = value; }
		}

		public float PlaybackSpeed
		{
			get { return playbackSpeed; }
			set { playbackSpeed = value; }
		}

		public bool IsPlaying
		{
			get { return m_Playing; }
		}

		// Gathers the actions under the cutscene once, so Play does not search again.
		public void Optimize()
		{
			m_Items = new List<ItemState>();
			foreach (CinemaGlobalAction action in GetComponentsInChildren<CinemaGlobalAction>())
			{
				m_Items.Add(new ItemState { m_Action = action });
			}
			m_Events = new List<CinemaActorEvent>(GetComponentsInChildren<CinemaActorEvent>());
		}

		// Starts from the current running time; a cutscene already playing goes on.
		public void Play()
		{
			if (m_Playing)
				return;

			if (m_Items == null)
				Optimize();

			foreach (ItemState item in m_Items)
			{
				item.m_Triggered = false;
				item.m_Ended = false;
				if (item.m_Action != null)
					item.m_Action.Initialize();
			}
			m_Fired.Clear();

			m_Playing = true;
			UpdateItems(0f);
		}

		// Ends the running actions and rewinds to 0.
		public void Stop()
		{
			if (m_Items != null)
			{
				foreach (ItemState item in m_Items)
				{
					if (item.m_Action != null && item.m_Triggered && !item.m_Ended)
						item.m_Action.End();
					item.m_Triggered = false;
					item.m_Ended = false;
				}
			}

			foreach (CinemaActorEvent evt in m_Fired)
			{
				GameObject actor = evt != null ? evt.Actor : null;
				if (actor != null)
					evt.Reverse(actor);
			}
			m_Fired.Clear();

			runningTime = 0f;
			m_Playing = false;
		}

		public void SetRunningTime(float time)
		{
			runningTime = Mathf.Clamp(time, 0f, duration);
			if (m_Playing)
				UpdateItems(0f);
		}

		void Update()
		{
			if (!m_Playing)
				return;

			float deltaTime = (realTimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * playbackSpeed;
			runningTime += deltaTime;

			// At the end the actions are closed and the cutscene rewinds, as Stop does.
			if (runningTime >= duration)
			{
				runningTime = duration;
				UpdateItems(deltaTime);
				Stop();
				return;
			}

			UpdateItems(deltaTime);
		}

		void UpdateItems(float deltaTime)
		{
			foreach (CinemaActorEvent evt in m_Events.ToArray())
			{
				if (evt == null || m_Fired.Contains(evt) || runningTime < evt.Firetime)
					continue;
				m_Fired.Add(evt);
				GameObject actor = evt.Actor;
				if (actor != null)
					evt.Trigger(actor);
				if (!m_Playing)
					return;
			}

			foreach (ItemState item in m_Items)
			{
				CinemaGlobalAction action = item.m_Action;
				if (action == null || item.m_Ended)
					continue;

				if (!item.m_Triggered)
				{
					if (runningTime < action.Firetime)
						continue;
					item.m_Triggered = true;
					action.Trigger();
				}

				if (runningTime < action.EndTime)
				{
					action.UpdateTime(runningTime - action.Firetime, deltaTime);
				}
				else
				{
					item.m_Ended = true;
					action.End();
				}
			}
		}
	}
}
