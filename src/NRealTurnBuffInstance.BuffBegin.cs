/*
 * Sets up a buff when it begins on an ability's player, choosing the work by the buff's type. Each
 * type combines a few steps: showing the popup through NBuffInstance.OnApplyBuff, spawning a
 * visual effect or an explosion once per instance, healing or damaging through TakeDamage with
 * amounts from GetTotalSkillDamage, arming a timer in m_ProcTimeSec, or spawning a summoned
 * player. Many types split on m_BuffActivate. State left in m_InitEffect, m_InitExplosion,
 * m_InitSpawn, m_BuffValue, m_BuffPhase and m_ForceDelete is shared with the rest of the class.
 * base.BuffBegin runs only after the type-specific work has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class NRealTurnBuffInstance : NBuffInstance
{
	/// <summary>
	/// proj and exp are not used directly; they are passed on to GetTotalSkillDamage in the cases
	/// that compute damage or healing from a skill. Every case leaves the switch with break rather
	/// than return, so base.BuffBegin at the end always runs.
	/// </summary>
	public override void BuffBegin(NProjectile proj, NExplosion exp)
	{
		// arg is the popup type that many cases and the default use. It is Buff only when both
		// caster and target are present and share a team flag. It is DeBuff in every other case,
		// including when either player is null.
		NVitalDealType arg;
		if (this.m_CastPlayer != null && this.m_TargetPlayer != null && this.m_CastPlayer.GetTeamFlag() == this.m_TargetPlayer.GetTeamFlag())
		{
			arg = NVitalDealType.Buff;
		}
		else
		{
			arg = NVitalDealType.DeBuff;
		}
		// The switch reads the type from the buff data's type record. A type with no case of its
		// own falls to default, which only shows the popup typed by arg.
		switch (this.m_BuffData.m_BuffTypeData.m_BuffType)
		{
		case NBuffType.Emo_CriticalDamagePersent:
		case NBuffType.Emo_CriticalChance:
		case NBuffType.Emo_AdUp:
		case NBuffType.Emo_ApUp:
		case NBuffType.Emo_AttackSpeedUp:
		case NBuffType.Emo_ArmorIncBuff:
		case NBuffType.Emo_ResistIncBuff:
		case NBuffType.Emo_ArmorPassIncBuff:
		case NBuffType.Emo_ResistPassIncBuff:
		case NBuffType.Emo_HpRegenUpBuff:
		case NBuffType.Emo_ManaRegenUpBuff:
		case NBuffType.Emo_CriticalDamagePersent2:
		case NBuffType.Emo_CriticalChance2:
		case NBuffType.Emo_AdUp2:
		case NBuffType.Emo_ApUp2:
		case NBuffType.Emo_AttackSpeedUp2:
		case NBuffType.Emo_ArmorIncBuff2:
		case NBuffType.Emo_ResistIncBuff2:
		case NBuffType.Emo_ArmorPassIncBuff2:
		case NBuffType.Emo_ResistPassIncBuff2:
		case NBuffType.Emo_HpRegenUpBuff2:
		case NBuffType.Emo_ManaRegenUpBuff2:
			// Emotion buffs hide their icon. Their popup is always typed Buff, whatever arg holds,
			// passes the current overlap count, and uses the localized emotion label as its
			// prefix.
			this.m_HideBuffIcon = true;
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, NUtil.Localize("Label_InGame_Emotion"));
			break;
		case NBuffType.Antikythera:
		{
			if (this.m_CastPlayer != null)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				// The caster's AD and AP skill damage are summed into m_BuffValue. For example,
				// 120 AD and 30 AP store 150f. With no caster, m_BuffValue keeps its previous
				// value.
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				this.m_BuffValue = (float)(adDamage + apDamage);
			}
			// The popup is always a DeBuff. When an item caused the buff, the item name followed
			// by "-" is the prefix; otherwise the prefix is empty.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			break;
		}
		case NBuffType.IH_BeginArmorRegi:
			// This type does nothing unless it is activated. Its begin effect is spawned with no
			// parent object, and only if no init effect exists yet.
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IW_SkillThunder:
			if (this.m_BuffActivate)
			{
				// Any previous init effect is cleared first, so the null check below leads to a
				// fresh spawn for each begin.
				base.ClearInitEffect();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				if (this.m_InitEffect != null)
				{
					// The spawned line effect gets a unit local scale and identity local rotation
					// before its NBuffLine component is read. If the spawn failed, m_BuffLine
					// keeps whatever it held before.
					this.m_InitEffect.transform.localScale = Vector3.one;
					this.m_InitEffect.transform.localRotation = Quaternion.identity;
					this.m_BuffLine = this.m_InitEffect.GetComponent<NBuffLine>();
				}
				if (this.m_BuffLine != null && this.m_BuffLine.m_LightningBolt != null)
				{
					// The lightning bolt is enabled and its path list is emptied, so it starts
					// with no points.
					this.m_BuffLine.m_LightningBolt.enabled = true;
					this.m_BuffLine.m_LightningBolt.LightningPath.List.Clear();
				}
			}
			break;
		case NBuffType.JusticeProtect:
			// The target is healed by the caster's skill damage total, passed negated with the
			// Recover deal type. A total of zero or less skips the heal entirely, and this type
			// shows no popup.
			if (this.m_CastPlayer != null)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				if (adDamage + apDamage > 0)
				{
					this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(adDamage + apDamage), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
				}
			}
			break;
		case NBuffType.ThunderHammer:
			// Activated, it shows a DeBuff popup and spawns the act effect. Otherwise it only
			// spawns the begin effect. Both effects are parented to the ability's object and spawn
			// only when no init effect exists yet.
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else if (this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
			}
			break;
		case NBuffType.StarMarker:
			if (this.m_CastPlayer != null)
			{
				// The popup type compares the ability's player with the caster, not the stored
				// target used for arg. Without a caster, no popup is shown.
				if (this.m_Ability.m_Player.GetTeamFlag() == this.m_CastPlayer.GetTeamFlag())
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
				}
				else
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				}
			}
			break;
		case NBuffType.StarFragments:
		{
			// The HalleyComet lookup on the target passes false, while the lookup on the caster
			// below passes true, so two different instances can be found.
			NBuffInstance cometBuff = this.m_Ability.FindBuffInst(NBuffType.HalleyComet, false);
			if (cometBuff != null)
			{
				int maxOverlap = Mathf.FloorToInt(cometBuff.GetBuffOverlapCount());
				// The delta moves the target's comet count to one below the maximum. For example,
				// a maximum of 5 and a current count of 1 give 5 - (1 + 1) = 3, so the count
				// becomes 4.
				int overlapDelta = maxOverlap - (1 + cometBuff.OverlapCount);
				cometBuff.OverlapCount += overlapDelta;
				if (this.m_CastPlayer != null)
				{
					NBuffInstance casterCometBuff = this.m_CastPlayer.m_Ability.FindBuffInst(NBuffType.HalleyComet, true);
					if (casterCometBuff != null)
					{
						// The caster's comet count gets the same delta, clamped to 0..maximum. For
						// example, 2 + 3 = 5 stays 5, and 4 + 3 = 7 is clamped to 5.
						casterCometBuff.OverlapCount = Mathf.Clamp(casterCometBuff.OverlapCount + overlapDelta, 0, maxOverlap);
					}
				}
			}
			NBuffInstance markerBuff = this.m_Ability.FindBuffInst(NBuffType.StarMarker, false);
			if (markerBuff != null)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_CastPlayer != null)
				{
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_CastPlayer != null)
				{
					// The explosion damage is the skill total plus a percentage of it. For
					// example, a total of 200 at 50 percent gives 200 + floor(200 * 50 * 0.01) =
					// 300. The explosion applies to enemies at the target's position and is
					// spawned only when the target also carries a StarMarker buff.
					base.SpawnExplosion(this.m_CastPlayer, this.m_Ability.transform.position, true, adDamage + apDamage + Mathf.FloorToInt((float)(adDamage + apDamage) * this.GetBuffPersent() * 0.01f), NApplyType.Enemy, this.m_Ability.gameObject);
				}
			}
			break;
		}
		case NBuffType.HalleyComet:
			// Activated, it shows a Buff popup. Otherwise it shows a DeBuff popup and spawns the
			// begin effect once.
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			}
			else
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
				}
			}
			break;
		case NBuffType.DragonHealth:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.Dragonflame:
			// Activated, only the act effect is spawned. Otherwise an enemy-facing explosion is
			// spawned at the caster's own position, parented to the caster, with the caster's
			// skill damage.
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_CastPlayer != null)
				{
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_CastPlayer != null)
				{
					base.SpawnExplosion(this.m_CastPlayer, this.m_CastPlayer.transform.position, true, adDamage + apDamage, NApplyType.Enemy, this.m_CastPlayer.gameObject);
				}
			}
			break;
		case NBuffType.NebraSkySun:
		{
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			if (this.m_CastPlayer != null)
			{
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			}
			// The team explosion is placed at m_BuffPos and spawned only once per instance,
			// because m_InitExplosion is checked. A missing caster both zeroes the damage and
			// skips the spawn.
			if (this.m_InitExplosion == null && this.m_CastPlayer != null)
			{
				this.m_InitExplosion = base.SpawnExplosion(this.m_CastPlayer, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Team, this.m_Ability.gameObject);
			}
			break;
		}
		case NBuffType.NebraSkyMoon:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			}
			else if (this.m_InitExplosion == null && this.m_CastPlayer != null)
			{
				// Unlike the other explosions, this damage is the floored buff value and not skill
				// damage. For example, 87.6 becomes 87.
				this.m_InitExplosion = base.SpawnExplosion(this.m_CastPlayer, this.m_BuffPos, true, Mathf.FloorToInt(this.GetBuffValue()), NApplyType.Enemy, this.m_Ability.gameObject);
			}
			break;
		case NBuffType.DontBully:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_CastPlayer != null)
				{
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_InitExplosion == null && this.m_CastPlayer != null)
				{
					// The team explosion at m_BuffPos has no parent object, unlike NebraSkySun,
					// which parents it to the ability.
					this.m_InitExplosion = base.SpawnExplosion(this.m_CastPlayer, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Team, null);
				}
			}
			break;
		case NBuffType.PrismLight:
			if (this.m_CastPlayer != null)
			{
				// For an ally, the caster's damage total becomes a heal, with the begin effect and
				// a Buff popup. For an enemy, the damage is computed against this player and dealt
				// as ApDamage in the second amount slot, with the act effect and a DeBuff popup.
				if (this.m_CastPlayer.GetTeamFlag() == this.m_Ability.m_Player.GetTeamFlag())
				{
					int adDamage = 0;
					int apDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
					if (adDamage + apDamage > 0)
					{
						this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(adDamage + apDamage), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
					}
					if (this.m_InitEffect == null)
					{
						this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
					}
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
				}
				else
				{
					int adDamage = 0;
					int apDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
					if (adDamage + apDamage > 0)
					{
						this.m_Ability.m_Player.TakeDamage(NVitalDealType.ApDamage, 0, adDamage + apDamage, true, this.m_CastPlayer, this.m_BySkillInst, true);
					}
					if (this.m_InitEffect == null)
					{
						this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
					}
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				}
			}
			break;
		case NBuffType.DivinityProtect:
			if (this.m_CastPlayer != null)
			{
				// An ally is healed and gets the begin effect but no popup. An enemy is damaged
				// with the buff's own deal type, and m_ForceDelete is set so the buff is removed
				// right after this one-time hit.
				if (this.m_CastPlayer.GetTeamFlag() == this.m_Ability.m_Player.GetTeamFlag())
				{
					int adDamage = 0;
					int apDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
					if (adDamage + apDamage > 0)
					{
						this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(adDamage + apDamage), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
					}
					if (this.m_InitEffect == null)
					{
						this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
					}
				}
				else
				{
					int adDamage = 0;
					int apDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
					if (adDamage + apDamage > 0)
					{
						this.m_Ability.m_Player.TakeDamage(this.GetDealType(), 0, adDamage + apDamage, true, this.m_CastPlayer, this.m_BySkillInst, true);
					}
					this.m_ForceDelete = true;
				}
			}
			break;
		case NBuffType.DivinityWing:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.ReadBook:
			if (this.m_CastPlayer != null)
			{
				NBuffInstance writeBookBuff = this.m_CastPlayer.m_Ability.FindBuffInst(NBuffType.WriteBook, true);
				// The caster's activated WriteBook buff supplies a skill. That skill's target buff
				// is copied onto this player only when the skill exists, has target buff data, and
				// GetDeBuffEnableState allows it.
				if (writeBookBuff != null && writeBookBuff.BySkillInst != null && writeBookBuff.BySkillInst.m_SkillData.m_TarBuffData != null && this.m_Ability.GetDeBuffEnableState(this.m_CastPlayer, writeBookBuff.BuffActivate, writeBookBuff.BySkillInst.m_SkillData.m_TarBuffData, writeBookBuff.BySkillInst, true, 0, 0, false))
				{
					// The copy takes WriteBook's position, and its activate flag comes from
					// WriteBook's value being above 0.5. For example, 1.0 gives true and 0.5 gives
					// false.
					this.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, writeBookBuff.BySkillInst.m_SkillData.m_TarBuffData, writeBookBuff.BySkillInst, null, writeBookBuff.BuffPos, (writeBookBuff.BuffValue <= 0.5f) ? false : true, true);
				}
				// The begin effect spawns whenever a caster is present, whether or not a buff was
				// copied. The returned object is not stored.
				base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
			}
			break;
		case NBuffType.WriteBook:
			// WriteBook does no setup of its own; only base.BuffBegin runs for it.
			break;
		case NBuffType.BattleManual:
			if (this.m_CastPlayer != null && this.m_Ability.m_Player != null)
			{
				// The split on ally versus enemy chooses both the popup type and which effect path
				// is spawned: begin for allies, act for enemies.
				if (this.m_CastPlayer.GetTeamFlag() == this.m_Ability.m_Player.GetTeamFlag())
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
					if (this.m_InitEffect == null)
					{
						this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
					}
				}
				else
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
					if (this.m_InitEffect == null)
					{
						this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
					}
				}
			}
			break;
		case NBuffType.SurvivalInstint:
		{
			// The heal restores a percentage of the missing life. For example, a maximum of 1000,
			// current Hp 400 and 30 percent give floor(600 * 0.3) = 180. Mathf.Abs keeps the
			// amount non-negative even when Hp is above the maximum.
			int recoverAmount = Mathf.FloorToInt((float)Mathf.Abs(this.m_Ability.GetTotalLifeMax(null) - this.m_Ability.Hp) * this.GetBuffPersent() * 0.01f);
			// When recovery is blocked, the string overload of OnApplyBuff shows the localized
			// not-recover text with no buff data, and no heal is applied.
			if (this.m_Ability.GetRecoverEnableState(recoverAmount))
			{
				this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -recoverAmount, 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
			}
			else
			{
				NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), this.m_Ability.gameObject, null, recoverAmount, string.Empty);
			}
			break;
		}
		case NBuffType.Invalidation:
			if (this.m_Ability.m_Player != null && this.m_Ability.m_Player.m_Ai != null)
			{
				NSkillData baseSkill = this.m_Ability.m_Player.m_Ai.GetBaseSkill();
				// The popup appears only when the player's AI base skill targets by projectile.
				// Otherwise the buff stays on with no popup.
				if (baseSkill != null && baseSkill.m_TargetingType == NTargetingType.Projectile)
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
				}
			}
			break;
		case NBuffType.Injury:
			// The caster's position at the moment the buff begins is saved into m_BuffPos.
			this.m_BuffPos = this.m_CastPlayer.transform.position;
			break;
		case NBuffType.Cheerup:
			// Two popups are shown, one typed Buff and one typed DeBuff, both with the overlap
			// count.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.GofOfSavior:
			if (!this.m_BuffActivate)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				// Damage comes from the buffed player's own skill damage, not the caster's, and
				// that player is also the explosion's source.
				this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Team, null);
				}
				if (this.m_InitExplosion != null)
				{
					// The explosion is scaled uniformly by the buff value whenever it exists,
					// including one spawned by an earlier begin. For example, a value of 2 doubles
					// it on every axis.
					this.m_InitExplosion.transform.localScale = Vector3.one * this.GetBuffValue();
				}
			}
			break;
		case NBuffType.SummonChickin:
		{
			if (this.m_BuffActivate)
			{
				// An activated SummonChickin leaves the switch here, so only base.BuffBegin runs.
				break;
			}
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			if (this.m_InitExplosion == null)
			{
				// This explosion uses NApplyType.All, unlike the lantern types below, which use
				// Enemy.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, adDamage + apDamage, NApplyType.All, null);
			}
			break;
		}
		case NBuffType.LanternFirebird:
			// LanternFirebird and LanternDistortion run the same steps: activated spawns the act
			// effect, and otherwise an enemy explosion is spawned at m_BuffPos from the buffed
			// player's own skill damage.
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Enemy, null);
				}
			}
			break;
		case NBuffType.LanternDistortion:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Enemy, null);
				}
			}
			break;
		case NBuffType.AdUp:
		case NBuffType.AdSuckingTime:
		case NBuffType.ApSuckingTime:
		case NBuffType.AdApSuckingTime:
			// These types only show a Buff popup with an overlap count of 0.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.EnergyCharge:
			if (!this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				if (this.m_InitEffect != null)
				{
					// The offset is built in the object's local frame and then rotated into world
					// space. It is 0.2 sideways, its sign flipped by the caster's xNeg, 3 up and
					// 0.4 forward. For example, xNeg false gives a local offset of (-0.2, 3, 0.4).
					Vector3 offset = this.m_Ability.gameObject.transform.rotation * new Vector3(-0.2f * ((!this.m_CastPlayer.xNeg) ? 1f : -1f), 3f, 0.4f);
					this.m_InitEffect.transform.position = this.m_Ability.gameObject.transform.position + offset;
					// m_BuffPos records the effect's final world position, and the DeBuff popup
					// follows whether or not the effect spawned.
					this.m_BuffPos = this.m_InitEffect.transform.position;
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.ForceDoorOpen:
			if (!this.m_BuffActivate && this.m_InitEffect == null)
			{
				// This spawn passes true as the last argument, unlike most begin-effect spawns
				// here.
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, true);
			}
			break;
		case NBuffType.HuntingSpot:
			// The phase moves from 1 to 2 only once, so a later begin call does nothing. It stores
			// a height 2.5 above the player's current y in m_BuffValue, saves the start position,
			// and turns off the player's gravity.
			if (this.m_BuffPhase == 1)
			{
				this.m_BuffPhase = 2;
				this.m_BuffValue = this.m_Ability.m_Player.transform.position.y + 2.5f;
				this.m_BuffPos = this.m_Ability.m_Player.transform.position;
				this.m_Ability.m_Player.SetGravity(false);
			}
			break;
		case NBuffType.IH_AbsAdVein:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.SoulSprint:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.IN_SkillAttSpeedDn:
			if (this.m_BuffActivate)
			{
				// The overlap count passed to the popup is one more than the stored count, so a
				// stored 0 is shown as 1.
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount + 1, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IW_IgnoreBase:
			if (!this.m_BuffActivate)
			{
				// When not activated, these item buffs arm their cooldown by copying GetBuffCool
				// into m_ProcTimeSec. When activated, they show the popup instead.
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			else
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IR_ArmorRegiDn:
			if (!this.m_BuffActivate)
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			else
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IW_HealToMana:
		case NBuffType.IA_SkillDefeasance:
		case NBuffType.IA_Revive:
		case NBuffType.IA_AdaptedBaseAtt:
		case NBuffType.IA_AdaptedSkill:
		case NBuffType.IH_StaticReduce:
		case NBuffType.IS_IgnoreDebuff:
		case NBuffType.IR_LifeWellBaseAtt:
			// These types only arm the cooldown when not activated; activation needs no setup
			// here.
			if (!this.m_BuffActivate)
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.IA_Unbeatable:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					// The act effect is spawned with true as the last argument. Not activated,
					// only the cooldown is armed.
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, true);
				}
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.IW_BoostAtt:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					// The act effect is spawned without a parent, and the popup follows whether or
					// not it spawned.
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.AbsHealing:
		{
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			// The implicit bool test on the caster guards the damage call. The heal below runs
			// even without a caster, in which case the amount is 0.
			if (this.m_CastPlayer)
			{
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			}
			this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(adDamage + apDamage), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
			// The popup carries the heal amount itself, so the healed value is shown.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, adDamage + apDamage, NVitalDealType.Buff, string.Empty);
			break;
		}
		case NBuffType.Devil_Zombie:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.Devil_Shock:
			if (!this.m_BuffActivate)
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.Devil_Accelerate:
		case NBuffType.Devil_Rune:
			if (this.m_BuffActivate)
			{
				// These types pass a fixed count of 1 and the buff's own deal type, rather than
				// Buff or DeBuff.
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 1, this.GetDealType(), (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.Devil_Purification:
			if (this.m_BuffActivate && this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
			}
			break;
		case NBuffType.SoulFragments:
			if (!this.m_BuffActivate && this.m_InitEffect == null)
			{
				// The begin effect is spawned unparented. Its scale and world rotation are reset,
				// and its NBuffSoulFragments component is given the caster and the buffed player.
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				NBuffSoulFragments soulFragments = null;
				if (this.m_InitEffect != null)
				{
					// The transform is reset only when the spawn succeeded.
					this.m_InitEffect.transform.localScale = Vector3.one;
					this.m_InitEffect.transform.rotation = Quaternion.identity;
					soulFragments = this.m_InitEffect.GetComponent<NBuffSoulFragments>();
				}
				if (soulFragments != null)
				{
					soulFragments.InitSoulFragments(this.m_CastPlayer, this.m_Ability.m_Player);
				}
			}
			break;
		case NBuffType.SoulAura:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
			}
			else if (this.m_InitExplosion == null)
			{
				// When not activated, a zero-damage team explosion is spawned once at the player's
				// position.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, 0, NApplyType.Team, this.m_Ability.gameObject);
			}
			break;
		case NBuffType.SunnyDay:
		case NBuffType.HowToUseTeam:
			// The proc timer starts at a fixed 1, not at GetBuffCool.
			this.m_ProcTimeSec = 1f;
			break;
		case NBuffType.UesEffHeal:
		{
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			if (this.m_CastPlayer)
			{
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			}
			// Recovery is checked before healing. If it is blocked, the not-recover text is shown
			// with the amount, and the DeBuff popup after this runs on both paths.
			if (this.m_Ability.GetRecoverEnableState(adDamage + apDamage))
			{
				this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(adDamage + apDamage), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
			}
			else
			{
				NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), this.m_Ability.gameObject, this.m_BuffData, adDamage + apDamage, string.Empty);
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, adDamage + apDamage, NVitalDealType.DeBuff, string.Empty);
			break;
		}
		case NBuffType.SkeinOfProphecy:
			// The phase is set to 2 before the effect check. When no NBuffSkeinOfProphecy
			// component is found, including when the spawn failed, the buff is flagged for
			// deletion.
			this.m_BuffPhase = 2;
			if (this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
			}
			NBuffSkeinOfProphecy skeinOfProphecy = null;
			if (this.m_InitEffect != null)
			{
				skeinOfProphecy = this.m_InitEffect.GetComponent<NBuffSkeinOfProphecy>();
			}
			if (skeinOfProphecy != null)
			{
				skeinOfProphecy.InitSkeinOfProphecy(this);
			}
			else
			{
				this.m_ForceDelete = true;
			}
			break;
		case NBuffType.Betting:
			this.m_BuffPhase = 2;
			if (this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
			}
			NBuffBakara bakara = null;
			if (this.m_InitEffect != null)
			{
				bakara = this.m_InitEffect.GetComponent<NBuffBakara>();
			}
			// Betting keeps the buff only when the effect has an NBuffBakara component and a
			// caster exists; otherwise m_ForceDelete is set.
			if (bakara != null && this.m_CastPlayer != null)
			{
				bakara.InitBakara(this.m_Ability.m_Player.gameObject, this.m_CastPlayer.gameObject);
			}
			else
			{
				this.m_ForceDelete = true;
			}
			break;
		case NBuffType.FreeRun:
		{
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			// Unlike most cases, there is no null guard on m_InitExplosion, so each begin spawns a
			// new explosion and overwrites the stored one.
			this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, this.m_Ability.gameObject);
			break;
		}
		case NBuffType.DestroyEquip:
		{
			this.m_BuffPhase = 2;
			// The proc timer is set to the full buff time and the phase to 2 before the equipment
			// count decides whether the buff stays.
			this.m_ProcTimeSec = this.GetBuffTime();
			int equipCount = 0;
			if (this.m_Ability.m_Player.CardInst != null && this.m_Ability.m_Player.CardInst.EquipList != null)
			{
				for (int i = 0; i < this.m_Ability.m_Player.CardInst.EquipList.Count; i++)
				{
					// Null slots and DevilCrystal items are not counted. For example, slots
					// holding null, a DevilCrystal and one other item give a count of 1, which
					// keeps the buff.
					if (this.m_Ability.m_Player.CardInst.EquipList[i] != null && this.m_Ability.m_Player.CardInst.EquipList[i].ItemData.m_ItemType != NItemType.DevilCrystal)
					{
						equipCount++;
					}
				}
			}
			if (equipCount <= 0)
			{
				this.m_ForceDelete = true;
			}
			break;
		}
		case NBuffType.Suffocation:
			// The proc timer is reset to 0.
			this.m_ProcTimeSec = 0f;
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.BreakArmor:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.SuperStrength:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.SpeedSword86:
		{
			// Both the non-activated and the activated SpeedSword86 instances on this ability are
			// flagged for deletion and queued in RemoveList before FlushBuffInst runs. The
			// queueing is skipped when RemoveList is null, but the flag is still set.
			NBuffInstance speedSwordBuff = this.m_Ability.FindBuffInst(NBuffType.SpeedSword86, false);
			if (speedSwordBuff != null)
			{
				speedSwordBuff.ForceDelete = true;
				if (this.m_Ability.RemoveList != null)
				{
					this.m_Ability.RemoveList.Add(speedSwordBuff);
				}
			}
			NBuffInstance activeSpeedSwordBuff = this.m_Ability.FindBuffInst(NBuffType.SpeedSword86, true);
			if (activeSpeedSwordBuff != null)
			{
				activeSpeedSwordBuff.ForceDelete = true;
				if (this.m_Ability.RemoveList != null)
				{
					this.m_Ability.RemoveList.Add(activeSpeedSwordBuff);
				}
			}
			this.m_Ability.FlushBuffInst();
			if (!this.m_BuffActivate)
			{
				// After the flush, a non-activated SpeedSword86 becomes activated when the player
				// carries an ArmorOfGod buff.
				NBuffInstance armorOfGodBuff = this.m_Ability.FindBuffInst(NBuffType.ArmorOfGod, false);
				if (armorOfGodBuff != null)
				{
					this.m_BuffActivate = true;
				}
			}
			break;
		}
		case NBuffType.BoomerangShield:
			// Existing init effects are cleared before three new ones are spawned.
			base.ClearInitEffect();
			for (int j = 0; j < 3; j++)
			{
				GameObject effect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				if (effect != null)
				{
					if (this.m_InitEffectList == null)
					{
						this.m_InitEffectList = new List<GameObject>();
					}
					// Each effect's yaw comes from how many effects the list already holds, times
					// 120 degrees. With an empty list the three get 0, 120 and 240. If a spawn
					// fails, no entry is added, so the next success takes that slot's angle.
					effect.transform.rotation = Quaternion.Euler(0f, (float)this.m_InitEffectList.Count * 360f / 3f, 0f);
					this.m_InitEffectList.Add(effect);
				}
			}
			break;
		case NBuffType.AntiMagic86:
		{
			// Any activated AntiMagic86 instance on this ability is flagged for deletion before
			// the new effects are spawned.
			NBuffInstance activeAntiMagicBuff = this.m_Ability.FindBuffInst(NBuffType.AntiMagic86, true);
			if (activeAntiMagicBuff != null)
			{
				activeAntiMagicBuff.ForceDelete = true;
			}
			base.ClearInitEffect();
			NBuffInstance armorOfGodBuff = this.m_Ability.FindBuffInst(NBuffType.ArmorOfGod, false);
			for (int k = 0; k < 3; k++)
			{
				GameObject effect = null;
				// Without ArmorOfGod the begin effect path is used. With it, the act path is used
				// and the buff marks itself activated.
				if (armorOfGodBuff == null)
				{
					effect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				else
				{
					effect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
					this.m_BuffActivate = true;
				}
				if (effect != null)
				{
					if (this.m_InitEffectList == null)
					{
						this.m_InitEffectList = new List<GameObject>();
					}
					effect.transform.rotation = Quaternion.Euler(0f, (float)this.m_InitEffectList.Count * 360f / 3f, 0f);
					this.m_InitEffectList.Add(effect);
				}
			}
			break;
		}
		case NBuffType.LineOfLife:
			// Activated LineOfLife does nothing here.
			if (this.m_BuffActivate)
			{
			}
			else
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				if (this.m_InitSpawn == null)
				{
					// Two objects are spawned: the act effect stored in m_InitEffect and the begin
					// effect kept in m_InitSpawn. Only the begin effect is reset and moved to the
					// player.
					this.m_InitSpawn = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
				}
				if (this.m_InitSpawn != null)
				{
					this.m_InitSpawn.transform.localScale = Vector3.one;
					this.m_InitSpawn.transform.rotation = Quaternion.identity;
					this.m_InitSpawn.transform.position = this.m_Ability.m_Player.transform.position;
					this.m_BuffLine = this.m_InitSpawn.GetComponent<NBuffLine>();
					if (this.m_BuffLine)
					{
						// The line links the buffed player and the caster, in that order.
						this.m_BuffLine.AddPlayer(this.m_Ability.m_Player, false);
						this.m_BuffLine.AddPlayer(this.m_CastPlayer, false);
					}
					// The same buff is added to the caster with the activate flag true. This runs
					// only when the spawned line object exists.
					this.m_CastPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, null, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, true);
				}
			}
			break;
		case NBuffType.KnotsOfFate:
			if (this.m_BuffActivate)
			{
				// Activated, the buff shows a DeBuff popup and spawns the act effect on the
				// player.
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
			}
			else
			{
				if (this.m_InitEffect == null)
				{
					// Not activated, the begin effect is spawned unparented and its line is linked
					// to the caster.
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				if (this.m_InitEffect != null)
				{
					this.m_InitEffect.transform.localScale = Vector3.one;
					this.m_InitEffect.transform.localRotation = Quaternion.identity;
					this.m_BuffLine = this.m_InitEffect.GetComponent<NBuffLine>();
					if (this.m_BuffLine)
					{
						this.m_BuffLine.AddPlayer(this.m_CastPlayer, false);
					}
				}
				if (this.m_InitExplosion == null && this.m_BySkillInst != null && this.m_BySkillInst.m_SkillData != null)
				{
					// A zero-damage explosion is placed at m_BuffPos, using the causing skill's
					// apply type. It is skipped when no skill data is present.
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, 0, this.m_BySkillInst.m_SkillData.m_ApplyType, null);
				}
			}
			break;
		case NBuffType.YouthSteal:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
			}
			else
			{
				if (this.m_CastPlayer != null)
				{
					// Not activated, the buff is copied onto the caster with the activate flag
					// true and this player as target, so the copy takes the activated branch and
					// shows its Buff popup.
					this.m_CastPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, true);
				}
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
			}
			break;
		case NBuffType.SuckSoulFragment:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, this.m_OverlapCount, NVitalDealType.Buff, string.Empty);
			}
			else
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
			}
			break;
		case NBuffType.IS_HpConShield:
			if (this.m_BuffActivate)
			{
				// Activated, these types store GetBuffMax into m_BuffValue before spawning the
				// begin effect and showing a popup typed by the buff's own deal type.
				this.m_BuffValue = this.GetBuffMax();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, this.GetDealType(), (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.Devil_Blessing:
			if (this.m_BuffActivate)
			{
				this.m_BuffValue = this.GetBuffMax();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, this.GetDealType(), (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IW_SkillAttManaburn:
			if (!this.m_BuffActivate)
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.IN_SkillAttMeteo:
		case NBuffType.IN_SkillStealEquip:
			if (!this.m_BuffActivate)
			{
				// The cooldown is armed and a DeBuff popup is shown only when these item buffs are
				// not activated.
				this.m_ProcTimeSec = this.GetBuffCool();
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IN_SurvivalWill:
		case NBuffType.IN_LastCri:
		case NBuffType.Devil_Regeneration:
		case NBuffType.StrongWill:
			if (this.m_BuffActivate)
			{
				// The popup is shown only while the overlap count is 0, so a stacked re-begin does
				// not repeat it. The act effect is still guarded separately.
				if (this.m_OverlapCount == 0)
				{
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
				}
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
				}
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.WestWind:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.IN_Spirit:
		case NBuffType.IN_AttSpirit:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				// These spirit buffs use the plain item name as the prefix, without the "-" that
				// other item buffs append.
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? this.m_ByItemInst.GetItemName() : string.Empty);
			}
			break;
		case NBuffType.IW_SkillSilence:
		case NBuffType.IS_SkillAttBlind:
		case NBuffType.IN_ChainBall:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					// The act effect is parented to the player's own object and not the ability's.
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IS_Hermes:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IS_Pure:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IN_LastImmunity:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.Purification:
			if (this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			break;
		case NBuffType.IR_SkillRangeMana:
			if (this.m_BuffActivate)
			{
				// The buff's condition value is floored and added to mana. For example, 25.9 adds
				// 25. The popup shows that amount, and m_ForceDelete ends the buff after this
				// one-time grant.
				int manaGain = Mathf.FloorToInt(this.GetBuffCondition());
				this.m_Ability.Mana += manaGain;
				base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, manaGain, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
				this.m_ForceDelete = true;
			}
			break;
		case NBuffType.IH_RichVein:
		case NBuffType.IH_SkillPureRange:
		case NBuffType.IR_ApBoost:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IN_LastManaShield:
			if (this.m_BuffActivate)
			{
				// The shield equals a percentage of current mana, floored. For example, 600 mana
				// at 25 percent gives 150.
				this.m_BuffValue = Mathf.Floor((float)this.m_Ability.Mana * this.GetBuffPersent() * 0.01f);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.IW_RedIgnition:
		case NBuffType.IW_AngelShield:
		case NBuffType.IW_BloodShield:
		case NBuffType.IW_HpShield:
		case NBuffType.IH_RageShield:
			// The popup is shown only together with the first spawn of the begin effect, so a
			// later begin with an existing effect shows nothing.
			if (this.m_BuffActivate && this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IA_Sunflame:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					// As with the shield types above, the popup is shown only when the act effect
					// is first spawned.
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
				}
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.IW_Roa:
		case NBuffType.IW_DarkAx:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IH_Flame:
			if (!this.m_BuffActivate)
			{
				// Unlike most item buffs, the cooldown and a Buff popup are set when this buff is
				// not activated.
				this.m_ProcTimeSec = this.GetBuffCool();
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IW_Anger:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.DarkHeal:
			if (!this.m_BuffActivate)
			{
				// The heal is a percentage of the buff value. For example, a value of 400 at 25
				// percent gives 100. The team explosion carrying it is spawned from the caster at
				// the buffed player's position.
				int healAmount = Mathf.FloorToInt(this.GetBuffValue() * this.GetBuffPersent() * 0.01f);
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_CastPlayer, this.m_Ability.m_Player.transform.position, true, healAmount, NApplyType.Team, null);
				}
				if (this.m_CastPlayer != null)
				{
					// The buff is also added to the caster with the activate flag true, and a Buff
					// popup is shown on the caster's object.
					this.m_CastPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, null, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, true);
					NBuffInstance.OnApplyBuff(this, this.m_CastPlayer.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
				}
			}
			break;
		case NBuffType.DarkPlague:
		case NBuffType.DestructionWave:
			if (!this.m_BuffActivate)
			{
				if (this.m_CastPlayer != null)
				{
					if (this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.DestructionWave)
					{
						int adDamage = 0;
						int apDamage = 0;
						NVitalDealType skillDealType = NVitalDealType.None;
						this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
						// DestructionWave adds the caster's skill damage to a percentage of the
						// caster's maximum AP. For example, 100 + 500 * 20 * 0.01 = 200.
						// DarkPlague uses only the percentage part.
						this.m_BuffValue = (float)(adDamage + apDamage) + (float)this.m_CastPlayer.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f;
					}
					else
					{
						this.m_BuffValue = (float)this.m_CastPlayer.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f;
					}
				}
				if (this.m_InitExplosion == null)
				{
					// The explosion applies to all sides, and its damage is the buff value
					// truncated to int.
					this.m_InitExplosion = base.SpawnExplosion(this.m_CastPlayer, this.m_Ability.m_Player.transform.position, true, (int)this.m_BuffValue, NApplyType.All, null);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			}
			else if (this.m_CastPlayer != null)
			{
				// When activated, the buff value becomes the caster's full maximum AP.
				this.m_BuffValue = (float)this.m_CastPlayer.m_Ability.GetTotalApMax(null);
			}
			break;
		case NBuffType.Decompose:
		{
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			if (this.m_CastPlayer)
			{
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
			}
			if (this.m_InitExplosion == null)
			{
				// The explosion is sourced from the buffed player but uses the caster's skill
				// damage. It hits enemies of that player.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, null);
			}
			break;
		}
		case NBuffType.BloodCocoon:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.PurgeBufff:
			// Only players marked to be destroyed on death and with lifetime left are purged.
			// Their Hp is set to 0, they are disabled, and the buff removes itself. Other players
			// get nothing.
			if (this.m_Ability.m_Player.m_DestroyOnDeath && this.m_Ability.m_Player.LifeTime > 0f)
			{
				this.m_Ability.m_Player.m_Ability.Hp = 0L;
				this.m_Ability.m_Player.SetPlayerState(NPlayerState.Disable);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
				this.m_ForceDelete = true;
			}
			break;
		case NBuffType.MagicJail:
			// MagicJail ends summoned players the same way but shows its popup on every player.
			if (this.m_Ability.m_Player.m_DestroyOnDeath && this.m_Ability.m_Player.LifeTime > 0f)
			{
				this.m_Ability.m_Player.m_Ability.Hp = 0L;
				this.m_Ability.m_Player.SetPlayerState(NPlayerState.Disable);
				this.m_ForceDelete = true;
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.WildCard:
		{
			Vector3 spotPos = Vector3.zero;
			Quaternion spotRot = Quaternion.identity;
			NCardManager cardManager = null;
			// On the User team, this player is placed relative to the deck manager's players and
			// the enemy manager's spot for the current wave. Otherwise it uses the enemy manager's
			// players and the deck's spot for the previous wave index.
			if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
			{
				cardManager = NDeckManager.sm_Instance;
				spotPos = NEnemyManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex);
				spotRot = NEnemyManager.sm_Instance.GetSpotRot(NEnemyManager.sm_Instance.m_WaveIndex);
			}
			else
			{
				cardManager = NEnemyManager.sm_Instance;
				spotPos = NDeckManager.sm_Instance.GetSpotPos(NEnemyManager.sm_Instance.m_WaveIndex - 1);
				spotRot = NDeckManager.sm_Instance.GetSpotRot(NEnemyManager.sm_Instance.m_WaveIndex - 1);
			}
			if (cardManager != null)
			{
				List<NPlayer> playerListSort = cardManager.GetPlayerListSort(spotPos, false);
				if (playerListSort != null)
				{
					for (int l = 0; l < playerListSort.Count; l++)
					{
						NPlayer nearPlayer = playerListSort[l];
						if (nearPlayer != null)
						{
							// The first non-null player in the sorted list is chosen. This player
							// is moved one unit along the spot rotation's forward from that
							// player, snapped to the nav ground, and the loop stops there.
							Vector3 movePos = nearPlayer.transform.position + spotRot * Vector3.forward;
							this.m_Ability.m_Player.SetPosition(this.m_Ability.m_Player.AttachNavGround(movePos));
							break;
						}
					}
				}
			}
			break;
		}
		case NBuffType.WindShield:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.Heating:
			if (this.m_Ability.m_Player != null && this.m_Ability.m_Player.m_SkillInven.ActiveSkillInstList != null)
			{
				for (int m = 0; m < this.m_Ability.m_Player.m_SkillInven.ActiveSkillInstList.Count; m++)
				{
					NSkillInstance skillInst = this.m_Ability.m_Player.m_SkillInven.ActiveSkillInstList[m];
					// A skill that is already cooling restarts its cooldown progress from 0. A
					// ready skill with a positive cooldown is put into cooling with its full
					// cooldown. For example, a ready skill with an 8 second cooldown gets Cooling
					// true, CoolTime 8 and CoolProcTime 0.
					if (skillInst != null && skillInst.Cooling)
					{
						skillInst.CoolProcTime = 0f;
					}
					else if (skillInst != null)
					{
						// Null entries in the list are skipped.
						float skillCoolTime = skillInst.GetSkillCoolTime(this.m_Ability);
						if (skillCoolTime > 0f)
						{
							skillInst.Cooling = true;
							skillInst.CoolTime = skillCoolTime;
							skillInst.CoolProcTime = 0f;
						}
					}
				}
			}
			break;
		case NBuffType.CallOfIce:
			if (!this.m_BuffActivate)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_InitExplosion == null)
				{
					// Not activated, an explosion of the player's own skill damage hitting all
					// sides is spawned once, and the phase becomes 2.
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.All, null);
				}
				this.m_BuffPhase = 2;
			}
			else if (this.m_CastPlayer != null && this.m_CastPlayer.GetTeamFlag() == this.m_Ability.m_Player.GetTeamFlag())
			{
				// Activated, the phase becomes 2 when the caster is an ally and 3 otherwise,
				// including when there is no caster.
				this.m_BuffPhase = 2;
			}
			else
			{
				this.m_BuffPhase = 3;
			}
			break;
		case NBuffType.Stalactite:
			if (this.m_CastPlayer != null && this.m_CastPlayer.GetTeamFlag() != this.m_Ability.m_Player.GetTeamFlag())
			{
				// Only an enemy caster triggers this. The buff marks itself activated and deals
				// the damage computed against this player, AD in the first slot and AP in the
				// second.
				this.m_BuffActivate = true;
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				this.m_Ability.m_Player.TakeDamage(this.GetDealType(), adDamage, apDamage, true, this.m_CastPlayer, this.m_BySkillInst, true);
			}
			break;
		case NBuffType.RuneGate:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.Drunken:
		case NBuffType.Betrayal:
			if (this.m_Ability.m_Player != null && this.m_Ability.m_Player.m_Ai != null)
			{
				// The search flag is User for a player on the Enemy team and Enemy for any other
				// player.
				NTeamFlag teamFlag = NTeamFlag.Enemy;
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.Enemy)
				{
					teamFlag = NTeamFlag.User;
				}
				List<NPlayer> targets = new List<NPlayer>();
				this.m_Ability.m_Player.m_Ai.FindSkillApplyTarget(this.m_Ability.m_Player.m_Ai.GetBaseSkill(), targets, teamFlag, 1, 0f, null, false);
				// The attack state and the DeBuff popup are applied only when the search found at
				// least one target.
				if (targets.Count > 0)
				{
					this.m_Ability.m_Player.m_Ai.SetAiState_Attack(this.m_Ability.m_Player.m_Ai.GetBaseSkill(), targets);
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				}
			}
			break;
		case NBuffType.Snowstorm:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.Assault:
			if (this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			else
			{
				// Not activated, a zero-damage team explosion at m_BuffPos is turned to face the
				// player's direction.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, 0, NApplyType.Team, null);
				this.m_InitExplosion.transform.rotation = this.m_Ability.m_Player.transform.rotation;
			}
			break;
		case NBuffType.EnergyArrest:
		case NBuffType.JordanRiver:
		case NBuffType.MagneticArrest:
		case NBuffType.Surge:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				// Not activated, these arrest types spawn an enemy explosion at m_BuffPos from the
				// player's own skill damage, turned to the player's facing.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Enemy, null);
				this.m_InitExplosion.transform.rotation = this.m_Ability.m_Player.transform.rotation;
			}
			break;
		case NBuffType.StoneSkin:
			if (!this.m_BuffActivate)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			}
			break;
		case NBuffType.SandVortex:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.JeusThunder:
		{
			// The burn is a percentage of current mana. For example, 300 mana at 10 percent gives
			// 30. When it floors to 0, nothing else happens.
			int manaBurn = Mathf.FloorToInt(this.m_Ability.Mana * this.GetBuffPersent() * 0.01f);
			if (manaBurn > 0)
			{
				this.m_Ability.Mana -= manaBurn;
				int apDamage = manaBurn;
				int adDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				// The burn is also passed by value as the eighth argument. That value is read at
				// the call, so the call gets 30 for the 30 mana example, even though apDamage is
				// overwritten through out.
				this.m_CastPlayer.GetTotalSkillDamage(this.BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, apDamage, true);
				this.m_Ability.m_Player.TakeDamage(this.GetDealType(), 0, adDamage + apDamage, true, this.m_Ability.m_Player, this.m_BySkillInst, true);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, adDamage + apDamage, arg, string.Empty);
			}
			break;
		}
		case NBuffType.SpiderWeb:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				// Activated on a User-team player, the model is faded with shader recovery
				// skipped. On any other team, its model rendering is turned off instead.
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
				{
					this.m_Ability.m_Player.SkipRecoverShader = true;
					this.m_Ability.m_Player.SetFadeShader();
				}
				else
				{
					this.m_Ability.m_Player.SetRenderModel(false, false);
				}
			}
			else
			{
				// Not activated, the icon is hidden and a zero-damage team explosion is spawned at
				// the player.
				this.m_HideBuffIcon = true;
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, 0, NApplyType.Team, null);
			}
			break;
		case NBuffType.Nightmare:
			// The proc timer is a fixed 5 rather than the buff's cooldown.
			this.m_ProcTimeSec = 5f;
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.LightSword:
			this.m_HideBuffIcon = true;
			break;
		case NBuffType.HuntingTrap:
			if (this.m_BuffActivate)
			{
				// The stun order used here and in later cases is: stop any running synced skill,
				// clear the AI state, then play the stun animation.
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				this.m_Ability.m_Player.m_Ai.AniState_Stun(true);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			else
			{
				// Not activated, a zero-damage enemy explosion marks the trap at m_BuffPos.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, 0, NApplyType.Enemy, null);
			}
			break;
		case NBuffType.Referee:
			if (!this.m_BuffActivate)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					// Not activated, an enemy explosion from the player's own skill damage is
					// spawned once. Activated, only the DeBuff popup is shown.
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, null);
				}
			}
			else
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.Pollen:
			if (!this.m_BuffActivate)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, null);
				}
			}
			break;
		case NBuffType.IH_DeepBleed:
			if (this.m_BuffActivate)
			{
				// Activated, the bleed records the player's current position and resets its
				// accumulated value to 0.
				this.m_BuffPos = this.m_Ability.m_Player.transform.position;
				this.m_BuffValue = 0f;
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.FireWay:
			if (!this.m_BuffActivate)
			{
				// Not activated, the start position is recorded and the value is set to 1.
				// Activated, the act effect and a DeBuff popup are used.
				this.m_BuffPos = this.m_Ability.m_Player.transform.position;
				this.m_BuffValue = 1f;
			}
			else
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.SoulCrying:
		case NBuffType.Bleed:
			// SoulCrying and Bleed always record the start position and reset the value to 0
			// before their DeBuff popup.
			this.m_BuffPos = this.m_Ability.m_Player.transform.position;
			this.m_BuffValue = 0f;
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			break;
		case NBuffType.Anchor:
			if (!this.m_BuffActivate)
			{
				// Not activated, the player's actions are stopped, the act effect is attached, and
				// a DeBuff popup is shown.
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
				if (this.m_CastPlayer != null)
				{
					// The caster receives an activated copy targeting this player, with false as
					// the last argument, and the copy's icon is hidden.
					NBuffInstance casterBuff = this.m_CastPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, false);
					casterBuff.HideBuffIcon = true;
				}
			}
			else if (this.m_TargetPlayer != null && this.m_BuffPhase == 1)
			{
				// Activated, the first begin with a target in phase 1 moves to phase 2 and plays
				// the skill's second animation entry, when the list has at least two entries.
				this.m_BuffPhase = 2;
				if (this.BySkillData.m_MecanimList != null && 1 < this.BySkillData.m_MecanimList.Length)
				{
					this.m_Ability.m_Player.m_Ai.AniState_Skill(this.BySkillData.m_MecanimList[1]);
				}
			}
			break;
		case NBuffType.StarNest:
			if (this.m_BuffActivate)
			{
			}
			else
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					// Not activated, an enemy explosion from the player's own skill damage is
					// spawned once at m_BuffPos. Activated does nothing.
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				if (this.m_InitExplosion == null)
				{
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_BuffPos, true, adDamage + apDamage, NApplyType.Enemy, null);
				}
			}
			break;
		case NBuffType.MoonSkyDance:
			// MoonSkyDance shows its popup with the buff's own deal type.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, this.GetDealType(), string.Empty);
			break;
		case NBuffType.Devil_Ignition:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, this.GetDealType(), (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.KarmaOfFormerLife:
			if (this.m_CastPlayer != null)
			{
				NCardManager cardManager = null;
				// The card manager follows the caster's team, so the damage taken by that side
				// during the wave is the source.
				if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
				{
					cardManager = NDeckManager.sm_Instance;
				}
				else
				{
					cardManager = NEnemyManager.sm_Instance;
				}
				int reflectDamage = 0;
				if (cardManager != null)
				{
					reflectDamage = Mathf.FloorToInt(cardManager.WaveTotalDamage * this.GetBuffPersent() * 0.01f);
				}
				if (reflectDamage > 0)
				{
					// The reflected amount is a percentage of the wave's total damage, clamped to
					// the buff maximum. For example, 5000 at 10 percent gives 500, and a maximum
					// of 300 clamps it to 300. The clamped value is passed as the damage seed.
					int apDamage = Mathf.Clamp(reflectDamage, 0, (int)this.GetBuffMax());
					int adDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, apDamage, true);
					this.m_Ability.m_Player.TakeDamage(this.GetDealType(), 0, adDamage + apDamage, true, this.m_Ability.m_Player, this.m_BySkillInst, true);
					NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, adDamage + apDamage, arg, string.Empty);
				}
			}
			break;
		case NBuffType.MakeChild:
		{
			// The shrink scale is the card's base scale reduced by the percentage, kept between
			// 0.2 and the base. For example, a base of 1.0 at 30 percent gives 0.7, and at 90
			// percent 0.1 is raised to 0.2. The ultimate is also locked.
			float scale = Mathf.Clamp(this.m_Ability.m_Player.CardInst.CardData.m_Scale * (1f - this.GetBuffPersent() * 0.01f), 0.2f, this.m_Ability.m_Player.CardInst.CardData.m_Scale);
			this.m_Ability.m_Player.transform.localScale = new Vector3(scale, scale, scale);
			this.m_Ability.m_Player.m_Ai.LockUltimate = true;
			break;
		}
		case NBuffType.Giant:
			if (!this.m_BuffActivate)
			{
				// The growth scale is the base scale raised by the percentage, kept between the
				// base and 2. For example, a base of 1.2 at 50 percent gives 1.8, and at 100
				// percent 2.4 is capped at 2.
				float scale = Mathf.Clamp(this.m_Ability.m_Player.CardInst.CardData.m_Scale * (1f + this.GetBuffPersent() * 0.01f), this.m_Ability.m_Player.CardInst.CardData.m_Scale, 2f);
				this.m_Ability.m_Player.transform.localScale = new Vector3(scale, scale, scale);
				// The buff value, truncated to int, is healed when recovery is allowed. Otherwise
				// the not-recover text is shown. The enemy explosion from the player's own skill
				// damage is spawned in both cases.
				if (this.m_Ability.GetRecoverEnableState((int)this.GetBuffValue()))
				{
					this.m_Ability.m_Player.TakeDamage(NVitalDealType.Recover, -(int)this.GetBuffValue(), 0, true, this.m_CastPlayer, this.m_BySkillInst, true);
				}
				else
				{
					NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), this.m_Ability.gameObject, this.m_BuffData, (int)this.GetBuffValue(), string.Empty);
				}
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
				}
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, null);
			}
			break;
		case NBuffType.TimeControl:
			if (this.m_CastPlayer != null)
			{
				// TimeControl sets m_BuffActivate from the teams: true for an ally caster, false
				// for an enemy. The popup uses arg.
				if (this.m_CastPlayer.GetTeamFlag() == this.m_Ability.m_Player.GetTeamFlag())
				{
					this.m_BuffActivate = true;
				}
				else
				{
					this.m_BuffActivate = false;
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		case NBuffType.DivinityAngel:
			if (this.m_CastPlayer != null)
			{
				if (this.m_InitExplosion == null)
				{
					// A zero-damage explosion with apply type None is scaled by the buff value.
					// The same value also serves below as the radius around the caster.
					this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, 0, NApplyType.None, null);
				}
				if (this.m_InitExplosion != null)
				{
					this.m_InitExplosion.transform.localScale = Vector3.one * this.GetBuffValue();
				}
				NCardManager cardManager = null;
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
				{
					cardManager = NDeckManager.sm_Instance;
				}
				else
				{
					cardManager = NEnemyManager.sm_Instance;
				}
				if (cardManager != null)
				{
					for (int n = 0; n < cardManager.m_PlayerList.Count; n++)
					{
						NPlayerStateInfo stateInfo = cardManager.m_PlayerList[n];
						if (stateInfo != null)
						{
							NPlayer player = stateInfo.m_Player;
							// Every player on the buffed player's side within the buff-value
							// distance of the caster is handled. For example, a value of 5 reaches
							// players up to 5 units away.
							if (!(player == null) && (player.transform.position - this.m_CastPlayer.transform.position).magnitude <= this.GetBuffValue())
							{
								if (player.m_PlayerState == NPlayerState.Disable)
								{
									player.SetPlayerState(NPlayerState.Enable);
									player.SetRenderModel(true, false);
									player.SkipRecoverShader = false;
									player.RecoverShader();
									player.m_Ai.AniState_Death(false);
									player.m_SkillInven.ResetSkillCool();
									// A disabled player is revived. The first revive gives the
									// full buff maximum as Hp, and later revives give that maximum
									// times the condition percentage. For example, 2000 at 50
									// percent gives 1000. The revive count then goes up.
									if (player.m_ReviveCount > 0)
									{
										player.m_Ability.Hp = (long)Mathf.FloorToInt(this.GetBuffMax() * this.GetBuffCondition() * 0.01f);
									}
									else
									{
										player.m_Ability.Hp = (long)Mathf.FloorToInt(this.GetBuffMax());
									}
									player.m_ReviveCount++;
								}
								else if (player.m_Ability.GetRecoverEnableState(Mathf.FloorToInt(this.GetBuffMax())))
								{
									player.TakeDamage(NVitalDealType.Recover, 0, -Mathf.FloorToInt(this.GetBuffMax()), true, this.m_CastPlayer, this.m_BySkillInst, true);
								}
								else
								{
									NBuffInstance.OnApplyBuff(NUtil.Localize("Bf_NotRecover"), player.gameObject, this.m_BuffData, Mathf.FloorToInt(this.GetBuffMax()), string.Empty);
								}
								base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, player.gameObject, false);
							}
						}
					}
				}
			}
			break;
		case NBuffType.ThisIsDream:
		{
			NCardManager cardManager = null;
			if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
			{
				cardManager = NDeckManager.sm_Instance;
			}
			else
			{
				cardManager = NEnemyManager.sm_Instance;
			}
			if (cardManager != null)
			{
				// ratio is the buff percentage as a fraction. For example, 20 becomes 0.2.
				float ratio = this.GetBuffPersent() * 0.01f;
				for (int index = 0; index < cardManager.m_PlayerList.Count; index++)
				{
					NPlayerStateInfo stateInfo = cardManager.m_PlayerList[index];
					if (stateInfo != null)
					{
						NPlayer player = stateInfo.m_Player;
						if (!(player == null))
						{
							if (player.m_PlayerState == NPlayerState.Disable)
							{
								player.SetPlayerState(NPlayerState.Enable);
								player.SetRenderModel(true, false);
								player.SkipRecoverShader = false;
								player.RecoverShader();
								player.m_Ai.AniState_Death(false);
								player.m_SkillInven.ResetSkillCool();
								// A disabled player is revived. The first revive sets Hp and mana
								// from ratio, and later revives use the condition percentage
								// instead.
								if (player.m_ReviveCount > 0)
								{
									player.m_Ability.Hp = (long)Mathf.FloorToInt((float)player.m_Ability.GetTotalLifeMax(null) * this.GetBuffCondition() * 0.01f);
									player.m_Ability.Mana = Mathf.FloorToInt((float)player.m_Ability.GetTotalManaMax(null) * this.GetBuffCondition() * 0.01f);
								}
								else
								{
									player.m_Ability.Hp = (long)Mathf.FloorToInt((float)player.m_Ability.GetTotalLifeMax(null) * ratio);
									player.m_Ability.Mana = Mathf.FloorToInt((float)player.m_Ability.GetTotalManaMax(null) * ratio);
								}
								player.m_ReviveCount++;
							}
							else
							{
								// A living player gains a ratio of maximum life, added to current
								// Hp. For example, a maximum of 1000 at 20 percent adds 200.
								player.m_Ability.Hp += (long)Mathf.FloorToInt((float)player.m_Ability.GetTotalLifeMax(null) * ratio);
							}
						}
					}
				}
			}
			if (NDeckManager.sm_Instance != null)
			{
				// After the revives, both sides are moved back to their battle spots, the deck at
				// the current wave index and the enemies at the previous one.
				NDeckManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.User, NEnemyManager.sm_Instance.m_WaveIndex, true);
			}
			if (NEnemyManager.sm_Instance)
			{
				NEnemyManager.sm_Instance.DeckPlayerMoveToBattleSpot(NTeamFlag.Enemy, NEnemyManager.sm_Instance.m_WaveIndex - 1, true);
			}
			break;
		}
		case NBuffType.GazeOfFear:
			if (!this.m_BuffActivate)
			{
				// The percentage is treated as the full cone angle in degrees, so half of it
				// bounds each side. For example, 90 gives 45.
				float halfAngle = this.GetBuffPersent() / 2f;
				NCardManager cardManager = null;
				// The candidates come from the caster's opposing side.
				if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
				{
					cardManager = NEnemyManager.sm_Instance;
				}
				else
				{
					cardManager = NDeckManager.sm_Instance;
				}
				if (cardManager != null)
				{
					List<NPlayer> candidates = new List<NPlayer>();
					cardManager.SearchPlayer(false, false, this.m_Ability.transform.position, 0f, candidates, 0, null, false);
					Vector3 forward = this.m_Ability.transform.forward;
					Vector3 position = this.m_Ability.transform.position;
					for (int index = 0; index < candidates.Count; index++)
					{
						NPlayer candidate = candidates[index];
						if (!(candidate == null) && candidate.m_PlayerState == NPlayerState.Enable)
						{
							Vector3 direction = (candidate.transform.position - position).normalized;
							float dot = Vector3.Dot(direction, forward);
							// A positive dot product keeps only candidates in front of the
							// ability.
							if (dot > 0f)
							{
								bool inSight = false;
								// A dot within 0.01 of 1 counts as in sight without computing the
								// angle. Otherwise Acos gives radians and 57.29578 converts them
								// to degrees. For example, a dot of 0.8 gives about 36.9 degrees,
								// which is inside a 45 degree half angle.
								if (!NUtil.EqualFloat(dot, 1f, 0.01f))
								{
									float angle = Mathf.Acos(dot) * 57.29578f;
									if (halfAngle >= angle)
									{
										inSight = true;
									}
								}
								else
								{
									inSight = true;
								}
								if (inSight && candidate.m_Ability.GetDeBuffEnableState(this.m_CastPlayer, true, this.m_BuffData, this.m_BySkillInst, true, 0, 0, false))
								{
									// Each candidate in sight that accepts the debuff gets an
									// activated copy positioned at this ability.
									candidate.m_Ability.AddBuffInstance(this.m_CastPlayer, candidate, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, this.m_Ability.transform.position, true, true);
								}
							}
						}
					}
				}
				// The non-activated instance only hands out copies, so it hides its icon and flags
				// itself for deletion.
				this.m_HideBuffIcon = true;
				this.m_ForceDelete = true;
			}
			else
			{
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				// Activated, the player is frozen with animation speed 0 and a gray shader. The
				// damage is seeded with a percentage of the caster's maximum AP.
				this.m_Ability.m_Player.m_Ai.SetAniSacle(0f);
				this.m_Ability.m_Player.SetGrayShader();
				if (this.m_CastPlayer != null)
				{
					int apDamage = Mathf.FloorToInt((float)this.m_CastPlayer.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f);
					int adDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, apDamage, true);
					this.m_Ability.m_Player.TakeDamage(this.GetDealType(), adDamage, apDamage, true, this.m_Ability.m_Player, this.m_BySkillInst, true);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.ProvocationBase:
			if (this.m_BuffActivate)
			{
				List<NPlayer> targets = new List<NPlayer>();
				// The target list holds only the caster, so the player is forced to attack the
				// caster with its base skill.
				targets.Add(this.m_CastPlayer);
				this.m_Ability.m_Player.m_Ai.SetAiState_Attack(this.m_Ability.m_Player.m_Ai.GetBaseSkill(), targets);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		case NBuffType.Provocation:
		{
			List<NPlayer> targets = new List<NPlayer>();
			targets.Add(this.m_CastPlayer);
			this.m_Ability.m_Player.m_Ai.SetAiState_Attack(this.m_Ability.m_Player.m_Ai.GetBaseSkill(), targets);
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.Airbone:
			if (this.m_BuffPhase == 1)
			{
				// Phase 1 moves to 2 once. Synced skills and navigation are stopped and the AI
				// state is cleared.
				this.m_BuffPhase = 2;
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				if (this.m_Ability.m_Player.m_Ai.IsNavActive())
				{
					this.m_Ability.m_Player.m_Ai.NavStop(true);
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				// The buff value is the free-fall distance 9.81 * t * t / 2 for the buff time t.
				// For example, t = 1 gives 4.905. It is copied into m_BuffValue1.
				this.m_BuffValue = 9.81f * (float)this.m_BuffData.m_BuffTime * (float)this.m_BuffData.m_BuffTime / 2f;
				this.m_BuffValue1 = this.m_BuffValue;
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		case NBuffType.ForceJail:
			if (this.m_BuffPhase == 1)
			{
				this.m_BuffPhase = 2;
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				if (this.m_Ability.m_Player.m_Ai.IsNavActive())
				{
					this.m_Ability.m_Player.m_Ai.NavStop(true);
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				// Gravity is turned off, and m_BuffValue1 stores a height 2.5 above the player's
				// current y.
				this.m_Ability.m_Player.SetGravity(false);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
				this.m_BuffValue1 = this.m_Ability.m_Player.transform.position.y + 2.5f;
			}
			break;
		case NBuffType.LifeExtraction:
			if (this.m_CastPlayer != null)
			{
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		case NBuffType.SoulSteal:
		{
			List<NPlayer> targets = new List<NPlayer>();
			// The projectile targets are all players of the side opposing the buffed player,
			// filled by SetPlayerObjectList.
			switch (this.m_Ability.m_Player.GetTeamFlag())
			{
			case NTeamFlag.User:
				if (NEnemyManager.sm_Instance != null)
				{
					((NCardManager)NEnemyManager.sm_Instance).SetPlayerObjectList(ref targets, false, null);
				}
				break;
			case NTeamFlag.Enemy:
				if (NDeckManager.sm_Instance != null)
				{
					((NCardManager)NDeckManager.sm_Instance).SetPlayerObjectList(ref targets, false, null);
				}
				break;
			}
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			if (this.m_CastPlayer)
			{
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, 0, false);
			}
			// The stolen total is clamped to the buffed player's current Hp. For example, 800
			// damage on 500 Hp gives 500.
			float totalDamage = Mathf.Clamp((float)(adDamage + apDamage), 0f, (float)this.m_Ability.Hp);
			if (this.m_CastPlayer && totalDamage > 0f && targets.Count > 0)
			{
				// The total is split evenly across targets, once as a float and once truncated to
				// int. For example, 500 over 3 targets gives 166.67 and 166. The coroutine runs on
				// the ability, with 0.3 as the last argument.
				this.m_Ability.StartCoroutine(base.BuffBegin_SpawnProjectileCo(this.m_CastPlayer, this.m_Ability.m_Player.GetHitPosition(), this.m_BySkillInst, targets, totalDamage / (float)targets.Count, (int)(totalDamage / (float)targets.Count), NApplyType.None, 0.3f));
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.BloodLineSuck:
			if (this.m_BuffPhase == 1)
			{
				// The phase moves from 1 to 2, and the popup is shown on every begin.
				this.m_BuffPhase = 2;
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.GroundStrike:
		{
			// The buff data id is the rounded buff value. The found buff is added not activated
			// with its icon hidden, and only when the debuff is allowed.
			NBuffData strikeBuffData = NDataManager.sm_Instance.FindBuffData(Mathf.RoundToInt((float)this.m_BuffData.m_BuffValue));
			if (strikeBuffData != null && this.m_Ability.GetDeBuffEnableState(this.m_CastPlayer, false, strikeBuffData, this.m_BySkillInst, true, 0, 0, false))
			{
				NBuffInstance strikeBuff = this.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, strikeBuffData, this.m_BySkillInst, this.m_ByItemInst, this.m_Ability.transform.position, false, true);
				if (strikeBuff != null)
				{
					strikeBuff.HideBuffIcon = true;
				}
			}
			break;
		}
		case NBuffType.Sleep:
		case NBuffType.KissOfSnake:
		case NBuffType.Coma:
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			this.m_Ability.m_Player.m_Ai.AniState_Stun(true);
			// The buff value is the base value plus a percentage of the buffed player's own
			// maximum AP. For example, 100 + 400 * 10 * 0.01 = 140.
			this.m_BuffValue = this.GetBuffValue() + (float)this.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f;
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.StoneMaker:
		{
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			this.m_Ability.m_Player.m_Ai.SetAniSacle(0f);
			this.m_Ability.m_Player.SetGrayShader();
			if (this.m_CastPlayer != null)
			{
				// As with activated GazeOfFear, the player is frozen and grayed and takes damage
				// seeded with a percentage of the caster's maximum AP.
				int apDamage = Mathf.FloorToInt((float)this.m_CastPlayer.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f);
				int adDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, apDamage, true);
				this.m_Ability.m_Player.TakeDamage(this.GetDealType(), adDamage, apDamage, true, this.m_Ability.m_Player, this.m_BySkillInst, true);
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.IS_NorthGlacier:
			if (this.m_BuffActivate)
			{
				// Activated, the glacier freezes the player's animation and spawns the begin
				// effect on the player after the popup.
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				this.m_Ability.m_Player.m_Ai.SetAniSacle(0f);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
			}
			break;
		case NBuffType.IceJail:
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			// IceJail stops the player and sets its animation speed to 0, with no effect spawn.
			this.m_Ability.m_Player.m_Ai.SetAniSacle(0f);
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.IS_SkillAttKnock:
			if (this.m_BuffActivate)
			{
				// Activated, the knock stops the player and shows a popup. Not activated, only the
				// cooldown is armed.
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			else
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			break;
		case NBuffType.GlideAttker:
		case NBuffType.Taken:
		case NBuffType.KnockBackVerticality:
		case NBuffType.KnockBack:
			// These movement types only stop the player's synced skill and AI state before the
			// popup.
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.IW_KingSord:
			if (this.m_BuffActivate)
			{
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			else
			{
				// Not activated, the proc timer is a fixed 5.
				this.m_ProcTimeSec = 5f;
			}
			break;
		case NBuffType.IH_SkillAttStun:
			if (!this.m_BuffActivate)
			{
				this.m_ProcTimeSec = this.GetBuffCool();
			}
			else
			{
				// Activated, the stun follows the usual order, then spawns the act effect and
				// shows a DeBuff popup with the item prefix.
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				this.m_Ability.m_Player.m_Ai.AniState_Stun(true);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.StunPunch:
		case NBuffType.Stun:
		case NBuffType.AbsTimeStun:
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			this.m_Ability.m_Player.m_Ai.AniState_Stun(true);
			// These stun types show their popup typed Buff.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.WordShield:
		case NBuffType.WhiteShield:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.ShieldOfKing:
		case NBuffType.StormWindShield:
		case NBuffType.ShadowTent:
		case NBuffType.PrismShield:
		case NBuffType.ProtectionOfSpirit:
		case NBuffType.ForceShield:
		case NBuffType.ElasticShield:
		case NBuffType.Phaistos:
		case NBuffType.BlackShield:
			if (!this.m_BuffActivate)
			{
				// These shields store their maximum in m_BuffValue and show the popup only when
				// not activated.
				this.m_BuffValue = this.GetBuffMax();
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		case NBuffType.IA_HealAccumShield:
			if (this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.IN_RandShield:
			if (this.m_BuffActivate)
			{
				// Activated, the shield value is the buff maximum, and the begin effect is
				// parented to the player's object.
				this.m_BuffValue = this.GetBuffMax();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.BloodSuckShield:
		case NBuffType.AbsorptionExp:
			// Both values start at the buff maximum, and no popup is shown.
			this.m_BuffValue1 = (this.m_BuffValue = this.GetBuffMax());
			break;
		case NBuffType.Transfusion:
			this.m_BuffValue = this.GetBuffMax();
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.OnceBlade:
		{
			// The percentage becomes a probability. For example, 15 becomes 0.15, tested once per
			// begin.
			float chance = this.GetBuffPersent() * 0.01f;
			if (this.m_CastPlayer != null && this.m_Ability != null && this.m_Ability.GetDeBuffEnableState(this.m_CastPlayer, false, this.m_BuffData, this.m_BySkillInst, true, 0, 0, false) && NUtil.TestChance(chance))
			{
				// The damage equals m_TargetPlayer's current Hp truncated to int, passed in the AP
				// slot with false as the fourth argument.
				int killDamage = (int)this.m_TargetPlayer.m_Ability.Hp;
				int adDamage = 0;
				this.m_Ability.m_Player.TakeDamage(this.GetDealType(), adDamage, killDamage, false, this.m_CastPlayer, this.m_BySkillInst, true);
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		}
		case NBuffType.Convict:
		case NBuffType.KickMarker:
			if (this.m_TargetPlayer != null && this.m_Ability.m_Player.m_Ai.m_TargetList != null)
			{
				// The AI target list is replaced so it holds only m_TargetPlayer.
				this.m_Ability.m_Player.m_Ai.m_TargetList.Clear();
				this.m_Ability.m_Player.m_Ai.m_TargetList.Add(this.m_TargetPlayer);
			}
			if (this.m_BuffPhase == 1)
			{
				// Phase 1 moves to 2 once, stops navigation, and plays the skill's first animation
				// entry when one exists.
				this.m_BuffPhase = 2;
				this.m_Ability.m_Player.m_Ai.NavStop(true);
				if (this.BySkillData != null && this.BySkillData.m_MecanimList != null && 0 < this.BySkillData.m_MecanimList.Length)
				{
					this.m_Ability.m_Player.m_Ai.AniState_Skill(this.BySkillData.m_MecanimList[0]);
				}
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.DarkMarker:
		{
			// The original position is captured before any move, so the two players can swap
			// places. Each lands on the nav ground at the other's spot.
			Vector3 originalPos = this.m_Ability.m_Player.transform.position;
			if (this.m_CastPlayer != null)
			{
				this.m_Ability.m_Player.SetPosition(this.m_Ability.m_Player.AttachNavGround(this.m_CastPlayer.transform.position));
				this.m_CastPlayer.SetPosition(this.m_CastPlayer.AttachNavGround(originalPos));
			}
			if (this.m_CastPlayer != null && this.BySkillData.m_MecanimList != null && 1 < this.BySkillData.m_MecanimList.Length)
			{
				this.m_CastPlayer.m_Ai.AniState_Skill(this.BySkillData.m_MecanimList[1]);
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.AirBlade:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.BloodDrain:
		{
			float drainAmount = 0f;
			if (this.m_CastPlayer != null)
			{
				float drainRate = 1f;
				NBuffInstance spreadBuff = this.m_Ability.FindBuffInst(NBuffType.BloodSpread, false);
				if (spreadBuff != null)
				{
					// Each BloodSpread stack raises the rate. For example, 10 percent with an
					// overlap count of 2 gives 1 + 0.1 * 3 = 1.3.
					drainRate += spreadBuff.GetBuffPersent() * 0.01f * (float)(spreadBuff.OverlapCount + 1);
				}
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, this.m_Ability.m_Player, out adDamage, out apDamage, out skillDealType, proj, exp, 0, false);
				// The drain is the skill total times the rate times this buff's percentage. For
				// example, 200 * 1.3 * 0.5 = 130.
				drainAmount = (float)(adDamage + apDamage) * drainRate * this.GetBuffPersent() * 0.01f;
			}
			if (this.m_CastPlayer != null && drainAmount > 0f)
			{
				// The drain projectiles go to the buffed player's current AI target list.
				this.m_Ability.StartCoroutine(base.BuffBegin_SpawnProjectileCo(this.m_CastPlayer, this.m_Ability.m_Player.GetHitPosition(), this.m_BySkillInst, this.m_Ability.m_Player.m_Ai.m_TargetList, drainAmount, 0, NApplyType.None, 0.3f));
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.Polymorph:
			if (this.m_BuffPhase == 1)
			{
				// Phase 1 sets a fixed 2 second timer and moves to phase 2. If the model is
				// fading, its shader is restored first.
				this.m_ProcTimeSec = 2f;
				this.m_BuffPhase = 2;
				if (this.m_Ability.m_Player.FadeModelStep > 0)
				{
					this.m_Ability.m_Player.SkipRecoverShader = false;
					this.m_Ability.m_Player.RecoverShader();
				}
				if (this.m_Ability.m_Player.ModelObjList != null)
				{
					// The loop stops at the first active model. m_BuffValue1 takes that model's
					// card index only when it has an NPlayerModelInfo.
					foreach (GameObject modelObj in this.m_Ability.m_Player.ModelObjList)
					{
						if (modelObj.activeSelf)
						{
							NPlayerModelInfo modelInfo = modelObj.GetComponent<NPlayerModelInfo>();
							if (modelInfo != null)
							{
								this.m_BuffValue1 = (float)modelInfo.m_CardIndex;
							}
							break;
						}
					}
				}
				this.m_Ability.m_Player.SetRenderModel(false, false);
				NCardData newCardData = NDataManager.sm_Instance.FindCardData((int)(float)this.m_BuffData.m_BuffValue);
				if (newCardData != null)
				{
					// m_BuffValue holds the new card index, and the model load coroutine is kept
					// in m_Coroutine.
					this.m_BuffValue = (float)newCardData.m_CardIndex;
					this.m_Coroutine = this.m_Ability.m_Player.AppendModel(newCardData, true);
				}
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.ArmorOfGod:
		case NBuffType.SaberTiger:
			if (this.m_BuffPhase == 1)
			{
				this.m_BuffPhase = 2;
				if (this.m_Ability.m_Player.ModelObjList != null)
				{
					foreach (GameObject modelObj in this.m_Ability.m_Player.ModelObjList)
					{
						if (modelObj.activeSelf)
						{
							// Unlike Polymorph, the loop skips active models without
							// NPlayerModelInfo and stops at the first one that has it.
							NPlayerModelInfo modelInfo = modelObj.GetComponent<NPlayerModelInfo>();
							if (modelInfo != null)
							{
								this.m_BuffValue1 = (float)Mathf.RoundToInt((float)modelInfo.m_CardIndex);
								break;
							}
						}
					}
				}
				this.m_Ability.m_Player.SetRenderModel(false, true);
				this.m_Ability.m_Player.m_Ai.ReserveCancel();
				NCardData newCardData = NDataManager.sm_Instance.FindCardData(Mathf.RoundToInt((float)this.m_BuffData.m_BuffValue));
				if (newCardData != null)
				{
					NCardData prevCardData = this.m_Ability.m_Player.CardInst.CardData;
					this.m_BuffValue = (float)Mathf.RoundToInt((float)newCardData.m_CardIndex);
					this.m_Coroutine = this.m_Ability.m_Player.AppendModel(newCardData, true);
					// Good buffs are removed before the card and skills are rebuilt and added back
					// after BuildPlayerAbility, so they carry over to the new form.
					List<NBuffInstance> goodBuffList = this.m_Ability.m_Player.m_Ability.GetGoodBuffList();
					this.m_Ability.m_Player.m_Ability.RemoveBuffInstance(goodBuffList);
					long prevLifeMax = this.m_Ability.GetTotalLifeMax(null);
					this.m_Ability.m_Player.CardInst.CardData = newCardData;
					this.m_Ability.m_Player.CardInst.BuildSkillInstance(prevCardData);
					// The crystal skill is saved before BuildSkill and restored after it, and the
					// previous card index is pushed to the skill inventory.
					NSkillInstance crystalSkillInst = this.m_Ability.m_Player.m_SkillInven.CrystalSkillInst;
					this.m_Ability.m_Player.m_SkillInven.PushSkillInst(Mathf.RoundToInt(this.m_BuffValue1));
					this.m_Ability.m_Player.m_SkillInven.BuildSkill(this.m_Ability.m_Player.CardInst);
					this.m_Ability.m_Player.m_SkillInven.CrystalSkillInst = crystalSkillInst;
					this.m_Ability.m_Player.BuildPlayerAbility();
					if (goodBuffList != null && goodBuffList.Count > 0)
					{
						this.m_Ability.m_Player.m_Ability.BuffInstList.AddRange(goodBuffList);
					}
					long newLifeMax = this.m_Ability.GetTotalLifeMax(null);
					// Hp rises by any gain in maximum life. For example, a change from 3000 to
					// 4500 adds 1500. A lower maximum leaves Hp unchanged.
					if (newLifeMax - prevLifeMax > 0L)
					{
						this.m_Ability.Hp += newLifeMax - prevLifeMax;
					}
					if (NSceneGameRootGui.sm_Instance != null)
					{
						// The deck info GUI is rebuilt for the new card when the scene GUI exists.
						NDeckInfoGui deckInfoGui = NSceneGameRootGui.sm_Instance.FindDeckInfoGui(this.m_Ability.m_Player);
						if (deckInfoGui != null)
						{
							deckInfoGui.InitDeckInfoGui(this.m_Ability.m_Player);
						}
					}
				}
			}
			if (this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.ArmorOfGod)
			{
				// ArmorOfGod also activates any SpeedSword86 and AntiMagic86 buffs on this
				// ability.
				NBuffInstance speedSwordBuff = this.m_Ability.FindBuffInst(NBuffType.SpeedSword86, false);
				if (speedSwordBuff != null)
				{
					speedSwordBuff.BuffActivate = true;
				}
				NBuffInstance antiMagicBuff = this.m_Ability.FindBuffInst(NBuffType.AntiMagic86, false);
				if (antiMagicBuff != null)
				{
					if (antiMagicBuff.InitEffectList != null)
					{
						// The AntiMagic86 effects' rotations are saved before clearing. Act-path
						// effects are then spawned at the same rotations, so the orbit layout is
						// kept.
						List<Quaternion> rotations = new List<Quaternion>();
						for (int index = 0; index < antiMagicBuff.InitEffectList.Count; index++)
						{
							if (antiMagicBuff.InitEffectList[index] != null)
							{
								rotations.Add(antiMagicBuff.InitEffectList[index].transform.rotation);
							}
						}
						antiMagicBuff.ClearInitEffect();
						if (antiMagicBuff.InitEffectList != null && rotations.Count > 0)
						{
							for (int index = 0; index < rotations.Count; index++)
							{
								GameObject effect = base.SpawnBuffEffect((int)antiMagicBuff.BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
								if (effect != null)
								{
									effect.transform.rotation = rotations[index];
									antiMagicBuff.InitEffectList.Add(effect);
								}
							}
						}
					}
					antiMagicBuff.BuffActivate = true;
				}
			}
			break;
		case NBuffType.HeadButt:
		{
			// The buff data is looked up by a fixed id. It is added not activated with its icon
			// hidden, and only when the debuff is allowed.
			NBuffData headButtData = NDataManager.sm_Instance.FindBuffData(10001);
			if (headButtData != null && this.m_Ability.GetDeBuffEnableState(this.m_CastPlayer, false, headButtData, this.m_BySkillInst, true, 0, 0, false))
			{
				NBuffInstance headButtBuff = this.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, headButtData, this.m_BySkillInst, this.m_ByItemInst, this.m_Ability.transform.position, false, true);
				if (headButtBuff != null)
				{
					headButtBuff.HideBuffIcon = true;
				}
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		case NBuffType.IA_Fear:
			if (this.m_BuffActivate)
			{
				// Activated, the fear sets a fixed 2 second timer, stops the player and spawns the
				// act effect.
				this.m_ProcTimeSec = 2f;
				if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
				{
					this.m_Ability.m_Player.m_Ai.SyncStop();
				}
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.SkullFear:
			// SkullFear always uses a fixed 2 second timer, whatever the activation state.
			this.m_ProcTimeSec = 2f;
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.Revive:
			if (this.m_Ability.m_Player.m_PlayerState == NPlayerState.Disable)
			{
				this.m_Ability.m_Player.SetPlayerState(NPlayerState.Enable);
				this.m_Ability.m_Player.SetRenderModel(true, false);
				this.m_Ability.m_Player.SkipRecoverShader = false;
				this.m_Ability.m_Player.RecoverShader();
				this.m_Ability.m_Player.m_Ai.AniState_Death(false);
				this.m_Ability.m_Player.m_SkillInven.ResetSkillCool();
				// The first revive restores full Hp and mana. Later revives restore a percentage.
				// For example, a maximum of 2000 at 30 percent gives 600.
				if (this.m_Ability.m_Player.m_ReviveCount > 0)
				{
					this.m_Ability.Hp = (long)Mathf.FloorToInt((float)this.m_Ability.GetTotalLifeMax(null) * this.GetBuffPersent() * 0.01f);
					this.m_Ability.Mana = Mathf.FloorToInt((float)this.m_Ability.GetTotalManaMax(null) * this.GetBuffPersent() * 0.01f);
				}
				else
				{
					this.m_Ability.Hp = this.m_Ability.GetTotalLifeMax(null);
					this.m_Ability.Mana = this.m_Ability.GetTotalManaMax(null);
				}
				this.m_Ability.m_Player.m_ReviveCount++;
			}
			else
			{
				// A player that is not disabled is refilled to full Hp and mana.
				this.m_Ability.Hp = this.m_Ability.GetTotalLifeMax(null);
				this.m_Ability.Mana = this.m_Ability.GetTotalManaMax(null);
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.MentalExtracting:
			if (!this.m_BuffActivate)
			{
				NCardManager cardManager = null;
				NTeamFlag spawnTeam;
				// The clone spawns through the manager of the side opposing the buffed player,
				// with that side's team flag.
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
				{
					spawnTeam = NTeamFlag.Enemy;
					cardManager = NEnemyManager.sm_Instance;
				}
				else
				{
					spawnTeam = NTeamFlag.User;
					cardManager = NDeckManager.sm_Instance;
				}
				if (cardManager != null)
				{
					TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
					NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(stageTroopType);
					NCardInstance cardInst = new NCardInstance(this.m_Ability.m_Player.CardInst);
					// Random.Range with int bounds excludes the upper bound, so Card_Seq falls
					// between 1 and 99999999.
					cardInst.Card_Seq = (ulong)(1 + UnityEngine.Random.Range(0, 99999999));
					if (cardInst != null)
					{
						NPlayerStateInfo spawnInfo = cardManager.SpawnPlayer(cardInst, false, true, spawnTeam, stageTroopType, troopsNo);
						if (spawnInfo != null && spawnInfo.m_Player != null)
						{
							spawnInfo.m_Player.m_DestroyOnDeath = true;
							spawnInfo.m_Player.m_OwnerPlayer = this.m_CastPlayer;
							spawnInfo.m_Player.SetLifeTime(this.GetBuffTime());
							spawnInfo.m_Player.m_Ai.LockUltimate = true;
							if (this.m_CastPlayer != null)
							{
								spawnInfo.m_Player.SetPosition(this.m_CastPlayer.AttachNavGround(this.m_CastPlayer.transform.position + this.m_CastPlayer.transform.forward * 1.3f));
								spawnInfo.m_Player.transform.rotation = this.m_CastPlayer.transform.rotation;
							}
							cardManager.CreateDeckGauge(true, spawnInfo);
							spawnInfo.m_Player.SkipRecoverShader = true;
							spawnInfo.m_Player.SetFadeShader();
							spawnInfo.m_Player.SetRimColor(new Color(0f, 0f, 1f, 1f), false);
							// The clone's Hp is a percentage of the original's maximum life,
							// clamped to the buff maximum. For example, 5000 at 20 percent gives
							// 1000, and a maximum of 800 clamps it to 800.
							spawnInfo.m_Player.m_Ability.Hp = (long)Mathf.Clamp(Mathf.FloorToInt((float)this.m_Ability.GetTotalLifeMax(null) * this.GetBuffPersent() * 0.01f), 0, Mathf.FloorToInt(this.GetBuffMax()));
							spawnInfo.m_Player.m_Ability.AddBuffInstance(this.m_CastPlayer, this.m_Ability.m_Player, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, false);
							// The clone becomes m_TargetPlayer and its object is kept in
							// m_InitSpawn.
							this.m_TargetPlayer = spawnInfo.m_Player;
							this.m_InitSpawn = spawnInfo.m_Player.gameObject;
						}
					}
				}
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.m_Player.gameObject, false);
				}
			}
			break;
		case NBuffType.SoulHarvest:
			// Harvest works only when the caster's card group differs from the target's. Otherwise
			// the buff removes itself.
			if (this.m_CastPlayer != null && this.m_Ability.m_Player != null && this.m_CastPlayer.CardInst.m_CardData.m_CardGroup != this.m_Ability.m_Player.CardInst.m_CardData.m_CardGroup)
			{
				NCardManager cardManager = null;
				NTeamFlag spawnTeam;
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
				{
					spawnTeam = NTeamFlag.Enemy;
					cardManager = NEnemyManager.sm_Instance;
				}
				else
				{
					spawnTeam = NTeamFlag.User;
					cardManager = NDeckManager.sm_Instance;
				}
				if (cardManager != null)
				{
					TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
					NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(stageTroopType);
					NCardInstance cardInst = new NCardInstance(this.m_Ability.m_Player.CardInst);
					cardInst.Card_Seq = (ulong)(1 + UnityEngine.Random.Range(0, 99999999));
					if (cardInst != null)
					{
						NPlayerStateInfo spawnInfo = cardManager.SpawnPlayer(cardInst, false, true, spawnTeam, stageTroopType, troopsNo);
						if (spawnInfo != null && spawnInfo.m_Player != null)
						{
							spawnInfo.m_Player.m_DestroyOnDeath = true;
							spawnInfo.m_Player.m_OwnerPlayer = this.m_CastPlayer;
							spawnInfo.m_Player.SetLifeTime(this.GetBuffTime());
							spawnInfo.m_Player.m_Ai.LockUltimate = true;
							if (this.m_CastPlayer != null)
							{
								spawnInfo.m_Player.SetPosition(this.m_CastPlayer.AttachNavGround(this.m_CastPlayer.transform.position + this.m_CastPlayer.transform.forward * 1.3f));
								spawnInfo.m_Player.transform.rotation = this.m_CastPlayer.transform.rotation;
							}
							cardManager.CreateDeckGauge(true, spawnInfo);
							spawnInfo.m_Player.SkipRecoverShader = true;
							spawnInfo.m_Player.SetFadeShader();
							spawnInfo.m_Player.SetRimColor(new Color(0f, 0f, 1f, 1f), false);
							// The stolen Hp is a percentage of the target's current Hp, clamped to
							// the buff maximum. The clone receives it as Hp, and the target takes
							// the same amount as damage.
							int stolenHp = Mathf.Clamp(Mathf.FloorToInt((float)this.m_Ability.Hp * this.GetBuffPersent() * 0.01f), 0, (int)this.GetBuffMax());
							spawnInfo.m_Player.m_Ability.Hp = (long)stolenHp;
							this.m_Ability.m_Player.TakeDamage(this.GetDealType(), 0, stolenHp, true, this.m_CastPlayer, this.m_BySkillInst, true);
							this.m_TargetPlayer = spawnInfo.m_Player;
							this.m_InitSpawn = spawnInfo.m_Player.gameObject;
							if (this.m_InitEffect == null)
							{
								this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, spawnInfo.m_Player.gameObject, false);
							}
						}
					}
				}
			}
			else
			{
				this.m_ForceDelete = true;
			}
			break;
		case NBuffType.MirrorOfNightmare:
		{
			NCardManager cardManager = null;
			NTeamFlag spawnTeam;
			if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
			{
				spawnTeam = NTeamFlag.Enemy;
				cardManager = NEnemyManager.sm_Instance;
			}
			else
			{
				spawnTeam = NTeamFlag.User;
				cardManager = NDeckManager.sm_Instance;
			}
			bool alreadySpawned = false;
			if (cardManager != null)
			{
				for (int index = 0; index < cardManager.m_PlayerList.Count; index++)
				{
					NPlayerStateInfo stateInfo = cardManager.m_PlayerList[index];
					// A player on the opposing side with a nonzero lifetime and the same card
					// group counts as an existing mirror, and no new one is spawned.
					if (stateInfo != null && !(stateInfo.m_Player == null) && stateInfo.m_Player.LifeTime != 0f)
					{
						if (stateInfo.m_Player.CardInst.CardData.m_CardGroup == this.m_Ability.m_Player.CardInst.CardData.m_CardGroup)
						{
							alreadySpawned = true;
							break;
						}
					}
				}
			}
			if (cardManager != null && !alreadySpawned)
			{
				TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
				NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(stageTroopType);
				NCardInstance cardInst = new NCardInstance(this.m_Ability.m_Player.CardInst);
				cardInst.Card_Seq = (ulong)(1 + UnityEngine.Random.Range(0, 99999999));
				if (cardInst != null)
				{
					NPlayerStateInfo spawnInfo = cardManager.SpawnPlayer(cardInst, false, true, spawnTeam, stageTroopType, troopsNo);
					if (spawnInfo != null && spawnInfo.m_Player != null)
					{
						spawnInfo.m_Player.m_DestroyOnDeath = true;
						spawnInfo.m_Player.m_OwnerPlayer = this.m_CastPlayer;
						spawnInfo.m_Player.SetLifeTime(this.GetBuffTime());
						spawnInfo.m_Player.SetPosition(this.m_CastPlayer.AttachNavGround(this.m_BuffPos));
						if (this.m_CastPlayer)
						{
							spawnInfo.m_Player.transform.rotation = this.m_CastPlayer.transform.rotation;
						}
						else
						{
							spawnInfo.m_Player.transform.rotation = this.m_Ability.transform.rotation;
						}
						cardManager.CreateDeckGauge(true, spawnInfo);
						spawnInfo.m_Player.SetGrayShader();
						// The mirror copies the original's current Hp and mana and is grayed.
						spawnInfo.m_Player.m_Ability.Hp = this.m_Ability.Hp;
						spawnInfo.m_Player.m_Ability.Mana = this.m_Ability.Mana;
						List<NSkillInstance> activeSkillList = spawnInfo.m_Player.m_SkillInven.GetActiveSkillList();
						if (activeSkillList != null)
						{
							for (int skillIndex = 0; skillIndex < activeSkillList.Count; skillIndex++)
							{
								if (activeSkillList[skillIndex] != null && activeSkillList[skillIndex].m_SkillData != null)
								{
									NBuffType selfBuffType = NBuffType.None;
									NBuffType tarBuffType = NBuffType.None;
									if (activeSkillList[skillIndex].m_SkillData.m_SelfBuffData != null)
									{
										selfBuffType = activeSkillList[skillIndex].m_SkillData.m_SelfBuffData.m_BuffTypeData.m_BuffType;
									}
									if (activeSkillList[skillIndex].m_SkillData.m_TarBuffData != null)
									{
										tarBuffType = activeSkillList[skillIndex].m_SkillData.m_TarBuffData.m_BuffTypeData.m_BuffType;
									}
									bool isMirrorSkill = false;
									// Skills whose self or target buff is MirrorOfNightmare are
									// locked on the mirror.
									if (selfBuffType == NBuffType.MirrorOfNightmare || tarBuffType == NBuffType.MirrorOfNightmare)
									{
										isMirrorSkill = true;
									}
									if (isMirrorSkill)
									{
										spawnInfo.m_Player.m_Ai.SetLockSkillList(activeSkillList[skillIndex].m_SkillData.m_SkillIndex);
									}
								}
							}
						}
						List<NPlayer> targets = new List<NPlayer>();
						targets.Add(this.m_Ability.m_Player);
						// The mirror's only target is the original player.
						spawnInfo.m_Player.m_Ai.SetAiState_Attack(null, targets);
						this.m_TargetPlayer = spawnInfo.m_Player;
						this.m_InitSpawn = spawnInfo.m_Player.gameObject;
					}
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			}
			break;
		}
		case NBuffType.SummonRand:
		{
			NCardManager ownManager = null;
			NCardManager enemyManager = null;
			if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
			{
				ownManager = NDeckManager.sm_Instance;
				enemyManager = NEnemyManager.sm_Instance;
			}
			else
			{
				ownManager = NEnemyManager.sm_Instance;
				enemyManager = NDeckManager.sm_Instance;
			}
			if (ownManager != null && enemyManager != null)
			{
				TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
				NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(stageTroopType);
				NCardData cardData = null;
				// The copied card comes from a random player on the caster's opposing side, chosen
				// by the buffed player's card group.
				NPlayer playerRand = enemyManager.GetPlayerRand(this.m_Ability.m_Player.CardInst.CardData.m_CardGroup);
				if (playerRand != null)
				{
					cardData = playerRand.CardInst.m_CardData;
				}
				if (cardData != null)
				{
					NCardInstance cardInst = new NCardInstance(cardData);
					cardInst.Card_Seq = (ulong)(1 + UnityEngine.Random.Range(0, 99999999));
					// The summon's level is the source's level scaled by the percentage and
					// rounded. For example, 40 at 50 percent gives 20. Enhancement is copied too.
					cardInst.Level = Mathf.RoundToInt((float)playerRand.CardInst.Level * this.GetBuffPersent() * 0.01f);
					cardInst.SetEnchance(playerRand.CardInst.GetCardEnhance());
					NPlayerStateInfo spawnInfo = ownManager.SpawnPlayer(cardInst, false, true, this.m_CastPlayer.GetTeamFlag(), stageTroopType, troopsNo);
					if (spawnInfo != null && spawnInfo.m_Player != null)
					{
						spawnInfo.m_Player.m_DestroyOnDeath = true;
						spawnInfo.m_Player.m_OwnerPlayer = this.m_CastPlayer;
						spawnInfo.m_Player.SetLifeTime(this.GetBuffTime());
						spawnInfo.m_Player.SetPosition(this.m_CastPlayer.AttachNavGround(this.m_BuffPos));
						spawnInfo.m_Player.transform.rotation = this.m_CastPlayer.transform.rotation;
						ownManager.CreateDeckGauge(true, spawnInfo);
						this.m_TargetPlayer = spawnInfo.m_Player;
						this.m_InitSpawn = spawnInfo.m_Player.gameObject;
						if (this.m_InitEffect == null)
						{
							this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, spawnInfo.m_Player.gameObject, false);
						}
						// The source's equipment is copied onto the summon, and the abilities are
						// rebuilt to apply it.
						if (playerRand != null && playerRand.CardInst.EquipList != null)
						{
							for (int index = 0; index < playerRand.CardInst.EquipList.Count; index++)
							{
								if (playerRand.CardInst.EquipList[index] != null)
								{
									NItemInfo equipInfo = new NItemInfo(playerRand.CardInst.EquipList[index].BaseInfo);
									this.m_TargetPlayer.CardInst.EquipItem(equipInfo);
								}
							}
							this.m_TargetPlayer.CardInst.BuildEquipItem();
							this.m_TargetPlayer.BuildPlayerAbility();
						}
					}
				}
			}
			break;
		}
		case NBuffType.WormNest:
			if (!this.m_BuffActivate)
			{
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, null, false);
				}
				if (this.m_InitEffect != null)
				{
					// Not activated, the act effect is placed at m_BuffPos and a fixed 3 second
					// timer is set.
					this.m_InitEffect.transform.position = this.m_BuffPos;
				}
				this.m_ProcTimeSec = 3f;
			}
			break;
		case NBuffType.MakeAgo:
		case NBuffType.ShadowMarker:
		case NBuffType.SummonIfrit:
		case NBuffType.ConnectIfrit:
		case NBuffType.IllusionKnight:
		case NBuffType.GodOfWar:
		case NBuffType.IR_SkillAttZombie:
		{
			bool canSpawn = true;
			// IR_SkillAttZombie spawns only when activated and otherwise arms its cooldown. The
			// other types spawn only when not activated.
			if (this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.IR_SkillAttZombie)
			{
				if (!this.m_BuffActivate)
				{
					canSpawn = false;
					this.m_ProcTimeSec = this.GetBuffCool();
				}
			}
			else if (this.m_BuffActivate)
			{
				canSpawn = false;
			}
			if (canSpawn)
			{
				NCardManager cardManager = null;
				if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
				{
					cardManager = NDeckManager.sm_Instance;
				}
				else
				{
					cardManager = NEnemyManager.sm_Instance;
				}
				if (cardManager != null && NDataManager.sm_Instance != null)
				{
					TroopType stageTroopType = NSession.sm_Session.GetStageTroopType();
					NTroopsNo troopsNo = NCardTroopInven.sm_Instance.GetTroopsNo(stageTroopType);
					NCardData cardData = null;
					// A positive buff value picks the summon's card by its rounded id. Otherwise
					// the caster's own card is copied.
					if ((float)this.m_BuffData.m_BuffValue > 0f)
					{
						cardData = NDataManager.sm_Instance.FindCardData(Mathf.RoundToInt((float)this.m_BuffData.m_BuffValue));
					}
					else
					{
						cardData = this.m_CastPlayer.CardInst.CardData;
					}
					if (cardData != null)
					{
						NCardInstance cardInst = new NCardInstance(cardData);
						cardInst.Card_Seq = (ulong)(1 + UnityEngine.Random.Range(0, 99999999));
						cardInst.Level = Mathf.RoundToInt((float)this.m_CastPlayer.CardInst.Level * this.GetBuffPersent() * 0.01f);
						NPlayerStateInfo spawnInfo = cardManager.SpawnPlayer(cardInst, false, true, this.m_CastPlayer.GetTeamFlag(), stageTroopType, troopsNo);
						if (spawnInfo != null && spawnInfo.m_Player != null)
						{
							// A spawn point below the buffed player's height is raised to just
							// above it.
							if (this.m_BuffPos.y < this.m_Ability.m_Player.transform.position.y)
							{
								this.m_BuffPos.y = this.m_Ability.m_Player.transform.position.y + 0.01f;
							}
							spawnInfo.m_Player.m_DestroyOnDeath = true;
							spawnInfo.m_Player.m_OwnerPlayer = this.m_CastPlayer;
							// Activated summons live for the activation time, and others live for
							// the buff time. Skill attacks and the ultimate are locked.
							if (this.m_BuffActivate)
							{
								spawnInfo.m_Player.SetLifeTime(this.GetBuffActTime());
							}
							else
							{
								spawnInfo.m_Player.SetLifeTime(this.GetBuffTime());
							}
							spawnInfo.m_Player.m_Ai.LockSkillAttack = true;
							spawnInfo.m_Player.m_Ai.LockUltimate = true;
							spawnInfo.m_Player.SetPosition(this.m_CastPlayer.AttachNavGround(this.m_BuffPos));
							spawnInfo.m_Player.transform.rotation = this.m_CastPlayer.transform.rotation;
							cardManager.CreateDeckGauge(true, spawnInfo);
							this.m_TargetPlayer = spawnInfo.m_Player;
							this.m_InitSpawn = spawnInfo.m_Player.gameObject;
							base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, spawnInfo.m_Player.gameObject, true);
						}
					}
					else
					{
						// With no card data, m_TargetPlayer is cleared so the per-type setup below
						// is skipped.
						this.m_TargetPlayer = null;
					}
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
				if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.ShadowMarker)
				{
					// ShadowMarker summons are control- and shader-locked, get the caster's
					// equipment and enhancement, and start at full Hp and mana.
					this.m_TargetPlayer.m_Ai.LockControl = true;
					this.m_TargetPlayer.LockShader = true;
					if (this.m_CastPlayer.CardInst.EquipList != null)
					{
						for (int index = 0; index < this.m_CastPlayer.CardInst.EquipList.Count; index++)
						{
							if (this.m_CastPlayer.CardInst.EquipList[index] != null)
							{
								NItemInfo equipInfo = new NItemInfo(this.m_CastPlayer.CardInst.EquipList[index].BaseInfo);
								this.m_TargetPlayer.CardInst.EquipItem(equipInfo);
							}
						}
					}
					this.m_TargetPlayer.CardInst.SetEnchance(this.m_CastPlayer.CardInst.GetCardEnhance());
					this.m_TargetPlayer.CardInst.BuildEquipItem();
					this.m_TargetPlayer.BuildPlayerAbility();
					this.m_TargetPlayer.m_Ability.Hp = this.m_TargetPlayer.m_Ability.GetTotalLifeMax(null);
					this.m_TargetPlayer.m_Ability.Mana = this.m_TargetPlayer.m_Ability.GetTotalManaMax(null);
				}
				else if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.IllusionKnight)
				{
					// IllusionKnight sets the summon's lifetime to 0, unlocks skill attacks and
					// clears m_InitSpawn. It then copies the caster's equipment, deck slot,
					// enhancement and transcendence before filling Hp and mana.
					this.m_TargetPlayer.SetLifeTime(0f);
					this.m_TargetPlayer.m_Ai.LockSkillAttack = false;
					this.m_InitSpawn = null;
					if (this.m_CastPlayer.CardInst.EquipList != null)
					{
						for (int index = 0; index < this.m_CastPlayer.CardInst.EquipList.Count; index++)
						{
							if (this.m_CastPlayer.CardInst.EquipList[index] != null)
							{
								NItemInfo equipInfo = new NItemInfo(this.m_CastPlayer.CardInst.EquipList[index].BaseInfo);
								this.m_TargetPlayer.CardInst.EquipItem(equipInfo);
							}
						}
					}
					TroopType selectedTroopType = NCardTroopInven.sm_Instance.SelectedTroopType;
					NTroopsNo selectedTroopsNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
					this.m_TargetPlayer.CardInst.SetDeckSlotPos(selectedTroopType, selectedTroopsNo, this.m_CastPlayer.CardInst.GetDeckSlotPos(selectedTroopType));
					this.m_TargetPlayer.CardInst.SetEnchance(this.m_CastPlayer.CardInst.GetCardEnhance());
					this.m_TargetPlayer.CardInst.m_CardTranscendence = this.m_CastPlayer.CardInst.m_CardTranscendence;
					this.m_TargetPlayer.CardInst.BuildEquipItem();
					this.m_TargetPlayer.BuildPlayerAbility();
					this.m_TargetPlayer.m_Ability.Hp = this.m_TargetPlayer.m_Ability.GetTotalLifeMax(null);
					this.m_TargetPlayer.m_Ability.Mana = this.m_TargetPlayer.m_Ability.GetTotalManaMax(null);
				}
				else if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.GodOfWar)
				{
					// GodOfWar summons lose control, movement, collision and gravity and follow
					// this ability's object in position and rotation. They receive an activated
					// copy of the buff.
					this.m_TargetPlayer.m_Ai.LockControl = true;
					this.m_TargetPlayer.m_Ai.LockMove = true;
					this.m_TargetPlayer.SetCollider(false);
					this.m_TargetPlayer.SetGravity(false);
					this.m_TargetPlayer.m_UseGroundPlanInfo = false;
					NAttachParent attachParent = this.m_TargetPlayer.gameObject.AddComponent<NAttachParent>();
					if (attachParent != null)
					{
						attachParent.m_AttachObj = this.m_Ability.gameObject;
						attachParent.m_AttachPos = true;
						attachParent.m_AttachRot = true;
					}
					this.m_TargetPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, null, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, true);
				}
				else if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.SummonIfrit)
				{
					// SummonIfrit gives the summon an activated copy whose value is the buffed
					// player's skill damage total.
					NBuffInstance ifritBuff = this.m_TargetPlayer.m_Ability.AddBuffInstance(this.m_CastPlayer, null, this.m_BuffData, this.m_BySkillInst, this.m_ByItemInst, Vector3.zero, true, true);
					if (ifritBuff != null)
					{
						int adDamage = 0;
						int apDamage = 0;
						NVitalDealType skillDealType = NVitalDealType.None;
						this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, true);
						ifritBuff.BuffValue = (float)(adDamage + apDamage);
					}
				}
				else if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.ConnectIfrit)
				{
					// ConnectIfrit plays the end effect on the summon and links the buffed player
					// and the summon with a line effect.
					base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_EndBuffPath, this.m_TargetPlayer.gameObject, true);
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, this.m_Ability.gameObject, false);
					if (this.m_InitEffect != null)
					{
						this.m_InitEffect.transform.localScale = Vector3.one;
						this.m_InitEffect.transform.localRotation = Quaternion.identity;
						this.m_BuffLine = this.m_InitEffect.GetComponent<NBuffLine>();
						if (this.m_BuffLine != null)
						{
							this.m_BuffLine.AddPlayer(this.m_Ability.m_Player, false);
							this.m_BuffLine.AddPlayer(this.m_TargetPlayer, false);
						}
					}
				}
				if (this.m_TargetPlayer != null && this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.IR_SkillAttZombie)
				{
					// Zombie summons receive the caster's equipment and enhancement.
					if (this.m_CastPlayer.CardInst.EquipList != null)
					{
						for (int index = 0; index < this.m_CastPlayer.CardInst.EquipList.Count; index++)
						{
							if (this.m_CastPlayer.CardInst.EquipList[index] != null)
							{
								NItemInfo equipInfo = new NItemInfo(this.m_CastPlayer.CardInst.EquipList[index].BaseInfo);
								this.m_TargetPlayer.CardInst.EquipItem(equipInfo);
							}
						}
					}
					this.m_TargetPlayer.CardInst.SetEnchance(this.m_CastPlayer.CardInst.GetCardEnhance());
					this.m_TargetPlayer.CardInst.BuildEquipItem();
					this.m_TargetPlayer.BuildPlayerAbility();
				}
			}
			break;
		}
		case NBuffType.Projection:
			// The fade runs only when the NConstants instance exists. The popup is shown either
			// way.
			if (NConstants.sm_Instance)
			{
				this.m_Ability.m_Player.SkipRecoverShader = true;
				this.m_Ability.m_Player.SetFadeShader();
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.Buff, string.Empty);
			break;
		case NBuffType.SpaceBlade:
			break;
		case NBuffType.HideCritical:
			if (this.m_BuffPhase == 1)
			{
				// In phase 1 the player fades and its base attack is locked. The phase itself is
				// not advanced here.
				if (NConstants.sm_Instance)
				{
					this.m_Ability.m_Player.SkipRecoverShader = true;
					this.m_Ability.m_Player.SetFadeShader();
				}
				this.m_Ability.m_Player.m_Ai.LockBaseAttack = true;
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.Captivation:
		case NBuffType.Neurotoxin:
		case NBuffType.IW_MindControl:
		{
			bool applyControl = true;
			// IW_MindControl applies only when activated. The other two types always apply.
			if (this.m_BuffData.m_BuffTypeData.m_BuffType == NBuffType.IW_MindControl && !this.m_BuffActivate)
			{
				applyControl = false;
			}
			if (applyControl)
			{
				this.m_Ability.m_Player.m_Ai.m_TargetList.Clear();
				this.m_Ability.m_Player.m_Ai.SetAiState_None();
				NCardManager cardManager = null;
				if (this.m_Ability.m_Player.GetTeamFlag() == NTeamFlag.User)
				{
					cardManager = NEnemyManager.sm_Instance;
				}
				else
				{
					cardManager = NDeckManager.sm_Instance;
				}
				if (cardManager != null)
				{
					for (int index = 0; index < cardManager.m_PlayerList.Count; index++)
					{
						NPlayer enemy = cardManager.m_PlayerList[index].m_Player;
						if (!(enemy == null))
						{
							if (enemy.m_PlayerState == NPlayerState.Enable)
							{
								if (enemy.m_Ai.m_TargetList != null)
								{
									for (int targetIndex = 0; targetIndex < enemy.m_Ai.m_TargetList.Count; targetIndex++)
									{
										// Any enabled opposing player whose target list contains
										// the buffed player has its entire list cleared.
										if (enemy.m_Ai.m_TargetList[targetIndex] == this.m_Ability.m_Player)
										{
											enemy.m_Ai.m_TargetList.Clear();
											break;
										}
									}
								}
							}
						}
					}
				}
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
				if (this.m_InitEffect == null)
				{
					this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, this.m_Ability.gameObject, false);
				}
			}
			break;
		}
		case NBuffType.WaterJail:
			if (this.m_Ability.m_Player.m_Ai.IsSkillSync())
			{
				this.m_Ability.m_Player.m_Ai.SyncStop();
			}
			this.m_Ability.m_Player.m_Ai.SetAiState_None();
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.StarBlessing:
			if (this.m_CastPlayer != null && this.m_CastPlayer != this.m_Ability.m_Player)
			{
				// The cost is a percentage of the caster's maximum life. For example, 3000 at 10
				// percent gives 300. The buff proceeds only when the cost is below the caster's
				// current Hp.
				int hpCost = Mathf.FloorToInt((float)this.m_CastPlayer.m_Ability.GetTotalLifeMax(null) * this.GetBuffPersent() * 0.01f);
				if (hpCost < this.m_CastPlayer.m_Ability.Hp)
				{
					int adDamage = 0;
					int apDamage = 0;
					NVitalDealType skillDealType = NVitalDealType.None;
					this.m_CastPlayer.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, false);
					if (adDamage + apDamage > 0)
					{
						// The projectile flies mostly upward with a small random tilt in x and z,
						// normalized before building the rotation.
						Vector3 direction = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1f, UnityEngine.Random.Range(-0.1f, 0.1f));
						direction.Normalize();
						Quaternion lookRot = Quaternion.LookRotation(direction);
						NProjectile.SpawnProjectile(this.m_CastPlayer, this.m_Ability.m_Player, this.m_CastPlayer.GetHitPosition(), lookRot, Vector3.one, this.m_BySkillInst, Vector3.zero, null, NApplyType.Team, true, adDamage + apDamage, this.m_BuffData.m_BuffTypeData.m_BuffType);
					}
					// The caster pays the cost as AP damage with no source, and the popup on the
					// caster shows the cost.
					this.m_CastPlayer.TakeDamage(NVitalDealType.ApDamage, 0, hpCost, false, null, this.m_BySkillInst, true);
					NBuffInstance.OnApplyBuff(this, this.m_CastPlayer.gameObject, this.m_BuffData, hpCost, arg, string.Empty);
				}
			}
			break;
		case NBuffType.PollutionArea:
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.Assassination:
			if (this.m_BuffPhase == 1)
			{
				// The phase moves from 1 to 2, and the popup is shown on every begin.
				this.m_BuffPhase = 2;
			}
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		case NBuffType.Reload:
		{
			NCardManager cardManager = null;
			if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
			{
				cardManager = NDeckManager.sm_Instance;
			}
			else
			{
				cardManager = NEnemyManager.sm_Instance;
			}
			if (cardManager != null)
			{
				List<NPlayer> allies = new List<NPlayer>();
				// Every enabled ally found on the caster's side gets its cooling skills made ready
				// and gains a percentage of maximum mana. For example, 500 at 20 percent adds 100.
				cardManager.SearchPlayer(false, false, this.m_CastPlayer.transform.position, 0f, allies, 0, null, false);
				for (int index = 0; index < allies.Count; index++)
				{
					NPlayer ally = allies[index];
					if (!(ally == null) && ally.m_PlayerState == NPlayerState.Enable)
					{
						List<NSkillInstance> activeSkillInstList = ally.m_SkillInven.ActiveSkillInstList;
						if (activeSkillInstList != null)
						{
							for (int skillIndex = 0; skillIndex < activeSkillInstList.Count; skillIndex++)
							{
								if (activeSkillInstList[skillIndex] != null)
								{
									if (activeSkillInstList[skillIndex].Cooling)
									{
										activeSkillInstList[skillIndex].Cooling = false;
										activeSkillInstList[skillIndex].CoolTime = 0f;
									}
								}
							}
						}
						ally.m_Ability.Mana += Mathf.FloorToInt((float)ally.m_Ability.GetTotalManaMax(null) * this.GetBuffPersent() * 0.01f);
						base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_ActBuffPath, ally.gameObject, true);
						NBuffInstance.OnApplyBuff(this, ally.gameObject, this.m_BuffData, 0, arg, string.Empty);
					}
				}
			}
			// Reload is one-shot and always removes itself.
			this.m_ForceDelete = true;
			break;
		}
		case NBuffType.WhipOfPain:
		{
			if (this.m_InitEffect == null)
			{
				this.m_InitEffect = base.SpawnBuffEffect((int)this.m_BuffData.m_BuffTypeData.m_BeginBuffPath, null, false);
			}
			if (this.m_InitEffect != null)
			{
				this.m_InitEffect.transform.localScale = Vector3.one;
				this.m_InitEffect.transform.localRotation = Quaternion.identity;
				this.m_BuffLine = this.m_InitEffect.GetComponent<NBuffLine>();
			}
			NCardManager cardManager = null;
			if (this.m_CastPlayer.GetTeamFlag() == NTeamFlag.User)
			{
				cardManager = NEnemyManager.sm_Instance;
			}
			else
			{
				cardManager = NDeckManager.sm_Instance;
			}
			if (this.m_BuffLine != null && this.m_BuffLine.m_LightningBolt != null && cardManager != null && NCineConfig.sm_Instance != null)
			{
				GameObject spawnRoot = NCineConfig.sm_Instance.GetSpawnRoot(false);
				this.m_BuffLine.m_LightningBolt.enabled = true;
				this.m_BuffLine.m_LightningBolt.LightningPath.List.Clear();
				List<NPlayer> chain = new List<NPlayer>();
				// The chain is searched on the caster's opposing side, starting at the buffed
				// player. Players are added to the line only when the chain has more than one
				// member and a spawn root exists.
				cardManager.SearchPlayerChain(false, false, this.m_Ability.m_Player, 0f, chain, 0, null);
				if (chain.Count > 1 && spawnRoot != null)
				{
					for (int index = 0; index < chain.Count; index++)
					{
						this.m_BuffLine.AddPlayer(chain[index], false);
					}
				}
			}
			break;
		}
		case NBuffType.AngrySand:
		{
			// The bonus is a percentage of the buffed player's maximum AP, added to every
			// explosion of this case.
			int bonusDamage = Mathf.FloorToInt((float)this.m_Ability.GetTotalApMax(null) * this.GetBuffPersent() * 0.01f);
			int adDamage = 0;
			int apDamage = 0;
			NVitalDealType skillDealType = NVitalDealType.None;
			if (this.m_Ability.m_Player)
			{
				this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, null, out adDamage, out apDamage, out skillDealType, proj, exp, 0, false);
			}
			base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage + bonusDamage, NApplyType.Enemy, null);
			for (int index = 0; index < this.m_Ability.BuffInstList.Count; index++)
			{
				// Each MakeAgo buff is flagged for deletion and explodes at its summon's position.
				// For example, two MakeAgo summons give three explosions in total.
				if (this.m_Ability.BuffInstList[index].BuffData.GetBuffType() == NBuffType.MakeAgo)
				{
					this.m_Ability.BuffInstList[index].ForceDelete = true;
					if (this.m_Ability.BuffInstList[index].TargetPlayer != null)
					{
						base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.BuffInstList[index].TargetPlayer.transform.position, true, adDamage + apDamage + bonusDamage, NApplyType.Enemy, null);
					}
				}
			}
			break;
		}
		case NBuffType.HeavySnow:
		case NBuffType.FireRing:
			if (!this.m_BuffActivate)
			{
				int adDamage = 0;
				int apDamage = 0;
				NVitalDealType skillDealType = NVitalDealType.None;
				if (this.m_Ability.m_Player)
				{
					// Damage is computed against m_TargetPlayer, and a new explosion is spawned on
					// every begin.
					this.m_Ability.m_Player.GetTotalSkillDamage(this.m_BySkillInst, this.m_TargetPlayer, out adDamage, out apDamage, out skillDealType, proj, exp, 0, false);
				}
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, adDamage + apDamage, NApplyType.Enemy, null);
			}
			else
			{
				this.m_HideBuffIcon = true;
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, string.Empty);
			}
			break;
		case NBuffType.SandFog:
			if (!this.m_BuffActivate)
			{
				// Not activated, a zero-damage team explosion is spawned. Activated, only the icon
				// is hidden.
				this.m_InitExplosion = base.SpawnExplosion(this.m_Ability.m_Player, this.m_Ability.m_Player.transform.position, true, 0, NApplyType.Team, null);
			}
			else
			{
				this.m_HideBuffIcon = true;
			}
			break;
		case NBuffType.Devil_Curse:
			if (this.m_BuffActivate)
			{
				// Activated, a DeBuff popup with the item prefix is shown.
				NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, NVitalDealType.DeBuff, (this.m_ByItemInst != null) ? (this.m_ByItemInst.GetItemName() + "-") : string.Empty);
			}
			break;
		case NBuffType.SwordEnergyRelease:
			this.m_HideBuffIcon = true;
			break;
		default:
			// Any type without its own case only shows the popup typed by arg.
			NBuffInstance.OnApplyBuff(this, this.m_Ability.gameObject, this.m_BuffData, 0, arg, string.Empty);
			break;
		}
		// The base setup runs after the type-specific work, so it sees the fields each case set.
		base.BuffBegin(proj, exp);
	}
}
