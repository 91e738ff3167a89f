using UnityEngine;
using System.Collections.Generic;
using CinemaDirector;

/// <summary>
/// Plays the cinematics (Cinema Director cut scenes) of one unit: skill cines, syncs and
/// presentation cines. The last cine started is the main one; the skill it plays, its loop flag
/// and its playback rate are what the AI and the battle ask about. A skill's cine plays once: the
/// AI waits for its end before the unit's next action.
/// </summary>
public class NCinemaHandle : MonoBehaviour
{
	protected NPlayer m_Player = null;

	protected List<Cutscene> m_CineList = new List<Cutscene>();
	public List<Cutscene> CineList { get { return m_CineList; } }

	protected Cutscene m_MainCutScene = null;
	protected bool m_LoopCine = false;
	protected NSkillData m_CineSkillData = null;
	protected float m_PlaybackRate = 1.0f;
	// Cines spawned without beginPlay, started on the next update.
	protected List<Cutscene> m_PendingList = new List<Cutscene>();

	void Awake()
	{
		m_Player = GetComponent<NPlayer>();
		if (m_Player != null)
		{
			m_Player.m_CineHandle = this;
		}
	}

	void OnDestroy()
	{
		StopCine();
	}

	void Update()
	{
		for (int i = m_CineList.Count - 1; i >= 0; i--)
		{
			Cutscene cutScene = m_CineList[i];
			if (cutScene == null)
			{
				m_CineList.RemoveAt(i);
				continue;
			}

			if (m_PendingList.Remove(cutScene) == true)
			{
				cutScene.Optimize();
				cutScene.Play();
				continue;
			}

			if (cutScene.IsPlaying == true)
				continue;

			// A looping main cine starts over; any other finished cine is removed.
			if (cutScene == m_MainCutScene && m_LoopCine == true)
			{
				cutScene.SetRunningTime(0.0f);
				cutScene.Play();
				continue;
			}

			RemoveCine(cutScene);
		}
	}

	protected void RemoveCine(Cutscene cutScene)
	{
		m_CineList.Remove(cutScene);
		m_PendingList.Remove(cutScene);

		if (cutScene == m_MainCutScene)
		{
			m_MainCutScene = null;
			m_CineSkillData = null;
			m_LoopCine = false;
		}

		if (cutScene != null)
		{
			Destroy(cutScene.gameObject);
		}
	}

	public GameObject PlayCine(GameObject cinePrefab)
	{
		return PlayCine(cinePrefab, Vector3.one, 1.0f);
	}

	public GameObject PlayCine(string cinePath, Vector3 scale, float playbackRate, bool isLoop = false, bool beginPlay = true)
	{
		if (string.IsNullOrEmpty(cinePath) == true)
			return null;

		GameObject cinePrefab = AssetLoader.LoadAsset<GameObject>(cinePath, true, GameLoad.CachingType.Mortality_LoadStep);
		if (cinePrefab == null)
		{
			Debug.Log("NCinemaHandle::PlayCine::" + cinePath + " cant find.");
			return null;
		}

		return PlayCine(cinePrefab, scale, playbackRate, isLoop, beginPlay);
	}

	/// <summary>
	/// Spawns the cine at the unit (under the unit for child cines, under the spawn root
	/// otherwise), binds the unit as the actor of the track groups without one and plays it, at
	/// once with beginPlay, else on the next update. The spawned cine becomes the main cine; with
	/// isLoop it starts over when it ends, unless it plays a skill.
	/// </summary>
	public GameObject PlayCine(GameObject cinePrefab, Vector3 scale, float playbackRate, bool isLoop = false, bool beginPlay = true)
	{
		if (cinePrefab == null)
			return null;

		GameObject cineObj = (GameObject)Instantiate(cinePrefab);
		if (cineObj == null)
			return null;

		Cutscene cutScene = cineObj.GetComponent<Cutscene>();

		Transform parent = null;
		if (cutScene != null && cutScene.ChildCine == true)
		{
			parent = transform;
		}
		else if (NCineConfig.sm_Instance != null && NCineConfig.sm_Instance.GetSpawnRoot(false) != null)
		{
			parent = NCineConfig.sm_Instance.GetSpawnRoot(false).transform;
		}

		cineObj.transform.parent = parent;
		cineObj.transform.position = transform.position;
		cineObj.transform.rotation = transform.rotation;
		cineObj.transform.localScale = scale;

		if (cutScene == null)
			return cineObj;

		foreach (ActorTrackGroup trackGroup in cineObj.GetComponentsInChildren<ActorTrackGroup>())
		{
			if (trackGroup.Actor == null)
			{
				trackGroup.Actor = transform;
			}
		}

		m_PlaybackRate = playbackRate;
		cutScene.PlaybackSpeed = playbackRate;
		if (m_Player != null)
		{
			cutScene.realTimeUpdate = !m_Player.UseTimeScale;
		}

		m_CineList.Add(cutScene);

		m_MainCutScene = cutScene;
		m_CineSkillData = null;
		if (cutScene.SkillIndex > 0 && NDataManager.sm_Instance != null)
		{
			m_CineSkillData = NDataManager.sm_Instance.FindSkillData(cutScene.SkillIndex);
		}
		m_LoopCine = isLoop && m_CineSkillData == null;

		if (beginPlay == true)
		{
			cutScene.Optimize();
			cutScene.Play();
		}
		else
		{
			m_PendingList.Add(cutScene);
		}

		return cineObj;
	}

	/// <summary>
	/// Stops and removes every cine of the unit.
	/// </summary>
	public void StopCine()
	{
		List<Cutscene> cineList = new List<Cutscene>(m_CineList);
		foreach (Cutscene cutScene in cineList)
		{
			if (cutScene != null)
			{
				cutScene.Stop();
			}

			RemoveCine(cutScene);
		}

		m_CineList.Clear();
		m_PendingList.Clear();
		m_MainCutScene = null;
		m_CineSkillData = null;
		m_LoopCine = false;
	}

	public bool IsPlayCine()
	{
		return m_MainCutScene != null && (m_MainCutScene.IsPlaying || m_PendingList.Contains(m_MainCutScene));
	}

	public bool IsLoopCine()
	{
		return IsPlayCine() && m_LoopCine;
	}

	/// <summary>
	/// Base attack cines (and cines without a skill) may be cut off by a move order; active and
	/// ultimate skill cines may not.
	/// </summary>
	public bool IsSkippable()
	{
		if (IsPlayCine() == false)
			return true;

		if (m_CineSkillData == null)
			return true;

		return m_CineSkillData.m_SkillType == NSkillType.Base;
	}

	public Cutscene GetMainCutScene()
	{
		return m_MainCutScene;
	}

	public NSkillData GetCineSkillData()
	{
		if (IsPlayCine() == false)
			return null;

		return m_CineSkillData;
	}

	public int GetCineSkillIndex()
	{
		NSkillData skillData = GetCineSkillData();
		if (skillData == null)
			return 0;

		return skillData.m_SkillIndex;
	}

	/// <summary>
	/// The spot the main cine aims at, handed to it through userDataVec1.
	/// </summary>
	public Vector3 GetTarget()
	{
		if (m_MainCutScene != null)
			return m_MainCutScene.userDataVec1;

		return transform.position;
	}

	public float GetPlaybackRate()
	{
		return m_PlaybackRate;
	}

	public void SetPlaybackRate(float playbackRate)
	{
		m_PlaybackRate = playbackRate;

		foreach (Cutscene cutScene in m_CineList)
		{
			if (cutScene != null)
			{
				cutScene.PlaybackSpeed = playbackRate;
			}
		}
	}
}
