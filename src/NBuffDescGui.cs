using UnityEngine;

/// <summary>
/// Fills a popup's owner and description labels from a buff instance. Assigning BuffInst refreshes
/// both labels at once, so the labels must be wired before that assignment.
/// </summary>
public class NBuffDescGui : MonoBehaviour
{
	public UILabel m_TxOwner;
	public UILabel m_TxBuffDesc;
	
	protected NBuffInstance m_BuffInst;
	
	public NBuffInstance BuffInst
	{
		get { return m_BuffInst; }
		
		set
		{
			m_BuffInst = value;
			
			UpdateBuffDescGui();
		}
	}
	
	void Start ()
	{		
	}
	
	void UpdateBuffDescGui ()
	{		
		if ( m_TxOwner != null && m_BuffInst != null )
		{
			// The owner label shows the caster's card name, or is cleared when the buff has no
			// caster.
			NPlayer caster = m_BuffInst.CastPlayer;
			
			if ( caster != null )
				m_TxOwner.text = caster.CardInst.CardData.GetCardNameNS();
			else
				m_TxOwner.text = string.Empty;
		}
		
		if ( m_TxBuffDesc != null && m_BuffInst != null )
		{
			// NGUI colour markup prefix that tints the whole description.
			string itemColor = "[ffff00]";
			
			int skillLevel = 1;
			
			// Defaults used when the buff has no source skill: level 1, and not passive.
			NSkillType skillType = NSkillType.Use;
			
			if ( m_BuffInst.BySkillInst != null )
			{
				skillLevel = m_BuffInst.BySkillInst.SkillLevel;
				
				skillType = m_BuffInst.BySkillInst.m_SkillData.m_SkillType;
			}
			
			m_TxBuffDesc.text = string.Format( "{0}{1}", itemColor, m_BuffInst.BuffData.GetBuffTypeDesc( 1.0f, 0, 0, skillLevel, skillType == NSkillType.Passive ) );
		}
	}
}
