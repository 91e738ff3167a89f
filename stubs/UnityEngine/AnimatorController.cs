// Stand-in for the Unity engine API: the animator controller asset (UnityEditor.Animations) and the state machine that an
// Animator runs over frames. The controllers of the game's models are assets that the repo lacks; a host that supplies
// model content builds them with this API. Each frame an Animator with such a controller takes the first transition
// whose conditions hold (the any-state transitions first, then those of its state, an exit-time transition once the
// state's motion has played to its exit time), and calls the states' behaviours on enter, update and exit.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor.Animations
{
	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	public struct AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
	}

	public class AnimatorStateTransition
	{
		public AnimatorState destinationState;
		public bool isExit;
		public bool hasExitTime;
		public float exitTime = 1f;
		public bool canTransitionToSelf = true;
		public AnimatorCondition[] conditions = new AnimatorCondition[0];

		public void AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
		{
			List<AnimatorCondition> l = new List<AnimatorCondition>(conditions);
			l.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
			conditions = l.ToArray();
		}
	}

	public class AnimatorState
	{
		public string name;
		public Motion motion;
		public float speed = 1f;
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
		public AnimatorStateTransition[] transitions = new AnimatorStateTransition[0];
		public int nameHash { get { return Animator.StringToHash(name); } }

		public StateMachineBehaviour AddStateMachineBehaviour(Type stateMachineBehaviourType)
		{
			StateMachineBehaviour b = (StateMachineBehaviour)ScriptableObject.CreateInstance(stateMachineBehaviourType);
			List<StateMachineBehaviour> l = new List<StateMachineBehaviour>(behaviours);
			l.Add(b);
			behaviours = l.ToArray();
			return b;
		}
		public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour { return (T)AddStateMachineBehaviour(typeof(T)); }

		public AnimatorStateTransition AddTransition(AnimatorState destinationState)
		{
			return Add(new AnimatorStateTransition { destinationState = destinationState });
		}
		public AnimatorStateTransition AddExitTransition()
		{
			return Add(new AnimatorStateTransition { isExit = true, hasExitTime = true });
		}
		AnimatorStateTransition Add(AnimatorStateTransition t)
		{
			List<AnimatorStateTransition> l = new List<AnimatorStateTransition>(transitions);
			l.Add(t);
			transitions = l.ToArray();
			return t;
		}

		// Seconds the state's motion plays at speed 1 (a state without a clip lasts one second).
		internal float Length { get { return motion is AnimationClip clip ? clip.length : 1f; } }
	}

	public struct ChildAnimatorState
	{
		public AnimatorState state;
		public Vector3 position;
	}

	public class AnimatorStateMachine
	{
		public string name;
		public ChildAnimatorState[] states = new ChildAnimatorState[0];
		public AnimatorStateTransition[] anyStateTransitions = new AnimatorStateTransition[0];
		public AnimatorState defaultState;

		public AnimatorState AddState(string name)
		{
			AnimatorState s = new AnimatorState { name = name };
			List<ChildAnimatorState> l = new List<ChildAnimatorState>(states);
			l.Add(new ChildAnimatorState { state = s });
			states = l.ToArray();
			if (defaultState == null) defaultState = s;
			return s;
		}

		public AnimatorStateTransition AddAnyStateTransition(AnimatorState destinationState)
		{
			AnimatorStateTransition t = new AnimatorStateTransition { destinationState = destinationState };
			List<AnimatorStateTransition> l = new List<AnimatorStateTransition>(anyStateTransitions);
			l.Add(t);
			anyStateTransitions = l.ToArray();
			return t;
		}
	}

	public class AnimatorControllerLayer
	{
		public string name;
		public AnimatorStateMachine stateMachine;
	}

	public class AnimatorController : RuntimeAnimatorController
	{
		public AnimatorControllerLayer[] layers;
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];

		public AnimatorController()
		{
			layers = new[] { new AnimatorControllerLayer { name = "Base Layer", stateMachine = new AnimatorStateMachine { name = "Base Layer" } } };
		}

		public void AddParameter(string name, AnimatorControllerParameterType type)
		{
			List<AnimatorControllerParameter> l = new List<AnimatorControllerParameter>(parameters);
			l.Add(new AnimatorControllerParameter { name = name, type = type });
			parameters = l.ToArray();
		}
	}
}

namespace UnityEngine
{
	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;
		public int nameHash { get { return Animator.StringToHash(name); } }
	}

	// The state machine of one Animator: its current state, when it was entered, and its own copies of the behaviours
	// (as the engine gives each Animator its own behaviour instances).
	internal sealed class AnimatorMachine
	{
		internal Animator m_Owner;
		internal UnityEditor.Animations.AnimatorController m_Controller;
		internal UnityEditor.Animations.AnimatorState m_State;
		internal float m_StateTime;
		readonly Dictionary<UnityEditor.Animations.AnimatorState, StateMachineBehaviour[]> m_Behaviours = new Dictionary<UnityEditor.Animations.AnimatorState, StateMachineBehaviour[]>();

		internal float NormalizedTime { get { return m_State == null ? 0f : m_StateTime / Mathf.Max(m_State.Length, 0.0001f); } }

		internal AnimatorStateInfo StateInfo()
		{
			if (m_State == null) return new AnimatorStateInfo();
			int h = m_State.nameHash;
			return new AnimatorStateInfo { m_Name = h, m_Path = Animator.StringToHash("Base Layer." + m_State.name), m_NormalizedTime = NormalizedTime, m_Length = m_State.Length, m_Speed = m_State.speed };
		}

		StateMachineBehaviour[] Behaviours(UnityEditor.Animations.AnimatorState state)
		{
			if (!m_Behaviours.TryGetValue(state, out StateMachineBehaviour[] own))
			{
				own = new StateMachineBehaviour[state.behaviours.Length];
				for (int i = 0; i < own.Length; i++) own[i] = state.behaviours[i] != null ? (StateMachineBehaviour)state.behaviours[i].ShallowCopy() : null;
				m_Behaviours[state] = own;
			}
			return own;
		}

		internal void Tick(float deltaTime)
		{
			// Only the first layer runs here, and a transition switches state at once with no
			// blend, unlike Unity, which updates every layer and lets a transition with a duration
			// blend the old and new states over time.
			UnityEditor.Animations.AnimatorStateMachine sm = m_Controller.layers[0].stateMachine;
			if (m_State == null)
			{
				if (sm.defaultState == null) return;
				Enter(sm.defaultState);
			}
			else
			{
				m_StateTime += deltaTime * m_State.speed;
			}

			// One transition a frame, as the engine takes one per layer update.
			UnityEditor.Animations.AnimatorStateTransition next = Find(sm.anyStateTransitions, true) ?? Find(m_State.transitions, false);
			if (next != null)
			{
				UnityEditor.Animations.AnimatorState to = next.isExit ? sm.defaultState : next.destinationState;
				if (to != null)
				{
					Exit();
					Enter(to);
					return;
				}
			}

			foreach (StateMachineBehaviour b in Behaviours(m_State))
				if (b != null) b.OnStateUpdate(m_Owner, StateInfo(), 0);
		}

		UnityEditor.Animations.AnimatorStateTransition Find(UnityEditor.Animations.AnimatorStateTransition[] transitions, bool anyState)
		{
			foreach (UnityEditor.Animations.AnimatorStateTransition t in transitions)
			{
				if (anyState && t.destinationState == m_State && !t.canTransitionToSelf) continue;
				if (t.hasExitTime && NormalizedTime < t.exitTime) continue;
				if (!t.hasExitTime && t.conditions.Length == 0) continue;
				bool holds = true;
				foreach (UnityEditor.Animations.AnimatorCondition c in t.conditions)
				{
					if (!Holds(c)) { holds = false; break; }
				}
				if (holds) return t;
			}
			return null;
		}

		bool Holds(UnityEditor.Animations.AnimatorCondition c)
		{
			switch (c.mode)
			{
				case UnityEditor.Animations.AnimatorConditionMode.If: return m_Owner.GetBool(c.parameter);
				case UnityEditor.Animations.AnimatorConditionMode.IfNot: return !m_Owner.GetBool(c.parameter);
				case UnityEditor.Animations.AnimatorConditionMode.Greater: return Value(c.parameter) > c.threshold;
				case UnityEditor.Animations.AnimatorConditionMode.Less: return Value(c.parameter) < c.threshold;
				case UnityEditor.Animations.AnimatorConditionMode.Equals: return Value(c.parameter) == c.threshold;
				case UnityEditor.Animations.AnimatorConditionMode.NotEqual: return Value(c.parameter) != c.threshold;
			}
			return false;
		}

		float Value(string parameter)
		{
			foreach (AnimatorControllerParameter p in m_Controller.parameters)
				if (p.name == parameter) return p.type == AnimatorControllerParameterType.Float ? m_Owner.GetFloat(parameter) : m_Owner.GetInteger(parameter);
			return m_Owner.GetInteger(parameter);
		}

		void Enter(UnityEditor.Animations.AnimatorState state)
		{
			m_State = state;
			m_StateTime = 0f;
			foreach (StateMachineBehaviour b in Behaviours(state))
				if (b != null) b.OnStateEnter(m_Owner, StateInfo(), 0);
		}

		void Exit()
		{
			AnimatorStateInfo info = StateInfo();
			foreach (StateMachineBehaviour b in Behaviours(m_State))
				if (b != null) b.OnStateExit(m_Owner, info, 0);
		}
	}
}
