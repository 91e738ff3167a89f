/*
 * Runs one battle unit on a GameObject: it attaches card models, tracks their renderers with
 * colour and shader backups, drives timed visual effects, and turns cutscene signals into attacks,
 * buffs and visibility changes. Models enter through BuildPlayer, BuildModel or AppendModel, which
 * fill m_ModelObjList, m_RendererList and the two backup lists that the flash, fade, burn, gray
 * and restore methods later read. Update advances the damage flash, stiffen, burn and fade step
 * machines, the idle emotion timer and the lifetime countdown each frame. State changes go through
 * SetPlayerState, which notifies the team manager, clears buffs and can destroy the object. Damage
 * flows from ApplySkill through the overridable GetTotalSkillDamage into TakeDamage, which clamps
 * HP and switches to Disable when HP reaches exactly zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLoad;
using CinemaDirector;

/// <summary>
/// Start, Update, SetPlayerState and GetTotalSkillDamage are virtual. The base GetTotalSkillDamage
/// yields zero damage, so ApplySkill deals damage only through a subclass override.
/// </summary>
public class NPlayer : MonoBehaviour
{
	/// <summary>
	/// Source of model path, scale, heights, radius and attribute. Most getters fall back to fixed
	/// defaults when this or its card data is null.
	/// </summary>
	protected NCardInstance m_CardInstance = null;
	public NCardInstance CardInst
	{
		get { return m_CardInstance; }
		set { m_CardInstance = value; }
	}
	/// <summary>
	/// These component references are optional: most methods check them for null and skip the work
	/// when they are missing.
	/// </summary>
	public NCinemaHandle m_CineHandle = null;
	public NAiBase m_Ai = null;
	public NSkillInven m_SkillInven = null;
	public NAbilityBase m_Ability = null;
	/// <summary>
	/// Set to Enable in Start and changed through SetPlayerState, except the fade step machine,
	/// which writes Destroy directly when a fade ends with self-destruction.
	/// </summary>
	public NPlayerState m_PlayerState { get; protected set; }
	
	protected NTeamFlag m_TeamFlag = NTeamFlag.None;
	public NTeamFlag TeamFlag { get { return m_TeamFlag; } }
	public void SetTeamFlag( NTeamFlag teamFlag ) { m_TeamFlag = teamFlag; }

	/// <summary>
	/// When the ability reports team membership as disabled, User and Enemy swap. For example, a
	/// User unit with team disabled returns Enemy, so permission checks compare other units against
	/// the swapped side. None never swaps.
	/// </summary>
	public NTeamFlag GetTeamFlag()
	{
		if( m_Ability != null && m_Ability.GetTeamEnableState() == false )
		{
			if( m_TeamFlag == NTeamFlag.User ) return NTeamFlag.Enemy;
			else if( m_TeamFlag == NTeamFlag.Enemy ) return NTeamFlag.User;
		}

		return m_TeamFlag;
	}
	
	/// <summary>
	/// When true, a switch to Disable starts DestroyPlayer after two seconds, which burns the model
	/// away and then destroys the GameObject.
	/// </summary>
	[HideInInspector]
	public bool m_DestroyOnDeath = false;
	[HideInInspector]
	public bool m_FocusForSkill = false;
	[HideInInspector]
	public NPlayer m_OwnerPlayer = null;
	
	/// <summary>
	/// Last value given to SetRenderModel. AppendModel reapplies a false value to each newly added
	/// model unless that model is forced.
	/// </summary>
	[HideInInspector]
	public bool m_RenderModel = true;
	
	/// <summary>
	/// Step of UpdateFadeModel: 0 is idle, 1 to 3 fade out, 4 to 6 fade in, 7 to 9 hold a fade
	/// shader without changing alpha.
	/// </summary>
	int m_FadeModelStep = 0;
	public int FadeModelStep { get { return m_FadeModelStep; } }

    /// <summary>
    /// Step of UpdateBurnModel: 0 is idle, 1 swaps materials, 2 dissolves over time, 3 hides and
    /// destroys. While it is above zero, SetFadeModel and SetFadeHold return without doing
    /// anything.
    /// </summary>
    int m_BurnModelStep = 0;
    
	/// <summary>
	/// Shared by burn and fade. m_FadeProcTime gathers game delta time, and the progress ratio is
	/// m_FadeProcTime / m_FadeDuration clamped to 0..1. With a duration of 3 s, 1.5 s in gives 0.5.
	/// </summary>
	float m_FadeDuration = 1.0f;
	float m_FadeProcTime = 0.0f;
	bool m_FadeDestroySelf = false;
	
	/// <summary>
	/// Instantiated model roots. The renderer list and both backup lists are derived from these
	/// models and must be cleared or pruned together with them.
	/// </summary>
	protected List<GameObject> m_ModelObjList = new List<GameObject>();
	
	/// <summary>
	/// Seconds left before the unit removes itself. Zero means no limit, because Update only counts
	/// down while the value is above zero.
	/// </summary>
	float m_LifeTime = 0.0f;
	public float LifeTime { get { return m_LifeTime; } set { m_LifeTime = value; } }
	
	bool m_LockShader = false;
	public bool LockShader { get { return m_LockShader; } set { m_LockShader = value; } }
	
	[HideInInspector]
	public short m_ReviveCount = 0;
	
	/// <summary>
	/// Set by SetRenderModel when a disabled unit with AI plays its death animation.
	/// </summary>
	[HideInInspector]
	public bool m_SkipCine = false;
	
	/// <summary>
	/// Holds only renderers that were active when their model was appended, so renderers enabled
	/// later are not flashed, faded or restored.
	/// </summary>
	List<Renderer> m_RendererList = new List<Renderer>();
	public List<GameObject> ModelObjList { get { return m_ModelObjList; } }
	
	/// <summary>
	/// Pairs a renderer's GameObject with the colour its material had when appended. RecoverColor
	/// takes the first entry whose GameObject matches.
	/// </summary>
	public class NMtrlColorInfo
	{
		public GameObject m_BackUpObj = null;
		public Color m_BackUpColor = Color.white;
	}
	List<NMtrlColorInfo> m_BackUpColorList = new List<NMtrlColorInfo>();
	
	/// <summary>
	/// Pairs a renderer's GameObject with the shader captured by SetLightShader. RecoverShader
	/// takes the first entry whose GameObject matches.
	/// </summary>
	public class NMtrlShaderInfo
	{
		public GameObject m_BackUpObj = null;
		public Shader m_BackUpShader = null;
	}
	List<NMtrlShaderInfo> m_BackUpShaderList = new List<NMtrlShaderInfo>();
	/// <summary>
	/// When true, RecoverShader returns at once, so fades and holds leave their fade shader in
	/// place.
	/// </summary>
	protected bool m_SkipRecoverShader = false;
	public bool SkipRecoverShader { get { return m_SkipRecoverShader; } set { m_SkipRecoverShader = value; } }
	
	/// <summary>
	/// Seconds left on the damage flash. When UpdateTakeDamageFlash brings it to zero, RecoverColor
	/// puts the backed up colours back.
	/// </summary>
	float m_ProcTakeDamageFlash = 0.0f;
	public float ProcTakeDamageFlash { get { return m_ProcTakeDamageFlash; } set { m_ProcTakeDamageFlash = value; } }
	
	/// <summary>
	/// Mirror flag set by BuildPlayer and LoadModelCo. BuildModel negates the X scale of each new
	/// model while it is true, and AppendModel adjusts particle children under "mount0".
	/// </summary>
	protected bool m_xNeg = false;
	public bool xNeg { get { return m_xNeg; } }
	
	/// <summary>
	/// Hit-stop state: the playback rate to restore afterwards, the seconds still to run, and the
	/// slowed animation speed used meanwhile.
	/// </summary>
	class NStiffenData
	{
		public float m_StiffenRecoverScale = 0.0f;
		public float m_StiffenProcTime = 0.0f;
		public float m_StiffenAniScale = 0.0f;
	}
	NStiffenData m_StiffenData = new NStiffenData();
	
	/// <summary>
	/// When false, the flash and stiffen timers count unscaled time. StartZeroTimeUpdater and
	/// ClearZeroTimeUpdater switch it.
	/// </summary>
	bool m_UseTimeScale = true;
	public bool UseTimeScale { get { return m_UseTimeScale; } set { m_UseTimeScale = value; } }

	/// <summary>
	/// False while a model is being built and true once BuildModel has appended one. SetGrayShader
	/// waits on it before touching renderers.
	/// </summary>
	protected bool m_bRenderCheck = false;

	/// <summary>
	/// The model added with forceAdd. While set, SetRenderModel shows or hides only this model and
	/// leaves the rest alone.
	/// </summary>
	protected GameObject m_ForceModel = null;

	/// <summary>
	/// Path of the model load in flight. LoadModelCo clears it together with m_LoadingModelCo
	/// before it builds the loaded prefab.
	/// </summary>
	private string m_LoadingModelPath = null;
	[HideInInspector]
	public bool m_UseGroundPlanInfo = true;
	/// <summary>
	/// Created at most once, by the first AppendModel that finds it null. ClearModel, a Destroy
	/// transition, a self-destroying fade and DestroyPlayer release it.
	/// </summary>
	protected NGroundPlanRenderer.NGroundPlanInfo m_GroundPlanInfo = null;
	public NGroundPlanRenderer.NGroundPlanInfo GroundPlanInfo { get { return m_GroundPlanInfo; } }

	protected Coroutine m_LoadingModelCo = null;

	/// <summary>
	/// Seconds until the next idle emotion. It counts down in unscaled time, so it keeps running
	/// while the game is paused.
	/// </summary>
	protected float m_EmotionTime = 0.0f;

	protected bool m_UseLOD = true;

	/// <summary>
	/// Max acts as the value for "not taken from a card yet". BuildPlayer overwrites it from card
	/// data when that data exists.
	/// </summary>
	protected NAttribute m_Attribute = NAttribute.Max;
	public NAttribute Attribute{ get{ return m_Attribute; } set{ m_Attribute = value; } }

	/// <summary>
	/// Sets the state field directly rather than through SetPlayerState, so no manager is notified
	/// at start. The random first delay of 2 to 10 s keeps units from emoting in step.
	/// </summary>
	protected virtual void Start()
	{
		m_PlayerState = NPlayerState.Enable;
		m_EmotionTime = Random.Range( 2.0f, 10.0f );
	}
	
	protected void OnDestroy()
	{

	}
	
	/// <summary>
	/// The timers run in a fixed order each frame, before the lifetime check, so a fade or burn
	/// that finishes destroys the object before the later code in this frame runs against it.
	/// </summary>
	protected virtual void Update()
	{
		UpdateTakeDamageFlash();
		UpdateStiffen();
        UpdateBurnModel();
        UpdateFadeModel();
		UpdateEmotion();

		{
			// Lifetime stops while a tutorial plays, while an ultimate plays, or whenever the game
			// state is anything but BattleBegin. It also ticks in scenes with neither manager
			// present.
			bool bCheckLifeTime = true;

			if( ( NTutorialManagerGui.sm_Instance != null && NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true ) ||
				( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsUltimatePlaying() == true ) ||
				( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin ) )
			{
				bCheckLifeTime = false;
			}

			if( bCheckLifeTime == true && m_LifeTime > 0.0f )
			{
				m_LifeTime -= NUtil.GameDeltaTime();

				if( m_LifeTime <= 0.0f )
				{
					m_LifeTime = 0.0f;

					// Only an enabled unit expires. HP is forced to zero first so code reacting to
					// the state change sees a dead unit, and the Destroy transition then removes
					// the GameObject.
					if( m_PlayerState == NPlayerState.Enable )
					{
						if( m_Ability != null )
						{
							m_Ability.Hp = 0;
						}

						SetPlayerState( NPlayerState.Destroy );
					}
				}
			}
		}

		if( m_UseTimeScale == false )
		{
			UpdateZeroTimeAnimatorUpdater();
		}

		// A dead unit is kept snapped to the navigation ground. This runs only with a game manager
		// present, no ultimate playing, stage props shown and no cutscene director playing.
		if( m_PlayerState == NPlayerState.Disable )
		{
			if( NGameManager.sm_GameManager != null )
			{
				if( NGameManager.sm_GameManager.IsUltimatePlaying() == true )
					return;

				if( NGameManager.sm_GameManager.IsShowStageProb() == false )
					return;
			}
			else
			{
				return;
			}

			if( NCutSceneDirector.sm_Instance != null && NCutSceneDirector.sm_Instance.IsPlaying() == true )
			{
				return;
			}
			
			SetPosition( AttachNavGround( transform.position ) );
		}
	}
	
	/// <summary>
	/// Loads the card's model path as a coroutine and returns it to the caller rather than storing
	/// it in m_LoadingModelCo. CardInst must already be set, because the successor flag is read
	/// from it.
	/// </summary>
	public Coroutine AppendModel( NCardData cardData, bool forceAdd = false )
	{
		if( cardData == null )
		{
			return null;
		}
		
		string modelPath = cardData.GetModelPath( CardInst.IsSuccessor );
		return StartCoroutine( LoadModelCo( modelPath, cardData.m_CardIndex, m_xNeg, forceAdd ) );
	}
	
	/// <summary>
	/// Instantiates the prefab under this object, sets scale, layer, card tag and mirroring,
	/// collects renderers with colour backups, captures shaders, applies rim colour and current
	/// fade and visibility, then creates the ground plan. Returns the new instance, or null when
	/// the prefab or instance is null.
	/// </summary>
	public GameObject AppendModel( GameObject prefabObj, int cardIdx, bool forceAdd = false )
	{
		if( prefabObj == null )
		{
			Debug.Log( "NPlayer::AppendModel::prefabObj is null." );
			return null;
		}
		
		GameObject modelObj = AssetLoader.GetModelInst( prefabObj );
		if( modelObj != null )
		{
			modelObj.transform.parent = gameObject.transform;
			
			// With a parent, each axis is the prefab scale times the parent scale times the card
			// scale. For example, prefab 1, parent 2 and card 1.5 give 3. Without card data the
			// instance keeps the scale it was created with.
			if( m_CardInstance != null && m_CardInstance.m_CardData != null )
			{
				if( transform.parent != null )
				{
					float scaleX = prefabObj.transform.localScale.x * transform.parent.localScale.x * m_CardInstance.m_CardData.m_Scale;
					float scaleY = prefabObj.transform.localScale.y * transform.parent.localScale.y * m_CardInstance.m_CardData.m_Scale;
					float scaleZ = prefabObj.transform.localScale.z * transform.parent.localScale.z * m_CardInstance.m_CardData.m_Scale;
					modelObj.transform.localScale = new Vector3( scaleX, scaleY, scaleZ );
				}
				else
				{
					modelObj.transform.localScale = prefabObj.transform.localScale * m_CardInstance.m_CardData.m_Scale;
				}
			}

			// Puts the model on this object's layer, with the named child handled by NUtil. The
			// shader swaps in SetShader and StartGrayShader read the renderer's layer.
			NUtil.SetLayer( modelObj, gameObject.layer, "shadowQuad" );
			
			modelObj.transform.localPosition = prefabObj.transform.localPosition;
			modelObj.transform.localRotation = prefabObj.transform.localRotation;
			
			// A card index of 0 means "use the card's own index", so FindModel and
			// RemoveModelByCardIdx can locate the model later.
			if( cardIdx == 0 && m_CardInstance != null && m_CardInstance.m_CardData != null )
			{
				cardIdx = m_CardInstance.m_CardData.m_CardIndex;
			}
			
			// The index is stored on an NPlayerModelInfo component, which is added when the prefab
			// lacks one.
			NPlayerModelInfo modelInfo = modelObj.GetComponent<NPlayerModelInfo>();
			if( modelInfo == null )
			{
				modelInfo = modelObj.AddComponent<NPlayerModelInfo>();
			}
			
			if( modelInfo != null )
			{
				modelInfo.m_CardIndex = cardIdx;
			}
			
			// For a mirrored unit, particle systems directly under "mount0" get an X scale of
			// exactly -1 and a 180° turn about Y. Deeper descendants are not touched.
			if( m_xNeg == true )
			{
				GameObject mountObj = NUtil.FindGameObjectInChild( modelObj, "mount0", false );
				if( mountObj != null && mountObj.transform.childCount > 0 )
				{
					for( int i = 0; i < mountObj.transform.childCount; i++ )
					{
						Transform atChild = mountObj.transform.GetChild( i );
						if( atChild != null && atChild.gameObject.GetComponent<ParticleSystem>() != null )
						{
							Vector3 childScale = atChild.localScale;
							childScale.x = -1.0f;
							atChild.localScale = childScale;
							atChild.localRotation = (atChild.localRotation * Quaternion.Euler( 0f, 180f, 0f ));
						}
					}
				}
			}
			
			// The model is listed before SetUseLOD runs, so the new model's LOD switchers receive
			// the current LOD setting.
			m_ModelObjList.Add( modelObj );
			
			SetUseLOD( m_UseLOD );
			
			// Only renderers active right now are recorded. Reading renderer.material makes Unity
			// create a per-renderer material instance, so later colour and shader changes stay on
			// this unit.
			Renderer[] rendComArray = modelObj.transform.GetComponentsInChildren<Renderer>();
			foreach( Renderer renderer in rendComArray )
			{
				if( renderer == null )
					continue;

				if( renderer.gameObject.activeSelf == false )
					continue;

				m_RendererList.Add( renderer );
				
				// The backup colour comes from _Color, else from _TintColor, else defaults to
				// white. RecoverColor writes this value back after a flash.
				if( renderer.material != null )
				{
					NMtrlColorInfo colorInfo = new NMtrlColorInfo();
					colorInfo.m_BackUpObj = renderer.gameObject;
					if( renderer.material.HasProperty( "_Color" ) == true )
						colorInfo.m_BackUpColor = renderer.material.color;
					else if( renderer.material.HasProperty( "_TintColor" ) == true )
						colorInfo.m_BackUpColor = renderer.material.GetColor( "_TintColor" );
					else
						colorInfo.m_BackUpColor = Color.white;
					m_BackUpColorList.Add( colorInfo );
				}
			}
			
			// A second pass over particle renderers, recorded the same way as the first.
			rendComArray = modelObj.transform.GetComponentsInChildren<ParticleSystemRenderer>();
			foreach( Renderer renderer in rendComArray )
			{
				if( renderer == null )
					continue;

				if( renderer.gameObject.activeSelf == false )
					continue;
				
				m_RendererList.Add( renderer );
				
				if( renderer.material != null )
				{
					NMtrlColorInfo colorInfo = new NMtrlColorInfo();
					colorInfo.m_BackUpObj = renderer.gameObject;
					if( renderer.material.HasProperty( "_Color" ) == true )
						colorInfo.m_BackUpColor = renderer.material.color;
					else if( renderer.material.HasProperty( "_TintColor" ) == true )
						colorInfo.m_BackUpColor = renderer.material.GetColor( "_TintColor" );
					else
						colorInfo.m_BackUpColor = Color.white;
					m_BackUpColorList.Add( colorInfo );
				}
			}

			// Both branches call SetLightShader, which snapshots each renderer's current shader as
			// the target for RecoverShader. This must come after the renderer list is filled.
			if( NSession.sm_Session != null &&
				( NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game ||
				  NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_GameView ) )
			{
				if( NConfigManager.GragrapicQuality == 0 )
				{
					SetLightShader( false );
				}
				else
				{
					SetLightShader( true );
				}
			}
			else
			{
				SetLightShader( true );
			}
			
			// Applies the shared player rim colour and keeps each material's existing rim alpha.
			SetRimColor( NManagerBase.sm_BaseInstance.m_PlayerRimColor, false );
			
			// Advances any fade already running by one step, now with the new renderers included.
			// With no fade active this does nothing.
			UpdateFadeModel();
			
			// A unit that is hidden keeps its new models hidden. A forced model is left visible.
			if( m_RenderModel == false && forceAdd == false )
			{
				SetRenderModel( m_RenderModel );
			}

			if( forceAdd == true )
			{
				m_ForceModel = modelObj;
			}
			
			if( m_Ai != null )
			{
				m_Ai.InitAi();
			}
			
			// Advancing the animator by a random 0 to 5 s moves each unit to a different point of
			// its idle loop.
			Animator aniComp = modelObj.transform.GetComponent<Animator>();
			if( aniComp != null )
			{
				aniComp.Update( Random.Range( 0.0f, 5.0f ) );
			}

			// Built only once per unit. Entry 0 uses direct type 0, radius + 0.3 and sun-matched
			// rotation. Entry 1 uses type 2 for enemies and 1 otherwise, radius + 0.1 and
			// forward-matched rotation. A radius of 0.5 gives scales 0.8 and 0.6.
			if( m_UseGroundPlanInfo == true && m_GroundPlanInfo == null && NGroundPlanRenderer.sm_Instance != null )
			{
				int[] directTypeArray = new int[2];
				directTypeArray[0] = 0;
				if( m_TeamFlag == NTeamFlag.Enemy )
				{
					directTypeArray[1] = 2;
				}
				else
				{
					directTypeArray[1] = 1;
				}
				
				float[] scaleArray = new float[2];
				scaleArray[0] = GetRadius() + 0.3f;
				scaleArray[1] = GetRadius() + 0.1f;
				
				NGroundPlanRenderer.NGroundPlanRotation[] rotationArray = new NGroundPlanRenderer.NGroundPlanRotation[2];
				rotationArray[0] = NGroundPlanRenderer.NGroundPlanRotation.Mathch_Sun;
				rotationArray[1] = NGroundPlanRenderer.NGroundPlanRotation.Mathch_Forward;
				
				m_GroundPlanInfo = NGroundPlanRenderer.sm_Instance.CreateGroundPlan( this, directTypeArray, scaleArray, rotationArray );
			}
		}

		return modelObj;
	}

	/// <summary>
	/// Clears the shader backups and records the current shader of each listed renderer that has a
	/// material. Calling it again replaces the snapshot, so if it runs while a fade shader is on,
	/// that shader becomes the restore target.
	/// </summary>
	public void SetLightShader( bool recover )
	{
		if( m_BackUpShaderList != null )
		{
			m_BackUpShaderList.Clear();

			foreach( Renderer renderer in m_RendererList )
			{
				if( renderer != null &&  renderer.material != null && renderer.material.shader != null )
				{
					NMtrlShaderInfo shaderInfo = new NMtrlShaderInfo();
					shaderInfo.m_BackUpObj = renderer.gameObject;
					shaderInfo.m_BackUpShader = renderer.material.shader;
					m_BackUpShaderList.Add( shaderInfo );
				}
			}
		}
	}

	/// <summary>
	/// Polls at the end of up to 128 frames for a model with renderers, applies the colour once
	/// both exist, and otherwise gives up without applying it.
	/// </summary>
	IEnumerator SetRimColorCo( Color rimColor, bool includeA = false )
	{
		int waitMax = 128;

		while( waitMax > 0 )
		{
			if( m_ModelObjList.Count > 0 && m_RendererList.Count > 0 )
			{
				SetRimColor( rimColor, includeA );
				break;
			}
			else
			{
				waitMax--;

				yield return new WaitForEndOfFrame();
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// When no model or renderer exists yet, the call is deferred to SetRimColorCo. Only materials
	/// with _RimColor change. With includeA false, an existing (0,0,0,0.4) given (1,0,0,1) becomes
	/// (1,0,0,0.4).
	/// </summary>
	public void SetRimColor( Color rimColor, bool includeA = false )
	{
		if( m_ModelObjList.Count == 0 || m_RendererList.Count == 0 )
		{
			StartCoroutine( SetRimColorCo( rimColor, includeA ) );
			return;
		}

		for( int i = 0; i < m_RendererList.Count; i++ )
		{
			Renderer renderer = m_RendererList[i];
			if( renderer == null )
				continue;

			if( renderer.material != null && renderer.material.HasProperty( "_RimColor" ) == true )
			{
				Color applyColor = renderer.material.GetColor( "_RimColor" );

				if( includeA == true )
				{
					applyColor = rimColor;
				}
				else
				{
					applyColor.r = rimColor.r;
					applyColor.g = rimColor.g;
					applyColor.b = rimColor.b;
				}

				renderer.material.SetColor( "_RimColor", applyColor );
			}
		}
	}
	
	public bool ExistModel()
	{
		if( m_ModelObjList.Count > 0 )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Matches by object reference against the listed model roots. RemoveModel uses it so that it
	/// never destroys an object this unit does not own.
	/// </summary>
	public bool ExistModel( GameObject modelObj )
	{
		if( m_ModelObjList.Count > 0 )
		{
			for( int i = 0; i < m_ModelObjList.Count; i++ )
			{
				if( m_ModelObjList[i] == modelObj )
					return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first listed model whose NPlayerModelInfo card index equals cardIdx, or null
	/// when none matches. Null entries and models without the component are skipped.
	/// </summary>
	public GameObject FindModel(int cardIdx)
	{
		for (int i = 0; i < m_ModelObjList.Count; i++)
		{
			NPlayerModelInfo playerModelInfo = null;
			if (m_ModelObjList[i] != null)
				playerModelInfo = m_ModelObjList[i].GetComponent<NPlayerModelInfo>();

			if (playerModelInfo != null && playerModelInfo.m_CardIndex == cardIdx)
				return m_ModelObjList[i];
		}

		return null;
	}


	/// <summary>
	/// An index equal to or beyond the model count is ignored.
	/// </summary>
	public void RemoveModel( int atModel )
	{
		if( atModel < m_ModelObjList.Count )
		{
			RemoveModel( m_ModelObjList[atModel] );
		}
	}

	/// <summary>
	/// When no model matches, FindModel returns null, and RemoveModel returns at once on null.
	/// </summary>
	public void RemoveModelByCardIdx(int cardIdx)
	{
		RemoveModel(FindModel(cardIdx));
	}

	/// <summary>
	/// Undoes the bookkeeping of AppendModel for one model, then destroys it. Shader backups are
	/// removed only when the renderer still has the shader that was backed up, so an entry stays
	/// listed while a fade or gray shader is on.
	/// </summary>
	public void RemoveModel( GameObject modelObj )
	{
		if( modelObj == null )
		{
			return;
		}
		
		if( ExistModel( modelObj ) == false )
			return;
		
		// Only renderers active at this moment are matched, just as AppendModel recorded only
		// active ones.
		Renderer[] rendComArray = modelObj.GetComponentsInChildren<Renderer>();
		foreach( Renderer render in rendComArray )
		{
			if( render == null )
				continue;

			if( render.gameObject.activeSelf == false )
				continue;
			
			if( render.material != null )
			{
				NMtrlColorInfo colorInfo = m_BackUpColorList.Find(
				delegate( NMtrlColorInfo s )
				{
					if( s.m_BackUpObj == render.gameObject )
						return true;
					
					return false;
				});
				
				if( colorInfo != null )
					m_BackUpColorList.Remove( colorInfo );
			}
			
			if( render.material != null && render.material.shader != null )
			{
				NMtrlShaderInfo shaderInfo = m_BackUpShaderList.Find(
				delegate( NMtrlShaderInfo s )
				{
					if( s.m_BackUpObj == render.gameObject && s.m_BackUpShader == render.material.shader )
						return true;
					
					return false;
				});
				
				if( shaderInfo != null )
					m_BackUpShaderList.Remove( shaderInfo );
			}
			
			m_RendererList.Remove( render );
		}
		
		
		rendComArray = modelObj.GetComponentsInChildren<ParticleSystemRenderer>();
		foreach( Renderer render in rendComArray )
		{
			if( render == null )
				continue;

			if( render.gameObject.activeSelf == false )
				continue;
			
			if( render.material != null )
			{
				NMtrlColorInfo colorInfo = m_BackUpColorList.Find(
				delegate( NMtrlColorInfo s )
				{
					if( s.m_BackUpObj == render.gameObject )
						return true;
					
					return false;
				});
				
				if( colorInfo != null )
					m_BackUpColorList.Remove( colorInfo );
			}
			
			if( render.material != null && render.material.shader != null )
			{
				NMtrlShaderInfo shaderInfo = m_BackUpShaderList.Find(
				delegate( NMtrlShaderInfo s )
				{
					if( s.m_BackUpObj == render.gameObject && s.m_BackUpShader == render.material.shader )
						return true;
					
					return false;
				});
				
				if( shaderInfo != null )
					m_BackUpShaderList.Remove( shaderInfo );
			}
			
			m_RendererList.Remove( render );
		}

		// Clearing the forced model lets SetRenderModel act on the remaining models again.
		if( m_ForceModel == modelObj )
		{
			m_ForceModel = null;
		}
		
		m_ModelObjList.Remove( modelObj );
		
		GameObject.Destroy( modelObj );
	}
	
	/// <summary>
	/// Detaches the AI's animators, releases the ground plan, stops the pending load, then destroys
	/// the models and empties the lists. Stopping the load first keeps a late prefab from attaching
	/// to a cleared unit.
	/// </summary>
	public void ClearModel()
	{
		if( m_Ai != null )
		{
			m_Ai.m_Animators = null;
		}

		if( m_GroundPlanInfo != null && NGroundPlanRenderer.sm_Instance != null )
		{
			NGroundPlanRenderer.sm_Instance.DestroyGroundPlan( m_GroundPlanInfo );
			m_GroundPlanInfo = null;
		}

		m_ForceModel = null;

		if( m_LoadingModelCo != null )
		{
			StopCoroutine( m_LoadingModelCo );
			m_LoadingModelCo = null;
		}

		foreach( GameObject modelObj in m_ModelObjList )
		{
			GameObject.Destroy( modelObj );
		}
		m_ModelObjList.Clear();
		
		m_RendererList.Clear();
		m_BackUpColorList.Clear();
		m_BackUpShaderList.Clear();

		m_bRenderCheck = false;
	}
	
	/// <summary>
	/// Rebuilds the unit from a card: it clears old models, re-enables state and collider, stores
	/// card and mirror flag, picks the model path (a costume overrides it), loads or builds the
	/// model, then builds skills, ability, AI and mounts.
	/// </summary>
	public void BuildPlayer( NCardInstance CardInst, bool xNeg = false, GameObject model = null, bool forceAdd = false )
	{
		ClearModel();
		
		SetPlayerState( NPlayerState.Enable );
		
		SetCollider( true );
		
		m_CardInstance = CardInst;
		m_xNeg = xNeg;

		// The attribute is taken from the card only when the card and its data exist.
		if( CardInst != null && CardInst.CardData != null )
		{
			m_Attribute = CardInst.CardData.m_Attribute;
		}

		m_FadeModelStep = 0;
        
		m_RenderModel = true;

		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			string modelPath = m_CardInstance.m_CardData.GetModelPath( m_CardInstance.IsSuccessor );
			// A costume index above zero replaces the model path with the costume's path, provided
			// that costume data is found.
			if( m_CardInstance.BaseInfo.costume_index > 0 )
			{
				uint costumeIdx = m_CardInstance.BaseInfo.costume_index;
				NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData( (int)costumeIdx );
				if( costumeData != null )
				{
					modelPath = costumeData.GetModelPath();
				}
			}

			if( m_LoadingModelCo != null )
			{
				if( m_LoadingModelPath == modelPath )
				{
					return;
				}
			}
			
			m_LoadingModelPath = modelPath;
			
			// Without a prefab the model loads asynchronously, and the skill, ability and AI
			// builds below run before the model arrives. With a prefab everything is built in this
			// call.
			if( model == null )
			{
				m_LoadingModelCo = StartCoroutine( LoadModelCo( m_LoadingModelPath, m_CardInstance.m_CardData.m_CardIndex, xNeg, forceAdd ) );
			}
			else
			{
				BuildModel( model, m_CardInstance.m_CardData.m_CardIndex, forceAdd );
			}
			
			if( m_SkillInven != null )
			{
				m_SkillInven.BuildSkill( m_CardInstance );
			}
			
			if( m_Ability != null )
			{
				m_Ability.BuildAbility( m_CardInstance );
			}
			
			if( m_Ai != null )
			{
				m_Ai.BuildAi( m_CardInstance );
			}
			
			// BuildMount searches m_ModelObjList, which at this point holds a model only when one
			// was built synchronously above.
			BuildMount( m_CardInstance );
		}
	}
	
	/// <summary>
	/// Sets the card and builds only skills and ability. It leaves models, AI, state and collider
	/// unchanged.
	/// </summary>
	public void BuildPlayerNoModel( NCardInstance CardInst )
	{
		m_CardInstance = CardInst;
		
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			if( m_SkillInven != null )
			{
				m_SkillInven.BuildSkill( m_CardInstance );
			}
			
			if( m_Ability != null )
			{
				m_Ability.BuildAbility( m_CardInstance );
			}
		}
	}
	
	/// <summary>
	/// Re-runs only the ability build from the current card. It does nothing without a card, card
	/// data or ability component.
	/// </summary>
	public void BuildPlayerAbility()
	{
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			if( m_Ability != null )
			{
				m_Ability.BuildAbility( m_CardInstance );
			}
		}
	}
	
	/// <summary>
	/// With an empty path it logs an error and ends. Otherwise it waits on AssetLoader, whose
	/// callback fills the model. Without an AssetLoader instance the model stays null, and
	/// BuildModel then logs and returns.
	/// </summary>
	public IEnumerator LoadModelCo( string modelPath, int cardIdx, bool xNeg = false, bool forceAdd = false )
	{
		if( string.IsNullOrEmpty( modelPath ) == true )
		{
			Debug.LogError( "NPlayer::LoadModel - modelPath is empty" );
			yield break;
		}
		
		m_xNeg = xNeg;
		
		GameObject model = null;
		
		if( AssetLoader.sm_Instance != null )
		{
			yield return AssetLoader.sm_Instance.StartCoroutine( 
				AssetLoader.sm_Instance.Load_Asset<GameObject>( modelPath, delegate( GameObject value )
				{
					model = value;
				},
				false,
				true,
				GameLoad.CachingType.Mortality_LoadStep
				) );
		}
		
		// The loading markers are cleared before building, so code reacting to the new model sees
		// no load in flight.
		m_LoadingModelPath = null;
		m_LoadingModelCo = null;
		BuildModel( model, cardIdx, forceAdd );
	}
	
	/// <summary>
	/// m_bRenderCheck stays false during the append and becomes true afterwards. A null prefab
	/// returns early and leaves it false, so a pending StartGrayShaderCo keeps waiting.
	/// </summary>
	public void BuildModel( GameObject prefab, int cardIdx = 0, bool forceAdd = false  )
	{
		m_bRenderCheck = false;
		
		if( prefab == null )
		{
			Debug.Log( "NPlayer::BuildPlayer - prefab is null" );
			return;
		}
		
		GameObject modelObj = AppendModel( prefab, cardIdx, forceAdd );
		
		// Mirroring negates the X scale set by AppendModel. For example, 1.5 becomes -1.5.
		if( m_xNeg == true && modelObj != null )
		{
			Vector3 scale = modelObj.transform.localScale;
			scale.x *= -1;
			modelObj.transform.localScale = scale;
		}
		
		m_bRenderCheck = true;
	}
	
	/// <summary>
	/// A null argument falls back to the unit's own card. Mounting is skipped when the card locks
	/// mounts. Each equipped item needs both a mount name and an image path.
	/// </summary>
	public void BuildMount( NCardInstance CardInst )
	{
		if( CardInst == null )
		{
			CardInst = m_CardInstance;
		}
		
		if( CardInst == null )
		{
			Debug.Log( "BuildMount::m_CardInstance is null." );
			return;
		}
		
		if( CardInst.m_CardData == null )
		{
			return;
		}
		
		if( CardInst.m_EquipItems != null && CardInst.m_CardData.m_LockMount == false )
		{
			foreach( NItemInstance itemInst in CardInst.m_EquipItems )
			{
				if( itemInst == null || itemInst.ItemData == null )
					continue;
				
				if( itemInst.ItemData.m_MountName == null || itemInst.ItemData.m_MountName.Length == 0 )
					continue;
                
				if( itemInst.ItemData.m_ItemImagePath == null || itemInst.ItemData.m_ItemImagePath.Length == 0 )
					continue;

				MountImage( itemInst.ItemData.m_MountName, itemInst.ItemData.m_ItemImagePath );
			}
		}
	}
	
	/// <summary>
	/// Loads the image prefab synchronously. In each model, the first transform whose name equals
	/// mountName, compared case-sensitively, gets an instance with zero local offset and rotation,
	/// scaled by the card scale. It returns true whenever the prefab loaded, even if no mount point
	/// was found.
	/// </summary>
	public bool MountImage( string mountName, string itemImagePath )
	{
		GameObject imageObj = AssetLoader.LoadAsset<GameObject>( itemImagePath, true, GameLoad.CachingType.Mortality_LoadStep );
		
		if( imageObj == null )
		{
			Debug.Log( "NPlayer::MountImage::" + itemImagePath + " cant find." );
			return false;
		}
		
		foreach( GameObject ObjInst in m_ModelObjList )
		{
			Transform[] childTransforms = ObjInst.GetComponentsInChildren<Transform>();
			foreach( Transform child in childTransforms )
			{
				if( string.Compare( child.name, mountName, false ) == 0 )
				{
					GameObject itemImageInst = (GameObject)GameObject.Instantiate( imageObj );
					itemImageInst.transform.parent = child;
					itemImageInst.transform.localPosition = Vector3.zero;
					itemImageInst.transform.localRotation = Quaternion.identity;
					
					if( m_CardInstance != null && m_CardInstance.m_CardData != null )
					{
						Vector3 scale = itemImageInst.transform.localScale;
						scale *= m_CardInstance.m_CardData.m_Scale;
						itemImageInst.transform.localScale = scale;
					}
					
					break;
				}
			}
		}
		
		return true;
	}
	
	
	
	/// <summary>
	/// Does nothing when the state is unchanged. It notifies the team manager, fires a
	/// partner-death emotion for any non-Enable state, applies per-state effects and notifies the
	/// AI last. Object.Destroy is deferred by Unity to the end of the frame, so the AI notification
	/// still runs after a Destroy.
	/// </summary>
	public virtual void SetPlayerState( NPlayerState playerState )
	{
		if( m_PlayerState == playerState )
			return;
		
		m_PlayerState = playerState;
		
		switch( m_TeamFlag )
		{
		case NTeamFlag.User:
			if( NDeckManager.sm_Instance != null )
			{
				NDeckManager.sm_Instance.OnNotify_PlayerState( this );
			}
			
			if( playerState != NPlayerState.Enable && NCardEmotionManager.sm_Instance != null )
			{
				NCardEmotionManager.sm_Instance.FeelEmotion( NDeckManager.sm_Instance.GetPlayerList().ToArray(), NEmotion.PartnerDie, false, this, true );
			}
			
			break;
		case NTeamFlag.Enemy:
			if( NEnemyManager.sm_Instance != null )
			{
				NEnemyManager.sm_Instance.OnNotify_PlayerState( this );
			}
			
			if( playerState != NPlayerState.Enable && NCardEmotionManager.sm_Instance != null )
			{
				NCardEmotionManager.sm_Instance.FeelEmotion( NEnemyManager.sm_Instance.GetPlayerList().ToArray(), NEmotion.PartnerDie, false, this, true );
			}
			
			break;
		}
		
		// Enable only turns the collider back on. Disable and Destroy hide the ground plan, clear
		// buffs, reset skill cooldowns and turn the collider off.
		switch( m_PlayerState )
		{
		case NPlayerState.Enable:
			SetCollider( true );
			break;
		case NPlayerState.Destroy:
		case NPlayerState.Disable:
			if( m_GroundPlanInfo != null )
			{
				m_GroundPlanInfo.Render = false;
			}

			if( m_Ability != null )
			{
				m_Ability.ClearBuffInst( false );
				m_Ability.FlushBuffInst();
			}
			
			if( m_SkillInven != null )
			{
				m_SkillInven.ResetSkillCool();
			}
			
			// Destroy spawns an effect at the unit's position under the spawn root, releases the
			// ground plan and destroys the GameObject. Disable destroys the unit only when
			// m_DestroyOnDeath asks for it, through the delayed burn.
			if( m_PlayerState == NPlayerState.Destroy )
			{
				if( NGameManager.sm_GameManager != null )
				{
					GameObject spawnRoot = NGameManager.sm_GameManager.GetSpawnRoot();
					GameObject fxPrefab = AssetLoader.LoadAsset<GameObject>( "bundle/shape/effect/sceneEff/fxSpawnMercenary.prefab", true, GameLoad.CachingType.Mortality_LoadStep );
					if( fxPrefab != null && spawnRoot )
					{
						GameObject fxObj = (GameObject)GameObject.Instantiate( fxPrefab );
						fxObj.transform.parent = spawnRoot.transform;
						fxObj.transform.position = transform.position;
					}
				}
				
				if( m_GroundPlanInfo != null && NGroundPlanRenderer.sm_Instance != null )
				{
					NGroundPlanRenderer.sm_Instance.DestroyGroundPlan( m_GroundPlanInfo );
					m_GroundPlanInfo = null;
				}
				
				Object.Destroy( gameObject );
			}
			else if( m_DestroyOnDeath == true )
			{
				StartCoroutine( DestroyPlayer( 2.0f ) );
			}
			
			SetCollider( false );
			break;
		}
		
		if( m_Ai != null )
		{
			m_Ai.OnAiNotify_PlayerState( m_PlayerState );
		}
	}
	
	/// <summary>
	/// Waits the given time when it is above zero, releases the ground plan, then starts a 3 s
	/// burn. The burn's last step destroys the GameObject.
	/// </summary>
	public IEnumerator DestroyPlayer( float waitTime )
	{
		if( waitTime > 0 )
		{
			yield return new WaitForSeconds( waitTime );
		}

		if( m_GroundPlanInfo != null && NGroundPlanRenderer.sm_Instance != null )
		{
			NGroundPlanRenderer.sm_Instance.DestroyGroundPlan( m_GroundPlanInfo );
			m_GroundPlanInfo = null;
		}
		
		float fadeTime = 3.0f;
		
		SetBurnModel( fadeTime );
		
		yield return null;
	}

	/// <summary>
	/// Both forward to the navigation component and do nothing without AI or navigation.
	/// </summary>
	public void SetGravity( bool useGravity )
	{
		if( m_Ai != null )
		{
			if( m_Ai.m_Navi != null )
			{
				m_Ai.m_Navi.UseGravity = useGravity;
			}
		}
	}
	
	public void SetCollider( bool enable )
	{
		if( m_Ai != null )
		{
			if( m_Ai.m_Navi != null )
			{
				m_Ai.m_Navi.SetCollider( enable );
			}
		}
	}
	
	/// <summary>
	/// Starts at step 1 and runs it at once, so materials switch this frame. Step 2 then advances
	/// each Update. The collider is turned off immediately.
	/// </summary>
	public void SetBurnModel( float burnDuraion )
	{
		m_BurnModelStep = 1;
		
		m_FadeProcTime = 0.0f;
		m_FadeDuration = burnDuraion;
		
		UpdateBurnModel();
		
		SetCollider( false );
	}
	
	/// <summary>
	/// Sets the countdown that Update runs. Zero or less disables the countdown.
	/// </summary>
	public void SetLifeTime( float lifeTime )
	{
		m_LifeTime = lifeTime;
	}
	
	/// <summary>
	/// Ignored while burning. An active fade is first cancelled with its shaders restored. Fade out
	/// starts at step 1 and fade in at step 4, and the first step runs now.
	/// </summary>
	public void SetFadeModel( bool fadeOut, float fadeDuraion, bool destroySelf = false )
	{
		if( m_BurnModelStep > 0 )
		{
			return;
		}
		
		if( m_FadeModelStep > 0 )
		{
			RecoverShader();
			m_FadeModelStep = 0;
		}
		
		if( fadeOut == true )
			m_FadeModelStep = 1;
		else
			m_FadeModelStep = 4;
		
		m_FadeProcTime = 0.0f;
		m_FadeDuration = fadeDuraion;
		m_FadeDestroySelf = destroySelf;
		
		UpdateFadeModel();
		
		// A zero duration finishes in this call. For a fade out: step 1 applies the shader, step 2
		// gets ratio 1 and alpha 0, step 3 hides the model and destroys it if asked. When no model
		// is listed, UpdateFadeModel does nothing, and Update advances the steps once a model
		// exists.
		if( m_FadeDuration <= 0 )
		{
			UpdateFadeModel();
			UpdateFadeModel();
		}
	}
	
	/// <summary>
	/// Stops any fade and restores shaders. Material colours keep whatever alpha the fade last
	/// wrote.
	/// </summary>
	public void ClearFade()
	{
		if( m_FadeModelStep > 0 )
		{
			m_FadeModelStep = 0;
			
			m_FadeProcTime = 0.0f;
			
			RecoverShader();
		}
	}
	
	/// <summary>
	/// Applies the fade shader for the given time without changing alpha, then restores shaders.
	/// With a zero duration this call reaches step 9, and the next Update restores.
	/// </summary>
	public void SetFadeHold( float fadeDuraion )
	{
		if( m_BurnModelStep > 0 )
		{
			return;
		}
		
		m_FadeModelStep = 7;
		
		m_FadeProcTime = 0.0f;
		m_FadeDuration = fadeDuraion;
		m_FadeDestroySelf = false;
		
		UpdateFadeModel();
		
		if( m_FadeDuration <= 0 )
		{
			UpdateFadeModel();
		}
	}

	/// <summary>
	/// Retries SetFadeShader at the end of the frame. While there are still no renderers and the
	/// object is active, each retry schedules another one.
	/// </summary>
	IEnumerator SetFadeShaderCo()
	{
		yield return new WaitForEndOfFrame();

		SetFadeShader();
		yield break;
	}
	
	/// <summary>
	/// Effect shaders listed below keep their own blending. Quality settings below 3 use the normal
	/// transparent rim shader, and higher settings use the high variant.
	/// </summary>
	public void SetFadeShader()
	{
		if( m_ModelObjList.Count == 0 || m_RendererList.Count == 0 )
		{
			if( gameObject.activeSelf == true )
			{
				StartCoroutine( SetFadeShaderCo() );
			}

			return;
		}
		
		List<string> exceptShaderNameList = new List<string>();
		exceptShaderNameList.Add( "Particles/Additive" );
		exceptShaderNameList.Add( "Particles/Alpha Blended" );
		exceptShaderNameList.Add( "Particles/Multiply" );
		exceptShaderNameList.Add( "FXMaker/Mask Additive" );
		exceptShaderNameList.Add( "Shader Forge/defTrDiff" );
		
		if( NConstants.sm_Instance != null )
		{
			if( NConfigManager.GragrapicQuality < 3 )
				SetShader( NConstants.sm_Instance.InGame_TrRimSpecShader, exceptShaderNameList );
			else
				SetShader( NConstants.sm_Instance.InGame_HighTrRimSpecShader, exceptShaderNameList );
		}
	}

	/// <summary>
	/// An unknown shader name changes nothing. An empty exception name means no exclusions.
	/// </summary>
	public void SetShader( string shaderName, string exceptShaderName = "" )
	{
		Shader shader = Shader.Find( shaderName );
		if( shader != null )
		{
			List<string> exceptShaderNameList = null;
			if( string.IsNullOrEmpty( exceptShaderName ) == false )
			{
				exceptShaderNameList = new List<string>();
				exceptShaderNameList.Add( exceptShaderName );
			}

			SetShader( shader, exceptShaderNameList );
		}
	}

	/// <summary>
	/// Replaces the shader on listed renderers, skipping those whose current shader name is
	/// excluded and those where both layer numbers are 0. The OR of the two layer indices is zero
	/// only in that case. A shader is assigned only when it differs.
	/// </summary>
	public void SetShader( Shader _shader, List<string> exceptShaderNameList )
	{
		if( _shader == null )
		{
			return;
		}

		for( int i = 0; i < m_RendererList.Count; i++ )
		{
			Renderer renderer = m_RendererList[i];
			if( renderer == null || renderer.gameObject == null )
				continue;
			
			if( ( renderer.gameObject.layer | gameObject.layer ) == 0 )
				continue;
			
			if( exceptShaderNameList != null )
			{
				bool resetShader = false;
				for( int exceptShaderNameListIndex = 0; exceptShaderNameListIndex < exceptShaderNameList.Count; exceptShaderNameListIndex++ )
				{
					if( exceptShaderNameList[exceptShaderNameListIndex] == renderer.material.shader.name )
					{
						resetShader = true;
						break;
					}
				}

				if( resetShader == true )
					continue;
			}
			
			if( renderer.material.shader != _shader )
			{
				renderer.material.shader = _shader;
			}
		}
	}

	/// <summary>
	/// Applies gray shaders now when a model has been built, otherwise waits for the build in a
	/// coroutine.
	/// </summary>
	public void SetGrayShader()
	{
		if( m_bRenderCheck == true )
		{
			StartGrayShader();
		}
		else
		{
			StartCoroutine( StartGrayShaderCo() );
		}
	}
	
	/// <summary>
	/// Checks at the end of each frame until BuildModel finishes. It keeps looping for as long as
	/// the object lives if no model is ever built.
	/// </summary>
	public IEnumerator StartGrayShaderCo()
	{
		while( m_bRenderCheck == false )
		{
			yield return new WaitForEndOfFrame();
		}

		if( m_bRenderCheck == true )
		{
			StartGrayShader();
		}
	}

	/// <summary>
	/// Maps known rim-spec shaders, matched by name, to their gray versions. The normal and high
	/// rim-spec shaders both map to the high gray ones, and other shaders are left as they are.
	/// </summary>
	public void StartGrayShader()
	{
		if( NConstants.sm_Instance == null )
		{
			return;
		}
		
		foreach( Renderer renderer in m_RendererList )
		{
			if( renderer == null )
				continue;
			
			if( ( renderer.gameObject.layer | gameObject.layer ) == 0 )
				continue;
			
			if( renderer.material.shader.name == NConstants.sm_Instance.InGame_HighRimSpec.name )
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpec;
			else if( renderer.material.shader.name == NConstants.sm_Instance.InGame_HighRimSpecCut.name )
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpecCut;
			else if( renderer.material.shader.name == NConstants.sm_Instance.InGame_HighTrRimSpecShader.name )
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayTrRimSpecShader;
			else if( renderer.material.shader.name == NConstants.sm_Instance.InGame_RimSpec.name )
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpec;
			else if( renderer.material.shader.name == NConstants.sm_Instance.InGame_RimSpecCut.name )
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpecCut;
		}
	}
	
	/// <summary>
	/// The burn is a three-step machine advanced once per Update after SetBurnModel starts it.
	/// </summary>
	void UpdateBurnModel()
	{
		switch( m_BurnModelStep )
		{
		case 1://bake shader
			
			// Without a fade material the materials stay as they are, yet the step still moves to
			// 2, which then drives any _SliceAmount or _Cutoff they have.
			if( NConstants.sm_Instance != null && NConstants.sm_Instance.FadeMaterial != null )
			{
				foreach( Renderer renderer in m_RendererList )
				{
					if( renderer == null || renderer.material == null )
						continue;
					
					if( renderer.material.shader.name == "Shader Forge/defTrDiff" ||
					   renderer.material.shader.name == "Particles/Additive" ||
					   renderer.material.shader.name == "Particles/Alpha Blended" ||
					   renderer.material.shader.name == "Particles/Multiply" ||
					   renderer.material.shader.name == "FXMaker/Mask Additive" ||
					   renderer.material.shader.name == "Shader Forge/defTrDiff" )
					{
						continue;
					}
					
					// The old material is kept so its main texture can be copied. Reading
					// renderer.material after assigning sharedMaterial gives a per-renderer copy,
					// so the texture and colour changes leave the shared fade material unchanged.
					Material modelMat = renderer.material;
					
					renderer.sharedMaterial = NConstants.sm_Instance.FadeMaterial;
					
					renderer.material.SetTexture( "_MainTex", modelMat.GetTexture( "_MainTex" ) );
					
					if( renderer.material.HasProperty( "_Color" ) == true )
					{
						renderer.material.SetColor( "_Color", Color.white );
					}
					else if( renderer.material.HasProperty( "_TintColor" ) == true )
					{
						renderer.material.SetColor( "_TintColor", Color.white );
					}
				}
			}
			
			m_BurnModelStep = 2;
			break;
        // Effect shaders fade by alpha 1 - ratio. Other shaders get ratio written into
        // _SliceAmount, else _Cutoff. With a 3 s burn, 1.2 s in gives ratio 0.4, so effects reach
        // alpha 0.6 and models cutoff 0.4.
        case 2:
            m_FadeProcTime += NUtil.GameDeltaTime();

            float ratio = 0;
            if( m_FadeDuration > 0 )
            {
                ratio = Mathf.Clamp( m_FadeProcTime / m_FadeDuration, 0.0f, 1.0f );
            }
            else
            {
                ratio = 1.0f;
            }

            foreach( Renderer renderer in m_RendererList )
			{
				if( renderer == null || renderer.material == null )
					continue;
				
				if( renderer.material.shader.name == "Shader Forge/defTrDiff" ||
				   renderer.material.shader.name == "Particles/Additive" ||
				   renderer.material.shader.name == "Particles/Alpha Blended" ||
				   renderer.material.shader.name == "Particles/Multiply" ||
				   renderer.material.shader.name == "FXMaker/Mask Additive" ||
				   renderer.material.shader.name == "Shader Forge/defTrDiff" )
				{
					if( renderer.material.HasProperty( "_Color" ) == true )
					{
						Color matColor = renderer.material.GetColor( "_Color" );
						matColor.a = 1.0f - ratio;
						renderer.material.SetColor( "_Color", matColor );
					}
					else if( renderer.material.HasProperty( "_TintColor" ) == true )
					{
						Color matTintColor = renderer.material.GetColor( "_TintColor" );
						matTintColor.a = 1.0f - ratio;
						renderer.material.SetColor( "_TintColor", matTintColor );
					}
				}
				else
				{
					if( renderer.material.HasProperty( "_SliceAmount" ) == true )
					{
						renderer.material.SetFloat( "_SliceAmount", ratio );
					}
					else if( renderer.material.HasProperty( "_Cutoff" ) == true )
					{
						renderer.material.SetFloat( "_Cutoff", ratio );
					}
				}
			}

            // Step 3 runs on the frame after the ratio reaches 1, so a finished burn is seen for
            // one frame before removal.
            if (ratio >= 1.0f)
            {
                m_BurnModelStep = 3;
            }
            break;
		// Hides and destroys the unit. This step itself neither changes the player state nor
		// notifies any manager.
		case 3:
			SetRenderModel( false );

			m_BurnModelStep = 0;

			Object.Destroy( gameObject );
			break;
		}
	}
	
	/// <summary>
	/// Does nothing while no model is listed, so a pending fade waits for a model. Each step either
	/// sets something up and moves on, or advances a timed ratio until it reaches 1.
	/// </summary>
	void UpdateFadeModel()
	{
		if( m_ModelObjList.Count == 0 )
		{
			return;
		}
		
		switch( m_FadeModelStep )
		{
		case 1://set shader
			SetFadeShader();
			m_FadeModelStep = 2;
			break;
		case 2:
			
			// Alpha goes into _Color, else _TintColor, else material.color. With a 2 s fade, 0.5 s
			// in gives alpha 0.75.
			m_FadeProcTime += NUtil.GameDeltaTime();
			
			float fadeTimeRatio1 = 0.0f;
			if( m_FadeDuration > 0 )
			{
				fadeTimeRatio1 = Mathf.Clamp( m_FadeProcTime / m_FadeDuration, 0f, 1f );
			}
			else
			{
				fadeTimeRatio1 = 1.0f;
			}

			foreach( Renderer render in m_RendererList )
			{
				if( render != null && render.material != null )
				{
					if( render.material.HasProperty( "_Color" ) == true )
					{
						Color material_color = render.material.GetColor( "_Color" );
						material_color.a = 1.0f - fadeTimeRatio1;
						render.material.SetColor( "_Color", material_color );
					}
					else if( render.material.HasProperty( "_TintColor" ) == true )
					{
						Color material_color = render.material.GetColor( "_TintColor" );
						material_color.a = 1.0f - fadeTimeRatio1;
						render.material.SetColor( "_TintColor", material_color );
					}
					else
					{
						Color material_color = render.material.color;
						material_color.a = 1.0f - fadeTimeRatio1;
						render.material.color = material_color;
					}
				}
			}
			
			if( fadeTimeRatio1 >= 1.0f )
			{
				m_FadeModelStep = 3;
			}
			break;
		// The end of a fade out hides buffs, restores shaders, hides the model and turns the
		// collider off. With self-destruction it clears all buffs, writes Destroy directly and
		// notifies the team manager, bypassing SetPlayerState and its effect and AI notice.
		case 3:
			
			if( m_Ability != null )
			{
				m_Ability.ShowBuff( false );
			}
			
			RecoverShader();
			
			SetRenderModel( false );
			
			m_FadeModelStep = 0;
			
			SetCollider( false );
			
			if( m_FadeDestroySelf == true )
			{
				if( m_Ability != null )
				{
					m_Ability.ClearBuffInstALL();
					m_Ability.FlushBuffInst();
				}
				
				m_PlayerState = NPlayerState.Destroy;
				
				switch( m_TeamFlag )
				{
				case NTeamFlag.User:
					if( NDeckManager.sm_Instance )
					{
						NDeckManager.sm_Instance.OnNotify_PlayerState( this );
					}
					
					break;
				case NTeamFlag.Enemy:
					if( NEnemyManager.sm_Instance )
					{
						NEnemyManager.sm_Instance.OnNotify_PlayerState( this );
					}
					
					break;
				}
				
				if( m_GroundPlanInfo != null && NGroundPlanRenderer.sm_Instance != null )
				{
					NGroundPlanRenderer.sm_Instance.DestroyGroundPlan( m_GroundPlanInfo );
					m_GroundPlanInfo = null;
				}
				
				Object.Destroy( gameObject );
			}
			break;
		// The model is shown before the fade shader goes on. Alpha is not reset here, because step
		// 5 writes a near-zero alpha on its first frame.
		case 4:
			
			SetRenderModel( true );
			
			SetFadeShader();
			
			m_FadeModelStep = 5;
			break;
		case 5:
			
			m_FadeProcTime += NUtil.GameDeltaTime();
			
			float fadeTimeRatio2 = 0.0f;
			if( m_FadeDuration > 0 )
			{
				fadeTimeRatio2 = Mathf.Clamp( m_FadeProcTime / m_FadeDuration, 0f, 1f );
			}
			else
			{
				fadeTimeRatio2 = 1.0f;
			}
			
			// Alpha rises with the ratio, the mirror of step 2.
			foreach( Renderer render in m_RendererList )
			{
				if( render != null && render.material != null )
				{
					if( render.material.HasProperty( "_Color" ) == true )
					{
						Color material_color = render.material.GetColor( "_Color" );
						material_color.a = fadeTimeRatio2;
						render.material.SetColor( "_Color", material_color );
					}
					else if( render.material.HasProperty( "_TintColor" ) == true )
					{
						Color material_color = render.material.GetColor( "_TintColor" );
						material_color.a = fadeTimeRatio2;
						render.material.SetColor( "_TintColor", material_color );
					}
					else
					{
						Color material_color = render.material.color;
						material_color.a = fadeTimeRatio2;
						render.material.color = material_color;
					}
				}
			}
			
			if( fadeTimeRatio2 >= 1.0f )
			{
				m_FadeModelStep = 6;
			}
			break;
		// The end of a fade in restores shaders, shows buffs and turns the collider on. A
		// self-destroying fade in still removes the unit afterwards.
		case 6:
			
			if( m_Ability != null )
			{
				m_Ability.ShowBuff( true );
			}

			RecoverShader();
			
			m_FadeModelStep = 0;
			
			SetCollider( true );
			
			if( m_FadeDestroySelf == true )
			{
				if( m_Ability != null )
				{
					m_Ability.ClearBuffInstALL();
					m_Ability.FlushBuffInst();
				}

				m_PlayerState = NPlayerState.Destroy;
				
				switch( m_TeamFlag )
				{
				case NTeamFlag.User:
					if( NDeckManager.sm_Instance )
					{
						NDeckManager.sm_Instance.OnNotify_PlayerState( this );
					}
					
					break;
				case NTeamFlag.Enemy:
					if( NEnemyManager.sm_Instance )
					{
						NEnemyManager.sm_Instance.OnNotify_PlayerState( this );
					}
					
					break;
				}
				
				if( m_GroundPlanInfo != null && NGroundPlanRenderer.sm_Instance != null )
				{
					NGroundPlanRenderer.sm_Instance.DestroyGroundPlan( m_GroundPlanInfo );
					m_GroundPlanInfo = null;
				}
				
				Object.Destroy( gameObject );
			}
			break;
		// Hold only keeps the fade shader on for the duration. No colour is changed.
		case 7://hold
			
			SetFadeShader();
			
			m_FadeModelStep = 8;
			break;
		case 8:
			
			m_FadeProcTime += NUtil.GameDeltaTime();
			
			float fadeTimeRatio3 = 0.0f;
			if( m_FadeDuration > 0 )
			{
				fadeTimeRatio3 = Mathf.Clamp( m_FadeProcTime / m_FadeDuration, 0f, 1f );
			}
			else
			{
				fadeTimeRatio3 = 1.0f;
			}
			
			if( fadeTimeRatio3 >= 1.0f )
			{
				m_FadeModelStep = 9;
			}
			break;
		case 9:
			RecoverShader();
			
			m_FadeModelStep = 0;
			break;
		}
	}
	
	/// <summary>
	/// Card hit height times card scale, for example 1.2 × 1.5 = 1.8. It is 0 without a card.
	/// </summary>
	public float GetHitHeight()
	{
		float height = 0.0f;
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			height = m_CardInstance.m_CardData.m_HitHeight * m_CardInstance.m_CardData.m_Scale;
		}

		return height;
	}

	/// <summary>
	/// Without a card the offset is 1.3 times the Y scale. With hit height 1.2, card scale 1.5 and
	/// Y scale 2, the point is 3.6 above the pivot.
	/// </summary>
	public Vector3 GetHitPosition()
	{
		Vector3 position = transform.position;
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			position.y += m_CardInstance.m_CardData.m_HitHeight * m_CardInstance.m_CardData.m_Scale * transform.localScale.y;
		}
		else
		{
			position.y += 1.3f * transform.localScale.y;
		}
		
		// Only the height offset is multiplied by the Y scale.
		return position;
	}
	
	/// <summary>
	/// Unlike GetHitPosition, the offset ignores the transform scale and defaults to 1.5 without a
	/// card.
	/// </summary>
	public Vector3 GetViewPosition()
	{
		Vector3 position = transform.position;
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			position.y += m_CardInstance.m_CardData.m_ViewHeight * m_CardInstance.m_CardData.m_Scale;
		}
		else
		{
			position.y += 1.5f;
		}

		return position;
	}
	
	/// <summary>
	/// Returns 0 without a card, whereas GetViewPosition adds 1.5 in that case.
	/// </summary>
	public float GetViewHeight()
	{
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			return m_CardInstance.m_CardData.m_ViewHeight * m_CardInstance.m_CardData.m_Scale;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Reports the card's initial grade only.
	/// </summary>
	public int GetTotalStar()
	{
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			return m_CardInstance.m_CardData.m_InitGrade;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns the card instance level, or 0 without a card.
	/// </summary>
	public int GetTotalLevel()
	{
		if( m_CardInstance != null )
		{
			return m_CardInstance.Level;
		}
		
		return 0;
	}
	
	/// <summary>
	/// The base implementation reports zero damage of type AdDamage, so a subclass override is
	/// needed for a hit to change HP.
	/// </summary>
	public virtual void GetTotalSkillDamage(NSkillInstance skillInst, NPlayer tarPlayer,
	                                        out int adDamage, out int apDamage, out NVitalDealType vitalDealType,
	                                        NProjectile proj, NExplosion exp, int forceDamage = 0, bool buffCheck = true )
	{
		adDamage = 0;
		apDamage = 0;
		vitalDealType = NVitalDealType.AdDamage;
	}
	
	/// <summary>
	/// Reads the initial speed from the card's ability data.
	/// </summary>
	public float GetMaxSpeed()
	{
		if( m_CardInstance.m_CardData != null )
		{
			return m_CardInstance.m_CardData.m_AbilityData.m_InitSpeed;
		}

		return 0.0f;
	}
	
	/// <summary>
	/// The collided object must carry an NPlayer. When the AI has targets, only a listed target
	/// lets the hit through, and an empty target list accepts any NPlayer. The event is then
	/// handled as an attack.
	/// </summary>
	public void OnCineSignal_Collision( CinemaDirector.SetCollisionEvent mgsEvent )
	{
		if( mgsEvent == null )
		{
			Debug.Log( "OnCineSignal_Collision::mgsEvent is null" );
			return;
		}
		
		GameObject collisionObj = mgsEvent.GetCollideObj();
		
		if( collisionObj == null )
			return;
		
		NPlayer tarPlayer = collisionObj.GetComponent<NPlayer>();
		if( tarPlayer == null )
			return;

		if( m_Ai.m_TargetList != null && m_Ai.m_TargetList.Count > 0 )
		{
			bool targeting = false;
			foreach( NPlayer atPlayer in m_Ai.m_TargetList )
			{
				if( atPlayer == tarPlayer )
				{
					targeting = true;
					break;
				}
			}

			if( targeting == false )
			{
				return;
			}
		}

		OnCineSignal_Attack( mgsEvent );
	}
	
	void SpawnElement( NPlayer attPlayer )
	{
		
	}
	
	/// <summary>
	/// The skill comes from the cutscene's skill index. A missing cutscene, a zero index or an
	/// unknown skill ends the call, the last case without a log.
	/// </summary>
	public void OnCineSignal_Attack( CinemaDirector.SetAttackEvent mgsEvent )
	{
		if( mgsEvent == null )
		{
			Debug.Log( "OnCineSignal_Attack:: mgsEvent is null." );
			return;
		}
		
		NSkillData skillData = null;
		if( mgsEvent.Cutscene != null && mgsEvent.Cutscene.SkillIndex > 0 )
		{	
			if( NDataManager.sm_Instance != null )
			{
				skillData = NDataManager.sm_Instance.FindSkillData( mgsEvent.Cutscene.SkillIndex );
			}
			
			if( skillData == null )
			{
				return;
			}
		}
	
		if( skillData == null )
		{
			Debug.Log( "OnCineSignal_Attack:: atSkillData is null." );
			return;
		}
		
		// When aiming, the unit turns to face its first target on the horizontal plane, but only
		// if the target is more than about 0.1 away. A null first target empties the whole target
		// list.
		if( mgsEvent.m_AimRotation == true && m_Ai.m_TargetList.Count > 0 )
		{
			if( m_Ai.m_TargetList[0] != null )
			{
				Vector3 toDirection = m_Ai.m_TargetList[0].transform.position - transform.position;
				
				if( NUtil.EqualVec( toDirection, Vector3.zero, 0.1f ) == false )
				{
					toDirection.y = 0.0f;
					transform.rotation = Quaternion.LookRotation( toDirection );
				}
			}
			else
			{
				m_Ai.m_TargetList.Clear();
			}
		}
		
		// Uses the skill instance from the inventory, or a new instance built from the data when
		// the inventory has none.
		NSkillInstance skillInst = m_SkillInven.FindSkillInst( skillData );
		if( skillInst == null )
		{
			skillInst = new NSkillInstance( skillData );
		}
		
		// Local scale and rotation of the event transform are reused for spawned effects.
		// attackPos is the cutscene's user vector, or the origin without a cutscene.
		NTargetingType targetingType = skillData.m_TargetingType;
		Vector3 atScale = mgsEvent.transform.localScale;
		Quaternion atRot = mgsEvent.transform.localRotation;
		
		Vector3 attackPos = Vector3.zero;
		if( mgsEvent.Cutscene != null )
		{
			attackPos = mgsEvent.Cutscene.userDataVec1;
		}
		
		switch( targetingType )
		{
		case NTargetingType.None:
		case NTargetingType.Melee:
		case NTargetingType.MeleeSpot:
			
			// A positive target order is 1-based and selects one target. For example, order 2 hits
			// only index 1 and then stops. Order 0 hits every non-null target.
			for( int targetIndex = 0; targetIndex < m_Ai.m_TargetList.Count; targetIndex++ )
			{
				NPlayer onHitPlayer = m_Ai.m_TargetList[targetIndex];
				
				if( onHitPlayer == null )
					continue;
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					int rightNum = mgsEvent.m_TargetOrder - 1;
					if( targetIndex != rightNum )
					{
						continue;
					}
				}
				
				// MeleeSpot hits at attackPos plus the event's local offset rotated by this unit's
				// rotation. Other melee types use the event's world position.
				if( targetingType == NTargetingType.MeleeSpot )
				{
					Vector3 elpsPos = transform.rotation * mgsEvent.transform.localPosition;
					ApplySkill( onHitPlayer, skillInst, attackPos + elpsPos, null, null );
				}
				else
				{
					ApplySkill( onHitPlayer, skillInst, mgsEvent.transform.position, null, null );
				}
				
				// The explosion sits at the target position plus the unrotated event offset,
				// turned by the target rotation times the event rotation, and scaled axis by axis.
				// A target scale of 1 and an event scale of 2 give 2.
				if( skillData.m_ExplosionData != null )
				{
					Vector3 elpsPos = onHitPlayer.transform.position + mgsEvent.transform.localPosition;
					Quaternion angle = onHitPlayer.transform.rotation * atRot;
					Vector3 scale = new Vector3( onHitPlayer.transform.localScale.x * atScale.x,
					                            onHitPlayer.transform.localScale.y * atScale.y,
					                            onHitPlayer.transform.localScale.z * atScale.z );
					
					NExplosion.SpawnExplosion( this, onHitPlayer, elpsPos, angle, scale, 
					                          Vector3.up, skillInst, skillData.m_ExplosionData, skillData.m_ApplyType );
				}
				
				// With a collided NPlayer, the flash sits on that player's hit point, pushed
				// toward this unit on the horizontal plane by the target radius + 0.1, so a radius
				// of 0.5 moves it 0.6. Without a collided object the flash sits on the target's
				// hit point.
				if( skillData.m_DamageDisable == false && skillData.m_ExpFlashData != null )
				{
					Vector3 expFlashPos = Vector3.zero;


					if( mgsEvent.GetCollideObj() != null )
					{
						NPlayer collPlayer = mgsEvent.GetCollideObj().GetComponent<NPlayer>();
						if( collPlayer != null )
						{
							Vector3 collDir = transform.position - collPlayer.GetHitPosition();
							collDir.y = 0f;
							collDir.Normalize();
							expFlashPos = collPlayer.GetHitPosition() + collDir * ( onHitPlayer.GetRadius() + 0.1f );
						}
					}
					else
					{
						expFlashPos = onHitPlayer.GetHitPosition();
					}
					
					Quaternion expFlashRot = Quaternion.identity;
					
					Vector3 expFlashScale = new Vector3( onHitPlayer.transform.localScale.x * atScale.x,
					                                    onHitPlayer.transform.localScale.y * atScale.y,
					                                    onHitPlayer.transform.localScale.z * atScale.z );
					
					NExplosion.SpawnExplosion( this, onHitPlayer, expFlashPos, expFlashRot, expFlashScale, 
					                          Vector3.up, skillInst, skillData.m_ExpFlashData, NApplyType.None );
				}
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					break;
				}
			}
			
			break;
		// A null entry still spawns a projectile with no target. The order filter applies only
		// when the order is within the list size. An order beyond the list hits the first non-null
		// target and then stops.
		case NTargetingType.Projectile:
			for( int i = 0; i < m_Ai.m_TargetList.Count; i++ )
			{
				NPlayer atPlayer = m_Ai.m_TargetList[i];
				
				if( atPlayer == null )
				{
					NProjectile.SpawnProjectile( this, null, mgsEvent.transform.position, 
					                            mgsEvent.transform.rotation, mgsEvent.transform.localScale, 
					                            skillInst, Vector3.zero, null, NApplyType.None );
					continue;
				}
				
				if( mgsEvent.m_TargetOrder > 0 && mgsEvent.m_TargetOrder <= m_Ai.m_TargetList.Count )
				{
					int rightNum = mgsEvent.m_TargetOrder - 1;
					if( i != rightNum )
					{
						continue;
					}
				}
				
				NProjectile.SpawnProjectile( this, atPlayer, mgsEvent.transform.position, 
				                            mgsEvent.transform.rotation, mgsEvent.transform.localScale, 
				                            skillInst, Vector3.zero, null, NApplyType.None );
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					break;
				}
			}
			
			break;
		// The centre is the sum of the non-null target positions divided by the list count when
		// that count exceeds one. Targets at x=2 and x=4 give x=3. One target uses its own
		// position, and none uses the origin. A projectile is spawned when the skill has
		// projectile data, otherwise an explosion.
		case NTargetingType.ProjectileCenter:
		case NTargetingType.ExplosionCenter:
			
			Vector3 spawnPoint = Vector3.zero;
			
			for( int i = 0; i < m_Ai.m_TargetList.Count; i++ )
			{
				NPlayer atPlayer = m_Ai.m_TargetList[i];
				
				if( atPlayer == null )
				{
					continue;
				}
				
				spawnPoint += atPlayer.transform.position;
			}
			
			if( m_Ai.m_TargetList.Count > 1 )
			{
				spawnPoint = spawnPoint / m_Ai.m_TargetList.Count;
			}
			
			if( skillData.m_ProjectileData != null )
			{
				NProjectile.SpawnProjectile( this, null, mgsEvent.transform.localPosition + spawnPoint, 
				                            mgsEvent.transform.localRotation, mgsEvent.transform.localScale, 
				                            skillInst, Vector3.zero, null, NApplyType.None );
			}
			else if( skillData.m_ExplosionData != null )
			{
				NExplosion.SpawnExplosion( this, null, mgsEvent.transform.localPosition + spawnPoint, atRot,
				                          atScale, Vector3.up, skillInst, skillData.m_ExplosionData,
				                          skillData.m_ApplyType );
			}
			
			break;
		// Spawns from each selected target's position plus the event's local offset, using the
		// same order rule as melee.
		case NTargetingType.ProjectileSpawn:
			
			for( int targetIndex = 0; targetIndex < m_Ai.m_TargetList.Count; targetIndex++ )
			{
				NPlayer onHitPlayer = m_Ai.m_TargetList[targetIndex];
				
				if( onHitPlayer == null )
				{
					continue;
				}
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					int rightNum = mgsEvent.m_TargetOrder - 1;
					if( targetIndex != rightNum )
					{
						continue;
					}
				}
				
				if( skillData.m_ProjectileData != null )
				{
					NProjectile.SpawnProjectile( this, onHitPlayer, 
					                            mgsEvent.transform.localPosition + onHitPlayer.transform.position, 
					                            mgsEvent.transform.localRotation, mgsEvent.transform.localScale, 
					                            skillInst, Vector3.zero, null, NApplyType.None );
				}
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					break;
				}
			}
			
			break;
		// A single projectile from the event position, given attackPos where the other cases pass
		// zero.
		case NTargetingType.ProjectileSpot:
			
			NProjectile.SpawnProjectile( this, null, mgsEvent.transform.position, 
			                            mgsEvent.transform.rotation, mgsEvent.transform.localScale, 
			                            skillInst, attackPos, null, NApplyType.None );
			
			break;
		// An explosion at each selected target's position plus the offset, spawned without a
		// target player.
		case NTargetingType.ExplosionSpawn:
			
			for( int targetIndex = 0; targetIndex < m_Ai.m_TargetList.Count; targetIndex++ )
			{
				NPlayer onHitPlayer = m_Ai.m_TargetList[targetIndex];
				
				if( onHitPlayer == null )
				{
					continue;
				}
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					int rightNum = mgsEvent.m_TargetOrder - 1;
					if( targetIndex != rightNum )
					{
						continue;
					}
				}
				
				if( skillData.m_ExplosionData != null )
				{
					NExplosion.SpawnExplosion( this, null, mgsEvent.transform.localPosition + onHitPlayer.transform.position, 
					                          atRot, atScale, Vector3.up, skillInst, 
					                          skillData.m_ExplosionData, skillData.m_ApplyType );
				}
				
				if( mgsEvent.m_TargetOrder > 0 )
				{
					break;
				}
			}
			
			break;
		// The point is offset on X and Z independently within ± the skill's apply range, so a
		// range of 2 keeps it inside a 4 by 4 square around the event.
		case NTargetingType.ExplosionRand:
			
			Vector3 randPoint = mgsEvent.transform.position;
			float randDist = skillData.GetApplySkillRage();
			randPoint.x += Random.Range( -randDist, randDist );
			randPoint.z += Random.Range( -randDist, randDist );
			NExplosion.SpawnExplosion( this, null, randPoint, mgsEvent.transform.rotation, 
			                          atScale, Vector3.up, skillInst, skillData.m_ExplosionData,
			                          skillData.m_ApplyType );
			break;
		// Passes the first target, or null when there is none, and explodes at the event position.
		case NTargetingType.Explosion:
			
			NPlayer onHitEPlayer = null;
			if( m_Ai.m_TargetList.Count > 0 )
			{
				onHitEPlayer = m_Ai.m_TargetList[0];
			}
			NExplosion.SpawnExplosion( this, onHitEPlayer, mgsEvent.transform.position, mgsEvent.transform.rotation, 
			                          atScale, Vector3.up, skillInst, skillData.m_ExplosionData,
			                          skillData.m_ApplyType );
			break;
		case NTargetingType.ExplosionSpot:
			NExplosion.SpawnExplosion( this, null, attackPos, mgsEvent.transform.rotation, 
			                          atScale, Vector3.up, skillInst, skillData.m_ExplosionData,
			                          skillData.m_ApplyType );
			break;
		default:
			Debug.Log( skillData.GetSkillName() + " dosent assigned target Type" );
			break;
		}
	}
	
	/// <summary>
	/// The skill is resolved as for attacks, so a non-null skill guarantees the cutscene exists for
	/// the user vector read below. The buff goes on this unit, sourced from the first target or
	/// from itself, and only while the unit is enabled.
	/// </summary>
	public void OnCineSignal_Buff( CinemaDirector.SetBuffEvent mgsEvent )
	{
		if( mgsEvent == null )
		{
			Debug.Log( "OnCineSignal_Buff:: mgsEvent is null." );
			return;
		}
		
		NSkillData skillData = null;
		if( mgsEvent.Cutscene != null && mgsEvent.Cutscene.SkillIndex > 0 )
		{
			if( NDataManager.sm_Instance != null )
			{
				skillData = NDataManager.sm_Instance.FindSkillData( mgsEvent.Cutscene.SkillIndex );
			}
			
			if( skillData == null )
			{
				return;
			}
		}
		
		if( skillData == null )
		{
			Debug.Log( "OnCineSignal_Buff:: atSkillData is null." );
			return;
		}
		
		NPlayer onHitPlayer = this;
		if( m_Ai.m_TargetList != null && m_Ai.m_TargetList.Count > 0 )
		{
			onHitPlayer = m_Ai.m_TargetList[0];
		}
		
		// Melee, Projectile and Explosion use the event position. Other targeting types use the
		// cutscene's user vector.
		Vector3 attackPos;
		if( skillData.m_TargetingType == NTargetingType.Melee || 
		   skillData.m_TargetingType == NTargetingType.Projectile || 
		   skillData.m_TargetingType == NTargetingType.Explosion )
		{
			attackPos = mgsEvent.transform.position;
		}
		else
		{
			attackPos = mgsEvent.Cutscene.userDataVec1;
		}
		
		if( m_PlayerState == NPlayerState.Enable )
		{
			if( skillData.m_SelfBuffData != null )
			{
				if( m_Ability != null )
				{
					m_Ability.AddBuffInstance( this, onHitPlayer, skillData.m_SelfBuffData, m_SkillInven.FindSkillInst( skillData ), null, attackPos, false, true );
				}
			}
		}
	}
	
	/// <summary>
	/// Resolves the skill the same way, then removes that skill's buff instances from this unit's
	/// ability.
	/// </summary>
	public void OnCineSignal_UnBuff( CinemaDirector.SetBuffEvent mgsEvent )
	{
		if( mgsEvent == null )
		{
			Debug.Log( "OnCineSignal_UnBuff:: mgsEvent is null." );
			return;
		}
		
		NSkillData skillData = null;
		if( mgsEvent.Cutscene != null && mgsEvent.Cutscene.SkillIndex > 0 )
		{
			if( NDataManager.sm_Instance != null )
			{
				skillData = NDataManager.sm_Instance.FindSkillData( mgsEvent.Cutscene.SkillIndex );
			}
			
			if( skillData == null )
			{
				return;
			}
		}
		
		if( skillData == null )
		{
			Debug.Log( "OnCineSignal_UnBuff:: atSkillData is null." );
			return;
		}
		
		m_Ability.RemoveBuffInstance( skillData );
	}
	
	/// <summary>
	/// Starts a hit-stop. An active hit-stop is ended first so that the recover rate read below is
	/// the normal playback rate rather than the slowed one.
	/// </summary>
	public void OnCineSignal_Stiffen( CinemaDirector.SetCollisionEvent mgsEvent )
	{
		if( m_StiffenData == null || mgsEvent == null || mgsEvent.m_StiffenDisable == true )
		{
			return;
		}
		
		if( m_StiffenData.m_StiffenProcTime > 0 )
		{
			ClearUpdateStiffen();
		}
		
		float stiffenTime = 0.2f;
		float stiffenAniScale = 0.03f;

		float actorSpeed = 1.0f;
		if( mgsEvent.ActorTrackGroup != null )
		{
			actorSpeed = mgsEvent.ActorTrackGroup.Cutscene.PlaybackSpeed;
		}

		// 0.2 s is divided by the cutscene playback speed, so speed 2 gives 0.1 s. A speed of zero
		// or less keeps 0.2 s.
		if( actorSpeed > 0 )
		{
			m_StiffenData.m_StiffenProcTime = stiffenTime / actorSpeed;
		}
		else
		{
			m_StiffenData.m_StiffenProcTime = stiffenTime;
		}
		
		m_StiffenData.m_StiffenAniScale = stiffenAniScale;
		
		if( m_CineHandle )
		{
			m_StiffenData.m_StiffenRecoverScale = m_CineHandle.GetPlaybackRate();
		}
		else
		{
			m_StiffenData.m_StiffenRecoverScale = 1.0f;
		}
		
		if( m_Ai != null )
		{
			m_Ai.SetAniSacle( m_StiffenData.m_StiffenAniScale );
		}
		
		if( m_CineHandle != null )
		{
			m_CineHandle.SetPlaybackRate( m_StiffenData.m_StiffenAniScale );

			Cutscene cutScene = m_CineHandle.GetMainCutScene();
			if( cutScene != null )
			{
				// Each object spawned by the cutscene's spawn tracks gets an NZeroTimeUpdater set
				// to the same remaining time and slowdown, then started.
				SpawnTrack[] spawnTrackArray = cutScene.gameObject.GetComponentsInChildren<SpawnTrack>();
				if( spawnTrackArray != null )
				{
					for( int i = 0; i < spawnTrackArray.Length; i++ )
					{
						for( int j = 0; j < spawnTrackArray[i].m_SpawnList.Count; j++ )
						{
							GameObject spawnItem = spawnTrackArray[i].m_SpawnList[j];
						
							if( spawnItem == null )
								continue;

							NZeroTimeUpdater zeroTimeUpdater = spawnItem.GetComponent<NZeroTimeUpdater>();
							if( zeroTimeUpdater == null )
							{
								zeroTimeUpdater = spawnItem.AddComponent<NZeroTimeUpdater>();
							}
							
							if( zeroTimeUpdater != null )
							{
								zeroTimeUpdater.LifeTime = GetStiffenProcTime();
								zeroTimeUpdater.TimeScale = GetStiffenAniScale();
								zeroTimeUpdater.StartZeroTimeUpdater();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Return the stored values, with defaults of 0 seconds and scale 1 when there is no data.
	/// </summary>
	public float GetStiffenProcTime()
	{
		if( m_StiffenData != null )
			return m_StiffenData.m_StiffenProcTime;
		
		return 0.0f;
	}
	
	public float GetStiffenAniScale()
	{
		if( m_StiffenData != null )
			return m_StiffenData.m_StiffenAniScale;
		
		return 1.0f;
	}
	
	/// <summary>
	/// Shows stage props when ApplyStatic is set, and shows both teams' models and colliders when
	/// ApplyPlayer is set, then reapplies layer collision rules. Most show-flag cases call it
	/// first, so each case starts from a fully shown scene.
	/// </summary>
	public void OnSignal_UndoShowFlag( CinemaDirector.SetHideEvent mgsEvent )
	{
		if( NGameManager.sm_GameManager != null && mgsEvent.m_ApplyStatic == true ) 
		{
			NGameManager.sm_GameManager.ShowStageProb( true );
		}
		
		if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
		{
			NDeckManager.sm_Instance.ShowPlayerModel( true );
			NDeckManager.sm_Instance.SetCollider( true );
		}
		
		if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
		{
			NEnemyManager.sm_Instance.ShowPlayerModel( true );
			NEnemyManager.sm_Instance.SetCollider( true );
		}

		if( NGameManager.sm_GameManager != null )
		{
			NGameManager.sm_GameManager.SetIgnoreLayerCollision();
		}
	}
	
	/// <summary>
	/// HideSelf and UnHideSelf change only this unit's rendering and skip the full restore that the
	/// other cases do first.
	/// </summary>
	public void OnSignal_ShowFlag( CinemaDirector.SetHideEvent mgsEvent )
	{
		switch( mgsEvent.m_ShowFlag )
		{
		case CinemaDirector.SetHideEvent.ShowFlag.UnHideAll:
			
			OnSignal_UndoShowFlag( mgsEvent );

			if( NGameManager.sm_GameManager != null )
			{
				NGameManager.sm_GameManager.OutSpawnToSpawn();
			}

			break;
		// Hides each other unit on both teams that is neither this unit nor in its AI target list,
		// so the caster and its targets stay visible.
		case CinemaDirector.SetHideEvent.ShowFlag.HideUnUsed:

			OnSignal_UndoShowFlag( mgsEvent );

			if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				foreach( NPlayerStateInfo atInfo in NDeckManager.sm_Instance.m_PlayerList )
				{
					if( atInfo.m_Player == null )
					{
						continue;
					}
					
					if( atInfo.m_Player == this )
					{
						continue;
					}
					
					bool exceptPlayer = false;
					foreach( NPlayer targetPlayer in m_Ai.m_TargetList )
					{
						if( targetPlayer == atInfo.m_Player )
						{
							exceptPlayer = true;
						}
					}
					
					if( exceptPlayer == true )
					{
						continue;
					}
					
					atInfo.ShowPlayerModel( false );
				}
			}
			
			if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				foreach( NPlayerStateInfo atInfo in NEnemyManager.sm_Instance.m_PlayerList )
				{
					if( atInfo.m_Player == null )
					{
						continue;
					}
					
					if( atInfo.m_Player == this )
					{
						continue;
					}
					
					bool exceptPlayer = false;
					foreach( NPlayer targetPlayer in m_Ai.m_TargetList )
					{
						if( targetPlayer == atInfo.m_Player )
						{
							exceptPlayer = true;
						}
					}
					
					if( exceptPlayer == true )
					{
						continue;
					}
					
					atInfo.ShowPlayerModel( false );
				}
			}
			
			if( NGameManager.sm_GameManager != null && mgsEvent.m_ApplyStatic == true )
			{
				NGameManager.sm_GameManager.ShowStageProb( false );
			}
			
			break;
		// Hides both teams, optionally with stage props. HideAllWithOutSelf passes this unit to
		// the managers as the exception.
		case CinemaDirector.SetHideEvent.ShowFlag.HideAll:
			
			OnSignal_UndoShowFlag( mgsEvent );
			
			if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NDeckManager.sm_Instance.ShowPlayerModel( false );
			}
			
			if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NEnemyManager.sm_Instance.ShowPlayerModel( false );
			}
			
			if( NGameManager.sm_GameManager && mgsEvent.m_ApplyStatic == true )
			{
				NGameManager.sm_GameManager.ShowStageProb( false );
			}
			
			break;
		case CinemaDirector.SetHideEvent.ShowFlag.HideAllWithOutSelf:
			
			OnSignal_UndoShowFlag( mgsEvent );
			
			if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NDeckManager.sm_Instance.ShowPlayerModel( false, this );
			}
			
			if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NEnemyManager.sm_Instance.ShowPlayerModel( false, this );
			}
			
			if( NGameManager.sm_GameManager && mgsEvent.m_ApplyStatic == true )
			{
				NGameManager.sm_GameManager.ShowStageProb( false );
			}
			
			break;
		case CinemaDirector.SetHideEvent.ShowFlag.HideSelf:
			
			if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NDeckManager.sm_Instance.RenderPlayerModel( false, this );
			}
			
			if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NEnemyManager.sm_Instance.RenderPlayerModel( false, this );
			}
			
			break;
		case CinemaDirector.SetHideEvent.ShowFlag.UnHideSelf:
			
			if( NDeckManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NDeckManager.sm_Instance.RenderPlayerModel( true, this );
			}
			
			if( NEnemyManager.sm_Instance && mgsEvent.m_ApplyPlayer == true )
			{
				NEnemyManager.sm_Instance.RenderPlayerModel( true, this );
			}
			
			break;
		}
	}
	
	/// <summary>
	/// A zero duration or a team filter for the other side ignores the event, and a None filter
	/// applies to both teams. This unit, plus its active targets when asked, stay lit during the
	/// scene fade.
	/// </summary>
	public void OnCineSignal_FadeScene( CinemaDirector.SetFadeEvent mgsEvent )
	{
		if( mgsEvent == null || mgsEvent.Duration <= 0.0f )
			return;
		
		if( mgsEvent.m_TeamFlag != NTeamFlag.None && mgsEvent.m_TeamFlag != m_TeamFlag )
			return;
		
		List<GameObject> fadeOutExceptObj = new List<GameObject>();
		fadeOutExceptObj.Add( gameObject );
		
		if( mgsEvent.m_ExceptTarget == true && m_Ai != null && m_Ai.m_TargetList != null )
		{
			foreach( NPlayer tarPlayer in m_Ai.m_TargetList )
			{
				if( tarPlayer != null && tarPlayer.gameObject != null && tarPlayer.gameObject.activeSelf )
				{
					fadeOutExceptObj.Add( tarPlayer.gameObject );
				}
			}
		}
		
		if( NGameManager.sm_GameManager )
		{
			NGameManager.sm_GameManager.SetFadeScene( mgsEvent.Duration,
			                                         mgsEvent.m_FadeInRatio,
			                                         mgsEvent.m_FadeOutRatio,
			                                         mgsEvent.m_LightFactor,
			                                         fadeOutExceptObj );
		}
	} // OnCineSignal_FadeScene
	
	/// <summary>
	/// Positive damage lowers HP and negative damage heals. Nothing happens unless the unit is
	/// enabled, the battle has begun (when a game manager exists) and time is not frozen.
	/// </summary>
	public void TakeDamage( NVitalDealType vitalDealType, int adDamage, int apDamage, bool notiBuff, NPlayer attPlayer, NSkillInstance skillInst, bool printDamage = true )
	{
		if( m_PlayerState != NPlayerState.Enable )
			return;
		
		if( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin )
		{
			return;
		}

		if( NSession.TimeScale == 0.0f )
		{
			return;
		}

		// Heals are scaled by the recover rate and floored. -100 at rate 1.5 gives -150, and -7 at
		// rate 0.5 gives -4.
		if( adDamage < 0 )
		{
			adDamage = Mathf.FloorToInt( adDamage * m_Ability.GetRecoverRate() );
		}

		if( apDamage < 0 )
		{
			apDamage = Mathf.FloorToInt( apDamage * m_Ability.GetRecoverRate() );
		}
		
		// The attacker's ability hears of the hit before HP changes, with any scaled heal values.
		if( attPlayer != null && notiBuff == true )
		{
			attPlayer.m_Ability.OnBuffNotify_HitDamage( adDamage, apDamage, this, skillInst );
		}
		
		// HP is capped at the maximum after the change. HP 900 with maximum 1000 healed by 150
		// ends at 1000.
		int damageVal = adDamage + apDamage;
		
		if( m_Ability != null ) 
		{
			long lifeMax = m_Ability.GetTotalLifeMax();
			
			m_Ability.Hp -= damageVal;
			if( m_Ability.Hp > lifeMax )
			{
				m_Ability.Hp = lifeMax;
			}
			
			long dieHp = 0;
			
			// The god cheat and a disabled death state both hold HP at 1, so the death branch
			// below does not run.
			if( NGameManager.sm_GameManager != null && m_Ability.Hp <= dieHp && NCheatManager.sm_Instance != null && NCheatManager.sm_Instance.IsGod( TeamFlag == NTeamFlag.User ) )
			{
				m_Ability.Hp = 1;
			}

			if( m_Ability.Hp <= dieHp && m_Ability.GetDeathEnableState() == false )
			{
				m_Ability.Hp = 1;
			}
			
			// A Spend deal never kills and leaves HP at 1. Any other deal sets HP to exactly zero
			// and notifies death and kill buffs.
			if( m_Ability.Hp <= dieHp )
			{
				if( vitalDealType != NVitalDealType.Spend )
				{
					m_Ability.Hp = dieHp;

					m_Ability.OnBuffNotify_Death( attPlayer, skillInst );
					
					if( attPlayer != null )
					{
						attPlayer.m_Ability.OnBuffNotify_Kill( this, skillInst );
					}
				}
				else
				{
					m_Ability.Hp = 1;
				}
			}
			else
			{
				// A surviving target notifies its on-hit buffs when notiBuff is set, and always
				// notifies its AI, except for Spend.
				if( vitalDealType != NVitalDealType.Spend )
				{
					if( notiBuff == true )
					{
						m_Ability.OnBuffNotify_OnHitDamage( adDamage, apDamage, attPlayer, skillInst );
					}
					
					m_Ai.OnAiNotify_OnHitDamage( adDamage, apDamage, attPlayer, skillInst );
				}
			}
		}
		
		// For every non-Spend deal, the flash is shown only when the total is positive, while the
		// damage display, panel, both team damage tallies and the fear emotion are updated in
		// either case.
		if( vitalDealType != NVitalDealType.Spend )
		{
			if( damageVal > 0 )
			{
				SetFlash( new Color( 5.0f, 2.5f, 2.5f ), 0.2f );
			}

			SpawnElement( attPlayer );
			
			if( printDamage == true && NGameManager.sm_GameManager != null  )
			{
				NGameManager.sm_GameManager.AddVitalDeal( attPlayer, vitalDealType, this, damageVal );
			}
			
			if( NPanelDeckAbilityGuiDlg.sm_Instance != null )
			{
				NPanelDeckAbilityGuiDlg.sm_Instance.OnNotify_Damage( attPlayer, vitalDealType, this, damageVal, skillInst );
			}
			
			if( NDeckManager.sm_Instance != null )
			{
				NDeckManager.sm_Instance.AddDeckDamage( attPlayer, this, adDamage, apDamage );
			}
			
			if( NEnemyManager.sm_Instance != null )
			{
				NEnemyManager.sm_Instance.AddDeckDamage( attPlayer, this, adDamage, apDamage );
			}
			
			if( NCardEmotionManager.sm_Instance != null )
			{
				NCardEmotionManager.sm_Instance.CheckFeelEmotion( this, NEmotion.Fear, false, attPlayer );
			}
		}
		
		// The death branch leaves HP at exactly zero, and this switch to Disable relies on that
		// value.
		if( m_Ability != null && m_Ability.Hp == 0 )
		{
			SetPlayerState( NPlayerState.Disable );
		}

	} // TakeDamage
	
	/// <summary>
	/// Skipped during a scene fade. Writing material.color replaces each colour, alpha included,
	/// until UpdateTakeDamageFlash calls RecoverColor after flashTime.
	/// </summary>
	public void SetFlash( Color flashColor, float flashTime )
	{
		if( NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.IsFadeScene() == true )
		{
			return;
		}

		m_ProcTakeDamageFlash = flashTime;

		foreach( Renderer render in m_RendererList )
		{
			if( render != null && render.material != null )
			{
				render.material.color = flashColor;
			}
		}
	}
	
	/// <summary>
	/// Counts down in game or unscaled time according to m_UseTimeScale, and restores colours once
	/// time runs out.
	/// </summary>
	void UpdateTakeDamageFlash()
	{
		if( m_ProcTakeDamageFlash <= 0.0f )
			return;

		float deltaTime = 0.0f;
		if( m_UseTimeScale == true )
		{
			deltaTime = NUtil.GameDeltaTime();
		}
		else
		{
			deltaTime = NUtil.UnscaledDeltaTime();
		}

		m_ProcTakeDamageFlash -= deltaTime;
		if( m_ProcTakeDamageFlash > 0 )
			return;
		
		m_ProcTakeDamageFlash = 0.0f;
		
		RecoverColor();
	}
	
	/// <summary>
	/// Counts down in game or unscaled time and ends the hit-stop at zero.
	/// </summary>
	void UpdateStiffen()
	{
		if( m_StiffenData.m_StiffenProcTime <= 0.0f || m_StiffenData == null )
			return;
		
		float deltaTime = 0.0f;
		if( m_UseTimeScale == true )
		{
			deltaTime = NUtil.GameDeltaTime();
		}
		else
		{
			deltaTime = NUtil.UnscaledDeltaTime();
		}

		m_StiffenData.m_StiffenProcTime -= deltaTime;
		if( m_StiffenData.m_StiffenProcTime > 0 )
			return;
		
		m_StiffenData.m_StiffenProcTime = 0.0f;
		
		ClearUpdateStiffen();
	}
	
	/// <summary>
	/// Restores the animation scale and cutscene playback rate saved when the hit-stop began.
	/// </summary>
	void ClearUpdateStiffen()
	{
		if( m_StiffenData == null )
		{
			return;
		}

		m_StiffenData.m_StiffenProcTime = 0.0f;
		
		if( m_Ai )
		{
			m_Ai.SetAniSacle( m_StiffenData.m_StiffenRecoverScale );
		}
		
		if( m_CineHandle )
		{
			m_CineHandle.SetPlaybackRate( m_StiffenData.m_StiffenRecoverScale );
		}
	}
	
	/// <summary>
	/// Writes back the first colour backup for each renderer's GameObject, or white without one.
	/// Because alpha is written too, this also resets any faded alpha.
	/// </summary>
	public void RecoverColor()
	{
		for( int i = 0; i < m_RendererList.Count; i++ )
		{
			Renderer renderer = m_RendererList[i];
			if( renderer == null )
				continue;
			
			if( renderer.material == null )
				continue;
			
			Color backUpColor = Color.white;
			
			NMtrlColorInfo colorInfo = m_BackUpColorList.Find(
			delegate( NMtrlColorInfo s )
			{
				if( s.m_BackUpObj == renderer.gameObject )
					return true;
				
				return false;
			});
			
			if( colorInfo != null )
			{
				backUpColor = colorInfo.m_BackUpColor;
			}
			
			renderer.material.color = backUpColor;
		}
	}
	
	/// <summary>
	/// Restores the first backed up shader for each renderer's GameObject, comparing by name, and
	/// leaves renderers without a backup untouched.
	/// </summary>
	public void RecoverShader()
	{
		if( m_SkipRecoverShader == true )
		{
			return;
		}

		for( int i = 0; i < m_RendererList.Count; i++ )
		{
			Renderer renderer = m_RendererList[i];
			if( renderer == null )
				continue;
			
			if( renderer.material == null || renderer.material.shader == null )
				continue;
			
			Shader backUpShader = null;
			
			NMtrlShaderInfo shaderInfo = m_BackUpShaderList.Find(
			delegate( NMtrlShaderInfo s )
			{
				if( s.m_BackUpObj == renderer.gameObject )
					return true;
				
				return false;
			});
			
			if( shaderInfo != null )
			{
				backUpShader = shaderInfo.m_BackUpShader;
			}
			
			if( backUpShader != null )
			{
				if( renderer.material.shader.name != backUpShader.name )
				{
					renderer.material.shader = backUpShader;
				}
			}
		}
	}
	
	/// <summary>
	/// Records the flag, toggles the models, then updates the ground plan for an enabled unit or
	/// plays the death animation for a disabled one.
	/// </summary>
	public void SetRenderModel( bool renderModel, bool includeAni = false )
	{
		m_RenderModel = renderModel;
		
		if( m_ModelObjList != null )
		{
			// 모델이 없는데 그리고자 할때 Bip 그리기
			if( m_ModelObjList.Count == 0 )
			{
				for( int i = 0; i < transform.childCount; i++ )
				{
					if( transform.GetChild( i ).GetComponent<Animator>() != null )
					{
						m_ModelObjList.Add( transform.GetChild( i ).gameObject );
					}
				}
			}
			
			for( int i = 0; i < m_ModelObjList.Count; i++ )
			{
				GameObject modelObj = m_ModelObjList[i];
				
				if( modelObj != null )
				{
					if( m_ForceModel != null  )
					{
						if( m_ForceModel != modelObj )
						{
							continue;
						}
					}

					// With includeAni the model root is toggled, its Animator included. Otherwise
					// only its direct children are toggled, so the root and its Animator stay
					// active.
					if( includeAni == true )
					{
						if( modelObj.activeSelf != renderModel )
						{
							modelObj.SetActive( renderModel );
						}
					}
					else
					{
						for( int j = 0; j < modelObj.transform.childCount; j++ )
						{
							Transform atChild = modelObj.transform.GetChild( j );
							
							if( atChild.gameObject.activeSelf != renderModel )
							{
								atChild.gameObject.SetActive( renderModel );
							}
						}
					}
				}
			}
		}
		
		if( m_PlayerState == NPlayerState.Enable )
		{
			if( m_GroundPlanInfo != null )
			{
				m_GroundPlanInfo.Render = renderModel;
			}
		}
		else if( m_PlayerState == NPlayerState.Disable )
		{
			if( m_Ai != null )
			{
				m_SkipCine = true;
				
				m_Ai.AniState_Death( true );
				m_Ai.PlayAniState( "death", 0, 1.0f );
			}
		}
	}
	
	/// <summary>
	/// Slot position of the card in the base troop, or 0 without a card.
	/// </summary>
	public byte GetDeckSlotIdx()
	{
		if( m_CardInstance != null )
		{
			return m_CardInstance.GetDeckSlotPos( TroopType.Troop_Base );
		}
		
		return 0;
	}
	
	/// <summary>
	/// Compares the other unit's raw flag with this unit's effective flag from GetTeamFlag.
	/// </summary>
	public bool IsSameTeam( NPlayer nPlayer )
	{
		if( nPlayer.m_TeamFlag == GetTeamFlag() )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Enemy requires a different side and Team the same side, both measured as in IsSameTeam. Self
	/// requires equal card GUIDs but passes when either side has no card. All and any other apply
	/// type allow the skill.
	/// </summary>
	public bool ApplySkillPermission( NPlayer onHitPlayer, NSkillData skillData )
	{
		if( onHitPlayer == null || skillData == null )
		{
			return false;
		}
		
		switch( skillData.m_ApplyType )
		{
		case NApplyType.Enemy:
			//적
			if( onHitPlayer.m_TeamFlag == GetTeamFlag() )
			{
				return false;
			}
			break;
		case NApplyType.Team:
			//같은 팀
			if( onHitPlayer.m_TeamFlag != GetTeamFlag() )
			{
				return false;
			}
			break;
		case NApplyType.Self:
			//나
			if( m_CardInstance != null && 
			    onHitPlayer.CardInst != null && onHitPlayer.CardInst.m_CardGuid != m_CardInstance.m_CardGuid )
			{
				return false;
			}
			break;
		case NApplyType.All:
			//모두
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// True only when the other unit's raw flag differs from this unit's effective flag.
	/// </summary>
	public bool AttackPermission( NPlayer onHitPlayer )
	{
		if( onHitPlayer == null )
		{
			return false;
		}
		
		if( onHitPlayer.m_TeamFlag != GetTeamFlag() )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true whenever it gets past the guards, whether or not damage was dealt. A target
	/// other than this unit may veto the skill through its ability.
	/// </summary>
	public bool ApplySkill( NPlayer onHitPlayer, NSkillInstance skillInst, Vector3 attackPos, NProjectile proj, NExplosion exp )
	{
		if( onHitPlayer == null || skillInst == null )
		{
			return false;
		}

		if( NSession.TimeScale == 0.0f )
		{
			return false;
		}
		
		if( onHitPlayer != this && onHitPlayer.m_Ability != null )
		{
			if( onHitPlayer.m_Ability.GetApplySkillEnableState( this, skillInst.m_SkillData ) == false )
			{
				return false;
			}
		}

		int adDamage = 1;
		int apDamage = 0;
		NVitalDealType vitalDealType = NVitalDealType.None;

		// For a skill on itself, the damage calculation is given no target. The initial damage of
		// 1 is always overwritten by the out parameters.
		if( this == onHitPlayer )
		{
			GetTotalSkillDamage( skillInst, null, out adDamage, out apDamage, out vitalDealType, proj, exp, 0, true );
		}
		else
		{
			GetTotalSkillDamage( skillInst, onHitPlayer, out adDamage, out apDamage, out vitalDealType, proj, exp, 0, true );
		}
		
		// A target debuff is added only for skills with a targeting type and only when the
		// target's ability allows it.
		if( skillInst.m_SkillData.m_TargetingType != NTargetingType.None )
		{
			if( skillInst.m_SkillData.m_TarBuffData != null )
			{
				if( onHitPlayer.m_Ability != null )
				{
					if( onHitPlayer.m_Ability.GetDeBuffEnableState( this, false, skillInst.m_SkillData.m_TarBuffData, skillInst, true, adDamage, apDamage, false ) == true )
					{
						onHitPlayer.m_Ability.AddBuffInstance( this, onHitPlayer, skillInst.m_SkillData.m_TarBuffData, skillInst, null, attackPos, false, true );
					}
				}
			}
		}
		
		if( adDamage != 0 || apDamage != 0 )
		{
			if( skillInst.m_SkillData.m_DamageDisable == false )
			{
				onHitPlayer.TakeDamage( vitalDealType, adDamage, apDamage, true, this, skillInst );
			}
		}
		
		// The hit reaction needs on-hit data, nonzero enabled damage, and a living target. Casting
		// a non-base skill, failing the base-skill stop chance, running, or an ability veto each
		// suppress it.
		if( skillInst.m_SkillData.m_OnHitData != null )
		{
			if( adDamage != 0 || apDamage != 0 )
			{
				if( skillInst.m_SkillData.m_DamageDisable == false )
				{
					if( onHitPlayer.m_Ai != null && onHitPlayer.m_Ability != null && onHitPlayer.m_Ability.IsAlive() == true )
					{
						bool onHitMotion = true;
						
						if( onHitPlayer.m_Ai.IsSkillSync() == true || onHitPlayer.m_Ai.AiState == NAiState.AiState_Skill )
						{
							if( onHitPlayer.m_Ai.m_ActiveSkillData != null && onHitPlayer.m_Ai.m_ActiveSkillData.m_SkillType == NSkillType.Base )
							{
								if( NUtil.TestChance( skillInst.m_SkillData.m_OnHitData.m_StopableBaseChance ) == false )
								{
									onHitMotion = false; 
								}
							}
							else
							{
								onHitMotion = false;
							}
						}
						
						if( onHitPlayer.m_Ai.IsRunning() == true )
						{
							onHitMotion = false;
						}

						if( onHitPlayer.m_Ability != null && onHitPlayer.m_Ability.GetOnHitEnableState( skillInst.m_SkillData ) == false )
						{
							onHitMotion = false;
						}

						if( onHitPlayer.m_Ability != null && onHitPlayer.m_Ability.GetEnableState( NBuffType.None ) == false )
						{
							onHitMotion = false;
						}

						// An allowed reaction may add a hidden-icon buff, cancels the target's AI
						// and skill animations, resets its speed to 1, and plays the damage
						// animation when the target's ability permits.
						if( onHitMotion == true )
						{
							if( skillInst.m_SkillData.m_OnHitData != null && skillInst.m_SkillData.m_OnHitData.m_OnHitBuff != null )
							{
								if( onHitPlayer.m_Ability != null )
								{
									if( onHitPlayer.m_Ability.GetDeBuffEnableState( null, false, skillInst.m_SkillData.m_OnHitData.m_OnHitBuff, skillInst, true, 0, 0, false ) == true )
									{									
										NBuffInstance buffInst = onHitPlayer.m_Ability.AddBuffInstance( this, null, skillInst.m_SkillData.m_OnHitData.m_OnHitBuff, skillInst, null, attackPos, false, true );
										if( buffInst != null )
										{
											buffInst.HideBuffIcon = true;
										}
									}
								}
							}
							
							onHitPlayer.m_Ai.SetAiState_None();
							onHitPlayer.m_Ai.AniState_Social( 0 );
							onHitPlayer.m_Ai.AniState_Skill( 0 );
							onHitPlayer.m_Ai.SetAniSacle( 1.0f );
							
							if( onHitPlayer.m_Ability != null && onHitPlayer.m_Ability.GetEnableState( NBuffType.None ) == true )
							{
								onHitPlayer.m_Ai.AniState_Damage( skillInst.m_SkillData.m_OnHitData.m_Mecanim );
							}
						}
					}
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Forwards to NRealTurnBuffInstance.OnReActBuff and returns false only when a required
	/// argument is null.
	/// </summary>
	public bool ApplyReActSkill( NBuffType fromBuffType, NPlayer onHitPlayer,
	                            NSkillInstance skillData, Vector3 attackPos, float buffParam, NProjectile proj, NExplosion exp )
	{
		if( onHitPlayer == null || skillData == null )
		{
			return false;
		}
		
		NRealTurnBuffInstance.OnReActBuff( this, onHitPlayer, skillData, fromBuffType, buffParam, attackPos, proj, exp );
		
		return true;
	}
	
	/// <summary>
	/// Card radius times card scale, for example 0.4 × 1.5 = 0.6, or 0.5 without a card.
	/// </summary>
	public float GetRadius()
	{
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			return m_CardInstance.m_CardData.m_Radius * m_CardInstance.m_CardData.m_Scale;
		}
		
		return 0.5f;
	}

	/// <summary>
	/// Card height times card scale, or 2.0 without a card.
	/// </summary>
	public float GetHeight()
	{
		if( m_CardInstance != null && m_CardInstance.m_CardData != null )
		{
			return m_CardInstance.m_CardData.m_Height * m_CardInstance.m_CardData.m_Scale;
		}
		
		return 2.0f;
	}

	/// <summary>
	/// A radius of 0.6 and a height of 3 give (0.6, 3, 0.6).
	/// </summary>
	public Vector3 GetSize()
	{
		float radius = GetRadius();
		float height = GetHeight();
		return new Vector3( radius, height, radius );
	}

	/// <summary>
	/// Half the height above the pivot, so a height of 2 puts the centre 1 above.
	/// </summary>
	public Vector3 GetCenterInWorld()
	{
		Vector3 vecInWorld = transform.position;
		vecInWorld.y += GetHeight() / 2.0f;
		return vecInWorld;
	}
	
	#region [ ZeroTimeUpdater ]

	/// <summary>
	/// Cutscenes switch to real-time updates and animators to unscaled time, and the flash and
	/// stiffen timers follow, so this unit keeps moving while game time is scaled.
	/// </summary>
	public void StartZeroTimeUpdater()
	{
		if( m_CineHandle != null )
		{
			foreach( Cutscene cutScene in m_CineHandle.CineList )
			{
				if( cutScene != null )
				{
					cutScene.realTimeUpdate = true;
				}
			}
		}

		Animator[] aniArray = m_Ai.m_Animators;
		if( aniArray != null && aniArray.Length > 0 )
		{
			for( int i = 0; i < aniArray.Length; i++ )
			{
				if( aniArray[i] != null )
				{
					aniArray[i].updateMode = AnimatorUpdateMode.UnscaledTime;
				}
			}
		}

		m_UseTimeScale = false;
	}

	/// <summary>
	/// Reverses StartZeroTimeUpdater, returning cutscenes, animators and timers to scaled time.
	/// </summary>
	public void ClearZeroTimeUpdater()
	{
		if( m_CineHandle != null )
		{
			foreach( Cutscene cutScene in m_CineHandle.CineList )
			{
				if( cutScene != null )
				{
					cutScene.realTimeUpdate = false;
				}
			}
		}

		Animator[] aniArray = m_Ai.m_Animators;
		if( aniArray != null && aniArray.Length > 0 )
		{
			for( int i = 0; i < aniArray.Length; i++ )
			{
				if( aniArray[i] != null )
				{
					aniArray[i].updateMode = AnimatorUpdateMode.Normal;
				}
			}
		}
		
		m_UseTimeScale = true;
	}

	void UpdateZeroTimeAnimatorUpdater()
	{
	}
	#endregion	

	/// <summary>
	/// Once the countdown expires it resets to 2 to 20 s and picks an emotion. In a game, idle talk
	/// happens only during BattleBegin or IntroWave with no ultimate playing. Outside a game, it
	/// happens unless detail mode is on.
	/// </summary>
	void UpdateEmotion()
	{
		if( m_EmotionTime > 0 )
		{
			m_EmotionTime -= Time.unscaledDeltaTime;
			if( m_EmotionTime > 0 )
			{
				return;
			}
			
			m_EmotionTime = Random.Range( 2.0f, 20.0f );
		}

		NEmotion emotionType = NEmotion.None;

		if( NGameManager.sm_GameManager != null )
		{
			if( NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_BattleBegin || NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_IntroWave )
			{
				if( NGameManager.sm_GameManager.IsUltimatePlaying() == false )
				{
					emotionType = NEmotion.IdleTalk;
				}
			}
		}
		else
		{
			bool detailMod = false;
			
			if( NRtHeroManager.sm_RtInstance != null )
			{
				detailMod = NRtHeroManager.sm_RtInstance.IsDetailMode();
			}
			
			if( detailMod == true )
			{
				emotionType = NEmotion.None;
			}
			else
			{
				emotionType = NEmotion.IdleTalk;
			}
		}

		// In a game the teammates come from the team manager. Otherwise the lobby or hero manager
		// lists are used without nulls and without this unit. No emotion fires without at least
		// one other unit.
		if( emotionType != NEmotion.None )
		{
			List<NPlayer> playerList = null;
			if( NGameManager.sm_GameManager != null )
			{
				if( m_TeamFlag == NTeamFlag.User )
				{
					playerList = NDeckManager.sm_Instance.GetPlayerList( this );
				}
				else
				{
					playerList = NEnemyManager.sm_Instance.GetPlayerList( this );
				}
			}
			else if( NLobbyManager.sm_Instance != null && NLobbyManager.sm_Instance.m_SpawnObjList != null )
			{
				playerList = new List<NPlayer>();

				for( int i = 0; i < NLobbyManager.sm_Instance.m_SpawnObjList.Length; i++ )
				{
					NPlayer playerScript = NLobbyManager.sm_Instance.m_SpawnObjList[i];
					if( playerScript != null && playerScript != this )
					{
						playerList.Add( playerScript );
					}
				}
			}
			else if( NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.m_PlayerList != null )
			{
				playerList = new List<NPlayer>();
				
				for( int i = 0; i < NHeroManager.sm_Instance.m_PlayerList.Length; i++ )
				{
					NPlayer playerScript = NHeroManager.sm_Instance.m_PlayerList[i];
					if( playerScript != null && playerScript != this )
					{
						playerList.Add( playerScript );
					}
				}
			}

			if( NCardEmotionManager.sm_Instance != null && playerList != null && playerList.Count > 0 )
			{
				NCardEmotionManager.sm_Instance.FeelEmotion( this, emotionType, false, playerList.ToArray(), true );
			}
		}
	}

	/// <summary>
	/// IntroWave maps to Go, and GameReward and BattleEnd map to ClearWave. A non-partner emotion
	/// is checked for this unit alone.
	/// </summary>
	public void OnEmotion_GameState( NGameState gameState )
	{
		NEmotion emotionType = NEmotion.None;
		bool huntPartner = false;

		switch( gameState )
		{
		case NGameState.NGameState_IntroWave:
			emotionType = NEmotion.Go;
			break;
		case NGameState.NGameState_BattleBegin:
			huntPartner = true;
			break;
		case NGameState.NGameState_GameReward:
			emotionType = NEmotion.ClearWave;
			break;
		case NGameState.NGameState_BattleEnd:
			emotionType = NEmotion.ClearWave;
			break;
		}
		
		if( emotionType != NEmotion.None && NCardEmotionManager.sm_Instance != null )
		{
			if( huntPartner == true )
			{
				NCardManager atManger = null;
				if( m_TeamFlag == NTeamFlag.User )
				{
					atManger = NDeckManager.sm_Instance;
				}
				else
				{
					atManger = NEnemyManager.sm_Instance;
				}
				
				List<NPlayer> playerList = null;
				if( atManger != null )
				{
					playerList = atManger.GetPlayerList();
				}
				
				if( playerList != null )
				{
					NCardEmotionManager.sm_Instance.FeelEmotion( this, emotionType, false, playerList.ToArray(), true );
				}
			}
			else
			{
				NCardEmotionManager.sm_Instance.CheckFeelEmotion( this, emotionType, false, null, true );
			}
		}
	}
	
	/// <summary>
	/// Forwards to the navigation component and does nothing without AI or navigation.
	/// </summary>
	public void SetColliderSize( float radius, float height )
	{
		if( m_Ai != null && m_Ai.m_Navi != null )
		{
			m_Ai.m_Navi.SetColliderSize( radius, height );
		}
	}

	/// <summary>
	/// Stores the setting for later models. Enabling only turns the switchers back on, while
	/// disabling also forces each switcher to level 0.
	/// </summary>
	public void SetUseLOD( bool useLOD )
	{
		m_UseLOD = useLOD;

		foreach( GameObject modelObj in m_ModelObjList )
		{
			if( modelObj == null )
				continue;

			LODSwitcher[] switcherArray = modelObj.GetComponentsInChildren<LODSwitcher>();
			if( switcherArray == null )
				continue;

			foreach( LODSwitcher switcher in switcherArray )
			{
				if( switcher != null )
				{
					if( m_UseLOD == true )
					{
						switcher.enabled = true;
					}
					else
					{
						switcher.enabled = false;
						switcher.SetLODLevel( 0 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the unit through the AI's navigation. Without AI the position does not change.
	/// </summary>
	public void SetPosition( Vector3 wPos )
	{
		if( m_Ai != null )
		{
			m_Ai.NavPosition( wPos );
		}
	}

	public void ClearEmotion()
	{
		if( m_Ability != null )
		{
			m_Ability.ClearEmotion();
		}
	}

	/// <summary>
	/// Without AI the position comes back unchanged.
	/// </summary>
	public Vector3 AttachNavGround( Vector3 pos )
	{
		if( m_Ai != null )
		{
			return m_Ai.AttachNavGround( pos );
		}

		return pos;
	}

	/// <summary>
	/// Returns 1 when ori beats tar, -1 when it loses, and 0 otherwise. Fire beats Earth, Earth
	/// beats Wind, Wind beats Water and Water beats Fire, so Fire against Water gives -1. Dark and
	/// Light each return 1 against the other and never -1.
	/// </summary>
	public static short NSynastry( NAttribute ori, NAttribute tar )
	{
		switch( ori )
		{
		case NAttribute.Fire:	if( tar == NAttribute.Earth )	return 1;	else if( tar == NAttribute.Water )	return -1;	break;
		case NAttribute.Water:	if( tar == NAttribute.Fire )	return 1;	else if( tar == NAttribute.Wind )	return -1;	break;
		case NAttribute.Wind:	if( tar == NAttribute.Water )	return 1;	else if( tar == NAttribute.Earth )	return -1;	break;
		case NAttribute.Earth:	if( tar == NAttribute.Wind )	return 1;	else if( tar == NAttribute.Fire )	return -1;	break;
		case NAttribute.Dark:	if( tar == NAttribute.Light )	return 1;	break;
		case NAttribute.Light:	if( tar == NAttribute.Dark )	return 1;	break;
		}

		return 0;
	}
}
