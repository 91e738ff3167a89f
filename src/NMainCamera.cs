/*
 * Drives a camera rig transform, its child Camera, and a look-at target transform. When the camera
 * is active, each LateUpdate runs the handler for the current NCameraState to work out a desired
 * eye point (m_CamPos) and look-at point (m_CamTarPos). ApplyCamPosition then eases the rig and
 * target toward those points, and the virtual zoom, rotate, drag and pan hooks and the queued
 * shake and blur effects run in a fixed order. The Set* methods switch state and seed the start
 * and end points. When a Move finishes, SetCameraNone changes to whatever state m_NextCameraState
 * holds. Chase modes frame the combined bounds of m_ChaseList, and image effects are added or
 * toggled from NConfigManager flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NMainCamera : MonoBehaviour
{
	//global camera list
	public static List<NMainCamera> sm_GlobalMainCameraList = null;

	/// <summary>
	/// SetCameraNone reads this when a Move ends. Most setters reset it to Idle, so
	/// SetNextCameraState must be called after them to chain another state.
	/// </summary>
	protected NCameraState m_NextCameraState;
	public NCameraState m_CameraState;
	/// <summary>
	/// Desired eye and look-at points written by the state handlers. ApplyCamPosition moves this
	/// transform and m_CamTarget toward them rather than setting the transforms directly.
	/// </summary>
	protected Vector3 m_CamPos;
	protected Vector3 m_CamTarPos;

	/// <summary>
	/// Divides travel distance into seconds in SetCameraMove and SetCameraFocus, together with
	/// m_AddCameraSpeed. For example, 10 units at speed 5 plus 0 gives a 2 second move.
	/// </summary>
	public float m_CameraSpeed = 5.0f;
	/// <summary>
	/// Lerp rate per second, multiplied by the frame's unscaled delta. At 1.0 and 60 fps, each
	/// frame closes about 1/60 of the remaining gap.
	/// </summary>
	public float m_CamInterpolate = 1.0f;
	/// <summary>
	/// SetCameraIdle and SetCameraNone reset this to zero, so any extra speed lasts only until the
	/// next idle or finished move.
	/// </summary>
	[HideInInspector]
	public float m_AddCameraSpeed;

	/// <summary>
	/// Start and end pairs for Move and Focus easing. Focus sends the camera back to the begin pair
	/// once its hold runs out.
	/// </summary>
	protected Vector3 m_CamMoveDestPos = Vector3.zero;
	protected Vector3 m_CamTarMoveDestPos = Vector3.zero;
	protected Vector3 m_CamMoveBeginPos = Vector3.zero;
	protected Vector3 m_CamTarMoveBeginPos = Vector3.zero;

	public Vector2 m_LimitYaw;
	public Vector2 m_LimitPitch;

	/// <summary>
	/// OnDrag multiplies each drag delta by 0.01 times this value.
	/// </summary>
	public float m_DragMomentumAmount = 10.0f;
	protected Vector2 m_DragAngles = Vector2.zero;

	/// <summary>
	/// If left unset, Start looks in children first and then on this object. LateUpdate does
	/// nothing while this is null or inactive.
	/// </summary>
	public UnityEngine.Camera m_Camera;

	/// <summary>
	/// Elapsed and total seconds of the eye motion. m_TarProcTime and m_TarDuration are the
	/// matching pair for the look-at point, so the two can arrive at different times.
	/// </summary>
	protected float m_ProcTime;
	protected float m_IdleDuration;
	protected float m_TarProcTime;
	protected float m_TarDuration;

	protected float m_LerpDistance;
	/// <summary>
	/// Bounds that GetChaseDistance clamps to and that GetZoomRatio maps onto 0..1. Start also uses
	/// m_ZoomDistMax as the initial distance.
	/// </summary>
	public float m_ZoomDistMin = 1.0f;
	public float m_ZoomDistMax = 50.0f;
	protected float m_Distance;
	/// <summary>
	/// Unit vector from the target toward the eye. The property setter normalizes whatever is
	/// passed in.
	/// </summary>
	protected Vector3 m_BaseViewDirection;
	protected float m_AddZoomDist;

	/// <summary>
	/// Transform the camera looks at. m_CamTargetObj is set only when this class made the target
	/// itself, and only that object is ever destroyed here.
	/// </summary>
	[SerializeField]
	protected Transform m_CamTarget;
	protected GameObject m_CamTargetObj;
	/// <summary>
	/// Update_Chase scales this by half the bounds height. The path chase methods add it unscaled
	/// as a world offset.
	/// </summary>
	public Vector3 m_ChaseTarOffset;
	/// <summary>
	/// Stays null until SetChaseList or AddChaseList creates it. AddChaseObj and RemoveChaseObj
	/// expect it to exist already.
	/// </summary>
	protected List<GameObject> m_ChaseList;
	protected CameraPath m_CamPath;
	protected CameraPathAnimator m_CamPathAnimator;
	protected bool m_CamEyeChase;
	protected bool m_CamEyeConstrainX;
	
	/// <summary>
	/// A percentage of the field of view subtracted in GetChaseDistance. Positive values narrow the
	/// angle so the camera backs off; negative values let it come closer.
	/// </summary>
	[Range (-100f, 100f)]
	public float m_ScreenSafeArea;

	protected Vector3 m_RotationAxis;
	protected Vector2 m_DragVel;
	/// <summary>
	/// Seconds that Focus waits at its destination before heading back.
	/// </summary>
	protected float m_FocusHoldTime;

	/// <summary>
	/// Stored by SetCameraAutoPan and SetCameraPan for the UpdatePan and UpdateAutoDistancePan
	/// hooks, which are empty here.
	/// </summary>
	protected Vector2 m_MinPan;
	protected Vector2 m_MaxPan;
	protected Vector2 m_ToPanPosition;
	protected bool m_AutoDistancePan;

	public NCameraState NextCameraState
	{
		get { return m_NextCameraState; }
		set { m_NextCameraState = value; }
	}

	public NCameraState CameraState
	{
		get { return m_CameraState; }
		set { m_CameraState = value; }
	}

	public Vector3 CamPos
	{
		get { return m_CamPos; }
		set { m_CamPos = value; }
	}
	
	public Vector3 CamTarPos
	{
		get { return m_CamTarPos; }
		set { m_CamTarPos = value; }
	}

	public Vector3 CamMoveDestPos
	{
		get { return m_CamMoveDestPos; }
	}

	public Vector3 CamTarMoveDestPos
	{
		get { return m_CamTarMoveDestPos; }
	}

	public Vector3 CamMoveBeginPos
	{
		get { return m_CamMoveBeginPos; }
	}

	public Vector3 CamTarMoveBeginPos
	{
		get { return m_CamTarMoveBeginPos; }
	}

	public float Distance
	{
        get { return m_Distance; }
	}
	
	public Vector3 BaseViewDirection
	{
		get { return m_BaseViewDirection; }
		set 
		{
			m_BaseViewDirection = value;
			m_BaseViewDirection.Normalize ();
		}
	}

	public Transform CamTarget
	{
		get { return m_CamTarget; }
	}

	public List<GameObject> ChaseList
	{
		get {return m_ChaseList;}
	}

	public CameraPath CamPath
	{
		get { return m_CamPath; }
		set { m_CamPath = value; }
	}

	public bool CamEyeChase
	{
        get { return m_CamEyeChase; }
	}

	public bool CamEyeConstrainX
	{
        get { return m_CamEyeConstrainX; }
    }

    protected AmplifyMotionEffect m_MotionBlur;
    public AmplifyMotionEffect MotionBlur
    {
        get { return m_MotionBlur; }
    }

    protected UnityStandardAssets.ImageEffects.Radialblur2 m_RadialBlur;
    public UnityStandardAssets.ImageEffects.Radialblur2 RadialBlur
    {
        get { return m_RadialBlur; }
    }

    /// <summary>
    /// Base for queued effects. Subclasses advance m_EffProcTime in UpdateCameraEffect. The owner
    /// removes an effect once m_EffProcTime reaches m_Duration, calling EndCameraEffect first.
    /// GetPos supplies an offset for the target, and the base returns zero.
    /// </summary>
    public class NMainCameraEffect
	{
		public float m_EffProcTime;
		public float m_Duration;

		public NMainCameraEffect()
		{
		}

		public virtual void UpdateCameraEffect(float dt, NMainCamera mainCam)
		{}

		public virtual void EndCameraEffect(NMainCamera mainCam)
		{}

		public virtual Vector3 GetPos()
		{
			return Vector3.zero;
		}
	}

    /// <summary>
    /// Ramps radial blur up over the first m_InRatio fraction of m_Duration, holds it at full, and
    /// ramps it down over the last m_OutRatio fraction.
    /// </summary>
    public class NMainCameraRadialBlur : NMainCameraEffect
	{
		public float m_InRatio;
		public float m_OutRatio;
		public float m_Dist;
		public float m_Strength;
		public NMainCameraRadialBlur()
		{
		}

		public override void UpdateCameraEffect(float dt, NMainCamera mainCam)
		{			
			// If the component is missing, CreateRadialBlur is asked for one. It adds nothing
			// while OnBlur is off, so the effect may then only run its timer.
			UnityStandardAssets.ImageEffects.Radialblur2 radialBlur = null;
			if (mainCam != null )
            {
                radialBlur = mainCam.RadialBlur;
                if (radialBlur == null)
                {
                    mainCam.CreateRadialBlur();
                }

                radialBlur = mainCam.RadialBlur;
                if (radialBlur != null) {
				
					if ( !radialBlur.enabled )
					{
						radialBlur.enabled = true;
					}
					
					// With duration 2 and both ratios 0.25, the ratio rises for the first 0.5 s,
					// reaching 0.5 at t = 0.25. It holds at 1 until 1.5 s, then falls, reaching
					// 0.5 at t = 1.75.
					float strengthRatio = 1.0f;
					if ( ( m_EffProcTime ) < ( m_Duration * m_InRatio ) )
					{
						strengthRatio = Mathf.Clamp ( m_EffProcTime / (m_Duration * m_InRatio), 0f, 1f );
					}
					else if ( ( m_EffProcTime ) > ( m_Duration - ( m_Duration * m_OutRatio ) ) )
					{
						strengthRatio = Mathf.Clamp ( 1.0f - ( ( m_EffProcTime - ( m_Duration - ( m_Duration * m_OutRatio ) ) ) / ( m_Duration * m_OutRatio ) ), 0f, 1f );
					}
					
					radialBlur.fSampleDist = m_Dist * strengthRatio;
					radialBlur.fSampleStrength = m_Strength * strengthRatio;
					
				}
			}
			
			// Time advances even without a blur component, so the entry still expires and is
			// removed.
			m_EffProcTime += dt;
		}
		
		/// <summary>
		/// Only disables the component; its last sample distance and strength stay set.
		/// </summary>
		public override void EndCameraEffect(NMainCamera mainCam)
		{
            if (mainCam != null && mainCam.RadialBlur != null )
            {
                mainCam.RadialBlur.enabled = false;
			}
		}
	}

	/// <summary>
	/// Shakes the look-at point with a separate sine wave on each axis, with amplitude decaying as
	/// the effect ages.
	/// </summary>
	public class NMainCameraShake : NMainCameraEffect
	{
		public Vector3 m_Pos;
		public Vector3 m_Freq;
		public Vector3 m_StartAmp;
		
		public Vector3 m_Amp;
		public Vector3 m_TimeOffset;
		
		public float m_Falloff;
		
		public NMainCameraShake()
		{
		}

		public override void UpdateCameraEffect(float dt, NMainCamera mainCam)
		{
			// The ratio of elapsed time to duration sets the decay 1/(1 + ratio·falloff)². With
			// falloff 3, halfway gives 1/2.5² = 0.16 of the start amplitude, and the end gives
			// 1/16.
			float ampRatio = 0.0f;
			if ( m_Duration > 0.0f )
			{
				ampRatio = Mathf.Clamp ( m_EffProcTime / m_Duration, 0f, 1f );
			}
			
			float a = 1.0f + ( ampRatio * m_Falloff );
			
			a = 1.0f / (a * a);
			
			m_Amp = m_StartAmp * a;
			
			Vector3 newPos = Vector3.zero;
			// m_Freq is cycles per second. m_TimeOffset shifts each axis's phase so the axes do
			// not swing in step.
			newPos.x = m_Amp.x * Mathf.Sin ( 2.0f * Mathf.PI * ( m_TimeOffset.x + m_EffProcTime ) * m_Freq.x );
			newPos.y = m_Amp.y * Mathf.Sin ( 2.0f * Mathf.PI * ( m_TimeOffset.y + m_EffProcTime ) * m_Freq.y );
			newPos.z = m_Amp.z * Mathf.Sin ( 2.0f * Mathf.PI * ( m_TimeOffset.z + m_EffProcTime ) * m_Freq.z );
			m_Pos = newPos;
			
			m_EffProcTime += dt;
		}

		public override Vector3 GetPos()
		{
			return m_Pos;
		}
	}
	
	private List<NMainCameraEffect> m_MainCameraEffectList;
	
	/// <summary>
	/// Registers this instance in the shared list, creating the list on first use.
	/// </summary>
	private void Awake()
	{
		//global camera list
		if ( sm_GlobalMainCameraList == null )
		{
			sm_GlobalMainCameraList = new List< NMainCamera >();
		}
		
		if( sm_GlobalMainCameraList != null )
		{
			sm_GlobalMainCameraList.Add ( this );
		}
	}

    //Depth Of Field
    public float m_DOF_Dist;
    public float m_DOF_Size;
    public float m_DOF_Aperture;
    private UnityStandardAssets.ImageEffects.DepthOfField m_DOF;

    /// <summary>
    /// The camera lookup must come first because ApplyGraphicOption, MatchMainCamera and
    /// UpdateDistRotate all work on m_Camera.
    /// </summary>
    protected virtual void Start()
    {
        if (m_Camera == null)
        {
            m_Camera = GetComponentInChildren<UnityEngine.Camera>();
            if (m_Camera == null)
            {
                m_Camera = GetComponent<UnityEngine.Camera>();
            }
        }

        // Begins at maximum zoom. With the default of 50, the target starts 50 units along the
        // rig's forward axis, and the base view points from there back to the eye.
        m_LerpDistance = m_Distance = m_ZoomDistMax;

        m_CamPos = this.transform.position;
        m_CamTarPos = m_CamPos + (this.transform.forward * m_Distance);
        m_BaseViewDirection = (m_CamPos - m_CamTarPos).normalized;

        ApplyGraphicOption();

        MatchMainCamera();

        UpdateDistRotate();
    }

    /// <summary>
    /// Can be called again after options change. Bloom and color components are only toggled. SSAO
    /// and depth of field are added only when their flag is on and NShaderConstants supplies the
    /// needed shader assets, and are then toggled.
    /// </summary>
    public void ApplyGraphicOption()
    {
        if (m_Camera == null)
        {
            return;
        }

        //Bloom

        NMobileBloom mobileBloom = m_Camera.gameObject.GetComponent<NMobileBloom>();
        if (mobileBloom != null)
        {
            mobileBloom.enabled = NConfigManager.OnBloom;
        }

        //ColorCollect
        AmplifyColorEffect amplifyColorEffect = m_Camera.gameObject.GetComponent<AmplifyColorEffect>();
        if (amplifyColorEffect != null)
        {
            amplifyColorEffect.enabled = NConfigManager.OnColorCollect;
        }

        //ScreenSpaceAmbientOcclusion

        UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion screenAmbientOcc 
            = (UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion)m_Camera.gameObject.GetComponent(typeof(UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion));

        // SSAO is built only when its flag is on and none exists yet. An existing component is
        // just enabled or disabled below.
        if (NConfigManager.OnScreenAmbient
            &&
            screenAmbientOcc == null &&
            NShaderConstants.sm_Instance != null &&
            NShaderConstants.sm_Instance.m_SSAO_Shader != null &&
            NShaderConstants.sm_Instance.m_SSAO_RandomVectors != null
            )
        {
            screenAmbientOcc = (UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion)m_Camera.gameObject.AddComponent(typeof(UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion));

            screenAmbientOcc.m_Radius = 0.3f;
            screenAmbientOcc.m_SampleCount = UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion.SSAOSamples.Low;
            screenAmbientOcc.m_OcclusionIntensity = 1.2f;
            screenAmbientOcc.m_Blur = 2;
            screenAmbientOcc.m_Downsampling = 1;
            screenAmbientOcc.m_OcclusionAttenuation = 1.0f;
            screenAmbientOcc.m_MinZ = 0.01f;

            screenAmbientOcc.m_SSAOShader = NShaderConstants.sm_Instance.m_SSAO_Shader;
            screenAmbientOcc.m_RandomTexture = NShaderConstants.sm_Instance.m_SSAO_RandomVectors;
        }

        if (screenAmbientOcc != null)
        {
            screenAmbientOcc.enabled = NConfigManager.OnScreenAmbient;
        }

        //DOF
        if (m_DOF == null)
        {
            m_DOF = m_Camera.gameObject.GetComponent <UnityStandardAssets.ImageEffects.DepthOfField>();
        }

        if (m_DOF_Dist > 0.0f && NConfigManager.OnDof
            &&
            m_DOF == null &&
            NShaderConstants.sm_Instance != null &&
            NShaderConstants.sm_Instance.m_DOF_Shader != null
            )
        {
            m_DOF = (UnityStandardAssets.ImageEffects.DepthOfField)m_Camera.gameObject.AddComponent(typeof(UnityStandardAssets.ImageEffects.DepthOfField));
            m_DOF.dofHdrShader = NShaderConstants.sm_Instance.m_DOF_Shader;
            m_DOF.focalLength = m_DOF_Dist;
            m_DOF.focalSize = m_DOF_Size;
            m_DOF.aperture = m_DOF_Aperture;
            m_DOF.maxBlurSize = 3.5f;
            m_DOF.blurType = UnityStandardAssets.ImageEffects.DepthOfField.BlurType.DiscBlur;
            m_DOF.blurSampleCount = UnityStandardAssets.ImageEffects.DepthOfField.BlurSampleCount.Low;
            m_DOF.foregroundOverlap = 1.0f;
            m_DOF.highResolution = false;
            m_DOF.nearBlur = false;
        }

        if (m_DOF != null)
        {
            m_DOF.enabled = NConfigManager.OnDof;
        }
    }

    /// <summary>
    /// Uses the same find-then-add pattern as CreateRadialBlur. A component added here gets mobile
    /// quality, CullingMask 0 and no automatic object registration.
    /// </summary>
    private void CreateMotionBlur()
    {
        //CreateMotion Blur;
        if (m_MotionBlur == null)
        {
            m_MotionBlur = (AmplifyMotionEffect)m_Camera.gameObject.GetComponent(typeof(AmplifyMotionEffect));
        }

        if (NConfigManager.OnBlur
            && m_MotionBlur == null)
        {
            m_MotionBlur = (AmplifyMotionEffect)m_Camera.gameObject.AddComponent(typeof(AmplifyMotionEffect));

            m_MotionBlur.QualityLevel = AmplifyMotion.Quality.Mobile;
            m_MotionBlur.QualitySteps = 1;
            m_MotionBlur.MotionScale = 4.0f;
            m_MotionBlur.CameraMotionMult = 1.0f;
            m_MotionBlur.MinVelocity = 1.0f;
            m_MotionBlur.MaxVelocity = 5.0f;
            m_MotionBlur.CullingMask = 0;
            m_MotionBlur.AutoRegisterObjs = false;
        }

        if (m_MotionBlur != null)
        {
            m_MotionBlur.enabled = NConfigManager.OnBlur;
        }
    }

    /// <summary>
    /// Adds the component only when OnBlur is on, using the shader from NConstants. With the flag
    /// off and no existing component, m_RadialBlur stays null.
    /// </summary>
    private void CreateRadialBlur()
    {
        if (m_RadialBlur == null)
        {
            m_RadialBlur = (UnityStandardAssets.ImageEffects.Radialblur2)m_Camera.gameObject.GetComponent(typeof(UnityStandardAssets.ImageEffects.Radialblur2));
        }

        if (NConfigManager.OnBlur
            && m_RadialBlur == null)
        {
            m_RadialBlur = (UnityStandardAssets.ImageEffects.Radialblur2)m_Camera.gameObject.AddComponent(typeof(UnityStandardAssets.ImageEffects.Radialblur2));

            m_RadialBlur.fastBloomShader = NConstants.sm_Instance.InGame_RadialBlur;
            m_RadialBlur.fSampleDist = 1.0f;
            m_RadialBlur.fSampleStrength = 1.0f;
        }

        if (m_RadialBlur != null)
        {
            m_RadialBlur.enabled = NConfigManager.OnBlur;
        }
    }

    /// <summary>
    /// When color grading is on and this is not the scene's main camera, the main camera's
    /// AmplifyColorEffect is passed to NUtil.CopyComponent for this camera's object.
    /// </summary>
    void MatchMainCamera()
    {
        UnityEngine.Camera mainCamera = NUtil.GetMainCamera();

        if (NConfigManager.OnColorCollect
            && mainCamera != null
            && mainCamera != m_Camera)
        {
            AmplifyColorEffect mainCamAmplifyColorEffect = mainCamera.gameObject.GetComponent<AmplifyColorEffect>();
            NUtil.CopyComponent(mainCamAmplifyColorEffect, m_Camera.gameObject);
        }
    }

    /// <summary>
    /// Destroys only the target object this class created, so a transform given through
    /// SetCamTarget is left alone. It then leaves the shared list.
    /// </summary>
    protected void OnDestroy()
    {
        if (this.m_ChaseList != null)
        {
            this.m_ChaseList = null;
        }
        if (this.m_CamTargetObj != null)
        {
            GameObject.Destroy(this.m_CamTargetObj);
            this.m_CamTargetObj = null;
            this.m_CamTarget = null;
        }
        if (sm_GlobalMainCameraList != null)
        {
            sm_GlobalMainCameraList.Remove(this);
            if (sm_GlobalMainCameraList.Count <= 0)
            {
                sm_GlobalMainCameraList = null;
            }
        }
    }

    void SetDeviceScreenAspect()
    {
        if (m_Camera == null || NSession.sm_Session == null)
        {
            return;
        }

        // Both sizes are cast to float before dividing, so 1920/1080 gives about 1.78 instead of
        // an integer 1.
        float screenAspect = (float)NConfigManager.m_CurrentWidth / (float)(NConfigManager.m_CurrentHeight);
        m_Camera.aspect = screenAspect;
    }

    /// <summary>
    /// Replaces the contents while keeping the same list instance, so a list obtained earlier
    /// through ChaseList still sees the change. Null entries are skipped.
    /// </summary>
    public void SetChaseList(List< GameObject >chaseList)
    {
        if (this.m_ChaseList != null)
        {
            this.m_ChaseList.Clear();
        }
        else
        {
            this.m_ChaseList = new List< GameObject >();
        }
        foreach (GameObject go in chaseList)
        {
            if (go == null) continue;

            this.m_ChaseList.Add(go);
        }
    }

    /// <summary>
    /// Merges entries while skipping nulls and ones already present. The flag is set when a match
    /// is found.
    /// </summary>
    public void AddChaseList(List< GameObject > chaseList)
    {
        if (this.m_ChaseList == null)
        {
            this.m_ChaseList = new List<GameObject>();
        }

        for (int i = 0; i < chaseList.Count; i++ )
        {
            GameObject go = chaseList[i];
            if (go == null) continue;

            bool noExisted = false;
            for (int j = 0; j < this.m_ChaseList.Count; j++)
            {
                if (this.m_ChaseList[j] == go)
                {
                    noExisted = true;
                    break;
                }
            }

            if (noExisted == false)
            {
                this.m_ChaseList.Add(go);
            }
        }
    }

    public void AddChaseObj(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        foreach (GameObject go in this.m_ChaseList)
        {
            if (go == obj)
            {
                return;
            }
        }
        this.m_ChaseList.Add(obj);
    }

    public void RemoveChaseObj(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        m_ChaseList.Remove(obj);
    }

    /// <summary>
    /// The setters assign the new state before calling this, so the None check passes. With no
    /// target, a new target object is made m_Distance ahead and m_CamTarPos is synced to it. Active
    /// depth of field then focuses on the target.
    /// </summary>
    public void ValidCamTarget()
    {
        if (m_CameraState != NCameraState.CameraState_None)
        {
            if (m_CamTarget == null)
            {
                //redundancy check..
                if (m_CamTargetObj != null)
                {
                    GameObject.Destroy(m_CamTargetObj);
                }
                m_CamTargetObj = new GameObject(this.name + " Target");
                m_CamTarget = m_CamTargetObj.transform;
                m_CamTarget.position = m_CamTarPos = this.transform.position + this.transform.forward * m_Distance;
            }
        }
        //DOF
        if (m_CamTarget)
        {
            if (m_DOF != null && m_DOF.enabled)
            {
                m_DOF.focalTransform = m_CamTarget;
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the handlers see objects at their final positions for
    /// this frame. The order is: state handler, zoom hook, position apply, rotate, drag, pan,
    /// effects.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (m_Camera == null || !m_Camera.isActiveAndEnabled)
        {
            return;
        }

        float camInterpolate = this.m_CamInterpolate;

        switch (m_CameraState)
        {
            case NCameraState.CameraState_None: Update_None(); break;
            case NCameraState.CameraState_Idle: Update_Idle(); break;
            case NCameraState.CameraState_Focus: Update_Focus(); break;
            case NCameraState.CameraState_Move: Update_Move(); break;
            case NCameraState.CameraState_Chase: Update_Chase(); break;
            case NCameraState.CameraState_PathChase:
                {
                    // Only SetCameraPathChase enters this state, and only after it has found an
                    // animator, so m_CamPathAnimator is set here.
                    if (m_CamPathAnimator.orientationMode == CameraPathAnimator.orientationModes.followTransform)
                    {
                        LateUpdate_PathChase(this.m_CamInterpolate, Time.deltaTime);
                    }
                    else
                    {
                        // In other orientation modes the animator moves the transform itself.
                        // Positions are read back from it, and an interpolation of 0 makes the
                        // apply step a snap to those same values.
                        m_CamPos = this.transform.position;
                        m_CamTarPos = this.transform.position + this.transform.forward;

                        if (m_Camera != null && m_CamPath != null)
                        {
                            int posTimeLine = 3;
                            float curAt = m_CamPath.GetNearestPoint(m_CamPos, false, posTimeLine);
                            if (curAt > 0.0f)
                            {
                                m_Camera.fov = m_CamPath.GetPathFOV(curAt);
                            }
                        }

                        camInterpolate = 0.0f;
                    }

                    // Counts m_ProcTime down with unscaled time, stopping at zero.
                    if (m_ProcTime > 0.0f)
                    {
                        float deltaTime = NUtil.UnscaledDeltaTime();
                        m_ProcTime = Mathf.Clamp(m_ProcTime - deltaTime, 0.0f, m_ProcTime);
                    }
                }
                break;
        }

        Update_Zoom();

        // In None the transform keeps whatever position it has, because nothing here pushes
        // m_CamPos onto it.
        if (m_CameraState != NCameraState.CameraState_None)
        {
            ApplyCamPosition(camInterpolate);
        }

        UpdateDistRotate();

        UpdateCameraDrag();

        UpdatePan();

        UpdateAutoDistancePan();

        // Effects run last, so their offset is added to the target after this frame's easing. The
        // next ApplyCamPosition eases it back toward m_CamTarPos.
        UpdateCameraEffect();
    }

    protected virtual void UpdatePan()
    { }

    protected virtual void UpdateAutoDistancePan()
    { }

    /// <summary>
    /// Depth of field focuses at the distance to NDeckManager's forward player. While a path
    /// animation plays with an owned target, the target sits (max − min)/2 ahead, which is 24.5
    /// units with the defaults.
    /// </summary>
    protected virtual void Update_None()
    {
        if (NDeckManager.sm_Instance != null && m_DOF != null && m_DOF.enabled)
        {
            NPlayer target = NDeckManager.sm_Instance.GetForwardPlayer();

            if (target != null)
            {
                m_DOF.focalLength = (target.transform.position - this.transform.position).magnitude;
            }
        }

        if (m_CamPathAnimator != null && m_CamPathAnimator.isPlaying && m_CamTargetObj != null)
        {
            m_CamTarget.position = m_CamTarPos = this.transform.position + this.transform.forward * (m_ZoomDistMax - m_ZoomDistMin) / 2.0f;
        }
    }

	protected virtual void Update_Idle()
	{}

	/// <summary>
	/// Eye and target ease axis by axis, each on its own duration. With durations 2 and 1, the
	/// target arrives at 1 s and the eye at 2 s, and then SetCameraNone switches on. A zero
	/// duration finishes on the first frame.
	/// </summary>
	private void Update_Move()
	{
        float unscaledDeltaTime = NUtil.UnscaledDeltaTime();

        m_ProcTime += unscaledDeltaTime;
        m_TarProcTime += unscaledDeltaTime;

        float posRatio = 1.0f;
        if (m_IdleDuration > 0.0f)
        {
            posRatio = Mathf.Clamp(m_ProcTime / m_IdleDuration, 0.0f, 1.0f);
        }

        float tarRatio = 1.0f;
        if (m_TarDuration > 0.0f)
        {
            tarRatio = Mathf.Clamp(m_TarProcTime / m_TarDuration, 0.0f, 1.0f);
        }

        m_CamPos.x = NgMath.easeOutQuart(m_CamMoveBeginPos.x, m_CamMoveDestPos.x, posRatio);
        m_CamPos.y = NgMath.easeOutQuart(m_CamMoveBeginPos.y, m_CamMoveDestPos.y, posRatio);
        m_CamPos.z = NgMath.easeOutQuart(m_CamMoveBeginPos.z, m_CamMoveDestPos.z, posRatio);

        m_CamTarPos.x = NgMath.easeOutQuart(m_CamTarMoveBeginPos.x, m_CamTarMoveDestPos.x, tarRatio);
        m_CamTarPos.y = NgMath.easeOutQuart(m_CamTarMoveBeginPos.y, m_CamTarMoveDestPos.y, tarRatio);
        m_CamTarPos.z = NgMath.easeOutQuart(m_CamTarMoveBeginPos.z, m_CamTarMoveDestPos.z, tarRatio);

        if (posRatio >= 1.0f && tarRatio >= 1.0f)
        {
            SetCameraNone();
        }
	}

    /// <summary>
    /// Only the look-at point moves here. m_CamPos is untouched, yet the eye timer still gates
    /// completion.
    /// </summary>
    private void Update_Focus()
    {
        //unscaledDeltaTime
        float deltaTime = NUtil.UnscaledDeltaTime();

        m_ProcTime += deltaTime;
        m_TarProcTime += deltaTime;

        float posRatio = 1.0f;
        if (m_IdleDuration > 0.0f)
        {
            posRatio = Mathf.Clamp(m_ProcTime / m_IdleDuration, 0.0f, 1.0f);
        }

        float tarRatio = 1.0f;
        if (m_TarDuration > 0.0f)
        {
            tarRatio = Mathf.Clamp(m_TarProcTime / m_TarDuration, 0.0f, 1.0f);
        }

        m_CamTarPos.x = NgMath.spring(m_CamTarMoveBeginPos.x, m_CamTarMoveDestPos.x, tarRatio);
        m_CamTarPos.y = NgMath.spring(m_CamTarMoveBeginPos.y, m_CamTarMoveDestPos.y, tarRatio);
        m_CamTarPos.z = NgMath.spring(m_CamTarMoveBeginPos.z, m_CamTarMoveDestPos.z, tarRatio);

        if (posRatio >= 1.0f && tarRatio >= 1.0f)
        {
            if (m_FocusHoldTime > 0)
            {
                // After the hold ends, the camera moves back to the begin points. SetCameraMove
                // resets the next state to Idle, so the saved state is put back afterward.
                m_FocusHoldTime = Mathf.Clamp(m_FocusHoldTime - deltaTime, 0, m_FocusHoldTime);
            }
            else
            {
                NCameraState forwardState = m_NextCameraState;
                SetCameraMove(m_CamMoveBeginPos, m_CamTarMoveBeginPos);
                SetNextCameraState(forwardState);
            }
        }
    }

	protected virtual void Update_Zoom()
	{
	}
	
	/// <summary>
	/// The look-at point follows the bounds center, raised by the offset times half the bounds
	/// height. With height 2 and offset (0, 0.5, 0), it sits 0.5 above the center. The eye follows
	/// at a quarter of that rate.
	/// </summary>
	public void Update_Chase()
	{
        float unscaledDeltaTime = NUtil.UnscaledDeltaTime();

        Bounds currentBounds = GetElementsBounds(m_ChaseList);

        Vector3 baseOffset = currentBounds.size.y / 2.0f * m_ChaseTarOffset;
        Vector3 targetPosOffset = currentBounds.center + baseOffset;

        float camDist = GetChaseDistance(currentBounds);

        float camInterpolate = this.m_CamInterpolate;

        // Vector3.Lerp clamps t to 1, so a long frame snaps the target instead of overshooting.
        m_CamTarPos = Vector3.Lerp(m_CamTarPos, targetPosOffset, camInterpolate * unscaledDeltaTime);

        // The direction is measured after the target moves, so the eye keeps its current bearing
        // while its distance changes to the fitted value.
        Vector3 fCamDir = (m_CamPos - m_CamTarPos).normalized;

        if (m_CamEyeChase == true )
        { 
			m_CamPos = Vector3.Lerp(m_CamPos, m_CamTarPos + ( fCamDir * camDist ), camInterpolate / 4.0f * unscaledDeltaTime);
		}
		
		// When this applies after eye chase, it pulls the eye toward the side of the path nearest
		// the target.
		if ( m_CamEyeConstrainX == true && m_CamPath != null )
        {
			Vector3 pathPos = GetPathPos ( m_CamTarPos );
			Vector3 camEyeTarDir = pathPos - m_CamTarPos;
			camEyeTarDir.Normalize ();
			m_CamPos = Vector3.Lerp(m_CamPos, m_CamTarPos + ( camEyeTarDir * camDist ), camInterpolate / 4.0f * unscaledDeltaTime);
        }
	}

    /// <summary>
    /// Returns the nearest path point, or the current eye position when there is no active path.
    /// </summary>
    public Vector3 GetPathPos(Vector3 pos)
    {
        if (m_CamPath != null && m_CamPath.isActiveAndEnabled )
        {
            int posTimeLine = 3;
            float curAt = m_CamPath.GetNearestPoint ( pos, false, posTimeLine);
            return m_CamPath.GetPathPosition(curAt);
        }
        return m_CamPos;
    }

	/// <summary>
	/// Returns the path direction at the nearest point, or the current view direction when there is
	/// no active path.
	/// </summary>
	public Vector3 GetPathDir(Vector3 pos)
	{
		if ( m_CamPath != null && m_CamPath.isActiveAndEnabled )
        {
			int posTimeLine = 3;
			float curAt = m_CamPath.GetNearestPoint ( pos, false, posTimeLine);
			return m_CamPath.GetPathDirection ( curAt );
		}
		return ( m_CamTarPos - m_CamPos ).normalized;
	}

	/// <summary>
	/// Fits a sphere with half the bounds diagonal inside the view. For bounds 2×2×1 the radius is
	/// 1.5. At fov 60 and aspect 1.78, atan(tan 30°·1.78) ≈ 45.7° is the smaller angle, so distance
	/// = 1.5/sin 22.9° ≈ 3.9, then clamped to the zoom range.
	/// </summary>
	public float GetChaseDistance(Bounds currentBounds)
	{
		float radiusAO = currentBounds.size.magnitude / 2.0f;

        //camera_aspect(screen aspect ratio)
		float radiusATanLimit = Mathf.Atan(Mathf.Tan(m_Camera.fieldOfView * Mathf.Deg2Rad / 2.0f) * m_Camera.aspect) * Mathf.Rad2Deg;
		float finalFov = Mathf.Min(m_Camera.fieldOfView, radiusATanLimit) - (m_ScreenSafeArea / 100.0f) * m_Camera.fieldOfView;
		float camDist = radiusAO / Mathf.Sin(finalFov * Mathf.Deg2Rad / 2.0f);
        camDist = Mathf.Max(m_ZoomDistMin, Mathf.Min(camDist, m_ZoomDistMax));

        return camDist;
    }

    /// <summary>
    /// Puts the look-at point ahead of the bounds center along the path, by 20% of the larger
    /// horizontal size; for 4×2×6 bounds that is 1.2. The eye eases toward the path point nearest
    /// that look-at point, and the FOV comes from the path there.
    /// </summary>
    public void LateUpdate_PathChase(float interpol, float dt)
    {
        if (m_CamPath == null)
        {
            return;
        }

        Bounds currentBounds = GetElementsBounds(m_ChaseList);

        Vector3 tarCenter = currentBounds.center + m_ChaseTarOffset;

        int posTimeLine = 3;
        float curAt = m_CamPath.GetNearestPoint(tarCenter, false, posTimeLine);
        Vector3 pathDir = m_CamPath.GetPathDirection(curAt);

        float offset = Mathf.Max(currentBounds.size.x, currentBounds.size.z) * 0.2f;

        m_CamTarPos = currentBounds.center + m_ChaseTarOffset + pathDir.normalized * offset;

        curAt = m_CamPath.GetNearestPoint(m_CamTarPos, false, posTimeLine);

        m_CamPos = Vector3.Lerp(m_CamPos, m_CamPath.GetPathPosition(curAt), interpol * dt);

        m_Camera.fov = m_CamPath.GetPathFOV(curAt);
    }

	protected virtual void UpdateDistRotate()
    {
    }

	/// <summary>
	/// The Idle handler is empty, so positions hold still. matchTm reloads them from the transforms
	/// so the next apply does not pull the camera back.
	/// </summary>
	public void SetCameraIdle(bool matchTm = false)
	{
		m_CameraState = NCameraState.CameraState_Idle;
        m_NextCameraState = NCameraState.CameraState_Idle;
		m_AddCameraSpeed = 0.0f;

		ValidCamTarget ();

		//match current view
		if ( matchTm )
        {
            m_CamPos = this.transform.position;

			if ( m_CamTarget != null ) m_CamTarPos = m_CamTarget.position;
		}
	}

    /// <summary>
    /// Despite its name, this enters m_NextCameraState and falls to None only for the remaining
    /// states. Entering None stops path playback and clears the depth of field focus.
    /// </summary>
    public void SetCameraNone()
    {
        m_AddCameraSpeed = 0.0f;
        if (m_NextCameraState == NCameraState.CameraState_Chase)
        {
            SetCameraChase(m_CamEyeChase, m_CamEyeConstrainX);
        }
        else if (m_NextCameraState == NCameraState.CameraState_PathChase)
        {
            SetCameraPathChase(m_CamPath, false);
        }
        else if (m_NextCameraState == NCameraState.CameraState_Idle)
        {
            SetCameraIdle();
        }
        else if (m_NextCameraState == NCameraState.CameraState_Move)
        {
            SetCameraMove(m_CamMoveDestPos, m_CamTarMoveDestPos);
        }
        else if ( m_NextCameraState == NCameraState.CameraState_Fit )
        {
            m_NextCameraState = NCameraState.CameraState_None;
            // The fit reuses the current chase list and the current view direction, with no
            // expansion.
            SetCameraFit ( m_ChaseList, 0.0f, m_CamPos - m_CamTarPos, m_CamTarPos );
        }
        else
        {
            m_CameraState = NCameraState.CameraState_None;

            //validate animation states
            if (m_CamPathAnimator != null)
            {
                m_CamPathAnimator.Stop();
            }
            //DOF
            if (m_DOF != null)
            {
                m_DOF.focalTransform = null;
            }
        }
    }

    /// <summary>
    /// Places the eye along camDir at the fit distance from lookAt. For camDir (0,1,−1) and
    /// distance 3, the eye lands at lookAt + (0, 2.12, −2.12). A null or empty list does nothing.
    /// </summary>
    public void SetCameraFit(List<GameObject> chaseList, float expand, Vector3 camDir, Vector3 lookAt)
    {
        if (chaseList == null || chaseList.Count == 0 )
        {
            return;
        }
        camDir.Normalize();
        SetChaseList(chaseList);
        Bounds bound = GetElementsBounds(chaseList);
        if (expand > 0.0f)
        {
            bound.Expand(expand);
        }
        float toDist = GetChaseDistance(bound);
        SetCameraMove ( camDir * toDist + lookAt, lookAt, false );
    }

	public void SetCameraMove ( Vector3 camPos, Vector3 camTarPos, bool matchTm = false, float toFov = 0.0f )
	{
        m_CameraState = NCameraState.CameraState_Move;
        m_NextCameraState = NCameraState.CameraState_Idle;

        ValidCamTarget ();

        // Both paths start from the live transforms, not the last desired points, so the move
        // begins wherever easing has actually reached.
        m_CamMoveBeginPos = m_CamPos = this.transform.position;
        if (m_CamTarget != null) m_CamTarMoveBeginPos = m_CamTarPos = m_CamTarget.position;
        else m_CamTarMoveBeginPos = m_CamTarPos;

        m_CamMoveDestPos = camPos;
        m_CamTarMoveDestPos = camTarPos;

        m_ProcTime = 0.0f;
        m_TarProcTime = 0.0f;

		// Drag values are cleared so drag input from before the move is dropped.
		m_DragAngles = Vector2.zero;
		m_DragVel = Vector2.zero;

        m_IdleDuration = (m_CamMoveDestPos - m_CamMoveBeginPos).magnitude / ( m_CameraSpeed + m_AddCameraSpeed );
		m_TarDuration = (m_CamTarMoveDestPos - m_CamTarMoveBeginPos).magnitude / ( m_CameraSpeed + m_AddCameraSpeed );

        //validate animation states
        if (m_CamPathAnimator != null && m_CamPathAnimator.isPlaying)
        {
            m_CamPathAnimator.Stop();
        }

		//match current view
		if ( matchTm )
		{
			// GameObject.Destroy takes effect at the end of the frame. The target is rebuilt
			// m_Distance ahead and the current positions are read back.
			if ( m_CamTargetObj != null )
            {
				GameObject.Destroy ( m_CamTargetObj );
				m_CamTargetObj = null;
				m_CamTarget = null;
			}
			ValidCamTarget ();
            m_CamPos = this.transform.position;
			if ( m_CamTarget != null )
            {
				m_CamTarPos = m_CamTarget.position;
			}
		}
	}

    /// <summary>
    /// Focus is seeded like a Move but with a hold time, and it neither stops path playback nor
    /// clears drag.
    /// </summary>
    public void SetCameraFocus(Vector3 camPos, Vector3 camTarPos, float holdTime)
    {
        m_CameraState = NCameraState.CameraState_Focus;
        m_NextCameraState = NCameraState.CameraState_Idle;

        ValidCamTarget();

        m_CamMoveBeginPos = m_CamPos = this.transform.position;
        if (m_CamTarget != null) m_CamTarMoveBeginPos = m_CamTarPos = m_CamTarget.position;
        else m_CamTarMoveBeginPos = m_CamTarPos;

        m_CamMoveDestPos = camPos;
        m_CamTarMoveDestPos = camTarPos;

        m_ProcTime = 0.0f;
        m_TarProcTime = 0.0f;
        m_FocusHoldTime = holdTime;

        m_IdleDuration = (m_CamMoveDestPos - m_CamMoveBeginPos).magnitude / (m_CameraSpeed + m_AddCameraSpeed);
        m_TarDuration = (m_CamTarMoveDestPos - m_CamTarMoveBeginPos).magnitude / (m_CameraSpeed + m_AddCameraSpeed);
    }

    /// <summary>
    /// Sets both transforms at once and leaves the camera Idle, which keeps them there.
    /// m_NextCameraState is not changed. A zero toFov keeps the current field of view.
    /// </summary>
    public void SetCameraDirectMove ( Vector3 camPos, Vector3 camTarPos, float toFov = 0.0f )
	{
        m_CameraState = NCameraState.CameraState_Idle;

        ValidCamTarget ();

        //validate animation states
        if ( m_CamPathAnimator != null && m_CamPathAnimator.isPlaying )
        {
			m_CamPathAnimator.Stop();
		}

        m_CamPos = camPos;
        m_CamTarPos = camTarPos;

        this.transform.position = camPos;
        if (m_CamTarget != null) m_CamTarget.position = camTarPos;

        if (m_Camera != null && toFov > 0.0f)
        {
            m_Camera.fov = toFov;
        }
    }

	/// <summary>
	/// Ignored while a custom-oriented path animation plays or the state is None, the same
	/// condition IsPlayPathAnimation reports. Otherwise the value is stored for the Update_Zoom
	/// hook.
	/// </summary>
	public void SetCameraZoom ( float addZoomDist )
	{
		if ( ( m_CamPathAnimator != null && m_CamPathAnimator.isPlaying && m_CamPathAnimator.orientationMode == CameraPathAnimator.orientationModes.custom ) ||
			m_CameraState == NCameraState.CameraState_None )
		{
			return;
		}
		m_AddZoomDist = addZoomDist;
	}

    /// <summary>
    /// With interpolation off, the camera's local x and y move straight to the pan value and local
    /// z is kept.
    /// </summary>
    public void SetCameraPan(Vector2 pan, bool interpol = true)
    {
        m_ToPanPosition = pan;
        if (interpol == false)
        {
			if (m_Camera != null)
			{
				m_Camera.transform.localPosition = new Vector3 ( m_ToPanPosition.x, m_ToPanPosition.y, m_Camera.transform.localPosition.z );
			}
        }
    }

	public void SetCameraAutoPan ( bool autoDistancePan, Vector2 minPan, Vector2 maxPan )
	{
		m_AutoDistancePan = autoDistancePan;
		m_MinPan = minPan;
		m_MaxPan = maxPan;
	}
	
	public void SetCameraChase(bool camEyeChase, bool constrainX, bool matchTransform = false)
	{
        m_CamEyeChase = camEyeChase;
        m_CamEyeConstrainX = constrainX;

        m_CameraState = NCameraState.CameraState_Chase;
        m_NextCameraState = NCameraState.CameraState_Idle;

        ValidCamTarget();

        if (matchTransform)
        {
            m_CamPos = this.transform.position;
            if (m_CamTarget != null) m_CamTarPos = m_CamTarget.position;
        }
	}

    public void SetNextCameraState(NCameraState cameraState)
	{
        m_NextCameraState = cameraState;
	}

	/// <summary>
	/// Stores only the animator; m_CamPath itself is left unchanged.
	/// </summary>
	public void SetCameraPath(CameraPath camPath)
	{
		if (camPath == null)
		{
			return;
		}
		m_CamPathAnimator = camPath.GetComponent<CameraPathAnimator>();
	}

	/// <summary>
	/// A null path clears path and animator without changing the state. A path with no animator is
	/// ignored entirely. initPos snaps the camera by running one path step with rate 1 and delta 1,
	/// then applying with 0.
	/// </summary>
	public void SetCameraPathChase(CameraPath camPath, bool initPos)
	{
		if ( camPath == null )
		{
			m_CamPath = null;
			m_CamPathAnimator = null;
			return;
		}

		CameraPathAnimator camPathAnimator = camPath.GetComponent<CameraPathAnimator>();
		if ( camPathAnimator == null)
		{
			return;
		}
		m_CamPathAnimator = camPathAnimator;

		m_CameraState = NCameraState.CameraState_PathChase;
		m_NextCameraState = NCameraState.CameraState_Idle;

		m_CamPath = camPath;
		ValidCamTarget();

		if ( initPos )
		{
			LateUpdate_PathChase ( 1.0f, 1.0f );

			ApplyCamPosition ( 0.0f );
		}
	}
	
	/// <summary>
	/// Durations under 0.01 become 0.01, so an effect always lasts at least one update. Effects
	/// stack in the list.
	/// </summary>
	public void AddCameraRaialBlur( float duration, float inRatio, float outRatio, float dist, float strength )
	{
		NMainCameraRadialBlur mainCameaRadialBlur = new NMainCameraRadialBlur();
		mainCameaRadialBlur.m_EffProcTime = 0.0f;
		mainCameaRadialBlur.m_Duration = Mathf.Clamp( duration, 0.01f, duration );
		mainCameaRadialBlur.m_InRatio = inRatio;
		mainCameaRadialBlur.m_OutRatio = outRatio;
		mainCameaRadialBlur.m_Dist = dist;
		mainCameaRadialBlur.m_Strength = strength;
		
		if ( m_MainCameraEffectList == null )
        {
			m_MainCameraEffectList = new List< NMainCameraEffect >();
		}
		m_MainCameraEffectList.Add ( mainCameaRadialBlur );
	}
	
	public void AddCameraShake( float duration, float falloff, Vector3 frequency, Vector3 amplitude )
	{
		ValidCamTarget ();
		NMainCameraShake mainCameraShake = new NMainCameraShake();
		
		mainCameraShake.m_EffProcTime = 0.0f;
		
		mainCameraShake.m_Duration = Mathf.Clamp( duration, 0.01f, duration );
		mainCameraShake.m_Pos = Vector3.zero;
		mainCameraShake.m_Freq = frequency;
		mainCameraShake.m_StartAmp = amplitude;
		mainCameraShake.m_Falloff = falloff;
		mainCameraShake.m_Amp = Vector3.zero;
		
		// Each axis gets a random phase of up to one second either way.
		mainCameraShake.m_TimeOffset.x = UnityEngine.Random.Range( -1.0f, 1.0f );
		mainCameraShake.m_TimeOffset.y = UnityEngine.Random.Range( -1.0f, 1.0f );
		mainCameraShake.m_TimeOffset.z = UnityEngine.Random.Range( -1.0f, 1.0f );
		
		if ( m_MainCameraEffectList == null ) m_MainCameraEffectList = new List< NMainCameraEffect >();
		m_MainCameraEffectList.Add ( mainCameraShake );
	}

    /// <summary>
    /// Entries are dropped without EndCameraEffect, so a radial blur component keeps its enabled
    /// state and last values.
    /// </summary>
    public void ClearCameraEff()
    {
        if (m_MainCameraEffectList != null )
        {
            m_MainCameraEffectList.Clear();
        }
    }
	
	/// <summary>
	/// Updates every effect with unscaled time and averages their offsets over the list's count,
	/// blur and null entries included. One shake at (0.2,0,0) beside one blur gives 0.1. The result
	/// moves the target transform, or m_CamTarPos when there is no target.
	/// </summary>
	private void UpdateCameraEffect()
	{
		if ( m_MainCameraEffectList == null || m_MainCameraEffectList.Count == 0) 
			return;
		
		float unscaledDeltaTime = NUtil.UnscaledDeltaTime();
		
		Vector3 addCamPos = Vector3.zero;
		
		for ( int i = 0; i < m_MainCameraEffectList.Count; i++ )
		{
			NMainCameraEffect mainCameraEffect = m_MainCameraEffectList[ i ];
			if ( mainCameraEffect == null ) 
				continue;

			mainCameraEffect.UpdateCameraEffect ( unscaledDeltaTime, this );

            addCamPos += mainCameraEffect.GetPos();
		}

        if (m_MainCameraEffectList.Count > 1)
		{
			addCamPos /= (float)m_MainCameraEffectList.Count;
		}
		if ( m_CamTarget != null ){
			m_CamTarget.position += addCamPos;
        }
		else{
			m_CamTarPos += addCamPos;
		}
		UpdateDistRotate();
		
		if ( m_MainCameraEffectList.Count > 0 )
		{
			// Expired effects are collected first and removed afterward, so the list is not
			// changed while it is being read.
			List< NMainCameraEffect > removeCamEffList = new List< NMainCameraEffect > ();

			for ( int i = 0; i < m_MainCameraEffectList.Count; i++ )
			{
				NMainCameraEffect mainCameraEffect = m_MainCameraEffectList[ i ];
				if ( mainCameraEffect == null ) 
					continue;

				if ( mainCameraEffect.m_EffProcTime >= mainCameraEffect.m_Duration )
				{
					removeCamEffList.Add( mainCameraEffect );
				}
			}
			
			for ( int i = 0; i < removeCamEffList.Count; i++ )
			{
				removeCamEffList[ i ].EndCameraEffect ( this );
				m_MainCameraEffectList.Remove ( removeCamEffList[ i ] );
			}
			
			removeCamEffList = null;
		}
	}
	
	public void OnDrag(Vector2 delta)
	{		
		Vector2 limitValue = delta;
		// Moves 67% of the way toward the sum, adding 0.67·delta·0.01·momentum. With momentum 10,
		// a delta of (5,0) adds 0.335 to x.
		m_DragAngles = Vector2.Lerp( m_DragAngles, m_DragAngles + limitValue * ( 0.01f * m_DragMomentumAmount ), 0.67f );
    }
	 
	public float GetBaseViewDirectionYaw()
	{
		// Negating the base direction gives the eye-to-target bearing; its yaw is wrapped by
		// NUtil.WrapAngle.
		return NUtil.WrapAngle( Quaternion.LookRotation( m_BaseViewDirection * -1 ).eulerAngles.y );
	}
	
	protected virtual void UpdateCameraDrag()
	{}
	
	/// <summary>
	/// Shrinks the viewport from one side by the offset fraction, then scales and shifts the
	/// projection to keep the full-screen framing. For x = 0.2, the width is 0.8, the scale is 1.25
	/// and the shift is −0.25. Zero sizes become 0.001 to avoid dividing by zero.
	/// </summary>
	public static void SetViewportOffset (Vector3 viewportOffset, UnityEngine.Camera cam)
	{
		Rect vp = new Rect(0f, 0f, 1f, 1f);
		Vector2 op = Vector2.one;
		
		if (viewportOffset.y >= 0f)
        {
			vp.height = 1f - viewportOffset.y;
			op.y = 1f;
		}
		else
        {
			vp.y = -viewportOffset.y;
			vp.height = 1f + viewportOffset.y;
			op.y = -1f;
		}
		
		if (viewportOffset.x >= 0f)
        {
			vp.width = 1f - viewportOffset.x;
			op.x = 1f;
		}
		else
        {
			vp.x = -viewportOffset.x;
			vp.width = 1f + viewportOffset.x;
			op.x = -1f;
		}
		
		if ( vp.width == 0.0f )
		{
			vp.width = 0.001f;
		}
		
		if ( vp.height == 0.0f )
		{
			vp.height = 0.001f;
		}
		
		// The rect is reset and the projection rebuilt first, so originMat is always the
		// full-screen projection rather than one already offset.
		cam.rect = new Rect(0f, 0f, 1f, 1f);
		cam.ResetProjectionMatrix();
		Matrix4x4 originMat = cam.projectionMatrix;
		cam.rect = vp;
		Matrix4x4 offsetMat = Matrix4x4.TRS(new Vector3(op.x * (-1f / vp.width + 1f), op.y * (-1f / vp.height + 1f), 0f), Quaternion.identity, new Vector3(1f / vp.width, 1f / vp.height, 1f));
		cam.projectionMatrix = offsetMat * originMat;
	}
	 
	/// <summary>
	/// Returns a unit box at the origin when the list is null or empty, or when every entry is
	/// skipped. Players use GetSize and other objects use a 0.1 cube. Each box is raised by half
	/// its height, so a player at the origin with size (1,2,1) is centered at (0,1,0).
	/// </summary>
	public Bounds GetElementsBounds(List<GameObject> chaseList)
	{
        Bounds totalBounds = new Bounds(Vector3.zero, Vector3.one);

        if (chaseList != null && chaseList.Count > 0)
        {
            bool beBoundSetted = false;

            foreach (GameObject go in chaseList)
            {
                if (go == null) continue;
                Vector3 extends = Vector3.one;
                NPlayer targetPlayer = go.GetComponent<NPlayer>();
                Vector3 curPos = go.transform.position;
                if (targetPlayer != null)
                {
                    // During the intro wave, disabled players are left out of the framing.
                    if (NGameManager.sm_GameManager != null && NGameManager.sm_GameManager.m_GameState == NGameState.NGameState_IntroWave)
                    {
                        if (targetPlayer.m_PlayerState == NPlayerState.Disable)
                        {
                            continue;
                        }
                    }

                    extends = targetPlayer.GetSize();
                }
                else
                {
                    extends *= 0.1f;
                }

                curPos.y += extends.y / 2.0f;

                if (beBoundSetted == false)
                {
                    totalBounds = new Bounds(curPos, extends);
                    beBoundSetted = true;
                }
                else
                {
                    totalBounds.Encapsulate(new Bounds(curPos, extends));
                }
            }
        }

        return totalBounds;
    }

    /// <summary>
    /// Draws the target and sight line in red, the base view direction at the current distance in
    /// yellow, and the chase bounds in green.
    /// </summary>
    void OnDrawGizmos()
    {
        if (this.gameObject.activeSelf)
        {
            if (this.m_CamTarget != null)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(this.m_CamTarget.position, 0.1f);
                Gizmos.DrawLine(this.m_CamTarget.position, this.transform.position);

                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(this.m_CamTarget.position, (this.m_BaseViewDirection * this.m_Distance) + this.m_CamTarget.position);
            }

            Bounds currentBounds = GetElementsBounds(m_ChaseList);
            if ( currentBounds.size != Vector3.zero )
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(currentBounds.center, currentBounds.size);
            }
        }
    }

    /// <summary>
    /// Destroys any target this class made before adopting the given one, which OnDestroy will then
    /// leave alone. Passing null leaves no target until ValidCamTarget builds one.
    /// </summary>
    public void SetCamTarget(Transform tm)
	{
        if (m_CamTargetObj != null)
        {
            GameObject.Destroy(m_CamTargetObj);
            m_CamTargetObj = null;
            m_CamTarget = null;
        }

        m_CamTarget = tm;
    }

    /// <summary>
    /// A positive rate eases both transforms by rate times unscaled delta; zero or less snaps them.
    /// Rotation is aimed at the target only when one exists, and otherwise stays as it is.
    /// </summary>
    public void ApplyCamPosition(float camInterpolate)
    {
        if (camInterpolate > 0.0f)
        {
            float unscaledDeltaTime = NUtil.UnscaledDeltaTime();

            this.transform.position = Vector3.Lerp(this.transform.position, m_CamPos, camInterpolate * unscaledDeltaTime);
            if (m_CamTarget != null)
            {
                m_CamTarget.position = Vector3.Lerp(m_CamTarget.position, m_CamTarPos, camInterpolate * unscaledDeltaTime);
                this.transform.rotation = Quaternion.LookRotation(m_CamTarget.position - this.transform.position);
            }
        }
        else
        {
            this.transform.position = m_CamPos;
            if (m_CamTarget != null)
            {
                m_CamTarget.position = m_CamTarPos;
                this.transform.rotation = Quaternion.LookRotation(m_CamTarget.position - this.transform.position);
            }
        }
    }

    public bool IsPlayPathAnimation()
    {
        if (m_CamPathAnimator != null && m_CamPathAnimator.isPlaying && m_CamPathAnimator.orientationMode == CameraPathAnimator.orientationModes.custom)
        {
            return true;
        }
        return false;
    }

    public void SetCamTargetMaxDist()
    {
        // Always 10 units ahead, whatever the zoom limits are.
        m_CamTarPos = this.transform.position + this.transform.forward * 10.0f;
        if (m_CamTarget != null)
        {
            m_CamTarget.position = m_CamTarPos;
        }
    }
    
    /// <summary>
    /// An instant form of LateUpdate_PathChase: it places eye and target on the path at once. It
    /// then sets the base view direction from the chase bounds center toward the nearest path
    /// point.
    /// </summary>
    public void AttachCamOnPath()
	{
		if ( m_CamPath == null )
			return;

		Bounds currentBounds = GetElementsBounds(m_ChaseList);

		Vector3 tarCenter = currentBounds.center + m_ChaseTarOffset;
		
		int posTimeLine = 3;
		float curAt = m_CamPath.GetNearestPoint ( tarCenter, false, posTimeLine);
		
		Vector3 pathDir = m_CamPath.GetPathDirection ( curAt );
		
		float offset = Mathf.Max ( currentBounds.size.x, currentBounds.size.z ) * 0.2f;
		
		m_CamTarPos = currentBounds.center + m_ChaseTarOffset + pathDir.normalized * offset;
		
		curAt = m_CamPath.GetNearestPoint ( m_CamTarPos, false, posTimeLine);
		
		m_CamPos = m_CamPath.GetPathPosition( curAt );

		m_Camera.fov = m_CamPath.GetPathFOV ( curAt );

        ApplyCamPosition(0.0f);

        UpdateDistRotate();

        Bounds bound = GetElementsBounds(m_ChaseList);
        Vector3 center = GetPathPos(bound.center);
        m_BaseViewDirection = center - bound.center;
	}

	/// <summary>
	/// Visible height at a distance is 2·d·tan(fov/2), so d = 10 at 60° gives about 11.5, and width
	/// is height times aspect. minPos is pushed outward by those sizes, keeping its sign;
	/// Mathf.Sign treats 0 as positive.
	/// </summary>
	public Vector2 GetPanPostion ( Vector3 minPos, float distance )
	{
        Vector2 panPos = Vector2.zero;
        //camera_aspect(screen aspect ratio)
        float radiusATanLimit = Mathf.Atan(Mathf.Tan(m_Camera.fieldOfView * Mathf.Deg2Rad / 2.0f) * m_Camera.aspect) * Mathf.Rad2Deg;
        float finalFov = Mathf.Min ( m_Camera.fieldOfView, radiusATanLimit );
        float yRadian = Mathf.Sin ( finalFov * Mathf.Deg2Rad / 2.0f );
        float _height = 2.0f * distance * Mathf.Tan( m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float _width = _height * m_Camera.aspect;

		panPos.x = ( Mathf.Abs( minPos.x ) + _width ) * Mathf.Sign( minPos.x );
		panPos.y = ( Mathf.Abs( minPos.y ) + _height ) * Mathf.Sign( minPos.y );
		
		return panPos;
	}

	/// <summary>
	/// Maps distance to (d − min)/(max − min), with the span kept at least 1. With min 1, max 50
	/// and distance 25.5, this gives 24.5/49 = 0.5.
	/// </summary>
	public float GetZoomRatio()
	{
		float curDist = Mathf.Clamp ( m_Distance - m_ZoomDistMin, 0.0f, m_ZoomDistMax );
		float maxDist = Mathf.Clamp ( m_ZoomDistMax - m_ZoomDistMin, 1.0f, m_ZoomDistMax );
		
		if ( maxDist > 0.0f )
		{
			return Mathf.Clamp ( curDist / maxDist, 0.0f, 1.0f );
		}
		return 0.0f;
	}
}
