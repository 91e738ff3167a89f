using UnityEngine;
using System.Collections.Generic;

namespace CinemaDirector
{
	#region class RadialBlurItemAttribute
	[CutsceneItem("CinemaRadialBlur Clip", "RadialBlur Clip", CutsceneItemGenre.RadialBlurItem)]
    [System.Serializable]
    public class CinemaRadialBlur : CinemaGlobalAction
	{
		/// <summary>
		/// The sample distance for the first blur pass. This value will be scaled for the
		/// second blur pass. It is recommended that this value remain in the range [0,2]
		/// </summary>
		[Range(0f, 2f)] public float m_SampleDist = 1f;

		/// <summary>
		/// The strength of the blur used for the final base texture
		/// </summary>
		[Range(0f, 10f)] public float m_SampleStrength = 1f;

		/// <summary>
		/// when this item is the start of the radial blur and
		/// it changes Interpolation rate from nonblur
		/// </summary>
		[Range(0f, 0.5f)] public float m_StartInterpolRate = 0.1f;

		/// <summary>
		/// If this item is radial blur, and change Interpolation speed in proportion to nonblur
		/// </summary>
		[Range(0f, 0.5f)] public float m_EndInterpolRate = 0.1f;

		[UnityEngine.SerializeField]
		private RevertMode editorRevertMode;
		public RevertMode EditorRevertMode {
			get { return this.editorRevertMode; }
			set { this.editorRevertMode = value; }
		}
		[UnityEngine.SerializeField]
		private RevertMode runtimeRevertMode;
		public RevertMode RuntimeRevertMode {
			get { return this.runtimeRevertMode; }
			set { this.runtimeRevertMode = value; }
		}


		Camera m_LastCam;
		List<UnityStandardAssets.ImageEffects.Radialblur2> m_RadialBlurList = new List<UnityStandardAssets.ImageEffects.Radialblur2>();
        public override void Initialize()
        {
        }

		public override void Trigger()
		{
		}

		public override void UpdateTime(float time, float deltaTime)
		{
			if( !NConfigManager.OnBlur ) return;
			// A zero duration would divide by zero in the fade rates below.
			if( duration <= 0 ) return;
			Camera tCurCamera = NUtil.GetCurrentCamera();
			UnityStandardAssets.ImageEffects.Radialblur2 tRadialBlur=null;
			// A blur is added only when the active camera changes. For the same camera it is just
			// looked up.
			if( tCurCamera!=null && m_LastCam!=tCurCamera ) {
				m_LastCam = tCurCamera;
				tRadialBlur = m_LastCam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Radialblur2>();
				if( tRadialBlur==null ) { 
					tRadialBlur = m_LastCam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.Radialblur2>();
					tRadialBlur.fastBloomShader = NConstants.sm_Instance.InGame_RadialBlur; 
				}
			} else if( tCurCamera!=null ) {
				tRadialBlur = tCurCamera.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Radialblur2>();
			}
			if( tRadialBlur==null || tRadialBlur.fastBloomShader==null ) return;
			// Each blur is kept once, so End can disable the blur on every camera this clip
			// touched, even after the active camera changes.
			if( m_RadialBlurList.Find( s => s==tRadialBlur ) == null ) m_RadialBlurList.Add( tRadialBlur );
			if( tRadialBlur.IsSuppert() ) {
				if( !tRadialBlur.enabled ) tRadialBlur.enabled = true;
			}
			float rate = 1f;
			//if Interpolation
			if( time < duration*m_StartInterpolRate ) {
				// With duration 10 and m_StartInterpolRate 0.1, the blur reaches full strength at
				// 1, so at time 0.5 rate is 0.5.
				rate = Mathf.Clamp( time/(duration*m_StartInterpolRate), 0f, 1f );
			} else if( time > duration-duration*m_EndInterpolRate ) {
				// Fades out over the last m_EndInterpolRate share of the clip. With duration 10
				// and rate 0.1, the fade starts at 9, and at time 9.5 it gives 1 - 0.5/1 = 0.5.
				rate = Mathf.Clamp( 1f-(time - (duration-duration*m_EndInterpolRate))/(duration*m_EndInterpolRate), 0f, 1f );
			}
			tRadialBlur.fSampleDist = m_SampleDist*rate;
			tRadialBlur.fSampleStrength = m_SampleStrength*rate;
		}

		public override void End()
		{
			for( int i=0; i<m_RadialBlurList.Count; ++i ) {
				// Unity reports a destroyed component as null, so it is skipped.
				if( m_RadialBlurList[i]!=null ) m_RadialBlurList[i].enabled = false;
			}
		}
	}
	#endregion //class RadialBlurItemAttribute
}
