/*
 * Fades the screen in or out with a color overlay; sm_Instance points to the live instance, and it
 * survives scene loads. The static entry points reset the fade through StartScreenFadeGui. Update
 * then advances m_FadeToPos in unscaled time and blends each image between its configured color
 * and a transparent copy. When the blend reaches 1, OnNotify_EndOfAlpha runs a one-time action: a
 * finished fade-in destroys the object, and a finished fade-out starts loading the next scene or
 * stage.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class NScreenFadeGui : MonoBehaviour
{	
	public enum NFadeType
	{
		NFadeType_None	= 0,
		NFadeType_In,
		NFadeType_Out,
	}	
	
	//=====================================================================================
	// static
	//=====================================================================================
		
	public static NScreenFadeGui sm_Instance;

	// 시작하기 전에 초기화 해주는 함수.
	public static void ClearScreenFadeGuiIn()
	{
		// Destroying the object runs OnDestroy, which also removes the screen block and clears
		// sm_Instance.
		if(sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
		}
	}
		
	// 화면을 fadein해주는 함수.
	public static void StartScreenFadeGuiIn()
	{
		if( sm_Instance != null )
		{
			sm_Instance.StartScreenFadeGui(true);
		}
		else
		{
			// Without a live instance this only requests the prefab from AssetLoader with
			// Immortality caching. Nothing is instantiated or faded here.
			AssetLoader.LoadAsset<GameObject>(NScreenFadeGui.GetScreenFadeGui_Path(), true, GameLoad.CachingType.Immortality);
		}
	}
	
	// 화면을 fadeout해주는 함수.
	public static void StartScreenFadeGuiOut(string scenePath = "")
	{
		if(sm_Instance != null)
		{
			// The path is stored first because OnNotify_EndOfAlpha reads it when the fade-out
			// completes.
			sm_Instance.m_ScenePath = scenePath;
			sm_Instance.StartScreenFadeGui(false);
		}
		else
		{
			GameObject original = AssetLoader.LoadAsset<GameObject>(NScreenFadeGui.GetScreenFadeGui_Path(), true, GameLoad.CachingType.Immortality);
			if( original == null  )
				return;
			
			// When the prefab is active, instantiating it runs Awake, which makes the new object
			// sm_Instance, so the screen block step below finds it.
			GameObject aObject = (GameObject)GameObject.Instantiate( original );
			if(aObject != null)
			{
				NScreenFadeGui fadeGui = aObject.GetComponent<NScreenFadeGui>();
				if(fadeGui != null)
				{
					fadeGui.m_ScenePath = scenePath;
					fadeGui.StartScreenFadeGui(false);
				}
			}
		}

		//---------------------------------------------------------------------------------
		// 스크린 조작 블럭 설정.
		if(sm_Instance != null)
		{
			// The previous block is destroyed before a new one is parented under the object named
			// "UI Camera", so repeated fade-outs do not stack blocks.
			if(sm_Instance.m_ScrrenBlock != null)
			{
				Destroy(sm_Instance.m_ScrrenBlock);
				sm_Instance.m_ScrrenBlock = null;
			}
			
			GameObject original = AssetLoader.LoadAsset<GameObject>("Resources/Prefabs/UI/Etc/NScreenBlockGuiPrefab.prefab", true, GameLoad.CachingType.Immortality);
			GameObject aUiCamera = GameObject.Find("UI Camera");
			
			if(original != null && aUiCamera != null)
				sm_Instance.m_ScrrenBlock = NGuiBase.AddChild(aUiCamera.gameObject, original, false);
		}
	}
	
	//=====================================================================================
	// public
	//=====================================================================================
	//
	public GameObject m_LoadingScreen = null;				// 함께 나타나길 원하는 컴포넌트 설정. (game object 설정해 넣음)
	public float m_FadeSeconds = 0.3f;						// 총 적용할 시간.
	public Image[] m_FadeImageList = null;					// 적용할 이미지들 설정, 몇번째 인지를 잘 맞추어야 함.
	public Color[] m_FadeColorList = null;					// 기본 색상 설정, 몇번째 인지를 잘 맞추어야 함.
	
	//=====================================================================================
	// private
	//=====================================================================================
	
	protected NFadeType m_FadeType = NFadeType.NFadeType_None;
	/// <summary>
	/// True once the end-of-fade action has run for the current fade; StartScreenFadeGui clears it.
	/// </summary>
	protected bool m_InitEvent = false;
	
		
	private float m_FadeToPos = 0.0f;
	/// <summary>
	/// Copies of m_FadeColorList with alpha 0. They are sized in Awake, filled by
	/// StartScreenFadeGui, and form the transparent end of each blend.
	/// </summary>
	private Color[] m_FadeClearColorList = null;
	
	//=====================================================================================
	// public
	//=====================================================================================
	
	[HideInInspector]
	public GameObject m_ScrrenBlock = null;
	[HideInInspector]
	public string m_ScenePath;
		
	public NFadeType FadeType {	get {	return m_FadeType;	}	}
	
	//=====================================================================================	
	// function
	//=====================================================================================
	
	protected void StartScreenFadeGui(bool fade)
	{
		// Resets state for a new run: true selects fade-in, false selects fade-out. The canvas is
		// switched to screen-space overlay so that it draws over the whole screen.
		if( m_LoadingScreen != null )
		{
			m_LoadingScreen.SetActive(true);
		}

		Canvas canvas = this.GetComponent<Canvas>();
		if(canvas!=null)
		{
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		}

		m_InitEvent = false;
		m_FadeToPos = 0.0f;

		// Each clear color keeps the RGB of its configured color with alpha set to 0. For example,
		// (0,0,0,1) becomes (0,0,0,0), so the blend changes only transparency.
		if(m_FadeClearColorList != null && m_FadeColorList != null)
		{
			for(int i = 0; i < m_FadeClearColorList.Length; ++i)
			{
				if(i < m_FadeColorList.Length)
				{
					m_FadeClearColorList[i] = m_FadeColorList[i];
					m_FadeClearColorList[i].a = 0;
				}
			}
		}

		if(fade)	m_FadeType = NFadeType.NFadeType_In;
		else		m_FadeType = NFadeType.NFadeType_Out;

		if(m_FadeImageList != null)
		{
			for(int i = 0; i < m_FadeImageList.Length; ++i)
			{
				if(m_FadeImageList[i] == null)	continue;
				m_FadeImageList[i].enabled = true;

				// A fade-in starts from the configured colors and a fade-out from the transparent
				// copies, so the starting state is set before the first Update.
				if(m_FadeType == NFadeType.NFadeType_In)
				{
					if(m_FadeColorList != null && i < m_FadeColorList.Length)
						m_FadeImageList[i].color = m_FadeColorList[i];
				}
				else
				{
					if(m_FadeClearColorList != null && i < m_FadeClearColorList.Length)
						m_FadeImageList[i].color = m_FadeClearColorList[i];
				}
			}
		}
	}
	
	void Awake()
	{
		if(sm_Instance != null)
		{
			Destroy(sm_Instance);
			sm_Instance = null;
		}
		sm_Instance = this;

		// With no configured colors the clear list stays null, and the blends in Update leave the
		// images alone.
		if(m_FadeColorList != null && m_FadeColorList.Length > 0)
			m_FadeClearColorList = new Color[m_FadeColorList.Length];
		
		// Keeps the overlay alive through the scene load that a fade-out starts.
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		if(m_FadeImageList != null)
		{
			for(int i = 0; i < m_FadeImageList.Length; ++i)
			{
				if(m_FadeImageList[i] != null)
					m_FadeImageList[i].gameObject.SetActive(true);
			}
		}
		
		if(m_LoadingScreen != null)
		{
			// 원래 LoadNGUIResource를 실행하여 ActiveObject true설정을 했으나
			// 제대로 표시가 되지 않아 해처리.
			m_LoadingScreen.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		if(m_ScrrenBlock != null)
		{
			Destroy(m_ScrrenBlock);
			m_ScrrenBlock = null;
		}

		sm_Instance = null;
	}
	
	void Update()
	{
		switch(m_FadeType)
		{
		case NFadeType.NFadeType_In:		UpdateFadeIn();		break;
		case NFadeType.NFadeType_Out:		UpdateFadeOut();	break;
		}
	}

	void LateUpdate()
	{
		// During a fade the object is kept one unit beyond the main camera's near clip plane and
		// turned toward the camera. With a near plane of 0.3, that is 1.3 units in front.
		if(Camera.main != null && m_FadeType!=NFadeType.NFadeType_None)
		{
			this.transform.position = Camera.main.transform.position + Camera.main.transform.forward * (Camera.main.nearClipPlane + 1);
			this.transform.LookAt( Camera.main.transform );
		}
	}
	
	private void UpdateFadeIn()
	{
		float alpha;
		// Progress is elapsed time over duration, clamped to 0..1. With 0.3 s and 0.15 s elapsed
		// the colors are halfway, and a duration of 0 or less jumps straight to 1. Time is added
		// after the colors are applied, so the first frame shows the start colors. Unscaled time
		// keeps the fade running while timeScale is 0.
		if(m_FadeSeconds > 0.0f)
			alpha = Mathf.Clamp(m_FadeToPos / m_FadeSeconds, 0.0f, 1.0f);
		else
			alpha = 1.0f;

		// 칼라 적용.
		if(m_FadeImageList != null && m_FadeColorList != null && m_FadeClearColorList != null)
		{
			for(int i = 0; i < m_FadeImageList.Length; ++i)
			{
				if(m_FadeImageList[i] != null)
					m_FadeImageList[i].color = Color.Lerp(m_FadeColorList[i], m_FadeClearColorList[i], alpha);
			}
		}		

		// Once alpha is 1, this is called every frame while the fade type stays set, and
		// m_InitEvent limits the action to the first call.
		if(alpha >= 1.0f)
			OnNotify_EndOfAlpha();

		m_FadeToPos += Time.unscaledDeltaTime;
	}

	private void UpdateFadeOut()
	{
		float alpha;
		// The same steps as UpdateFadeIn, with the blend running from transparent toward the
		// configured colors.
		if(m_FadeSeconds > 0.0f)
			alpha = Mathf.Clamp(m_FadeToPos / m_FadeSeconds, 0.0f, 1.0f);
		else
			alpha = 1.0f;
		
		// 칼라 적용.
		if(m_FadeImageList != null && m_FadeColorList != null && m_FadeClearColorList != null)
		{
			for(int i = 0; i < m_FadeImageList.Length; ++i)
			{
				if(m_FadeImageList[i] != null)
					m_FadeImageList[i].color = Color.Lerp(m_FadeClearColorList[i], m_FadeColorList[i], alpha);
			}
		}
					
		if(alpha >= 1.0f)
			OnNotify_EndOfAlpha();

		m_FadeToPos += Time.unscaledDeltaTime;
	}
	
	public void OnNotify_EndOfAlpha()
	{
		// Only a completed fade-in sets destroy. After a fade-out the object stays alive here and
		// keeps its screen block.
		bool destroy = false;

		if(m_InitEvent == false)
		{
			m_InitEvent = true;

			switch(m_FadeType)
			{
			case NFadeType.NFadeType_In:
				{
					destroy = true;
				}
				break;

			// Scene selection runs only when USE_ASYNC_SCENE_LOAD is false. It tries, in order:
			// the cutscene manager's path, if a manager exists; for the game stage, the scene from
			// the stage data picked by m_RandStageIdx; for any other target stage,
			// NManagerBase.ChangeStage; otherwise the m_ScenePath given to the fade-out.
			case NFadeType.NFadeType_Out:
				{
					//-------------------------------------------
					if (!NConstantsCS.USE_ASYNC_SCENE_LOAD)
					{
						// 컷씬 UI를 위해 로딩을 먼저 한다.
						bool additive = false;
						// Loads replace the current scene (additive is false). They are
						// asynchronous only when the base manager reports AsyncLoad.
						bool async = false;
						if( NManagerBase.sm_BaseInstance )
							async = NManagerBase.sm_BaseInstance.AsyncLoad;

						if( NCutSceneLoadingManager.sm_Instance!=null )
							AssetLoader.LoadLevel( NCutSceneLoadingManager.sm_Instance.m_CutScenePath, additive, async );
						else if( NSession.sm_Session.ToSceneStage == NSceneStage.SceneStage_Game )
						{
							NStageData  aStageData = null;

							if( NStageInstance.sm_Instance != null &&
								NStageInstance.sm_Instance.TryGameData != null )
							{
								aStageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
							}

							if( aStageData != null &&
								NStageInstance.sm_Instance != null &&
								NStageInstance.sm_Instance.TryGameData != null &&
								NStageInstance.sm_Instance.TryGameData.TryStageData != null )
							{
								m_ScenePath = aStageData.GetStageScenePath( NStageInstance.sm_Instance.TryGameData.m_RandStageIdx);
								if( !string.IsNullOrEmpty(m_ScenePath) )
									AssetLoader.LoadLevel( m_ScenePath, additive, async );
							}
						}
						else if( NSession.sm_Session.ToSceneStage != NSceneStage.SceneStage_None)
							NManagerBase.ChangeStage(NSession.sm_Session.ToSceneStage);
						else
						{
							AssetLoader.LoadLevel( m_ScenePath, additive, async );
						}
					}
					//-------------------------------------------
				}
				break;
			}
		}

		// The loading screen is hidden on every call, not just the first.
		if( m_LoadingScreen != null )
		{
			m_LoadingScreen.SetActive(false);
		}

		if(destroy)
		{
			Destroy(gameObject);
		}
	}
		
	public bool IsDone()
	{
		// Done once elapsed time reaches the duration, or at once when the duration is 0 or less.
		// For example, a 0.3 s fade is done after 0.3 unscaled seconds.
		if(m_FadeSeconds <= 0.0f)
			return true;

		if(m_FadeToPos / m_FadeSeconds >= 1.0f)
			return true;

		return false;
	}

	//-------------------------------------------------------------

	public static string GetScreenFadeGui_Path()
	{
		// For one publisher value, _tw is inserted between the file name and the extension, giving
		// NScreenFadeGuiPreFab_tw.prefab in the same folder. Every other value, and a missing
		// session, uses this default path.
		string ret = "Resources/Prefabs/UI/Etc/NScreenFadeGuiPreFab.prefab";
		if(NSession.sm_Session != null)
		{
			switch(NSession.sm_Session.m_publisher)
			{
			case NSession.Publisher.Torvotia:
			case NSession.Publisher.CRI:
			break;

			case NSession.Publisher.RALLETIX:
			{
				string dirs = Path.GetDirectoryName(ret);
				string name = Path.GetFileNameWithoutExtension(ret);
				string ext = Path.GetExtension(ret);
				ret = string.Format( "{0}/{1}_tw{2}", dirs, name, ext );
			}
			break;
			}
		}

		return ret;
	}
}
