/*
 * Adds no behavior of its own: construction, Start and Update all pass straight to NSkillInven.
 */
using UnityEngine;

/// <summary>
/// 결투 스킬존
/// NRealTurnSkillInven
/// </summary>
public class NRealTurnSkillInven : NSkillInven
{
	public NRealTurnSkillInven() : base() {}

	protected override void Start()
	{ 
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}
}
