/*
 * Extends the detail scene's mode switch with a second, lower item inventory that tweens alongside
 * the main one. SetDetailMode restarts each assigned tween from factor 0, with endpoints set for
 * the mode. Def fades and slides both inventories out, fades the menu in, unchecks the menu toggle
 * and plays menu sound 1. Item does the reverse, checks the toggle and plays sound 0. Other modes
 * change nothing.
 */
using UnityEngine;

public class NTSceneDetailRootGui : NSceneDetailRootGui
{
    /// <summary>
    /// Tweens for the lower inventory; each is optional and skipped when unassigned.
    /// </summary>
    public TweenAlpha		m_UnderItemInvenTwAlpha;
	public TweenPosition	m_UnderItemInvenTwPos;
	/// <summary>
	/// Out is where the lower inventory ends while fading out in Def mode, and In is where it ends
	/// fully visible in Item mode.
	/// </summary>
	public Vector3			m_UnderItemInvenInPos;
	public Vector3			m_UnderItemInvenOutPos;

	// Use this for initialization
	protected override void Start()
    {
        base.Start();
    }

    public override void SetDetailMode(NDetailManager.DetailMode detailMode)
    {
        switch (detailMode)
        {
            case NDetailManager.DetailMode.DetailMode_Def:
            {
                if (m_ItemInvenTwAlpha != null)
                {
                    // Resetting tweenFactor to 0 before enabling restarts the tween from its new
                    // from value, even if a previous run stopped midway.
                    m_ItemInvenTwAlpha.tweenFactor = 0f;
	                m_ItemInvenTwAlpha.from = 1f;
                    m_ItemInvenTwAlpha.to = 0f;
                    m_ItemInvenTwAlpha.enabled = true;
                }

                if (m_ItemInvenTwPos != null)
                {
                    m_ItemInvenTwPos.tweenFactor = 0f;
	                m_ItemInvenTwPos.from = m_ItemInvenInPos;
                    m_ItemInvenTwPos.to = m_ItemInvenOutPos;
                    m_ItemInvenTwPos.enabled = true;
                }

                if (m_MenuTwAlpha != null)
                {
                    m_MenuTwAlpha.tweenFactor = 0f;
	                m_MenuTwAlpha.from = 0f;
                    m_MenuTwAlpha.to = 1f;
                    m_MenuTwAlpha.enabled = true;
                }
				
				// Under 아이템 창 처리
                if (m_UnderItemInvenTwAlpha != null)
                {
                    m_UnderItemInvenTwAlpha.tweenFactor = 0f;
	                m_UnderItemInvenTwAlpha.from = 1f;
                    m_UnderItemInvenTwAlpha.to = 0f;
                    m_UnderItemInvenTwAlpha.enabled = true;
                }
				
                // Uses the same in-to-out direction as the main inventory, so both panels leave
                // together.
                if (m_UnderItemInvenTwPos != null)
                {
                    m_UnderItemInvenTwPos.tweenFactor = 0f;
	                m_UnderItemInvenTwPos.from = m_UnderItemInvenInPos;
                    m_UnderItemInvenTwPos.to = m_UnderItemInvenOutPos;
                    m_UnderItemInvenTwPos.enabled = true;
                }

                if (m_MenuToggle)
				{
					m_MenuToggle.value = false;
				}

                // Sound index 1 needs at least two entries; with fewer, no sound plays.
                if( NAudioManager.sm_Instance != null && m_MenuSounds.Length >= 2 )
                {
                    NAudioManager.sm_Instance.Play(m_MenuSounds[1], new Vector3(), gameObject.name, NAudioManager.AudioKind.oneshot);
                }
                break;
            }
            case NDetailManager.DetailMode.DetailMode_Item:
            {
                if (m_ItemInvenTwAlpha != null)
                {
                    m_ItemInvenTwAlpha.tweenFactor = 0f;
	                m_ItemInvenTwAlpha.from = 0f;
                    m_ItemInvenTwAlpha.to = 1f;
                    m_ItemInvenTwAlpha.enabled = true;
                }

                if (m_ItemInvenTwPos != null)
                {
                    m_ItemInvenTwPos.tweenFactor = 0f;
	                m_ItemInvenTwPos.from = m_ItemInvenOutPos;
                    m_ItemInvenTwPos.to = m_ItemInvenInPos;
                    m_ItemInvenTwPos.enabled = true;
                }

                if (m_MenuTwAlpha != null)
                {
                    m_MenuTwAlpha.tweenFactor = 0f;
	                m_MenuTwAlpha.from = 1f;
                    m_MenuTwAlpha.to = 0f;
                    m_MenuTwAlpha.enabled = true;
                }
				
				// Under 아이템 창 처리
                if (m_UnderItemInvenTwAlpha != null)
                {
                    m_UnderItemInvenTwAlpha.tweenFactor = 0f;
	                m_UnderItemInvenTwAlpha.from = 0f;
                    m_UnderItemInvenTwAlpha.to = 1f;
                    m_UnderItemInvenTwAlpha.enabled = true;
                }

                if (m_UnderItemInvenTwPos != null)
                {
                    m_UnderItemInvenTwPos.tweenFactor = 0f;
	                m_UnderItemInvenTwPos.from = m_UnderItemInvenOutPos;
                    m_UnderItemInvenTwPos.to = m_UnderItemInvenInPos;
                    m_UnderItemInvenTwPos.enabled = true;
                }

                if (m_MenuToggle)
				{
					m_MenuToggle.value = true;
				}

                // Item mode uses sound index 0, which needs at least one entry.
                if( NAudioManager.sm_Instance != null && m_MenuSounds.Length >= 1 )
                {
                    NAudioManager.sm_Instance.Play(m_MenuSounds[0], new Vector3(), gameObject.name, NAudioManager.AudioKind.oneshot);
                }
                break;
            }
            default:
            {
                break;
            }
        }
    }
}
