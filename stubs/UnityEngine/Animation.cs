// Stand-in for the Unity engine API: Animator, legacy Animation and particle systems. They keep their state and time; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2, BasedOnRenderers = 1 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class Motion : Object { }
	public class AnimationClip : Motion
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { List<AnimationEvent> l = new List<AnimationEvent>(events) { evt }; events = l.ToArray(); }
		/// <summary>
		/// Does nothing here; in Unity it poses the object as the clip stands at the given time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time) { }
	}
	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public int intParameter { get; set; }
		public float floatParameter { get; set; }
		public string stringParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name] { get { return m_Overrides.TryGetValue(name, out AnimationClip c) ? c : null; } set { m_Overrides[name] = value; } }
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name, m_Path, m_Tag;
		internal float m_NormalizedTime, m_Length, m_Speed;
		internal bool m_Loop;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_Path; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
		public int fullPathHash { get { return m_Path; } }
		[Obsolete("use fullPathHash")] public int nameHash { get { return m_Path; } }
		public int shortNameHash { get { return m_Name; } }
		public int tagHash { get { return m_Tag; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return m_Loop; } }
	}
	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	// States are names; a state's time runs with Time (or unscaled time) from its Play, plus what Update adds.
	public class Animator : Behaviour, IFrameTicked
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		AnimatorMachine m_Machine;      // the controller's state machine, when the controller has states (see AnimatorController)

		public Animator() { Ticked.Add(this); }

		AnimatorMachine Machine
		{
			get
			{
				UnityEditor.Animations.AnimatorController c = runtimeAnimatorController as UnityEditor.Animations.AnimatorController;
				if (c == null) return null;
				if (m_Machine == null || m_Machine.m_Owner != this || m_Machine.m_Controller != c) m_Machine = new AnimatorMachine { m_Owner = this, m_Controller = c };
				return m_Machine;
			}
		}

		void IFrameTicked.Tick()
		{
			if (!isActiveAndEnabled) return;
			AnimatorMachine machine = Machine;
			if (machine != null) machine.Tick((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed);
		}
		readonly Dictionary<int, string> m_StateNames = new Dictionary<int, string>();
		int m_State;
		float m_StateStart, m_StateOffset;

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool applyRootMotion { get; set; }
		public bool isInitialized { get { return m_GameObject != null && m_GameObject.activeInHierarchy; } }
		public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
		public float playbackTime { get; set; } = -1f;
		public float recorderStartTime { get; set; } = -1f;
		public float recorderStopTime { get; set; } = -1f;
		/// <summary>
		/// Always zero or identity here, with no root motion, where Unity reports the motion of the
		/// last evaluated frame.
		/// </summary>
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }
		public Vector3 velocity { get { return Vector3.zero; } }
		/// <summary>
		/// Always one layer, where Unity counts the controller's layers.
		/// </summary>
		public int layerCount { get { return 1; } }
		public bool fireEvents { get; set; } = true;
		public bool keepAnimatorControllerStateOnDisable { get; set; }

		float Clock { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }
		float StateTime { get { return (Clock - m_StateStart) * speed + m_StateOffset; } }

		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return m_Params.TryGetValue(id, out object v) && v is bool b && b; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return m_Params.TryGetValue(id, out object v) && v is float f ? f : 0f; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return m_Params.TryGetValue(id, out object v) && v is int i ? i : 0; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_Params[id] = true; }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Params.Remove(id); }
		public bool IsParameterControlledByCurve(string name) { return false; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int h = StringToHash(stateName);
			m_StateNames[h] = stateName;
			Play(h, layer, normalizedTime);
		}
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_State = stateNameHash;
			m_StateStart = Clock;
			m_StateOffset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer, fixedTime); }
		/// <summary>
		/// Cross-fades switch state at once with no blend, so IsInTransition never turns true,
		/// unlike Unity, which blends over transitionDuration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
		public void Update(float deltaTime) { m_StateOffset += deltaTime * speed; }
		public void Rebind() { m_Params.Clear(); m_State = 0; m_StateStart = Clock; m_StateOffset = 0f; m_Machine = null; }
		public void StartPlayback() { }
		public void StopPlayback() { }
		public void StartRecording(int frameCount) { }
		public void StopRecording() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorMachine machine = Machine;
			if (machine != null && machine.m_State != null) return machine.StateInfo();
			// Without a state machine the length is fixed at 1, so normalizedTime is elapsed
			// seconds times speed plus the Play offset: played at Clock 10 with speed 2, at 11.5
			// it reads 3, where Unity divides by the clip length.
			return new AnimatorStateInfo { m_Name = m_State, m_Path = m_State, m_NormalizedTime = StateTime, m_Length = 1f, m_Speed = speed };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		/// <summary>
		/// Always empty, where Unity lists the clips playing on the layer with their weights.
		/// </summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
		/// <summary>
		/// Layer weights are not kept: SetLayerWeight is ignored and layer 0 always weighs 1,
		/// unlike Unity, which stores them.
		/// </summary>
		public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : null; }
		/// <summary>
		/// True only for hashes once passed to Play by name, on any layer, where Unity checks the
		/// controller's states on that layer.
		/// </summary>
		public bool HasState(int layerIndex, int stateID) { return m_StateNames.ContainsKey(stateID); }
		/// <summary>
		/// No state machine behaviours are made, so these find none, unlike Unity.
		/// </summary>
		public T GetBehaviour<T>() where T : StateMachineBehaviour { return null; }
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return new T[0]; }
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
	}
	public class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return false; } } }
	public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public sealed class AnimationState
	{
		internal Animation m_Owner;
		internal float m_Start;
		internal bool m_Playing;
		internal float m_Offset;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float time { get { return m_Playing ? (Time.time - m_Start) * speed + m_Offset : m_Offset; } set { m_Offset = value; m_Start = Time.time; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
		public int GetClipCount() { return m_States.Count; }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState { m_Owner = this, clip = clip, name = newName, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }

		bool Finished(AnimationState s)
		{
			WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			return w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && s.time >= s.length;
		}
		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.m_Playing && !Finished(s)) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.m_Playing && !Finished(s); }
		public bool Play() { return m_Clip != null && Play(m_Clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in m_States) if (s != st) s.m_Playing = false;
			st.m_Playing = true; st.enabled = true; st.time = 0f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		/// <summary>
		/// Plays at once, stopping the others, and returns the same state, where Unity waits for
		/// the current clips and returns a queued copy.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
		/// <summary>
		/// Blending stops the other states here, where Unity fades this one toward the target
		/// weight alongside them.
		/// </summary>
		public void Blend(string animation) { Play(animation); }
		public void Blend(string animation, float targetWeight) { Play(animation); }
		public void Stop() { foreach (AnimationState s in m_States) { s.m_Playing = false; s.enabled = false; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.m_Playing = false; s.enabled = false; } }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing, where Unity applies the current states to the object.
		/// </summary>
		public void Sample() { }
	}
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
	public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

	public struct ParticleSystemMinMaxCurve
	{
		public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
		public float constant { get; set; }
		public float constantMin { get; set; }
		public float constantMax { get; set; }
		public static implicit operator ParticleSystemMinMaxCurve(float constant) { return new ParticleSystemMinMaxCurve(constant); }
	}
	public struct ParticleSystemMinMaxGradient
	{
		public ParticleSystemMinMaxGradient(Color color) { this.color = color; }
		public Color color { get; set; }
		public static implicit operator ParticleSystemMinMaxGradient(Color color) { return new ParticleSystemMinMaxGradient(color); }
	}

	// Plays by Time: alive while playing and (looping, or inside its duration plus the particles' lifetime).
	public sealed class ParticleSystem : Component
	{
		internal float m_Duration = 5f, m_Lifetime = 5f, m_SimSpeed = 1f, m_StartDelay;
		internal bool m_Loop = true, m_PlayOnAwake = true, m_Playing, m_Paused, m_Emitting;
		internal float m_Start, m_Offset;
		internal Color m_StartColor = Color.white;
		internal float m_StartSize = 1f, m_StartSpeed = 5f;
		internal ParticleSystemSimulationSpace m_Space;
		internal ParticleSystemScalingMode m_Scaling = ParticleSystemScalingMode.Local;
		internal int m_MaxParticles = 1000;

		public struct MainModule
		{
			readonly ParticleSystem m_Ps;
			internal MainModule(ParticleSystem ps) { m_Ps = ps; }
			public float duration { get { return m_Ps.m_Duration; } set { m_Ps.m_Duration = value; } }
			public bool loop { get { return m_Ps.m_Loop; } set { m_Ps.m_Loop = value; } }
			public bool playOnAwake { get { return m_Ps.m_PlayOnAwake; } set { m_Ps.m_PlayOnAwake = value; } }
			/// <summary>
			/// Only constantMax is kept, so a random range or curve collapses to its upper value,
			/// unlike Unity.
			/// </summary>
			public ParticleSystemMinMaxCurve startLifetime { get { return m_Ps.m_Lifetime; } set { m_Ps.m_Lifetime = value.constantMax; } }
			public ParticleSystemMinMaxCurve startDelay { get { return m_Ps.m_StartDelay; } set { m_Ps.m_StartDelay = value.constantMax; } }
			public ParticleSystemMinMaxCurve startSize { get { return m_Ps.m_StartSize; } set { m_Ps.m_StartSize = value.constantMax; } }
			public ParticleSystemMinMaxCurve startSpeed { get { return m_Ps.m_StartSpeed; } set { m_Ps.m_StartSpeed = value.constantMax; } }
			public ParticleSystemMinMaxGradient startColor { get { return m_Ps.m_StartColor; } set { m_Ps.m_StartColor = value.color; } }
			public float simulationSpeed { get { return m_Ps.m_SimSpeed; } set { m_Ps.m_SimSpeed = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_Ps.m_Space; } set { m_Ps.m_Space = value; } }
			public ParticleSystemScalingMode scalingMode { get { return m_Ps.m_Scaling; } set { m_Ps.m_Scaling = value; } }
			public int maxParticles { get { return m_Ps.m_MaxParticles; } set { m_Ps.m_MaxParticles = value; } }
		}
		public struct EmissionModule
		{
			readonly ParticleSystem m_Ps;
			internal EmissionModule(ParticleSystem ps) { m_Ps = ps; }
			public bool enabled { get { return m_Ps.m_Emitting; } set { m_Ps.m_Emitting = value; } }
			/// <summary>
			/// This auto-property lives in the copy that emission returns, so a value set through
			/// it is lost on the next read, unlike Unity, where it reaches the system.
			/// </summary>
			public ParticleSystemMinMaxCurve rateOverTime { get; set; }
		}

		public ParticleSystem() { m_Emitting = true; }
		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		[Obsolete("use main.duration")] public float duration { get { return m_Duration; } }
		[Obsolete("use main.loop")] public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		[Obsolete("use main.startColor")] public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		[Obsolete("use main.startSize")] public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
		[Obsolete("use main.startLifetime")] public float startLifetime { get { return m_Lifetime; } set { m_Lifetime = value; } }
		[Obsolete("use main.startSpeed")] public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		[Obsolete("use main.simulationSpeed")] public float playbackSpeed { get { return m_SimSpeed; } set { m_SimSpeed = value; } }
		[Obsolete("use emission.enabled")] public bool enableEmission { get { return m_Emitting; } set { m_Emitting = value; } }

		public float time { get { return m_Playing && !m_Paused ? (Time.time - m_Start) * m_SimSpeed + m_Offset : m_Offset; } set { m_Offset = value; m_Start = Time.time; } }
		public bool isPlaying { get { return m_Playing && !m_Paused && IsAlive(false); } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing; } }
		public bool isEmitting { get { return isPlaying && m_Emitting && (m_Loop || time < m_Duration); } }
		/// <summary>
		/// Either 1 or 0, where Unity counts live particles.
		/// </summary>
		public int particleCount { get { return isEmitting ? 1 : 0; } }

		ParticleSystem[] Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) { if (!p.m_Paused) p.time = 0f; p.m_Playing = true; p.m_Paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		/// <summary>
		/// stopBehavior is ignored: both modes stop at once and reset time to 0, so IsAlive turns
		/// false, where in Unity StopEmitting lets existing particles live out their lifetime.
		/// </summary>
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (ParticleSystem p in Tree(withChildren)) { p.m_Playing = false; p.m_Paused = false; p.m_Offset = 0f; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing && !p.m_Paused) { p.m_Offset = p.time; p.m_Paused = true; } }
		public void Clear() { Clear(true); }
		/// <summary>
		/// Does nothing, unlike Unity, which removes the live particles.
		/// </summary>
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Tree(withChildren))
				if (p.m_Playing && (p.m_Loop || p.time < p.m_StartDelay + p.m_Duration + p.m_Lifetime)) return true;
			return false;
		}
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			foreach (ParticleSystem p in Tree(withChildren))
			{
				float baseTime = restart ? 0f : p.time;
				p.m_Playing = true; p.m_Paused = true; p.m_Offset = baseTime + t;
			}
		}
		/// <summary>
		/// Emits nothing, where Unity spawns count particles at once.
		/// </summary>
		public void Emit(int count) { }
	}
	public sealed class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
		public Mesh mesh { get; set; }
	}

	[Obsolete("legacy particles")]
	public sealed class ParticleEmitter : Component
	{
		float m_Time;
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public int particleCount { get { return emit && enabled ? 1 : 0; } }
		public void Simulate(float deltaTime) { m_Time += deltaTime; }
		public void ClearParticles() { m_Time = 0f; }
		public void Emit() { }
		public void Emit(int count) { }
	}
}
