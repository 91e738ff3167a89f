/*
 * Queues requests to open popup dialogs, each tied to a scene stage, and opens them later once the
 * session is in a matching stage. The Add_ methods check their input, wrap it in an NPopupInfo
 * subclass and pass it to RegistPopup, which skips duplicates. PushPopup starts a single
 * ProcessNextPopup coroutine, stored in m_UpdateOper. Each frame that coroutine waits until no
 * popup is open and no scene presentation is running, then hands the first matching entry to
 * PushPopupOper. PushPopupOper waits the entry's delay, calls its Push and removes it from the
 * queue. Subclasses override Push to store stage or dungeon data where the dialog will read it,
 * then open the dialog through base.Push.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLoad;

/// <summary>
/// 팝업 관리 메니저
/// - 특정 씬이 리로드 되거나 새로고침을 해야 할 경우 팝업을 띄우게 하기
/// </summary>
public class NPopupManager : MonoBehaviour {
	//Instance
	public static NPopupManager sm_Instance = null;

	//Contrainer
	private IEnumerator m_UpdateOper = null;
	/// <summary>
	/// Pending requests in insertion order. The list is created in Awake, and every Add_ method,
	/// PushPopup and the lookups need it to be non-null.
	/// </summary>
	protected List<NPopupInfo> m_PopupList = null;
	
	void Awake() {
		// The most recent Awake sets the static instance, and OnDestroy clears it.
		sm_Instance = this;
		
		m_PopupList = new List<NPopupInfo>();
	}
	
	void OnDestroy() {
		//정리
		sm_Instance = null;
	}
	
	void Start() {		
	}
	
	//NPopupInfo 추가
    public void Add_Popup(string popup_path, NSceneStage popup_stage, float fWait = 0.2f) {
		// A request with no path or with stage None is dropped without any notice.
		if(string.IsNullOrEmpty(popup_path)==true || popup_stage==NSceneStage.SceneStage_None)
			return;

        RegistPopup(new NPopupInfo(popup_path, popup_stage, fWait));
	}

	//출석 팝업
	public void Add_Attendance(string popup_path, int attendenceIndex, float fWait = 0.2f) {
		if(string.IsNullOrEmpty(popup_path)==true)
			return;

		RegistPopup(new AttendancePopup(popup_path, attendenceIndex, fWait));        
	}
    //모험탭 스테이지
    public void Add_Adventure(string popup_path, int chpater, int slot, bool epic = false, float fWait = 0.2f) {
		// Chapter and slot must both be at least 1.
		if(string.IsNullOrEmpty(popup_path)==true || chpater<=0 || slot<=0)
			return;

        // Difficulty comes from the user's last chosen difficulty, or 0 cast to NLevelOfDifficulty
        // when there is no user instance.
        var dif = (NUserInstance.sm_Instance) ? NUserInstance.sm_Instance.LastLevelOfDifficulty : 0;
        RegistPopup(new AdventurePopup(popup_path, fWait, chpater, slot, (NLevelOfDifficulty)dif, epic));
	}
	//모험탭 스테이지
	public void Add_Adventure(string popup_path, NStageData stageData, float fWait = 0.2f)
	{
        if(string.IsNullOrEmpty(popup_path)==true || stageData==null)
			return;
		
		// This overload takes chapter, slot, epic flag and difficulty from the stage data instead
		// of from separate arguments.
		int chapter = (int)stageData.m_Chapter;
		int slot = (int)stageData.m_Slot;
		bool isEpic = stageData.CheckEpic();
        NLevelOfDifficulty lod = stageData.m_LevelOfDifficulty;
		
		RegistPopup(new AdventurePopup(popup_path, fWait, chpater:chapter, slot:slot, lod:lod, epic:isEpic));
	}

    //무한탑
    public void Add_Infinite(string popup_path, bool isAngelTower, int floor, float fWait = 0.2f) {
		// Floor 0 is accepted here, unlike chapter and slot above.
		if(string.IsNullOrEmpty(popup_path)==true || floor<0)
			return;

        RegistPopup(new InfinitePopup(popup_path, fWait, isAngelTower, floor));
	}
 
    //던전
	public void Add_Daily(string popup_path, NDailyDungeonData dailyDungeondata, NLevelOfDifficulty difficulty, float fWait = 0.2f)
	{
        if(string.IsNullOrEmpty(popup_path)  == true || dailyDungeondata==null) return;

        RegistPopup(new DailyPopup(popup_path, fWait, dailyDungeondata, difficulty));
	}
	//우편
	public void Add_Post(string popup_path, NPostInstance inst, byte selectIdx = 0, float fWait = 0.2f) {
        if(string.IsNullOrEmpty(popup_path)  == true || inst==null) return;

        RegistPopup(new PostPopup(popup_path, inst, selectIdx, fWait));
	}
	//메뉴/업적 Scene에서 팝업이 떠야 하는경우 이미 nadvschool이 열려있으면 패스
	public void Add_AdvSchool(string popup_path, float fWait = 0.2f) {
		// The open-dialog check runs before the path check, so nothing is queued while the
		// adventure school dialog exists.
		if(NAdventureSchoolDlgGui.sm_Instance!=null)
			return;
		
        if(string.IsNullOrEmpty(popup_path)==true)
			return;

        RegistPopup(new AdvSchoolPopup(popup_path, fWait));
	}

    /// <summary>
    /// Duplicates are judged by the IsEqual of the entry already queued, not by the new one's. For
    /// example, AttendancePopups with the same path and indexes 3 and 4 are both kept, and a queued
    /// AdvSchoolPopup blocks any later entry with its path.
    /// </summary>
    public void RegistPopup(NPopupInfo info) {
        if(info==null) return;

		//같은게 있으면 리턴
		NPopupInfo sameInfo = m_PopupList.Find(s => s.IsEqual(info));
		if(sameInfo != null)
			return;
		
        m_PopupList.Add(info);
    }
	
	/// <summary>
	/// Nothing happens during battle, lottery or loading stages. The current stage is captured here
	/// and becomes the only stage the coroutine serves.
	/// </summary>
	public void PushPopup() {
		if(IsPossiblePushStage()==false)
			return;

		NSceneStage stage = NSceneStage.SceneStage_None;
		if(NSession.sm_Session!=null) {
			stage = NSession.sm_Session.CurrentStage;
		}

		// m_UpdateOper stays non-null while a loop runs, so repeated calls do not start a second
		// loop. Each exit path of ProcessNextPopup sets it back to null.
		if(m_UpdateOper==null && m_PopupList.Count>0) {
			m_UpdateOper = ProcessNextPopup(stage);
			StartCoroutine(m_UpdateOper);
		}
	}
	
	/// <summary>
	/// Adds NPopupAttach at most once per object. ProcessNextPopup waits while
	/// NPopupAttach.sm_Instance is non-null.
	/// </summary>
	public void SetAttach(GameObject target) {
		if(target==null)
			return;
		
		NPopupAttach attachComp = target.GetComponent<NPopupAttach>();
		if(attachComp==null)
			target.AddComponent<NPopupAttach>();
	}
	
	/// <summary>
	/// The index is resolved before the delay. Afterwards the stage and the entry's membership are
	/// checked again, because RemovePopInfo or ClearPopup may have removed it in the meantime.
	/// </summary>
	IEnumerator PushPopupOper(int index) {
		if(index < m_PopupList.Count && m_PopupList[index]!=null) {
			NPopupInfo info = m_PopupList[index];
			//Open Wait Time
			if(info.WaitTime>0f) {
				yield return new WaitForSeconds(info.WaitTime);
			}
			
			//wait next...
			if(IsPossiblePushStage()==true && m_PopupList.Contains(info)) {
				GameObject obj = info.Push();
				// The entry is removed even when Push returns null, so a request whose Push fails
				// is not retried.
				m_PopupList.Remove(info);
				
				if(obj==null)
					yield break;
		
				//PopupAttach를 붙인다
				SetAttach(obj);
			}
		}
	}

	/// <summary>
	/// Each pass first yields to the end of the frame, so every continue below waits one more
	/// frame.
	/// </summary>
	IEnumerator ProcessNextPopup(NSceneStage lastscene) {
		while(true) {
			//next
			yield return new WaitForEndOfFrame();
			
			//처리할게 팝업이 없거나, 세션이 Null값이라면...(새로고침시 들어옴)
			if(m_PopupList.Count==0 || NSession.sm_Session==null) {
				m_UpdateOper = null;
				yield break;
			}

			//팝업 표시 조건이 변경되었는지 검사			
			//이전 씬과 바뀐 씬이 다를때는 조건이 변화함
			if(lastscene!=NSession.sm_Session.CurrentStage) {
				m_UpdateOper = null;
				yield break;			
			}
			
			//wait next...
			if(lastscene!=NSession.sm_Session.CurrentStage) {
				m_UpdateOper = null;
				yield break;
			}
			
			//팝업 대기중
			bool isEndPopup = ((NPopupAttach.sm_Instance==null) ? true : false);
			if(isEndPopup==false)
				continue;
		
			//화면 연출중
			if(NManagerBase.sm_BaseInstance!=null && NManagerBase.sm_BaseInstance.IsScenePresentation==true)
				continue;
			
			//Infomation에 맞는 팝업을 찾는다
			int index = m_PopupList.FindIndex(s => s.IsPopupScene(lastscene)==true);
			if(index<0) {
				m_UpdateOper = null;
				yield break;
			}
			
			// Waits for PushPopupOper, including its delay, before the next pass.
			yield return StartCoroutine( PushPopupOper(index) );
		}
	}
	
	/// <summary>
	/// Matches path and stage exactly and returns the first hit, or null.
	/// </summary>
	public NPopupInfo FindPopInfo(string popup_path, NSceneStage sceneStage) {
		return m_PopupList.Find(s => s.m_path == popup_path && s.m_stage == sceneStage);
	}
	
	public void RemovePopInfo(string popup_path, NSceneStage sceneStage) {
		NPopupInfo info = null;
		info = FindPopInfo(popup_path, sceneStage);
		
		if(info!=null)
			m_PopupList.Remove(info);
	}
	
	public void ClearPopup() {
		m_PopupList.Clear();
	}
	
	/// <summary>
	/// Returns false for battle, lottery, loading and presentation stages, and for None, which is
	/// also the result when there is no session.
	/// </summary>
	public bool IsPossiblePushStage() {
		NSceneStage cur = NSceneStage.SceneStage_None;
		if(NSession.sm_Session!=null) {
			cur = NSession.sm_Session.CurrentStage;
		}

		//전투로딩씬들
		if( cur==NSceneStage.SceneStage_Game || cur==NSceneStage.SceneStage_GameLoading
			|| cur==NSceneStage.SceneStage_Lottery || cur==NSceneStage.SceneStage_LotterySelect || cur==NSceneStage.SceneStage_ItemLottery
			|| cur==NSceneStage.SceneStage_LotteryCard_10 || cur==NSceneStage.SceneStage_LotteryItem_10
			|| cur==NSceneStage.SceneStage_RegistLoading //등록씬
			|| cur==NSceneStage.SceneStage_TranscendPresent  //초월연출씬
			|| cur==NSceneStage.SceneStage_None
			|| cur==NSceneStage.SceneStage_LobbyLoading 
			|| cur==NSceneStage.SceneStage_PromotePresent
			|| cur==NSceneStage.SceneStage_ComposeDirection
            || cur==NSceneStage.SceneStage_GameViewLoading 
            )
		{
			return false;
		}
		
		return true;
    }

    public class NPopupInfo {
        public string m_path = null;
        public NSceneStage m_stage = NSceneStage.SceneStage_None;
        
		/// <summary>
		/// The delay in seconds before opening. A value of 0 or less skips the wait.
		/// </summary>
		protected float fWaitTime = 0.2f;
		
        public NPopupInfo(string popup_path, NSceneStage popup_stage, float fWait) {
            m_path = popup_path;
            m_stage = popup_stage;
			
			fWaitTime = fWait;
        }

		public float WaitTime{
			get{
				return fWaitTime;
			}
		}

		/// <summary>
		/// Opens the dialog through NManagerBase.PushDialog. Returns null when there is no base
		/// manager or no path.
		/// </summary>
		public virtual GameObject Push() {
			if(NManagerBase.sm_BaseInstance!=null && string.IsNullOrEmpty(m_path)==false) {
				return NManagerBase.sm_BaseInstance.PushDialog(m_path);
			}
			
			return null;
		}
		
		/// <summary>
		/// The base rule matches only the exact stage the entry was created with.
		/// </summary>
		public virtual bool IsPopupScene(NSceneStage current) {
			return (current==m_stage);
		}
		public virtual bool IsEqual(NPopupInfo info) {
			if(info==null)
				return false;
			
			// Equal when both path and stage match.
			return (m_path.Equals(info.m_path) && m_stage == info.m_stage);
		}
    }
	
	//모험모드에서 열린다.
	//던전내에 챕터와 슬롯의 정보가 동일할경우 
	public class AdventurePopup : NPopupInfo {
		private int m_chpater;
		private int m_slot;
        private NLevelOfDifficulty m_lod;
        private bool m_epic = false;
		
        /// <summary>
        /// Always bound to the adventure stage.
        /// </summary>
        public AdventurePopup(string popup_path, float fWait, int chpater, int slot, NLevelOfDifficulty lod, bool epic = false): base(popup_path, NSceneStage.SceneStage_Aventure, fWait) {
			m_chpater = chpater;
			m_slot = slot;
            m_lod = lod;
			m_epic = epic;
        }

        /// <summary>
        /// The epic lookup uses chapter and difficulty but not slot. If no data is found, a notice
        /// box opens and null is returned.
        /// </summary>
        public override GameObject Push() {
			NStageData tryGameData = null;
			if(m_epic == true)
				tryGameData = NDataManager.sm_Instance.FindepicDungeonData(m_chpater, m_lod);
			else
                tryGameData = NDataManager.sm_Instance.FindStageData(m_chpater, m_slot, m_lod);
			
			if(tryGameData==null) {
                NOkMessageBox.OpenMessageBox(NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Message_Adventure_0001"), null);
				return null;
			}
			
			int curStageIndex = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			// A non-epic stage may be at most one beyond the user's adventure depth. For example,
			// with depth 5, index 6 opens and index 7 shows the notice.
			if(m_epic == false && (int)tryGameData.m_StageIndex > (curStageIndex+1)) {
                NOkMessageBox.OpenMessageBox(NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Message_Adventure_0003"), null);
				return null;
			}
			
			
			// The chosen stage is stored before the dialog opens so the dialog can read it.
			if(NStageInstance.sm_Instance!=null) {
				NStageInstance.sm_Instance.TryGameData.TryStageData = tryGameData;
			}
			
			return base.Push();
		}
	}
	
	//무한탑은 floor가 필요하다
    public class InfinitePopup : NPopupInfo {
        private bool m_IsAngelTower;
        private int m_Floor;
        public InfinitePopup(string popup_path, float fWait, bool angelTower, int floor): base(popup_path, NSceneStage.SceneStage_InfiniteSelect, fWait) {
            m_IsAngelTower = angelTower;
            m_Floor = floor;
        }

        public override GameObject Push()
        {
			NStageData tryStageData = null;
			if(NDataManager.sm_Instance!=null) {
                // The base index starts at 0. It is replaced by the select manager's pattern
                // index, and then by the tower data's begin index when that exists, so the last
                // source present wins.
                int patternStageIndex = 0;

                if(NInfiniteSelectManager.sm_Instance != null)
                    patternStageIndex = NInfiniteSelectManager.sm_Instance.GetPatternStageIndex(m_IsAngelTower);

                if(NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null)
                {
                    if(m_IsAngelTower)
                        patternStageIndex = NInfiniteInven.sm_Instance.TowerData.m_AngelStageBegin;
                    else
                        patternStageIndex = NInfiniteInven.sm_Instance.TowerData.m_DragonStageBegin;
                }

				//유저가 선택한 층은 최초에 스테이지 시작순서로 던전에서 오지만 이후에는 무한탑보스로만 들어오니 더해준다.
				tryStageData = NDataManager.sm_Instance.FindStageData (m_Floor + patternStageIndex);
			}
					
			//무한탑 던전정보
			NStartInfiGameDlg.sm_TryStageData = tryStageData; 
			// These static fields are set before the dialog opens. The stage data stays null when
			// there is no data manager.
			NStartInfiGameDlg.sm_IsAngelTower = m_IsAngelTower;
			NStartInfiGameDlg.sm_Floor = m_Floor;
			
			return base.Push(); 
		}
	}
	
	//데일리 던전은 던전정보가 필요하다
	public class DailyPopup : NPopupInfo {
		private NDailyDungeonData m_dailyDungeondata;
        private NLevelOfDifficulty m_Difficulty;
		public DailyPopup(string popup_path, float fWait, NDailyDungeonData dailyDungeonData, NLevelOfDifficulty difficulty):
															base(popup_path, NSceneStage.SceneStage_Daily, fWait) {
			m_dailyDungeondata = dailyDungeonData;
            m_Difficulty = difficulty;
		}

		/// <summary>
		/// With no dungeon data, a notice box opens and no dialog follows.
		/// </summary>
		public override GameObject Push() {
			if(m_dailyDungeondata == null)
			{
                NOkMessageBox.OpenMessageBox(NUtil.Localize( "Label_Common_Notify"), NUtil.Localize( "Message_Adventure_0001"), null, string.Empty);
				return null;
			}
            
			if(NDailyDungeonManager.sm_Instance != null) {
				// The selection and difficulty go into the manager's send data, and the root GUI,
				// if present, is refreshed to match.
				NDailyDungeonManager.sm_Instance.SendData.m_selectDaily = m_dailyDungeondata;
                NDailyDungeonManager.sm_Instance.SendData.m_Difficulty = m_Difficulty;

                if(NSceneDailyDungeonRootGui.sm_Instance != null) {
                    NSceneDailyDungeonRootGui.sm_Instance.UpdateDifficulty(m_dailyDungeondata, m_Difficulty);
                    NSceneDailyDungeonRootGui.sm_Instance.Build_RewardInfo();
                }

				if(NDailyDungeonManager.sm_Instance.SendData.m_selectDaily != null)
				{
					var stageData = NDailyDungeonManager.sm_Instance.SendData.GetStageData();

                    // Stage data is stored for the start dialog only when its difficulty matches.
                    // Otherwise an error is logged, and the dialog still opens.
                    if(stageData.difficulty == NDailyDungeonManager.sm_Instance.SendData.m_Difficulty)
                        NStartDailyGameDlg.sm_TryStageData = NDataManager.sm_Instance.FindStageData(stageData.stageId); 
                    else
                        Debug.LogError("DailyDungeonStageData not matching difficulty");
				}
			}
            return base.Push();
		}		
	}
	
	//우편
	public class PostPopup : NPopupInfo {
		//post
		private NPostInstance postInst;
		private byte m_SelectIdx;

		/// <summary>
		/// Post popups always target the lobby stage.
		/// </summary>
		public PostPopup(string popup_path, NPostInstance inst, byte selectIdx = 0, float fWait = 0.2f): base(popup_path, NSceneStage.SceneStage_Lobby, fWait) {
			postInst = inst;
			m_SelectIdx = selectIdx;
		}

		public override GameObject Push() {
			if(postInst==null)
				return null;
			
			return base.Push();
		}		
	}
	
	//메뉴/업적 Scene에서 팝업이 떠야 하는경우 
	//이미 nadvschool이 열려있거나 전투/로딩씬에서는 패스한다
	public class AdvSchoolPopup : NPopupInfo {
		/// <summary>
		/// Its stage is None, but the overridden IsPopupScene ignores it and matches every stage
		/// outside the exclusion list below. That list differs from IsPossiblePushStage's, for
		/// example it does not include the presentation stages.
		/// </summary>
		public AdvSchoolPopup(string popup_path, float fWait): base(popup_path, NSceneStage.SceneStage_None, fWait) {
        }
	
		public override bool IsPopupScene (NSceneStage current) {
            NSceneStage cur = current;
			if(cur==NSceneStage.SceneStage_Game || cur==NSceneStage.SceneStage_GameLoading
				|| cur==NSceneStage.SceneStage_Lottery || cur==NSceneStage.SceneStage_LotterySelect || cur==NSceneStage.SceneStage_ItemLottery
                || cur==NSceneStage.SceneStage_LotteryCard_10 || cur==NSceneStage.SceneStage_LotteryItem_10
                || cur==NSceneStage.SceneStage_LobbyLoading 
                || cur==NSceneStage.SceneStage_GameViewLoading 
                || cur==NSceneStage.SceneStage_RegistLoading )
			{
				return false;
			}
			
			return true;		
		}
		
		/// <summary>
		/// Equality uses only the path, so one entry covers a path whatever its stage.
		/// </summary>
		public override bool IsEqual(NPopupInfo info) {
			if(info==null)
				return false;
			
			return (m_path.Equals(info.m_path));		
		}
	}
	
	//출석팝업은 출석인덱스가 필요하다
	public class AttendancePopup : NPopupInfo
	{
		public int m_AttendenceIndex;

		/// <summary>
		/// Attendance popups always target the lobby stage.
		/// </summary>
		public AttendancePopup(string popup_path, int attendenceIndex, float fWait): base(popup_path, NSceneStage.SceneStage_Lobby, fWait) {
            m_AttendenceIndex = attendenceIndex;
        }
		
		public override bool IsEqual(NPopupInfo info) 
		{
			if(info==null)
				return false;
			
			// An entry of any other type never equals an attendance popup.
			AttendancePopup attendenceInfo = info as AttendancePopup;
			if(attendenceInfo == null)
				return false;

			return (m_path.Equals(info.m_path) && attendenceInfo.m_AttendenceIndex == m_AttendenceIndex);		
		}
	}
	
}
