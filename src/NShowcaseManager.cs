/*
 * Scene manager for the showcase scene, which plays the selected card's showcase video. Start
 * records the entering stage, then loads the video prefab whose key comes from the card's showcase
 * id, instantiates it and plays its VideoPlayer through m_VideoCam. ChangeToPreSceneStage pops the
 * session stage stack to leave, and the root GUI's back button calls it.
 */
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// NShowcaseManager
/// </summary>
public class NShowcaseManager : NManagerBase
{
    public static NShowcaseManager sm_Instance = null;

	public Camera m_VideoCam;
	protected VideoPlayer m_VideoPlayer;

    public NShowcaseManager() : base() {}

    protected override void Awake()
    {
        base.Awake();

        sm_Instance = this;
    }

    protected override void Start()
    {
		// The session stage is updated before base.Start runs: the stage being left moves into
		// ToSceneStage, and Showcase becomes current and is pushed onto the stage stack.
		if(NSession.sm_Session) {
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Showcase;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}
		
        base.Start();

		if(NAudioManager.sm_Instance != null) {
			NAudioManager.sm_Instance.StopMusic(0, true);
		}

		NCardData cardData = null;

		if(NDataManager.sm_Instance!=null && NSession.sm_Session!=null) {
			cardData = NDataManager.sm_Instance.FindCardData(NSession.sm_Session.m_SelectCardDataIndex);
		}

		if(cardData != null && cardData.m_ShowcaseId > 0 && NDataManager.sm_Instance != null) {
			string strUrl = NDataManager.sm_Instance.FindStringDataMap(cardData.m_ShowcaseId);
			// If the asset, the instance or the VideoPlayer component is missing, playback is
			// skipped.
			GameObject resVideoPlayerObj = AssetLoader.LoadAsset<GameObject>(strUrl, true, GameLoad.CachingType.Mortality_LoadStep);
			GameObject videoPlayObj = null;

			if(resVideoPlayerObj != null) {
				videoPlayObj = Instantiate(resVideoPlayerObj);
			}

			if(videoPlayObj!=null) {
				m_VideoPlayer = videoPlayObj.GetComponent<VideoPlayer>();
			}

			if(m_VideoPlayer!=null) {
				m_VideoPlayer.targetCamera = m_VideoCam;
				m_VideoPlayer.Play();

				// When music is muted in the config, audio track 0 of the video is muted as well.
				if(NConfigManager.MuteMusic) {
					m_VideoPlayer.SetDirectAudioMute(0, true);
				}
			}
		}
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

	public void ChangeToPreSceneStage()
	{
		if (IsScreenFadePresent() == true)
			return;

		if(NSession.sm_Session != null) {
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

			// Any destination other than the book detail stage gets the HeroDetail session action.
			if(NSession.sm_Session.ToSceneStage != NSceneStage.SceneStage_BooksDetail) {
				NSession.sm_Session.SessionAction = NSessionAction.SessionAction_HeroDetail; // 상세로 바꿀때 다시 로드되도록 처리
			}
		}

		LoadToSceneStage();
	}
}
