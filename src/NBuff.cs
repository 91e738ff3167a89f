/*
 * Compares buff stats before and after a change and shows the difference in the UI. NBuffCompare
 * sums the values of a single buff type and descriptor from one or more NBuffData entries, and
 * IsCompareBuff limits which types count. NCompareBuffObjGui holds an Origin and a Next
 * NBuffCompare. Setting either one raises a dirty flag, and Update then redraws once: the icon,
 * the name, both values and a coloured up or down difference. Nothing is drawn until Next is set.
 */
using System;
using UnityEngine;

public class NBuffCompare
{
    /// <summary>
    /// Returns true only for the types listed in the switch. Every other value, including
    /// NBuffType.None, falls through to false.
    /// </summary>
    public static bool IsCompareBuff(NBuffType type)
    {
        switch (type)
        {
            case NBuffType.Strength:
            case NBuffType.Agility:
            case NBuffType.Intelligence:
            case NBuffType.Stamina:

            case NBuffType.AD:
            case NBuffType.AP:

            case NBuffType.ApDamage:
            case NBuffType.ApDamageStatic:
            case NBuffType.ApIncDamagePersent:

            case NBuffType.AdDamage:
            case NBuffType.AdDamageStatic:
            case NBuffType.AdIncDamagePersent:

            case NBuffType.CriticalDamagePersent:
            case NBuffType.CriticalChance:

            case NBuffType.Armor:
            case NBuffType.ArmorPass:
            case NBuffType.ArmorPassPersent:

            case NBuffType.Resist:
            case NBuffType.ResistPass:
            case NBuffType.ResistPassPersent:

            case NBuffType.Life:
            case NBuffType.Mana:
            case NBuffType.Speed:

            case NBuffType.AttSpeedPersent:

            case NBuffType.Strong:
            case NBuffType.DecCooling:
            case NBuffType.AdSucking:
            case NBuffType.ApSucking:

            case NBuffType.Resist_Fire:
            case NBuffType.Resist_Wind:
            case NBuffType.Resist_Water:
            case NBuffType.Resist_Earth:
            case NBuffType.Resist_Dark:
            case NBuffType.Resist_Light:
            case NBuffType.Damage_Dec:
            case NBuffType.Damage_Dec_Per:
            case NBuffType.LifeRegen:
            case NBuffType.ManaRegen:
            case NBuffType.LifeRegenPersent:
            case NBuffType.ManaRegenPersent:
            case NBuffType.IT_UltiOrder:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the field that matches desc: val for Val, per for Per. None or any other descriptor
    /// gives 0. For example, desc = Per, per = 12.5 and val = 300 returns 12.5.
    /// </summary>
    public float Value
    {
        get
        {
            switch (desc)
            {
                case NBuffDescType.Val:
                    return val;
                case NBuffDescType.Per:
                    return per;
            }
            return 0.0f;
        }
    }
    public bool IsPer
    {
        get
        {
            switch (desc)
            {
                case NBuffDescType.Per:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Clears the amounts but keeps buff and desc. Later SetAdd calls must therefore still match
    /// the type and descriptor already locked in.
    /// </summary>
    public void SetZero()
    {
        val = 0f;
        time = 0f;
        actTime = 0f;
        per = 0f;
        maxPer = 0f;
    }
    /// <summary>
    /// Adds one buff entry to the running totals. The first call, while buff and desc are None,
    /// adopts the entry's type and descriptor. A later entry with a different type or descriptor
    /// returns false and changes nothing, so the totals always stay one kind. All five results are
    /// rounded to three decimals before they are added, so 1.23456 adds 1.235.
    /// </summary>
    public bool SetAdd(NBuffData data, float randAmp, int enhance, int amplification, int skillLevel = 0)
    {
        if (data == null || data.m_BuffTypeData == null)
            return false;

        // Both mismatch checks run before any field is assigned, so a rejected entry leaves this
        // object exactly as it was.
        if ((buff != NBuffType.None) && (buff != data.GetBuffType()))
            return false;

        if ((desc != NBuffDescType.None) && (desc != data.m_BuffTypeData.m_BuffDescType))
            return false;

        if (buff == NBuffType.None)
            buff = data.GetBuffType();

        if (desc == NBuffDescType.None)
            desc = data.m_BuffTypeData.m_BuffDescType;
        // Number of decimal places passed to Math.Round for every amount added below.
        int notation = 3;
        val += (float)Math.Round(data.GetBuffValue(randAmp, enhance, amplification, skillLevel), notation);
        time += (float)Math.Round(data.GetBuffTime(randAmp, enhance, amplification, skillLevel), notation);
        actTime += (float)Math.Round(data.GetBuffActTime(randAmp, enhance, amplification, skillLevel), notation);
        per += (float)Math.Round(data.GetBuffPersent(randAmp, enhance, amplification, skillLevel), notation);
        maxPer += (float)Math.Round(data.GetBuffMax(randAmp, enhance, amplification, skillLevel), notation);
        return true;
    }
    /// <summary>
    /// Copies all seven fields from com and discards whatever was accumulated here. A null com
    /// returns false and leaves the state untouched.
    /// </summary>
    public bool SetOverride(NBuffCompare com)
    {
        if (com == null)
            return false;

        buff = com.buff;
        desc = com.desc;
        val = com.val;
        time = com.time;
        actTime = com.actTime;
        per = com.per;
        maxPer = com.maxPer;
        return true;
    }

    /// <summary>
    /// Stays None until the first successful SetAdd or SetOverride.
    /// </summary>
    public NBuffType buff;
    /// <summary>
    /// Decides whether Value reports val or per, and whether IsPer is true.
    /// </summary>
    public NBuffDescType desc;
    /// <summary>
    /// val, time, actTime, per and maxPer are running sums that only SetZero or SetOverride reset.
    /// </summary>
    public float val;
    public float time;
    public float actTime;         // 액티브효과 지속시간
    public float per;
    public float maxPer;

}

public class NCompareBuffObjGui : MonoBehaviour
{
    /// <summary>
    /// Only the elemental resist types have a sprite. Every other type returns an empty string, and
    /// UpdateGui then shows m_BuffDefault instead of the icon.
    /// </summary>
    public static string SpriteName(NBuffType type)
    {
        switch (type)
        {
            case NBuffType.Resist_Fire: return "elemental_Fire";
            case NBuffType.Resist_Wind: return "elemental_Wind";
            case NBuffType.Resist_Water: return "elemental_Water";
            case NBuffType.Resist_Earth: return "elemental_Earth";
            case NBuffType.Resist_Dark: return "elemental_Dark";
            case NBuffType.Resist_Light: return "elemental_Light";
        }

        return string.Empty;
    }

    /// <summary>
    /// Prefers Origin and falls back to Next, so the type is still known when only one side is set.
    /// </summary>
    public NBuffType BuffType
    {
        get
        {
            if(m_Origin != null) return m_Origin.buff;
            if(m_Next != null) return m_Next.buff;
            return NBuffType.None;
        }
    }
    public bool IsPer
    {
        get
        {
            if (m_Origin != null) return m_Origin.IsPer;
            if (m_Next != null) return m_Next.IsPer;
            return false;
        }
    }
    public float DefaultValue { get; set; }

    protected NBuffCompare m_Origin = null;
    public NBuffCompare Origin
    {
        get { return m_Origin; }
        // Marks the widget dirty, so the next Update redraws with the new data.
        set
        {
            m_Origin = value;
            m_Update = true;
        }
    }
    public float Origin_Value
    {
        get
        {
            return (Origin != null) ? Origin.Value : 0.0f;
        }
    }

    protected NBuffCompare m_Next = null;
    public NBuffCompare Next
    {
        get { return m_Next; }
        set
        {
            m_Next = value;
            m_Update = true;
        }
    }
    public float Next_Value
    {
        get
        {
            return (Next != null) ? Next.Value : 0.0f;
        }
    }

    public GameObject m_BuffDefault;    // 버프 이미지가 없을때
    public UISprite m_BuffIcon;
    public UILabel m_lbBuffName;
    public UILabel m_lbBefore;
    public UILabel m_lbAfter;
    public UILabel m_lbAdjustment;

    public Color m_DecreaseColor=Color.red;
    public Color m_IncreaseColor=Color.green;

    /// <summary>
    /// Starts true, so the first Update redraws once more after Start has already drawn.
    /// </summary>
    protected bool m_Update = true;
    private void Start()
    {
        UpdateGui();
    }
    /// <summary>
    /// Redraws only after Origin or Next changed. The flag is cleared before drawing, so each
    /// change costs one redraw.
    /// </summary>
    private void Update()
    {
        if (m_Update == false)
            return;
        m_Update = false;

        UpdateGui();
    }

    /// <summary>
    /// Returns at once while Next is null. A null Origin is allowed and shows as 0 on the before
    /// label.
    /// </summary>
    public void UpdateGui()
    {
        if (Next == null)
            return;

        string buff_image = SpriteName(BuffType);
        if (m_BuffDefault != null)
        {
            m_BuffDefault.SetActive(string.IsNullOrEmpty(buff_image));
        }
        if (m_BuffIcon != null)
        {
            m_BuffIcon.gameObject.SetActive(!string.IsNullOrEmpty(buff_image));
            m_BuffIcon.spriteName = buff_image;
        }
        if (m_lbBuffName)
        {
            // The localisation key is built from the enum name, for example "BuffType_Name_Armor".
            m_lbBuffName.text = NUtil.Localize("BuffType_Name_" + BuffType.ToString());
        }
        if (m_lbBefore)
        {
            m_lbBefore.text = Origin_Value.ToString();
        }
        if (m_lbAfter)
        {
            m_lbAfter.text = Next_Value.ToString();
        }

        if (m_lbAdjustment != null)
        {
            // Example: Origin 10 and Next 12.5 give +2.5, shown as "2.50" with the increase colour
            // and the BuffCompareUp format. The reverse gives -2.5, which is negated and shown as
            // "2.50" with BuffCompareDn. A difference of 0 keeps the "{0}" format, white, and the
            // plain ToString output.
            float value = Next_Value - Origin_Value;
            string strValue = value.ToString();
            var format = "{0}";
            var colorvalue = Color.white;
            if (value > 0)
            {
                format = NUtil.Localize("BuffCompareUp");
                colorvalue = m_IncreaseColor;
                strValue = value.ToString("##0.#0");
            }
            else if (value < 0)
            {
                format = NUtil.Localize("BuffCompareDn");
                colorvalue = m_DecreaseColor;
                strValue = (value * -1f).ToString("##0.#0");
            }
            var hex = NUtil.ToRGBHex(colorvalue);
            // The hex colour goes in square brackets ahead of the text, which an NGUI label reads
            // as a colour tag.
            m_lbAdjustment.text = string.Format("[{0}]{1}", hex, string.Format(format, strValue));
        }
    }
}
