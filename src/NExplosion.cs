using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Area effect of a skill or buff. After m_ApplyDelay it applies the skill once to every unit of
/// the apply type inside its range around the spawn point, then it lives until m_LifeTime runs
/// out. An apply type of None only shows the effect (hit flashes).
/// </summary>
public class NExplosion : MonoBehaviour
{
	public float m_ApplyDelay = 0.0f;
	public float m_ApplyRange = 0.0f;		// 0 이면 스킬의 적용 범위
	public int m_MaxApplyCount = 99;
	public float m_LifeTime = 3.0f;

	protected NPlayer m_OwnerPlayer = null;
	public NPlayer OwnerPlayer { get { return m_OwnerPlayer; } }

	protected NPlayer m_TargetPlayer = null;
	protected NSkillInstance m_SkillInst = null;
	protected NApplyType m_ApplyType = NApplyType.None;
	public NApplyType ApplyType { get { return m_ApplyType; } }
	protected bool m_ReAct = false;
	protected int m_Param = 0;
	protected NBuffType m_BuffType = NBuffType.None;

	protected NZeroTimeUpdater m_ZeroTimeUpdater = null;
	public NZeroTimeUpdater ZeroTimeUpdater { get { return m_ZeroTimeUpdater; } set { m_ZeroTimeUpdater = value; } }

	protected float m_ProcTime = 0.0f;
	protected bool m_Applied = false;

	protected NExplosionAreaSerch m_AreaSerch = null;

	public void InitExplosion(NPlayer ownerPlayer, NPlayer tarPlayer, NSkillInstance skillInst, NApplyType applyType,
	                          bool reAct, int param, NBuffType buffType)
	{
		m_OwnerPlayer = ownerPlayer;
		m_TargetPlayer = tarPlayer;
		m_SkillInst = skillInst;
		m_ApplyType = applyType;
		m_ReAct = reAct;
		m_Param = param;
		m_BuffType = buffType;

		m_ProcTime = 0.0f;
		m_Applied = false;

		m_AreaSerch = GetComponentInChildren<NExplosionAreaSerch>();
	}

	protected virtual void Update()
	{
		float delta = NUtil.GameDeltaTime();
		if (m_ZeroTimeUpdater != null && (m_ZeroTimeUpdater.m_ForceActive || m_ZeroTimeUpdater.m_ZeroTimeActive))
		{
			delta = NUtil.UnscaledGameDeltaTime();
		}

		// 게임 포즈 중 이면
		if (NGamePauseDlg.sm_Instance != null)
			delta = 0.0f;

		m_ProcTime += delta;

		if (m_Applied == false && m_ProcTime >= m_ApplyDelay)
		{
			m_Applied = true;
			ApplyExplosion();
		}

		if (m_LifeTime > 0.0f && m_ProcTime >= m_LifeTime)
		{
			Destroy(gameObject);
		}
	}

	protected float GetApplyRange()
	{
		if (m_ApplyRange > 0.0f)
			return m_ApplyRange * transform.localScale.x;

		if (m_SkillInst != null && m_SkillInst.m_SkillData != null)
			return m_SkillInst.m_SkillData.GetApplySkillRage();

		return 0.0f;
	}

	/// <summary>
	/// The prefab's area search decides the area when there is one, the range otherwise (a range
	/// of 0 reaches every unit found).
	/// </summary>
	protected bool IsInArea(NPlayer onHitPlayer, float range)
	{
		if (m_ApplyRange <= 0.0f && m_AreaSerch != null)
			return m_AreaSerch.IsInArea(transform, onHitPlayer.transform.position, onHitPlayer.GetRadius());

		if (range <= 0.0f)
			return true;

		return (onHitPlayer.transform.position - transform.position).magnitude <= range + onHitPlayer.GetRadius();
	}

	/// <summary>
	/// Finds the units of the apply type inside the area of the explosion and applies the skill
	/// (or the reacting buff) to each of them.
	/// </summary>
	protected void ApplyExplosion()
	{
		if (m_ApplyType == NApplyType.None)
			return;

		if (m_OwnerPlayer == null || m_SkillInst == null)
			return;

		float range = GetApplyRange();

		List<NPlayer> targetList = FindApplyTarget();

		foreach (NPlayer onHitPlayer in targetList)
		{
			if (onHitPlayer == null)
				continue;

			// 범위 밖
			if (IsInArea(onHitPlayer, range) == false)
				continue;

			if (m_ReAct == true)
				m_OwnerPlayer.ApplyReActSkill(m_BuffType, onHitPlayer, m_SkillInst, transform.position, (float)m_Param, null, this);
			else
				m_OwnerPlayer.ApplySkill(onHitPlayer, m_SkillInst, transform.position, null, this);
		}
	}

	/// <summary>
	/// Units of the apply type around the explosion, nearest first, at most m_MaxApplyCount.
	/// </summary>
	protected List<NPlayer> FindApplyTarget()
	{
		List<NPlayer> targetList = new List<NPlayer>();

		NCardManager teamManager = NDeckManager.sm_Instance;
		NCardManager enemyManager = NEnemyManager.sm_Instance;
		if (m_OwnerPlayer.GetTeamFlag() != NTeamFlag.User)
		{
			teamManager = NEnemyManager.sm_Instance;
			enemyManager = NDeckManager.sm_Instance;
		}

		bool existDeath = false;
		switch (m_ApplyType)
		{
			case NApplyType.EnemyDeath:
			case NApplyType.EnemyDeathAny:
			case NApplyType.TeamDeath:
			case NApplyType.TeamDeathAny:
				existDeath = true;
				break;
		}

		switch (m_ApplyType)
		{
			case NApplyType.Enemy:
			case NApplyType.EnemyAll:
			case NApplyType.EnemyDeath:
			case NApplyType.EnemyDeathAny:
				if (enemyManager != null)
					enemyManager.SearchPlayer(existDeath, false, transform.position, 0.0f, targetList, m_MaxApplyCount);
				break;

			case NApplyType.Team:
			case NApplyType.TeamAll:
			case NApplyType.TeamDeath:
			case NApplyType.TeamDeathAny:
			case NApplyType.TeamExcept:
				if (teamManager != null)
					teamManager.SearchPlayer(existDeath, false, transform.position, 0.0f, targetList, m_MaxApplyCount);
				if (m_ApplyType == NApplyType.TeamExcept)
					targetList.Remove(m_OwnerPlayer);
				break;

			case NApplyType.All:
			case NApplyType.AllExcept:
				if (enemyManager != null)
					enemyManager.SearchPlayer(false, false, transform.position, 0.0f, targetList, m_MaxApplyCount);
				if (teamManager != null)
					teamManager.SearchPlayer(false, false, transform.position, 0.0f, targetList, m_MaxApplyCount);
				if (m_ApplyType == NApplyType.AllExcept)
					targetList.Remove(m_OwnerPlayer);
				break;

			case NApplyType.Self:
				targetList.Add(m_OwnerPlayer);
				break;
		}

		return targetList;
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	//
	//		폭발 소환
	//
	///////////////////////////////////////////////////////////////////////////////////////////////
	public static GameObject SpawnExplosion(NPlayer ownerPlayer, NPlayer tarPlayer,
	                                        Vector3 spawnPos, Quaternion spawnRot, Vector3 spawnScale, Vector3 spawnNormal,
	                                        NSkillInstance skillInst, NExplosionData expData, NApplyType applyType = NApplyType.None,
	                                        bool reAct = false, int param = 0, NBuffType buffType = NBuffType.None)
	{
		if (expData == null || string.IsNullOrEmpty(expData.m_ExplosionPrefab))
			return null;

		GameObject resObj = AssetLoader.LoadAsset<GameObject>(expData.m_ExplosionPrefab, true, GameLoad.CachingType.Mortality_LoadStep);
		if (resObj == null)
			return null;

		GameObject obj = (GameObject)Instantiate(resObj);
		if (obj == null)
			return null;

		GameObject spawnRoot = null;
		if (NCineConfig.sm_Instance != null)
			spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);

		if (spawnRoot != null)
			obj.transform.parent = spawnRoot.transform;

		// The prefab's own offset is kept; the spawn rotation is turned onto the ground normal.
		obj.transform.position = obj.transform.position + spawnPos;
		Quaternion normalRot = Quaternion.FromToRotation(Vector3.up, spawnNormal);
		obj.transform.rotation = normalRot * spawnRot * obj.transform.rotation;
		obj.transform.localScale = new Vector3(obj.transform.localScale.x * spawnScale.x,
		                                       obj.transform.localScale.y * spawnScale.y,
		                                       obj.transform.localScale.z * spawnScale.z);

		NExplosion exp = obj.GetComponent<NExplosion>();
		if (exp == null)
			exp = obj.AddComponent<NExplosion>();

		exp.InitExplosion(ownerPlayer, tarPlayer, skillInst, applyType, reAct, param, buffType);

		// Owners that ignore the time scale get an updater, as projectiles do.
		if (ownerPlayer != null && !ownerPlayer.UseTimeScale)
		{
			exp.m_ZeroTimeUpdater = obj.AddComponent<NZeroTimeUpdater>();
			if (exp.m_ZeroTimeUpdater)
			{
				exp.m_ZeroTimeUpdater.StartZeroTimeUpdater();

				if (NGameManager.sm_GameManager != null)
					NGameManager.sm_GameManager.m_MonopolyObjList.Add(exp.m_ZeroTimeUpdater);
			}
		}

		return obj;
	}
}
