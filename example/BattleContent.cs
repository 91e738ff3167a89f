// The host's part for the battle: the content that the engine would load from the game's scenes and asset bundles,
// which the repo lacks. The persistent scene's NConstants holds the unit prefab (the real-turn unit with its battle AI,
// ability, skill inventory, cinema handle and navigation). A stage scene holds the game manager, set to begin the game
// and wired to the main camera, the battle options, the GUI root and the two sides' managers with their spawn spots
// along the field: the deck's spot 0 is where it spawns, its spot w + 1 is where it fights wave w, and the enemy's spot w
// is where wave w spawns and fights. A model prefab is a body whose animator controller has, for each skill of the cards
// that wear the model, a state entered when skill_Idx is the skill's mecanim; the state plays the skill's cut-scene
// (whose attack or buff signal on the actor track applies the skill) and, when it ends, sets skill_Idx back to 0. A
// projectile prefab flies at its target and applies the skill to the unit it hits.
using System;
using System.Collections.Generic;
using CinemaDirector;
using UnityEditor.Animations;
using UnityEngine;
using UnityEngine.AI;

public static class BattleContent
{
	const string ModelFolder = "bundle/model/";
	const string ProjectileFolder = "bundle/effect/projectile/";
	const float ProjectileSpeed = 15f;
	const float SpotSpan = 15f;              // distance between the deck's spots, and between the enemy's
	const float LineGap = 6f;                // distance from the deck's battle spot to the enemy's spot of the wave
	const float SkillLength = 1f;            // seconds a skill state (and its cut-scene) plays
	const float SignalTime = 0.4f;           // when in the cut-scene the skill's signal fires

	// The unit prefab that NConstants refers to.
	public static GameObject CreatePlayerPrefab()
	{
		GameObject prefab = EngineHost.CreatePrefab("NPlayerPreFab");
		NNaviBase navi = prefab.AddComponent<NNaviBase>();
		navi.m_NavMeshAgent = prefab.AddComponent<NavMeshAgent>();
		navi.m_CharacterController = prefab.AddComponent<CharacterController>();

		NPlayer player = prefab.AddComponent<NRealTurnPlayer>();
		NBattleBehaviourAi ai = prefab.AddComponent<NBattleBehaviourAi>();
		NRealTurnAbility ability = prefab.AddComponent<NRealTurnAbility>();
		NRealTurnSkillInven skillInven = prefab.AddComponent<NRealTurnSkillInven>();
		NCinemaHandle cineHandle = prefab.AddComponent<NCinemaHandle>();
		ai.m_Player = player;
		ai.m_Navi = navi;
		ability.m_Player = player;
		skillInven.m_Player = player;
		player.m_Ai = ai;
		player.m_Ability = ability;
		player.m_SkillInven = skillInven;
		player.m_CineHandle = cineHandle;
		return prefab;
	}

	// A prefab's unit (a field of the unit's type, EngineHost.FieldPrefab): the unit prefab, whose parts know their unit.
	public static GameObject UnitPrefabFor(Type type)
	{
		return type.IsAssignableFrom(typeof(NRealTurnPlayer)) && NConstants.sm_Instance != null ? NConstants.sm_Instance.NPlayerPrefab : null;
	}

	// The content of a prefab (EngineHost.PrefabContent): the models and the projectiles.
	public static bool FillPrefab(string key, GameObject prefab)
	{
		if (key.StartsWith(ModelFolder) && NDataManager.sm_Instance != null)
		{
			FillModel(key, prefab);
			return true;
		}
		if (key.StartsWith(ProjectileFolder))
		{
			FillProjectile(prefab);
			return true;
		}
		return false;
	}

	static void FillProjectile(GameObject prefab)
	{
		NProjectile projectile = prefab.AddComponent<NProjectile>();
		projectile.m_StartSpeed = ProjectileSpeed;
		projectile.m_SpeedMin = ProjectileSpeed;
		projectile.m_SpeedMax = ProjectileSpeed;
		projectile.m_Chase = true;
		projectile.m_HeadingDegree = 720f;
		projectile.m_HitCount = 1;
		projectile.m_LifeTime = 5f;
		projectile.m_EnableDamage = true;
		projectile.m_HitMask = LayerMask.GetMask("Player", "EnemyPlayer");
	}

	// A model (the lobby's light models, "_l", included) of the cards that wear it.
	static void FillModel(string key, GameObject model)
	{
		AnimatorController controller = new AnimatorController();
		controller.AddParameter("skill_Idx", AnimatorControllerParameterType.Int);
		AnimatorStateMachine machine = controller.layers[0].stateMachine;
		machine.AddState("idle");

		HashSet<int> mecanims = new HashSet<int>();
		foreach (NCardData cardData in CardsWearing(key))
		{
			foreach (NSkillData skillData in SkillsOf(cardData))
			{
				int mecanim = skillData.GetMecanim();
				if (mecanim == 0 || !mecanims.Add(mecanim))
					continue;

				AnimatorState state = machine.AddState("skill_" + mecanim);
				state.motion = new AnimationClip { name = state.name, length = SkillLength };
				state.AddStateMachineBehaviour<NMecanimSyncBehaviour>().m_Cine = CreateSkillCine(skillData);
				NMecanimIntegerBehaviour reset = state.AddStateMachineBehaviour<NMecanimIntegerBehaviour>();
				reset.m_ParamName = "skill_Idx";
				reset.m_MecanimState = NMecanimIntegerBehaviour.NMecanimState.OnExit;
				reset.m_Value = 0;

				AnimatorStateTransition enter = machine.AddAnyStateTransition(state);
				enter.canTransitionToSelf = false;
				enter.AddCondition(AnimatorConditionMode.Equals, mecanim, "skill_Idx");
				state.AddExitTransition();
			}
		}

		model.AddComponent<Animator>().runtimeAnimatorController = controller;
	}

	// The cards whose game or light model the key names.
	static List<NCardData> CardsWearing(string key)
	{
		List<NCardData> cards = new List<NCardData>();
		foreach (NJobType job in Enum.GetValues(typeof(NJobType)))
		{
			foreach (NCardData cardData in NDataManager.sm_Instance.FindCardDatasByJob(job))
			{
				if (Key(cardData.GetModelPath(true, false)) == key || Key(cardData.GetModelPath(false, false)) == key)
					cards.Add(cardData);
			}
		}
		return cards;
	}

	static IEnumerable<NSkillData> SkillsOf(NCardData cardData)
	{
		foreach (NSkillData skillData in cardData.m_BaseSkillDatas)
			if (skillData != null) yield return skillData;
		foreach (NSkillData skillData in cardData.m_ActiveSkillDatas)
			if (skillData != null) yield return skillData;
		if (cardData.m_UltimateSkillData != null)
			yield return cardData.m_UltimateSkillData;
	}

	static string Key(string path)
	{
		if (string.IsNullOrEmpty(path))
			return string.Empty;
		path = path.Replace('\\', '/').ToLowerInvariant();
		int dot = path.LastIndexOf('.');
		return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
	}

	// A skill's cut-scene: an actor track whose signal applies the skill (a buff signal for a skill that only buffs).
	static GameObject CreateSkillCine(NSkillData skillData)
	{
		GameObject cine = EngineHost.CreatePrefab("Cine_" + skillData.m_SkillIndex);
		Cutscene cutscene = cine.AddComponent<Cutscene>();
		cutscene.SkillIndex = skillData.m_SkillIndex;
		cutscene.Duration = SkillLength;

		GameObject track = EngineHost.CreatePrefab("ActorTrackGroup");
		track.transform.SetParent(cine.transform, false);
		track.AddComponent<ActorTrackGroup>();

		GameObject signal = EngineHost.CreatePrefab("Signal");
		signal.transform.SetParent(track.transform, false);
		TimelineItem item = skillData.m_DamageDisable ? signal.AddComponent<SetBuffEvent>() : (TimelineItem)signal.AddComponent<SetAttackEvent>();
		item.Firetime = SignalTime;
		return cine;
	}

	// The battle field of a stage scene, around its game manager, with the scene's GUI root.
	public static void OpenStage(NGameManager manager)
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UI Camera");
		uiCamera.transform.SetParent(uiRoot.transform, false);
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();

		GameObject cameraObj = new GameObject("Main Camera");
		GameObject camTarget = new GameObject("CamTarget");
		camTarget.transform.SetParent(cameraObj.transform, false);
		NMainCamera mainCamera = cameraObj.AddComponent<NMainCamera>();
		mainCamera.m_Camera = cameraObj.AddComponent<Camera>();
		// The look-at point is a serialized field that only the scene sets.
		typeof(NMainCamera).GetField("m_CamTarget", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(mainCamera, camTarget.transform);

		new GameObject("GameOption").AddComponent<NGameOption>();
		CreateSide<NDeckManager>("DeckManager", 6, 0f, Vector3.right);
		CreateSide<NEnemyManager>("EnemyManager", 5, SpotSpan + LineGap, Vector3.left);

		manager.m_MainCamera = mainCamera;
		manager.m_GameState = NGameState.NGameState_GameBegin;
	}

	static void CreateSide<T>(string name, int spotCount, float firstX, Vector3 facing) where T : NCardManager
	{
		GameObject side = new GameObject(name);
		for (int i = 0; i < spotCount; i++)
		{
			GameObject spot = new GameObject("Spot" + i);
			spot.transform.SetParent(side.transform, false);
			spot.transform.position = new Vector3(firstX + SpotSpan * i, 0f, 0f);
			spot.transform.rotation = Quaternion.LookRotation(facing);
		}
		side.AddComponent<T>();
	}
}
