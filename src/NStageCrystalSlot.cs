/*
 * Drives one stage slot on the adventure map. UpdateStageCrystalSlot stores the chapter and a
 * one-based slot, looks up the stage index, then takes one of two branches. In Epic difficulty it
 * shows the crystal, builds a lightning path whose length follows the chapter's crystal charge
 * percent, and toggles the open and closed markers. Otherwise it shows the boss, derives a slot
 * state from clear progress, and turns the boss gray or back to its own shaders.
 * SetBossShaderBackup, SetBossGrayShader and RecoverBossShader share m_BackUpShaderList, which
 * holds each boss renderer's shader from before the first gray swap.
 */
using UnityEngine;
using System.Collections.Generic;

using DigitalRuby.ThunderAndLightning;

using HedgehogTeam.EasyTouch;


public class NStageCrystalSlot : MonoBehaviour 
{
	NStageSlotState m_StageSlotState;

	public GameObject[] m_ChargePointList;
	public LightningBoltPathScript m_ThunderLine;

	//Boss
	public GameObject m_BossRoot;

	//Crystal
	public GameObject m_CrystalRoot;

	public GameObject m_Open;
	public GameObject m_Close;

	public string[] m_ThroughGuiTagList;

	int m_ChapterIndex;
	int m_StageSlot;
	int m_StageIndex;
	/// <summary>
	/// 해당 슬러의 STAGEINDEX
	/// </summary>
	public int ChapterIndex { get { return m_ChapterIndex; } }
	public int StageSlot { get { return m_StageSlot; } }
	public int StageIndex { get { return m_StageIndex; } }

	/// <summary>
	/// Pairs a boss renderer's GameObject with the shader it had before being grayed, so
	/// RecoverBossShader can find the shader by object.
	/// </summary>
	public class NMtrlShaderInfo
	{
		public GameObject m_BackUpObj;
		public Shader m_BackUpShader;
	}

	/// <summary>
	/// Filled once by SetBossShaderBackup, read by RecoverBossShader, and cleared on destroy.
	/// </summary>
	List<NMtrlShaderInfo> m_BackUpShaderList = new List<NMtrlShaderInfo>();

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{

	}

	/// <summary>
	/// Subscribe the touch events
	/// </summary>
	void OnEnable() 
	{
		// Subscribing here and removing the handler in OnDisable and OnDestroy keeps the static
		// EasyTouch event from referencing this slot while it is inactive or destroyed.
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	/// <summary>
	/// This function is called when the behaviour becomes disabled.
	/// </summary>
	void OnDisable()
	{
		UnsubscribeEvent();
	}

	/// <summary>
	/// This function is called when the MonoBehaviour will be destroyed.
	/// </summary>
	void OnDestroy()
	{
		UnsubscribeEvent();
		m_BackUpShaderList.Clear();
	}

	/// <summary>
	/// Unsubscribe the fingergesture events
	/// </summary>
	void UnsubscribeEvent()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// EasyTouch Event Tap
	/// </summary>
	/// <param name="gesture"></param>
	void On_SimpleTap(Gesture gesture)
	{

	}

	public void UpdateStageCrystalSlot( int chapter,
										int slotIdx,
										int nextChapter,
										int nextSlot,
										int lastClearSlot,
										NLevelOfDifficulty levelOfDifficulty )
	{
		m_ChapterIndex = chapter;
		// Slots are stored one-based, so slotIdx 0 becomes StageSlot 1. That is the numbering that
		// nextSlot and lastClearSlot are compared against through slotIdx + 1.
		m_StageSlot = slotIdx + 1;

		if(NDataManager.sm_Instance)
		{
			// The lookup uses the user's last chosen difficulty, not the levelOfDifficulty
			// argument. If no stage is found, m_StageIndex keeps its previous value.
			NStageData stageData = NDataManager.sm_Instance.FindStageData(m_ChapterIndex, m_StageSlot, (NLevelOfDifficulty)(NUserInstance.sm_Instance.LastLevelOfDifficulty));
			if(stageData != null)
				m_StageIndex = (int)stageData.m_StageIndex;
		}

		if(levelOfDifficulty == NLevelOfDifficulty.Epic)
		{
			if(m_BossRoot != null) 
				m_BossRoot.SetActive(false);

			if(m_CrystalRoot != null) 
				m_CrystalRoot.SetActive(true);

			int epicDungeonChapterCount = 0;

			if(NDataManager.sm_Instance != null)
				epicDungeonChapterCount = NDataManager.sm_Instance.GetEpicDungeonChargePoint(NLevelOfDifficulty.Easy);


			int crystalChargePoint = 0;

			if(NCrystalInven.sm_Instance != null)
				crystalChargePoint = NCrystalInven.sm_Instance.GetCrystalChargePoint(m_ChapterIndex);

			//Percent 처리
			crystalChargePoint = Mathf.Clamp(crystalChargePoint, 0, 100);
			float chargeRatio = (float)crystalChargePoint / 100.0f;

			// Maps the clamped percent onto point indices with rounding. With 10 charge points and
			// 55 percent, 9 * 0.55 + 0.5 = 5.45, so chargeCount is 5.
			int chargeCount = (int)((float)(m_ChargePointList.Length - 1) * chargeRatio + 0.5f);

			if(m_ThunderLine == null)
				return;


			// The path is rebuilt from scratch on each call, so a longer path from an earlier call
			// does not linger.
			m_ThunderLine.LightningPath.List.Clear();

			foreach( GameObject chargeObj in m_ChargePointList)
			{
				if(chargeObj == null)
					continue;

				m_ThunderLine.LightningPath.List.Add(chargeObj);

				// Stops once the list holds chargeCount + 1 points. A chargeCount of 5 gives six
				// points, 0 percent still gives one, and 100 percent uses every non-null point.
				// Null entries are skipped without being counted.
				if(m_ThunderLine.LightningPath.List.Count > chargeCount)
					break;	//100% Over 101% ~ 200%
			}


			bool enableEnterCrystal = false;

			if(NCrystalInven.sm_Instance != null)
				enableEnterCrystal = NCrystalInven.sm_Instance.GetEnterEnableCrystal(m_ChapterIndex);
			
			// Entry availability for this chapter comes from the crystal inventory, and exactly
			// one of m_Open and m_Close is shown.
			if(enableEnterCrystal)
			{
				if(m_Open != null)
					m_Open.SetActive(true);
				
				if(m_Close != null)
					m_Close.SetActive(false);
			}
			else
			{
				if(m_Open != null)
					m_Open.SetActive(false);
				
				if(m_Close != null)
					m_Close.SetActive(true);
			}
		}
		else
		{
			if(m_BossRoot != null) 
				m_BossRoot.SetActive(true);

			if(m_CrystalRoot != null) 
				m_CrystalRoot.SetActive(false);

			if(m_ThunderLine != null) 
				m_ThunderLine.LightningPath.List.Clear();


			bool stageClear = false;
			// A cleared adventure at this difficulty, for the user's last world, marks the slot
			// Open whatever its position.
			if(NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.IsClearAdventure((NAdvStageDepth)NUserInstance.sm_Instance.LastAdvWorld, levelOfDifficulty))
			{
				stageClear = true;
			}

			if(stageClear)
			{
				m_StageSlotState = NStageSlotState.Open;
			}
			else
			{
				// Otherwise the state follows the slot's position relative to the next playable
				// stage. Example with nextSlot 3 in the same chapter: slotIdx 2 is the next slot
				// (OpenNew if lastClearSlot is also 3, else Try), slotIdx 0 and 1 are Clear, and
				// slotIdx 3 and up are Close. Earlier chapters are Open and later chapters are
				// Close.
				if(chapter == nextChapter)
				{
					// 해당 챕터일때
					if(slotIdx + 1 == nextSlot)
					{
						// 해당 챕터 슬롯이 다음 오픈 슬롯일때
						// 기존에 해당 챕터, 다음에 오픈된 슬롯

						//Trial Effect
						//Lock to Open

						if(slotIdx + 1 == lastClearSlot)
						{
							m_StageSlotState = NStageSlotState.OpenNew;
						}
						else
						{
							m_StageSlotState = NStageSlotState.Try;
						}
					}
					else if(slotIdx < nextSlot)
					{
						// 해당 챕터 슬롯일때, 클리어했고
						m_StageSlotState = NStageSlotState.Clear;
					}
					else
					{
						// 해당 챕터 슬롯일때, 닫혔{
						m_StageSlotState = NStageSlotState.Close;

					}
				}
				else if(chapter < nextChapter)
				{
					// 해당 챕터이전일때
					m_StageSlotState = NStageSlotState.Open;
				}
				else if(chapter > nextChapter)
				{
					// 해당 챕터이폭일때
					m_StageSlotState = NStageSlotState.Close;
				}
			}


			// Only Close grays the boss. Every other state restores the backed-up shaders, which
			// does nothing if no backup has been taken yet.
			switch(m_StageSlotState)
			{
			case NStageSlotState.Close:
				// Boss Gray Material
				SetBossGrayShader();
				break;

			case NStageSlotState.Open:
				// Boss Origin Material 돌리기
				RecoverBossShader();
				break;

			case NStageSlotState.Try:
				RecoverBossShader();
				// Each Try update instantiates a new copy of the root GUI's effect template,
				// places it at this slot's origin, and stores it in the root GUI's shared field.
				if(NSceneAdventureRootGui.sm_Instance != null && NSceneAdventureRootGui.sm_Instance.m_AdvSlotBossEff != null)
				{
					NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj = Object.Instantiate(NSceneAdventureRootGui.sm_Instance.m_AdvSlotBossEff) as GameObject;
					if(NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj != null)
					{
						NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj.transform.parent = transform;
						NSceneAdventureRootGui.sm_Instance.m_AdvSlotEffObj.transform.localPosition = Vector3.zero;
					}
				}
				break;
			case NStageSlotState.OpenNew:
				RecoverBossShader();
				break;
			case NStageSlotState.Clear:
				RecoverBossShader();
				break;
			}
		}
	}

	/// <summary>
	/// Records the shader of each boss renderer, skipping renderers whose layer and this object's
	/// layer are both 0. It records only while the list is empty, so the snapshot is taken before
	/// the first gray swap and later calls keep it.
	/// </summary>
	void SetBossShaderBackup()
	{
		if(m_BossRoot == null)
			return;

		if(m_BackUpShaderList != null)
		{
			if(m_BackUpShaderList.Count > 0)
				return;

			Renderer[] items = m_BossRoot.GetComponentsInChildren<Renderer>();
			foreach( Renderer renderer in items ) 
			{
				if( (renderer.gameObject.layer | this.gameObject.layer) == 0)
					continue;
		
				if(renderer.material != null && renderer.material.shader != null)
				{
					NMtrlShaderInfo info = new NMtrlShaderInfo();
					info.m_BackUpObj = renderer.gameObject;
					info.m_BackUpShader = renderer.material.shader;
		
					m_BackUpShaderList.Add(info);
				}
			}
		}
	}

	//1. 스테이지 선택(클릭) 다른 스테이지 선택 -> recover
	//2. 스테이지 선택(클릭) 시작버튼(소탕) -> recover
	public void RecoverBossShader()
	{
		if(m_BossRoot == null)
			return;

		Renderer[] items = m_BossRoot.GetComponentsInChildren<Renderer>();
		if(items == null)
			return;
		
		foreach( Renderer renderer in items ) 
		{
			if(renderer == null)
				continue;

			if(renderer.material == null || renderer.material.shader == null)
				continue;

			if( (renderer.gameObject.layer | this.gameObject.layer) == 0)
				continue;
			
			NMtrlShaderInfo info = m_BackUpShaderList.Find(delegate(NMtrlShaderInfo s) { return s.m_BackUpObj == renderer.gameObject;});
			if(info != null)
			{
				// Renderers are matched to backups by GameObject. The shader is reassigned only
				// when its name differs, and renderers with no backup are left as they are.
				if(renderer.material.shader.name != info.m_BackUpShader.name)
					renderer.material.shader = info.m_BackUpShader;	
			}
		}
	}

	/// <summary>
	/// Backs up the current shaders first, then swaps each of the three known rim-spec shaders,
	/// compared by name, for its gray counterpart from NConstants. Any other shader is left
	/// unchanged.
	/// </summary>
	private void SetBossGrayShader()
	{
		if(m_BossRoot == null)
			return;

		SetBossShaderBackup();

		Renderer[] items = m_BossRoot.GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in items ) 
		{
			if( (renderer.gameObject.layer | this.gameObject.layer) == 0)
				continue;

			if(renderer.material.shader.name == NConstants.sm_Instance.InGame_HighRimSpec.name)
			{
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpec;
			}
			else if(renderer.material.shader.name == NConstants.sm_Instance.InGame_HighRimSpecCut.name)
			{
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayRimSpecCut;
			}
			else if(renderer.material.shader.name == NConstants.sm_Instance.InGame_HighTrRimSpecShader.name)
			{
				renderer.material.shader = NConstants.sm_Instance.InGame_HighGrayTrRimSpecShader;
			}
		}
	}
}
