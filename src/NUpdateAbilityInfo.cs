/*
 * 캐릭터의 능력치를 UI에 표시
 * 사용법: GuiEntites - Inventory - CharacterInfo - CharacterabilityArea
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one character's ability values in a set of NGUI labels and keeps them current while the
/// object is active. Assigning Ability, or the one-second timer in Update, calls StartUpdateGuiCo,
/// which runs UpdateGuiCo. UpdateGuiCo first resets every label through InitGui and then fills each
/// assigned label from the NAbilityBase getters. Most stats use three labels: a base value, a bonus
/// label that is filled only when the bonus is positive, and a total. The refresh also places a
/// highlight effect on the attribute marker that matches the character's job type, and a click
/// handler opens a help dialog.
/// </summary>
public class NUpdateAbilityInfo : NGuiBase
{
	private NAbilityBase m_Ability = null;						//정보를 표시할 캐릭터의 능력치
	/// <summary>
	/// Setting this refreshes the labels at once if the object is active, and restarts the
	/// one-second timer so the next timed refresh comes a full second later. If the object is
	/// inactive, nothing is drawn now; Update picks the new value up within a second once the
	/// object becomes active. Assigning null while active clears every label back to the InitGui
	/// defaults.
	/// </summary>
	public NAbilityBase Ability
	{
		get { return m_Ability; }

		set
		{
			m_Ability = value;
			// Unity will not start a coroutine on an inactive object, so the immediate refresh is
			// only tried when the object is active.
			if( gameObject.active )
			{
				m_ProcTime = 0f;
				StartUpdateGuiCo();
			}
		}
	}
	/// <summary>
	/// Unscaled seconds gathered since the last refresh. Update increases it each frame and the
	/// Ability setter resets it to zero.
	/// </summary>
	protected float		m_ProcTime = 0f;						//Gui를 갱신하는데 사용하는 시간

	public GameObject	m_AbilityHelp = null;					// 능력치 도움말 / 201411
	/// <summary>
	/// Only the HP and MP total labels use this flag; no other total reads it.
	/// </summary>
	public bool			m_IncludeCurrent = false;				// 최대치에 현재값을 포함시킬 것인지


	//Gui에 표시할 텍스트
	public UILabel TxName;
	/// <summary>
	/// Labels are null-checked before every write, so any of them can be left unassigned in the
	/// scene and that stat is skipped.
	/// </summary>
	public UILabel TxLevel;
	public UILabel TxEnhance;
	/// <summary>
	/// For each stat, the plain label holds the base value, the Add label holds the positive bonus,
	/// and the Total label holds the combined value.
	/// </summary>
	public UILabel TxHP;
	public UILabel TxHPAdd;
	public UILabel TxHPTotal;
	public UILabel TxMP;
	public UILabel TxMPAdd;
	public UILabel TxMPTotal;
	public UILabel TxAttack;
	public UILabel TxAttackAdd;
	public UILabel TxAttackTotal;
	public UILabel TxDefence;
	public UILabel TxDefenceAdd;
	public UILabel TxDefenceTotal;
	public UILabel TxMagicPower;
	public UILabel TxMagicPowerAdd;
	public UILabel TxMagicPowerTotal;
	public UILabel TxMagicReg;
	public UILabel TxMagicRegAdd;
	public UILabel TxMagicRegTotal;
	public UILabel m_TxCritical;
	public UILabel m_TxCriticalAdd;
	public UILabel m_TxCriticalTotal;
	public UILabel m_TxCriticalDamage;
	public UILabel m_TxCriticalDamageAdd;
	public UILabel m_TxCriticalDamageTotal;
	public UILabel m_TxPenetrate;
	public UILabel m_TxPenetrateAdd;
	public UILabel m_TxPenetrateTotal;
	public UILabel m_TxMagicPenetrate;
	public UILabel m_TxMagicPenetrateAdd;
	public UILabel m_TxMagicPenetrateTotal;
	public UILabel TxAttackSpeed;
	public UILabel TxAttackSpeedAdd;
	public UILabel TxAttackSpeedTotal;
	public UILabel TxDrain;
	public UILabel TxDrainAdd;
	public UILabel TxDrainTotal;
	public UILabel TxMagicDrain;
	public UILabel TxMagicDrainAdd;
	public UILabel TxMagicDrainTotal;
	public UILabel TxHpRegen;
	public UILabel TxHpRegenAdd;
	public UILabel TxHpRegenTotal;
	public UILabel TxMpRegen;
	public UILabel TxMpRegenAdd;
	public UILabel TxMpRegenTotal;
	public UILabel TxCoolTime;
	public UILabel TxCoolTimeAdd;
	public UILabel TxCoolTimeTotal;
	public UILabel TxStrong;
	public UILabel TxStrongAdd;
	public UILabel TxStrongTotal;
	public UILabel TxStr;
	public UILabel TxStrAdd;
	public UILabel TxStrTotal;
	public UILabel TxAgi;
	public UILabel TxAgiAdd;
	public UILabel TxAgiTotal;
	public UILabel TxInt;
	public UILabel TxIntAdd;
	public UILabel TxIntTotal;
	public UILabel TxVit;
	public UILabel TxVitAdd;
	public UILabel TxVitTotal;
	public UILabel m_TxSpeed;
	public UILabel m_TxSpeedAdd;
	public UILabel m_TxSpeedTotal;
	public UILabel m_TxCost;
	public UILabel m_TxCostAdd;
	public UILabel m_TxCostTotal;
	public UILabel m_TxRegistWater;
	public UILabel m_TxRegistWaterAdd;
	public UILabel m_TxRegistWaterTotal;
	public UILabel m_txRegistFire;
	public UILabel m_txRegistFireAdd;
	public UILabel m_txRegistFireTotal;
	public UILabel m_txRegistWind;
	public UILabel m_txRegistWindAdd;
	public UILabel m_txRegistWindTotal;
	public UILabel m_txRegistEarth;
	public UILabel m_txRegistEarthAdd;
	public UILabel m_txRegistEarthTotal;
	public UILabel m_txRegistDark;
	public UILabel m_txRegistDarkAdd;
	public UILabel m_txRegistDarkTotal;
	public UILabel m_txRegistLight;
	public UILabel m_txRegistLightAdd;
	public UILabel m_txRegistLightTotal;
	public UILabel m_txUltiOrder;
	public UILabel m_txUltiOrderAdd;
	public UILabel m_txUltiOrderTotal;
	/// <summary>
	/// Markers for the Str, Int and Agi attributes. The refresh picks one by job type and moves
	/// m_effAbilityPoint under it.
	/// </summary>
	public GameObject m_PointStr = null;
	public GameObject m_PointInt = null;
	public GameObject m_PointAgi = null;

	/// <summary>
	/// Highlight effect. InitGui hides it on every refresh, and it is shown again only when a
	/// marker exists for the character's job.
	/// </summary>
	public GameObject m_effAbilityPoint = null;
	
	/// <summary>
	/// 코루틴 갱신 시작
	/// </summary>
	public void StartUpdateGuiCo()
	{
		// Guards direct callers too, because Unity refuses to start a coroutine on an inactive
		// object.
		if( gameObject.active )
		{
			StartCoroutine( UpdateGuiCo() );
		}
	}

	/// <summary>
	/// 초기화
	/// </summary>
	private void InitGui()
	{
		
		// Resets every assigned label to its default before values are written. Name, level and
		// enhance become empty, base and total labels become "0", and Add labels become empty.
		// Because of this, an Add label whose bonus is not positive on this pass shows nothing
		// instead of old text.
		if( TxName )
		{
			TxName.text = string.Empty;
		}
		
		if( TxLevel )
		{
			TxLevel.text = string.Empty;
		}
		
		if( TxEnhance )
		{
			TxEnhance.text = string.Empty;
		}
		
		if( TxHP )
		{
			TxHP.text = "0";
		}
		
		if( TxHPAdd )
		{
			TxHPAdd.text = string.Empty;
		}
		
		if( TxMP )
		{
			TxMP.text = "0";
		}
		
		if( TxMPAdd )
		{
			TxMPAdd.text = string.Empty;
		}
		
		if( TxAttack )
		{
			TxAttack.text = "0";
		}
		
		if( TxAttackAdd )
		{
			TxAttackAdd.text = string.Empty;
		}

		if( TxDefence )
		{
			TxDefence.text = "0";
		}
		
		if( TxDefenceAdd )
		{
			TxDefenceAdd.text = string.Empty;
		}

		if( TxMagicPower )
		{
			TxMagicPower.text = "0";
		}
		
		if( TxMagicPowerAdd )
		{
			TxMagicPowerAdd.text = string.Empty;
		}

		if( TxMagicReg )
		{
			TxMagicReg.text = "0";
		}
		
		if( TxMagicRegAdd )
		{
			TxMagicRegAdd.text = string.Empty;
		}

		if( m_TxCritical )
		{
			m_TxCritical.text = "0";
		}
		
		if( m_TxCriticalAdd )
		{
			m_TxCriticalAdd.text = string.Empty;
		}

		if( m_TxCriticalDamage )
		{
			m_TxCriticalDamage.text = "0";
		}
		
		if( m_TxCriticalDamageAdd )
		{
			m_TxCriticalDamageAdd.text = string.Empty;
		}

		if( m_TxPenetrate )
		{
			m_TxPenetrate.text = "0";
		}
		
		if( m_TxPenetrateAdd )
		{
			m_TxPenetrateAdd.text = string.Empty;
		}

		if( m_TxMagicPenetrate )
		{
			m_TxMagicPenetrate.text = "0";
		}
		
		if( m_TxMagicPenetrateAdd )
		{
			m_TxMagicPenetrateAdd.text = string.Empty;
		}

		if( TxAttackSpeed )
		{
			TxAttackSpeed.text = "0";
		}
		
		if( TxAttackSpeedAdd )
		{
			TxAttackSpeedAdd.text = string.Empty;
		}

		if( TxDrain )
		{
			TxDrain.text = "0";
		}
		
		if( TxDrainAdd )
		{
			TxDrainAdd.text = string.Empty;
		}

		if( TxMagicDrain )
		{
			TxMagicDrain.text = "0";
		}
		
		if( TxMagicDrainAdd )
		{
			TxMagicDrainAdd.text = string.Empty;
		}

		if( TxHpRegen )
		{
			TxHpRegen.text = "0";
		}
		
		if( TxHpRegenAdd )
		{
			TxHpRegenAdd.text = string.Empty;
		}

		if( TxMpRegen )
		{
			TxMpRegen.text = "0";
		}
		
		if( TxMpRegenAdd )
		{
			TxMpRegenAdd.text = string.Empty;
		}

		if( TxCoolTime )
		{
			TxCoolTime.text = "0";
		}
		
		if( TxCoolTimeAdd )
		{
			TxCoolTimeAdd.text = string.Empty;
		}

		if( TxStrong )
		{
			TxStrong.text = "0";
		}
		
		if( TxStrongAdd )
		{
			TxStrongAdd.text = string.Empty;
		}

		if( TxStr )
		{
			TxStr.text = "0";
		}
		
		if( TxStrAdd )
		{
			TxStrAdd.text = string.Empty;
		}
		if( TxAgi )
		{
			TxAgi.text = "0";
		}
		
		if( TxAgiAdd )
		{
			TxAgiAdd.text = string.Empty;
		}
		
		if( TxInt )
		{
			TxInt.text = "0";
		}
		
		if( TxIntAdd )
		{
			TxIntAdd.text = string.Empty;
		}
		
		if( TxVit )
		{
			TxVit.text = "0";
		}
		
		if( TxVitAdd )
		{
			TxVitAdd.text = string.Empty;
		}
		
		if( m_TxSpeed )
		{
			m_TxSpeed.text = "0";
		}
		
		if( m_TxSpeedAdd )
		{
			m_TxSpeedAdd.text = string.Empty;
		}

		if( m_TxCost )
		{
			m_TxCost.text = "0";
		}
		
		if( m_TxCostAdd )
		{
			m_TxCostAdd.text = string.Empty;
		}
		
		if( TxHPTotal )
		{
			TxHPTotal.text = "0";
		}
		
		if( TxMPTotal )
		{
			TxMPTotal.text = "0";
		}
		
		if( TxAttackTotal )
		{
			TxAttackTotal.text = "0";
		}

		if( TxDefenceTotal )
		{
			TxDefenceTotal.text = "0";
		}

		if( TxMagicPowerTotal )
		{
			TxMagicPowerTotal.text = "0";
		}

		if( TxMagicRegTotal )
		{
			TxMagicRegTotal.text = "0";
		}

		if( m_TxCriticalTotal )
		{
			m_TxCriticalTotal.text = "0";
		}

		if( m_TxCriticalDamageTotal )
		{
			m_TxCriticalDamageTotal.text = "0";
		}

		if( m_TxPenetrateTotal )
		{
			m_TxPenetrateTotal.text = "0";
		}

		if( m_TxMagicPenetrateTotal )
		{
			m_TxMagicPenetrateTotal.text = "0";
		}

		if( TxAttackSpeedTotal )
		{
			TxAttackSpeedTotal.text = "0";
		}

		if( TxDrainTotal )
		{
			TxDrainTotal.text = "0";
		}

		if( TxMagicDrainTotal )
		{
			TxMagicDrainTotal.text = "0";
		}

		if( TxHpRegenTotal )
		{
			TxHpRegenTotal.text = "0";
		}

		if( TxMpRegenTotal )
		{
			TxMpRegenTotal.text = "0";
		}
		
		if( TxCoolTimeTotal )
		{
			TxCoolTimeTotal.text = "0";
		}
		
		if( TxStrongTotal )
		{
			TxStrongTotal.text = "0";
		}
		
		if( TxStrTotal )
		{
			TxStrTotal.text = "0";
		}
		
		if( TxAgiTotal )
		{
			TxAgiTotal.text = "0";
		}
		
		if( TxIntTotal )
		{
			TxIntTotal.text = "0";
		}
		
		if( TxVitTotal )
		{
			TxVitTotal.text = "0";
		}

		if( m_TxSpeedTotal )
		{
			m_TxSpeedTotal.text = "0";
		}

		if( m_TxCostTotal )
		{
			m_TxCostTotal.text = "0";
		}
		
		if( m_TxRegistWater )
		{
			m_TxRegistWater.text = "0";
		}
		
		if( m_TxRegistWaterAdd )
		{
			m_TxRegistWaterAdd.text = string.Empty;
		}
		
		if( m_TxRegistWaterTotal )
		{
			m_TxRegistWaterTotal.text = "0";
		}
		
		if( m_txRegistFire )
		{
			m_txRegistFire.text = "0";
		}
		
		if( m_txRegistFireAdd )
		{
			m_txRegistFireAdd.text = string.Empty;
		}
		
		if( m_txRegistFireTotal )
		{
			m_txRegistFireTotal.text = "0";
		}
		
		if( m_txRegistWind )
		{
			m_txRegistWind.text = "0";
		}
		
		if( m_txRegistWindAdd )
		{
			m_txRegistWindAdd.text = string.Empty;
		}
		
		if( m_txRegistWindTotal )
		{
			m_txRegistWindTotal.text = "0";
		}
		
		if( m_txRegistEarth )
		{
			m_txRegistEarth.text = "0";
		}
		
		if( m_txRegistEarthAdd )
		{
			m_txRegistEarthAdd.text = string.Empty;
		}
		
		if( m_txRegistEarthTotal )
		{
			m_txRegistEarthTotal.text = "0";
		}
		
		if( m_txRegistDark )
		{
			m_txRegistDark.text = "0";
		}
		
		if( m_txRegistDarkAdd )
		{
			m_txRegistDarkAdd.text = string.Empty;
		}
		
		if( m_txRegistDarkTotal )
		{
			m_txRegistDarkTotal.text = "0";
		}
		
		if( m_txRegistLight )
		{
			m_txRegistLight.text = "0";
		}
		
		if( m_txRegistLightAdd )
		{
			m_txRegistLightAdd.text = string.Empty;
		}
		
		if( m_txRegistLightTotal )
		{
			m_txRegistLightTotal.text = "0";
		}
		
		if( m_txUltiOrder )
		{
			m_txUltiOrder.text = "0";
		}
		
		if( m_txUltiOrderAdd )
		{
			m_txUltiOrderAdd.text = string.Empty;
		}
		
		if( m_txUltiOrderTotal )
		{
			m_txUltiOrderTotal.text = "0";
		}

		// Hidden here so that a job with no matching marker leaves the effect off after the
		// refresh.
		if( m_effAbilityPoint )
		{
			m_effAbilityPoint.SetActive( false );
		}
		

	}

	/// <summary>
	/// Update
	/// 1초에 한번씩 갱신
	/// </summary>
	void Update()
    {
		// Refreshes once per second of unscaled time, so the panel keeps updating even when
		// Time.timeScale is 0. For example, frames of 0.4s add up to 0.4, 0.8 and then 1.2, and
		// that third frame refreshes.
		if( m_Ability != null && gameObject.active )
		{
			m_ProcTime += Time.unscaledDeltaTime;
			if( m_ProcTime >= 1f )
			{
				// Reset to zero, not reduced by one second, so the leftover 0.2 from the example
				// above is dropped.
				m_ProcTime = 0;

				StartUpdateGuiCo();
			}
		}
    }

	/// <summary>
	/// GUI 갱신 코루틴
	/// </summary>
	private IEnumerator UpdateGuiCo()
	{
		// The coroutine has no yield before its end. The whole refresh therefore runs inside the
		// StartCoroutine call, in the same frame.
		InitGui();
		
		if( m_Ability != null )
		{
			// The name needs both m_Player and CardInst. If either is missing, the label keeps the
			// empty text from InitGui.
			if( TxName && m_Ability.m_Player != null && m_Ability.m_Player.CardInst != null )
			{
				TxName.text = m_Ability.m_Player.CardInst.CardData.GetCardNameNS();
			}
			
			if( TxLevel && m_Ability.m_Player != null )
			{
                // [FFA300] and [00ff00] are NGUI inline colour tags. With level 10 and enhance 3
                // this writes "[FFA300]Lv.10[00ff00]+3". With enhance 0 it writes only
                // "[FFA300]Lv.10". Without a CardInst the label stays empty.
                if(m_Ability.m_Player.CardInst != null && m_Ability.m_Player.CardInst.GetCardEnhance() > 0)
                {
                    TxLevel.text = string.Format("[FFA300]Lv.{0}" + "[00ff00]+{1}", m_Ability.m_Player.CardInst.Level, m_Ability.m_Player.CardInst.GetCardEnhance());
                }
                else if( m_Ability.m_Player.CardInst != null )
                {
                    TxLevel.text = string.Format("[FFA300]Lv.{0}", m_Ability.m_Player.CardInst.Level);
                }

                     
			}
			
			// The separate enhance label is filled only for a positive enhance value, and [ffffff]
			// switches the colour back after the number.
			if( TxEnhance && m_Ability.m_Player != null && m_Ability.m_Player.CardInst != null && m_Ability.m_Player.CardInst.GetCardEnhance() > 0)
			{
                TxEnhance.text = string.Format("[00ff00]+{0}[ffffff]", m_Ability.m_Player.CardInst.GetCardEnhance());

			}
			
			// The base value is formatted through NUtil.GetMoneyString. The same formatting is
			// used for the other main stats below.
			if( TxHP )
			{
				TxHP.text = NUtil.GetMoneyString( m_Ability.GetLifeMax().ToString() );
			}
			
			if( TxHPAdd )
			{
				// The Add getters take a base value and return it with bonuses applied, so the
				// bonus is the result minus the base. For example, a base of 100 and a result of
				// 120 show "+" followed by NUtil.RoundToStr of 20 with 2 passed as the digits. A
				// difference of zero or less leaves the label empty. The same pattern repeats for
				// each stat below.
				if( m_Ability.GetLifeAdd( null, m_Ability.GetLifeMax() ) - m_Ability.GetLifeMax() > 0 )
				{
					TxHPAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetLifeAdd( null, m_Ability.GetLifeMax() ) - m_Ability.GetLifeMax(), 2 );
				}
			}
			
			if( TxHPTotal )
			{
				if( m_IncludeCurrent )
				{
					// With m_IncludeCurrent set, this shows the current Hp, then a slash, then the
					// total, for example 50 and 120 give "50/120". Only the total goes through
					// GetMoneyString; the current value is written as is.
					TxHPTotal.text = string.Format( "{0}/{1}", m_Ability.Hp, NUtil.GetMoneyString( m_Ability.GetTotalLifeMax( null ).ToString() ) );
				}
				else
				{
					TxHPTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalLifeMax( null ).ToString() );
				}
			}

			if( TxMP )
			{
				TxMP.text = NUtil.GetMoneyString( m_Ability.GetManaMax().ToString() );
			}
			
			if( TxMPAdd )
			{
				if( m_Ability.GetManaAdd( null, m_Ability.GetManaMax() ) - m_Ability.GetManaMax() > 0 )
				{
					TxMPAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetManaAdd( null, m_Ability.GetManaMax() ) - m_Ability.GetManaMax(), 2 );
				}
			}
			
			if( TxMPTotal )
			{
				if( m_IncludeCurrent )
				{
					TxMPTotal.text = string.Format( "{0}/{1}", m_Ability.Mana, NUtil.GetMoneyString( m_Ability.GetTotalManaMax( null ).ToString() ) );
				}
				else
				{
					TxMPTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalManaMax( null ).ToString() );
				}
			}

			if( TxAttack )
			{
				TxAttack.text = NUtil.GetMoneyString( m_Ability.GetAdMax().ToString() );
			}
			
			if( TxAttackAdd )
			{
				if( m_Ability.GetAdAdd( null, m_Ability.GetAdMax() ) - m_Ability.GetAdMax() > 0 )
				{
					TxAttackAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetAdAdd( null, m_Ability.GetAdMax() ) - m_Ability.GetAdMax(), 2 );
				}
			}
			
			if( TxAttackTotal )
			{
				TxAttackTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalAdMax( null ).ToString() );
			}

			if( TxDefence )
			{
				TxDefence.text = NUtil.GetMoneyString( m_Ability.GetArmorMax().ToString() );
			}
			
			if( TxDefenceAdd )
			{
				if( m_Ability.GetArmorAdd( null, m_Ability.GetArmorMax() ) - m_Ability.GetArmorMax() > 0 )
				{
					TxDefenceAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetArmorAdd( null, m_Ability.GetArmorMax() ) - m_Ability.GetArmorMax(), 2 );
				}
			}
			
			if( TxDefenceTotal )
			{
				TxDefenceTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalArmorMax( null ).ToString() );
			}
			
			if( TxMagicPower )
			{
				TxMagicPower.text = NUtil.GetMoneyString( m_Ability.GetApMax().ToString() );
			}
			
			if( TxMagicPowerAdd )
			{
				if( m_Ability.GetApAdd( null, m_Ability.GetApMax() ) - m_Ability.GetApMax() > 0 )
				{
					TxMagicPowerAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetApAdd( null, m_Ability.GetApMax() ) - m_Ability.GetApMax(), 2 );
				}
			}
			
			if( TxMagicPowerTotal )
			{
				TxMagicPowerTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalApMax( null ).ToString() );
			}
			
			if( TxMagicReg )
			{
				TxMagicReg.text = NUtil.GetMoneyString( m_Ability.GetResistMax().ToString() );
			}
			
			if( TxMagicRegAdd )
			{
				if( m_Ability.GetResistAdd( null, m_Ability.GetResistMax() ) - m_Ability.GetResistMax() > 0 )
				{
					TxMagicRegAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistAdd( null, m_Ability.GetResistMax() ) - m_Ability.GetResistMax(), 2 );
				}
			}
			
			if( TxMagicRegTotal )
			{
				TxMagicRegTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalResistMax( null ).ToString() );
			}

            //치명타
			if( m_TxCritical )
			{
				// Chance values are passed through RoundToStr with 2 and then get a "%" sign
				// appended. The base, bonus and total all use this format.
				m_TxCritical.text = NUtil.RoundToStr( m_Ability.GetFatalChanceMax(), 2 ) + "%";
			}
			
			if( m_TxCriticalAdd )
			{
				if( m_Ability.GetFatalChanceAdd( null, m_Ability.GetFatalChanceMax() ) - m_Ability.GetFatalChanceMax() > 0f )
				{
					m_TxCriticalAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetFatalChanceAdd( null, m_Ability.GetFatalChanceMax() ) - m_Ability.GetFatalChanceMax(), 2 ) + "%";
				}
			}
			
			if( m_TxCriticalTotal )
			{
				m_TxCriticalTotal.text = NUtil.RoundToStr( m_Ability.GetTotalFatalChanceMax( null ), 2 ) + "%";
			}
			
			//치명타 피해
			if( m_TxCriticalDamage )
			{
				m_TxCriticalDamage.text = NUtil.RoundToStr( m_Ability.GetFatalDamagePersentMax(), 2 ) + "%";
			}
			
			if( m_TxCriticalDamageAdd )
			{
				if( m_Ability.GetFatalDamagePersentAdd( null, m_Ability.GetFatalDamagePersentMax() ) - m_Ability.GetFatalDamagePersentMax() > 0f )
				{
					m_TxCriticalDamageAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetFatalDamagePersentAdd( null, m_Ability.GetFatalDamagePersentMax() ) - m_Ability.GetFatalDamagePersentMax(), 2 ) + "%";
				}
			}
			
			if( m_TxCriticalDamageTotal )
			{
				m_TxCriticalDamageTotal.text = NUtil.RoundToStr( m_Ability.GetTotalFatalDamagePersentMax( null ), 2 ) + "%";
			}
			
			//물리 관통력
			if( m_TxPenetrate )
			{
				// Unlike the main stats, the penetration base and total are written with plain
				// ToString and not GetMoneyString.
				m_TxPenetrate.text = m_Ability.GetArmorPassMax().ToString();
			}
			
			if( m_TxPenetrateAdd )
			{
				if( m_Ability.GetArmorPassAdd( null, m_Ability.GetArmorPassMax() ) - m_Ability.GetArmorPassMax() > 0f )
				{
					m_TxPenetrateAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetArmorPassAdd( null, m_Ability.GetArmorPassMax() ) - m_Ability.GetArmorPassMax(), 2 );
				}
			}
			
			if( m_TxPenetrateTotal )
			{
				m_TxPenetrateTotal.text = m_Ability.GetTotalArmorPassMax( null ).ToString();
			}
			
			//마법 관통력
			if( m_TxMagicPenetrate )
			{
				m_TxMagicPenetrate.text = m_Ability.GetResistPassMax().ToString();
			}
			
			if( m_TxMagicPenetrateAdd )
			{
				if( m_Ability.GetResistPassAdd( null, m_Ability.GetResistPassMax() ) - m_Ability.GetResistPassMax() > 0f )
				{
					m_TxMagicPenetrateAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistPassAdd( null, m_Ability.GetResistPassMax() ) - m_Ability.GetResistPassMax(), 2 );
				}
			}
			
			if( m_TxMagicPenetrateTotal )
			{
				m_TxMagicPenetrateTotal.text = m_Ability.GetTotalResistPassMax( null ).ToString();
			}

			//공격 속도

			if( TxAttackSpeed )
			{
				// Shows the reciprocal of the attack-seconds value, rounded with 3. For example, a
				// GetAttSecMax of 0.8 is shown as 1.25.
				TxAttackSpeed.text = NUtil.RoundToStr( 1 / m_Ability.GetAttSecMax(), 3 );
			}
			
			// Here the Add getter is called with a base of 0, so its result is used directly as
			// the bonus. The label is filled whenever that result is nonzero, negative values
			// included.
			if( TxAttackSpeedAdd && m_Ability.GetAttSecAdd( null, 0 ) != 0 )
			{
				// The bonus is the displayed base times the bonus times 0.01, taken as an absolute
				// value. For example, a base of 0.8 and a bonus of -20 give 1.25 × -20 × 0.01 =
				// -0.25, which is shown as "+0.25".
				TxAttackSpeedAdd.text = "+" + NUtil.RoundToStr( Mathf.Abs( 1 / m_Ability.GetAttSecMax() * m_Ability.GetAttSecAdd( null, 0 ) * 0.01f ), 3 );
			}
			
			if( TxAttackSpeedTotal )
			{
				// The total is the reciprocal of the total attack seconds, like the base label.
				TxAttackSpeedTotal.text = NUtil.RoundToStr( 1 / m_Ability.GetTotalAttSecMax( null ), 3 );
			}

			//물리 흡혈

			if( TxDrain )
			{
				TxDrain.text = NUtil.RoundToStr( m_Ability.GetAdSuckingMax(), 2 ) + "%";
			}
			
			if( TxDrainAdd )
			{
				// The drain bonus uses a fixed base of 1 instead of the max value. A result of
				// 1.05 gives a difference of 0.05, shown as "+0.05%".
				if( m_Ability.GetAdSuckingAdd( null, 1f ) - 1f > 0f )
				{
					TxDrainAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetAdSuckingAdd( null, 1f ) - 1f, 2 ) + "%";
				}
			}
			
			if( TxDrainTotal )
			{
				TxDrainTotal.text = NUtil.RoundToStr( m_Ability.GetTotalAdSuckingMax( null ), 2 ) + "%";
			}

			//마법 흡혈

			if( TxMagicDrain )
			{
				TxMagicDrain.text = NUtil.RoundToStr( m_Ability.GetApSuckingMax(), 2 ) + "%";
			}
			
			if( TxMagicDrainAdd )
			{
				if( m_Ability.GetApSuckingAdd( null, 1f ) - 1f > 0f )
				{
					TxMagicDrainAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetApSuckingAdd( null, 1f ) - 1f, 2 ) + "%";
				}
			}
			
			if( TxMagicDrainTotal )
			{
				TxMagicDrainTotal.text = NUtil.RoundToStr( m_Ability.GetTotalApSuckingMax( null ), 2 ) + "%";
			}

			//현 HP 회복력

			if( TxHpRegen )
			{
				TxHpRegen.text = NUtil.RoundToStr( m_Ability.GetRegenLifeMax(), 2 );
			}
			
			if( TxHpRegenAdd )
			{
				// The regen base is rounded to 2 places with NUtil.Round before it is passed in,
				// and the same rounded value is subtracted. The bonus is measured against the
				// figure the base label displays.
				if( m_Ability.GetRegenLifeAdd( null, NUtil.Round( m_Ability.GetRegenLifeMax(), 2 ) ) - NUtil.Round( m_Ability.GetRegenLifeMax(), 2 ) > 0f )
				{
					TxHpRegenAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetRegenLifeAdd( null, NUtil.Round( m_Ability.GetRegenLifeMax(), 2 ) ) - NUtil.Round( m_Ability.GetRegenLifeMax(), 2 ), 2 );
				}
			}
			
			if( TxHpRegenTotal )
			{
				TxHpRegenTotal.text = NUtil.RoundToStr( m_Ability.GetTotalRegenLifeMax( null ), 2 );
			}

			//현 MP 회복력

			if( TxMpRegen )
			{
				TxMpRegen.text = NUtil.RoundToStr( m_Ability.GetRegenManaMax(), 2 );
			}
			
			if( TxMpRegenAdd )
			{
				if( m_Ability.GetRegenManaAdd( null, NUtil.Round( m_Ability.GetRegenManaMax(), 2 ) ) - NUtil.Round( m_Ability.GetRegenManaMax(), 2 ) > 0f )
				{
					TxMpRegenAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetRegenManaAdd( null, NUtil.Round( m_Ability.GetRegenManaMax(), 2 ) ) - NUtil.Round( m_Ability.GetRegenManaMax(), 2 ), 2 );
				}
			}
			
			if( TxMpRegenTotal )
			{
				TxMpRegenTotal.text = NUtil.RoundToStr( m_Ability.GetTotalRegenManaMax( null ), 2 );
			}

			//쿨타임

			if( TxCoolTime )
			{
				TxCoolTime.text = NUtil.RoundToStr( m_Ability.GetCoolingMax(), 2 ) + "%";
			}
			
			if( TxCoolTimeAdd )
			{
				// The cooling bonus uses a base of 1 and scales the difference by 100. A result of
				// 1.1 is shown as "+10%".
				if( m_Ability.GetCoolingAdd( null, 1 ) - 1 > 0 )
				{
					TxCoolTimeAdd.text = "+" + NUtil.RoundToStr( (m_Ability.GetCoolingAdd( null, 1 ) - 1) * 100f, 2 ) + "%";
				}
			}
			
			if( TxCoolTimeTotal )
			{
				TxCoolTimeTotal.text = NUtil.RoundToStr( m_Ability.GetTotalCoolingMax( null ), 2 ) + "%";
			}

			//피해 보너스

			if( TxStrong )
			{
				TxStrong.text = NUtil.RoundToStr( m_Ability.GetStrongMax(), 2 ) + "%";
			}
			
			if( TxStrongAdd )
			{
				// The same base of 1 is used here, but the difference is written without scaling.
				// A result of 1.2 is shown as "+0.2%".
				if( m_Ability.GetStrongAdd( null, 1 ) - 1 > 0 )
				{
					TxStrongAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetStrongAdd( null, 1 ) - 1, 2 ) + "%";
				}
			}
			
			if( TxStrongTotal )
			{
				TxStrongTotal.text = NUtil.RoundToStr( m_Ability.GetTotalStrongMax( null ), 2 ) + "%";
			}

			//특성

			if( TxStr )
			{
				// The Str, Agi, Int and Vit base and total labels (Vit comes from the Sta getters)
				// use plain ToString. Their bonus labels use RoundToStr with 2.
				TxStr.text = m_Ability.GetStrMax().ToString();
			}
			
			if( TxStrAdd )
			{
				if( m_Ability.GetStrAdd( null, m_Ability.GetStrMax() ) - m_Ability.GetStrMax() > 0 )
				{
					TxStrAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetStrAdd( null, m_Ability.GetStrMax() ) - m_Ability.GetStrMax(), 2 );
				}
			}
			
			if( TxStrTotal )
			{
				TxStrTotal.text = m_Ability.GetTotalStrMax( null ).ToString();
			}
			
			if( TxAgi )
			{
				TxAgi.text = m_Ability.GetAgiMax().ToString();
			}
			
			if( TxAgiAdd )
			{
				if( m_Ability.GetAgiAdd( null, m_Ability.GetAgiMax() ) - m_Ability.GetAgiMax() > 0 )
				{
					TxAgiAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetAgiAdd( null, m_Ability.GetAgiMax() ) - m_Ability.GetAgiMax(), 2 );
				}
			}
			
			if( TxAgiTotal )
			{
				TxAgiTotal.text = m_Ability.GetTotalAgiMax( null ).ToString();
			}
			
			if( TxInt )
			{
				TxInt.text = m_Ability.GetIntMax().ToString();
			}
			
			if( TxIntAdd )
			{
				if( m_Ability.GetIntAdd( null, m_Ability.GetIntMax() ) - m_Ability.GetIntMax() > 0 )
				{
					TxIntAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetIntAdd( null, m_Ability.GetIntMax() ) - m_Ability.GetIntMax(), 2 );
				}
			}
			
			if( TxIntTotal )
			{
				TxIntTotal.text = m_Ability.GetTotalIntMax( null ).ToString();
			}
			
			if( TxVit )
			{
				TxVit.text = m_Ability.GetStaMax().ToString();
			}
			
			if( TxVitAdd )
			{
				if( m_Ability.GetStaAdd( null, m_Ability.GetStaMax() ) - m_Ability.GetStaMax() > 0 )
				{
					TxVitAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetStaAdd( null, m_Ability.GetStaMax() ) - m_Ability.GetStaMax(), 2 );
				}
			}
			
			if( TxVitTotal )
			{
				TxVitTotal.text = m_Ability.GetTotalStaMax( null ).ToString();
			}

			if( m_TxSpeed )
			{
				m_TxSpeed.text = m_Ability.GetSpeedMax().ToString();
			}
			
			if( m_TxSpeedAdd )
			{
				if( m_Ability.GetSpeedAdd( null, m_Ability.GetSpeedMax() ) - m_Ability.GetSpeedMax() > 0 )
				{
					m_TxSpeedAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetSpeedAdd( null, m_Ability.GetSpeedMax() ) - m_Ability.GetSpeedMax(), 2 );
				}
			}
			
			if( m_TxSpeedTotal )
			{
				m_TxSpeedTotal.text = m_Ability.GetTotalSpeedMax( null ).ToString();
			}
			
			//내성
			
			//물 내성력
			
			if( m_TxRegistWater )
			{
				// Each element's base goes through GetMoneyString. The water, fire and wind totals
				// use plain ToString, while the earth, dark and light totals use GetMoneyString.
				m_TxRegistWater.text = NUtil.GetMoneyString( m_Ability.GetResistWaterMax().ToString() );
			}
			
			if( m_TxRegistWaterAdd )
			{
				if( m_Ability.GetResistWaterAdd( null, m_Ability.GetResistWaterMax() ) - m_Ability.GetResistWaterMax() > 0 )
				{
					m_TxRegistWaterAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistWaterAdd( null, m_Ability.GetResistWaterMax() ) - m_Ability.GetResistWaterMax(), 2 );
				}
			}
			
			if( m_TxRegistWaterTotal )
			{
				m_TxRegistWaterTotal.text = m_Ability.GetTotalResistWaterMax( null ).ToString();
			}
			
			//불 내성력
			
			if( m_txRegistFire )
			{
				m_txRegistFire.text = NUtil.GetMoneyString( m_Ability.GetResistFireMax().ToString() );
			}
			
			if( m_txRegistFireAdd )
			{
				if( m_Ability.GetResistFireAdd( null, m_Ability.GetResistFireMax() ) - m_Ability.GetResistFireMax() > 0 )
				{
					m_txRegistFireAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistFireAdd( null, m_Ability.GetResistFireMax() ) - m_Ability.GetResistFireMax(), 2 );
				}
			}
			
			if( m_txRegistFireTotal )
			{
				m_txRegistFireTotal.text = m_Ability.GetTotalResistFireMax( null ).ToString();
			}
			
			//바람 내성력
			
			if( m_txRegistWind )
			{
				m_txRegistWind.text = NUtil.GetMoneyString( m_Ability.GetResistWindMax().ToString() );
			}
			
			if( m_txRegistWindAdd )
			{
				if( m_Ability.GetResistWindAdd( null, m_Ability.GetResistWindMax() ) - m_Ability.GetResistWindMax() > 0 )
				{
					m_txRegistWindAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistWindAdd( null, m_Ability.GetResistWindMax() ) - m_Ability.GetResistWindMax(), 2 );
				}
			}
			
			if( m_txRegistWindTotal )
			{
				m_txRegistWindTotal.text = m_Ability.GetTotalResistWindMax( null ).ToString();
			}
			
			//땅 내성력
			
			if( m_txRegistEarth )
			{
				m_txRegistEarth.text = NUtil.GetMoneyString( m_Ability.GetResistEarthMax().ToString() );
			}
			
			if( m_txRegistEarthAdd )
			{
				if( m_Ability.GetResistEarthAdd( null, m_Ability.GetResistEarthMax() ) - m_Ability.GetResistEarthMax() > 0 )
				{
					m_txRegistEarthAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistEarthAdd( null, m_Ability.GetResistEarthMax() ) - m_Ability.GetResistEarthMax(), 2 );
				}
			}
			
			if( m_txRegistEarthTotal )
			{
				m_txRegistEarthTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalResistEarthMax( null ).ToString() );
			}
			
			//어둠 내성력
			
			if( m_txRegistDark )
			{
				m_txRegistDark.text = NUtil.GetMoneyString( m_Ability.GetResistDarkMax().ToString() );
			}
			
			if( m_txRegistDarkAdd )
			{
				if( m_Ability.GetResistDarkAdd( null, m_Ability.GetResistDarkMax() ) - m_Ability.GetResistDarkMax() > 0 )
				{
					m_txRegistDarkAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistDarkAdd( null, m_Ability.GetResistDarkMax() ) - m_Ability.GetResistDarkMax(), 2 );
				}
			}
			
			if( m_txRegistDarkTotal )
			{
				m_txRegistDarkTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalResistDarkMax( null ).ToString() );
			}
			
			//빛 내성력
			
			if( m_txRegistLight )
			{
				m_txRegistLight.text = NUtil.GetMoneyString( m_Ability.GetResistLightMax().ToString() );
			}
			
			if( m_txRegistLightAdd )
			{
				if( m_Ability.GetResistLightAdd( null, m_Ability.GetResistLightMax() ) - m_Ability.GetResistLightMax() > 0 )
				{
					m_txRegistLightAdd.text = "+" + NUtil.RoundToStr( m_Ability.GetResistLightAdd( null, m_Ability.GetResistLightMax() ) - m_Ability.GetResistLightMax(), 2 );
				}
			}
			
			if( m_txRegistLightTotal )
			{
				m_txRegistLightTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalResistLightMax( null ).ToString() );
			}
			
			if( m_txUltiOrder )
			{
				// The base label is always the fixed text "0%"; no getter is read for it.
				m_txUltiOrder.text = "0%";
			}
			
			if( m_txUltiOrderAdd )
			{
				// The bonus is measured against GetUltiOrderMax() + 1 and scaled by 100. With a
				// max of 0 the base is 1, and a result of 1.15 is shown as "+15%".
				if( m_Ability.GetUltiOrderAdd( null, m_Ability.GetUltiOrderMax() + 1 ) - (m_Ability.GetUltiOrderMax() + 1) > 0 )
				{
					m_txUltiOrderAdd.text = "+" + NUtil.RoundToStr( (m_Ability.GetUltiOrderAdd( null, m_Ability.GetUltiOrderMax() + 1 ) - (m_Ability.GetUltiOrderMax() + 1)) * 100, 2 ) + "%";
				}
			}
			
			if( m_txUltiOrderTotal )
			{
				// The total is formatted through GetMoneyString and gets a "%" sign appended, with
				// no scaling.
				m_txUltiOrderTotal.text = NUtil.GetMoneyString( m_Ability.GetTotalUltiOrderMax( null ).ToString() ) + "%";
			}

			if( m_Ability.m_Player != null && m_Ability.m_Player.CardInst != null )
			{
				GameObject gPointObj = null;
				// Warrior picks the Str marker, Hunter picks Agi and Mage picks Int. Any other job
				// type, or a marker that is not assigned, leaves gPointObj null, and the effect
				// stays hidden from InitGui.
				switch( m_Ability.m_Player.CardInst.GetJobType() )
				{
				case NJobType.Warrior:
					if( m_PointStr )
					{
						gPointObj = m_PointStr;
					}
					break;
				case NJobType.Hunter:
					if( m_PointAgi )
					{
						gPointObj = m_PointAgi;
					}
					break;
				case NJobType.Mage:
					if( m_PointInt )
					{
						gPointObj = m_PointInt;
					}
					break;
				}

				if( gPointObj != null && m_effAbilityPoint )
				{
					m_effAbilityPoint.SetActive( true );
					// Setting the parent keeps the effect's world position. The next line zeroes
					// its local position so it sits exactly on the marker's origin.
					m_effAbilityPoint.transform.parent = gPointObj.transform;
					m_effAbilityPoint.transform.localPosition = Vector3.zero;
				}
			}
		}
		// This is the only yield in the coroutine. It ends the coroutine after the single
		// synchronous pass.
		yield break;
	}
	/// <summary>
	/// Button handler. It pushes the help dialog object onto the NManagerBase dialog stack, and
	/// does nothing if the manager instance or m_AbilityHelp is missing.
	/// </summary>
	public void OnClick_OepnAbilityHelp()
	{
		// 도움말 오픈 /201411
		if( NManagerBase.sm_BaseInstance != null && m_AbilityHelp != null )
		{
			NManagerBase.sm_BaseInstance.PushDialog( m_AbilityHelp );
		}
	}
	
}
