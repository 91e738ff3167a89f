// NVitalGauge
using UnityEngine;


/// <summary>
/// Per-unit HUD gauge that follows one NPlayer. While enabled, each frame it refreshes the
/// turn-wait bar, the HP and mana fills and the buff icon grid from the player's ability data.
/// SetAttachPlayer must be called first; until then the active and buff bars are left untouched,
/// and the HP and mana fills are driven to 0.
/// </summary>
public class NVitalGauge : NGuiAttachment
{
    /// <summary>
    /// Set only by SetAttachPlayer, which also stores the player's GameObject in the base class's
    /// m_AttachObj.
    /// </summary>
    protected NPlayer	m_AttachPlayer;

    public UISprite		m_Pic = null;
    public UISprite		m_Element = null;
    public UISprite		m_ActiveBar = null;
    /// <summary>
    /// m_HpBar and m_SpHp may be assigned together or alone; each receives the same HP percent, and
    /// the sprite also gets a colour tier.
    /// </summary>
    public UISprite		m_SpHp = null;
    public UISprite		m_SpMana = null;
    /// <summary>
    /// Same arrangement as the HP pair: the spring bar and the sprite both receive the mana
    /// percent.
    /// </summary>
    public NFillSpring	m_ManaBar = null;
    public NFillSpring	m_HpBar = null;
    public UIGrid		m_BuffGrid = null;
    public GameObject	m_Buffprefab = null;

    public GameObject	m_VitalGaugeFrame = null;
    public UILabel		m_Level = null;
    public UISprite[]	m_SpSkillEnableList = null;
    public TweenAlpha   m_TwAlphaFrame = null;

    public UILabel      m_TxTotalDmg = null;
    public UILabel      m_TxTotalRecover = null;

    public NPlayer AttachPlayer
    {
        get { return m_AttachPlayer; }
    }

    // UnityEngine 콜백.
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The base update runs first; the four refreshes run only while this component is enabled, and
    /// each reads the player independently, so their order does not matter.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (this.enabled == true)
        {
            UpdateActiveBar();
            UpdateHpBar();
            UpdateManaBar();
            UpdateBuffBar();
        }
    }

    /// <summary>
    /// A null player is ignored, which keeps any previous attachment.
    /// </summary>
    public void SetAttachPlayer(NPlayer nPlayer)
    {
        if (nPlayer == null)
            return;

        m_AttachPlayer = nPlayer;
        m_AttachObj = nPlayer.gameObject;

        if (m_Level != null)
        {
            // A level of 0 or below is shown as 1; UpdateLevel later writes the raw level without
            // this floor.
            if (nPlayer.CardInst.Level > 0)
                m_Level.text = nPlayer.CardInst.Level.ToString();
            else
                m_Level.text = "1";
        }

        if (m_Pic != null)
        {
            m_Pic.atlas = nPlayer.CardInst.CardData.GetCardAtlas();
            m_Pic.spriteName = nPlayer.CardInst.CardData.GetCardSpriteName();
        }

		if (m_Element != null)
		{
            // The sprite name is built from the player's Attribute, so an Attribute that prints as
            // X selects the sprite "elemental_X".
            m_Element.spriteName = string.Format("elemental_{0}", nPlayer.Attribute);
			// MakePixelPerfect resets the sprite size from its atlas, so the uniform 0.7 scale has
			// to be applied after it.
			m_Element.MakePixelPerfect();
            m_Element.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		}

        // The total damage and recovery labels start hidden on every attach; nothing in this class
        // shows them again.
        if (m_TxTotalDmg != null)
            m_TxTotalDmg.gameObject.SetActive(false);

        if (m_TxTotalRecover != null)
            m_TxTotalRecover.gameObject.SetActive(false);
    }

    public void UpdateLevel()
    {
        if (m_AttachPlayer != null && m_Level != null)
            m_Level.text = m_AttachPlayer.CardInst.Level.ToString();
    }

    /// <summary>
    /// The fill is the time already spent in the turn queue divided by the total attack interval,
    /// clamped to 0..1. For example, 1.5 s of a 3 s interval gives 0.5.
    /// </summary>
    protected void UpdateActiveBar()
    {
        if (m_ActiveBar == null || m_AttachPlayer == null)
            return;

        // 턴대기열에 필요한 시간.
        float turnQueueProcMax = m_AttachPlayer.m_Ability.GetTotalAttSecMax();
        float turnQueueProcTime = m_AttachPlayer.m_Ai.GetTurnQueueProcTime();

        // A zero or negative interval is replaced by 1 to avoid dividing by it, so the fill then
        // equals the raw elapsed time, capped at 1.
        if (turnQueueProcMax <= 0.0f)
            turnQueueProcMax = 1.0f;

        m_ActiveBar.fillAmount = Mathf.Clamp(turnQueueProcTime / turnQueueProcMax, 0.0f, 1.0f);
    }

    /// <summary>
    /// The ratio is computed in double because max life is a long. A missing player or ability, or
    /// a max of 0 or below, leaves the percent at 0 and the bar empty.
    /// </summary>
    protected void UpdateHpBar()
    {
        double percent = 0;
        if (m_AttachPlayer != null && m_AttachPlayer.m_Ability != null)
        {
            long hpMax = m_AttachPlayer.m_Ability.GetTotalLifeMax();
            if (hpMax > 0)
            {
                percent = NUtil.Clamp((double)m_AttachPlayer.m_Ability.Hp/(double)hpMax, 0, 1);
            }
        }

        if (m_HpBar != null)
            m_HpBar.SetFillAmount((float)percent);

        if (m_SpHp != null)
        {
            m_SpHp.fillAmount = (float)percent;
            // The colour tier is read back from the float fill: 0.5 and above is green, 0.3 up to
            // 0.5 is yellow, and below 0.3 is red. For example, 40 of 100 HP gives 0.4, which is
            // yellow.
            if (m_SpHp.fillAmount >= 0.5f)
                m_SpHp.color = new Color(0.0f, 1.0f, 0.3f);	// Green
            else if (m_SpHp.fillAmount >= 0.3f)
                m_SpHp.color = new Color(0.8f, 0.8f, 0.0f);	// Yellow
            else
                m_SpHp.color = new Color(0.9f, 0.1f, 0.0f);	// Red
        }
    }

    /// <summary>
    /// This follows the HP logic with int mana: a max of 0 or below gives an empty bar.
    /// </summary>
    protected void UpdateManaBar()
    {
        float percent = 0.0f;
        if (m_AttachPlayer != null && m_AttachPlayer.m_Ability != null)
        {
            int manaMax = m_AttachPlayer.m_Ability.GetTotalManaMax();
            if (manaMax > 0)
                percent = Mathf.Clamp((float)m_AttachPlayer.m_Ability.Mana / (float)manaMax, 0.0f, 1.0f);
        }

        if (m_ManaBar != null)
            m_ManaBar.SetFillAmount(percent);

        if (m_SpMana != null)
        {
            m_SpMana.fillAmount = percent;
            // Same thresholds as HP but in three blue shades. For example, 20 of 100 mana gives
            // 0.2, the darkest shade.
            if (m_SpMana.fillAmount >= 0.5f)
                m_SpMana.color = new Color(0.0f, 0.3f, 1.0f);	// Blue
            else if (m_SpMana.fillAmount >= 0.3f)
                m_SpMana.color = new Color(0.0f, 0.2f, 0.8f);	// BlDk
            else
                m_SpMana.color = new Color(0.0f, 0.0f, 0.6f);	// BlDkDk
        }
    }

    /// <summary>
    /// A positive buffTypeIndex removes only the first icon whose buff has that type index; 0 or a
    /// negative value clears every child. This method does not call Reposition itself.
    /// </summary>
    public void ClearBuffGrid(int buffTypeIndex)
    {
        if (m_BuffGrid != null)
        {
            if (buffTypeIndex > 0)
            {
                for (int childIndex = 0; childIndex < m_BuffGrid.transform.childCount; ++childIndex)
                {
                    Transform childTransform = m_BuffGrid.transform.GetChild(childIndex);

                    NBuffIcon buffIcon = childTransform.GetComponent<NBuffIcon>();
                    if (buffIcon == null)
                        continue;

                    if (buffIcon.m_BuffInst.GetBuffTypeIndex() == buffTypeIndex)
                    {
                        // Buff 아이콘을 부수기전에 부모관계 해제해줘야 reposition 이 꼬이지 않음.
                        childTransform.transform.parent = null;

                        // 버프아이콘 삭제.
                        Destroy(childTransform.gameObject);

                        // 버프아이콘 하나만 부수자.
                        break;
                    }
                }
            }
            else
            {
                NGUITools.DestroyChildren(m_BuffGrid.transform);
            }
        }
    }

    /// <summary>
    /// Works in two passes over the grid: first it adds icons for visible buffs that lack one, then
    /// it removes icons whose buff is gone. It ends with a single Reposition if either pass changed
    /// the children. Nothing happens while the grid object is inactive.
    /// </summary>
    protected void UpdateBuffBar()
    {
        if (m_BuffGrid == null || m_Buffprefab == null ||
            m_AttachPlayer == null || m_AttachPlayer.m_Ability == null ||
            m_AttachPlayer.m_Ability.BuffInstList == null || 
            m_BuffGrid.gameObject.activeSelf == false)
        {
            return;
        }

        bool isDirtyGrid = false;
        // First pass: base-skill buffs and buffs flagged HideBuffIcon never get an icon.
        foreach(NBuffInstance buffInst in m_AttachPlayer.m_Ability.BuffInstList)
        {
            if (buffInst == null)
                continue;

            // BaseSkill에 의해 만들어진 Buff는 Icon을 만들지 않는다.
            if (buffInst.BySkillData != null && buffInst.BySkillData.m_SkillType == NSkillType.Base)
                continue;

            if (buffInst.HideBuffIcon == true)
                continue;

            if (buffInst.BuffActivate == false)
            {
                switch (buffInst.BuffData.m_BuffTypeData.m_BuffUse)
                {
                    case NBuffUse.Duration:
                    case NBuffUse.Phase:
                    {
                        // 지속성 버프는 BuffActivate가 비활성화 일때,
                        // Icon을 생성하지 않는다.
                        break;
                    }
                    case NBuffUse.Permanent:
                    {
                        // 영구성 버프는 발동횟수가 0 될때까지,
                        // Icon을 생성한다.
                        if (buffInst.OverlapCount == 0)
                            continue;

                        break;
                    }
                    default:
                        // 그외 버프는 Icon을 생성하지 않는다.
                        continue;
                }
            }

            if (buffInst.BuffActivate == false &&
                buffInst.OverlapCount == 0 &&
                buffInst.BySkillData != null &&
                buffInst.BySkillData.m_SkillType == NSkillType.Passive)
            {
                // 패시브 스킬의 BuffInst 는 OverlapCount 가 1 이상일 경우에만 Buff Icon 을
                // 표시하다가, OverlapCount 가 0이 됬을때 Buff Icon 을 없엔다.
                continue;
            }

            // An existing icon counts as a match when its buff has the same type index and the
            // same active flag. So an active and an inactive buff of one type get separate icons,
            // while two instances with the same type and state share one.
            bool beFoundTransform = false;
            for (int childIndex = 0; childIndex < m_BuffGrid.transform.childCount; ++childIndex)
            {
                Transform childTransform = m_BuffGrid.transform.GetChild(childIndex);

                NBuffIcon buffIcon = childTransform.GetComponent<NBuffIcon>();
                if (buffIcon == null || buffIcon.m_BuffInst == null)
                    continue;

                if (buffIcon.m_BuffInst.BuffActivate == buffInst.BuffActivate &&
                    buffIcon.m_BuffInst.GetBuffTypeIndex() == buffInst.GetBuffTypeIndex())
                {
                    beFoundTransform = true;
                    break;
                }
            }

            if (beFoundTransform == true)
                continue;

            // The new icon is bound to this buff instance through UpdateBuffIcon, and the grid is
            // marked for Reposition.
            GameObject obj = NGuiBase.AddChild(m_BuffGrid.gameObject, m_Buffprefab, false);
            if (obj != null)
            {
                NBuffIcon buffIcon = obj.GetComponent<NBuffIcon>();
                if (buffIcon != null)
                    buffIcon.UpdateBuffIcon(buffInst);

                isDirtyGrid = true;
            }
        }

        // Second pass: an icon is kept only if its exact buff instance is still in the list and is
        // not an inactive passive-skill buff with an OverlapCount of 0 or less. Every other icon
        // is destroyed.
        for (int childIndex = 0; childIndex < m_BuffGrid.transform.childCount; ++childIndex)
        {
            Transform childTransform = m_BuffGrid.transform.GetChild(childIndex);

            NBuffIcon buffIcon = childTransform.GetComponent<NBuffIcon>();
            if (buffIcon == null)
                continue;

            // The search compares references, so a different instance of the same buff type does
            // not keep this icon alive.
            NBuffInstance buffInst = null; // 찾기.
            foreach(NBuffInstance searchBuffInst in m_AttachPlayer.m_Ability.BuffInstList)
            {
                if (searchBuffInst == buffIcon.m_BuffInst)
                {
                    buffInst = buffIcon.m_BuffInst;
                    break;
                }
            }

            if (buffInst != null)
            {
                if (buffInst.BuffActivate == false &&
                    buffInst.BySkillData != null &&
                    buffInst.BySkillData.m_SkillType == NSkillType.Passive)
                {
                    // 패시브 스킬의 BuffInst 는 OverlapCount 가 1 이상일 경우에만 Buff Icon 을
                    // 표시하다가, OverlapCount 가 0이 됬을때 Buff Icon 을 없엔다.
                    if (buffInst.OverlapCount > 0)
                        continue;
                }
                else
                {
                    continue;
                }
            }

            // Buff 아이콘을 부수기전에 미리 부모관계 해제해줘야 reposition 이 꼬이지 않음.
            childTransform.transform.parent = null;

            // 버프 아이콘 삭제.
            Destroy(childTransform.gameObject);

            isDirtyGrid = true;
        }

        // Reposition runs at most once per frame, and only when a pass added or removed an icon.
        if (isDirtyGrid == true)
            m_BuffGrid.Reposition();
    }

    /// <summary>
    /// Restarts the frame's alpha tween from its beginning: 0 to 1 to show, 1 to 0 to hide. Only
    /// the tween changes; the gauge's components and objects stay active.
    /// </summary>
    public void ShowVitalGauge(bool show)
    {
        float to, from;
        if (show == true)
        {
            to = 1.0f;
            from = 0.0f;
        }
        else
        {
            to = 0.0f;
            from = 1.0f;
        }

        if (m_TwAlphaFrame != null)
        {
            m_TwAlphaFrame.to = to;
            m_TwAlphaFrame.from = from;
            m_TwAlphaFrame.tweenFactor = 0f;
            m_TwAlphaFrame.enabled = true;
        }
    }
}
