/*
 * Appends one coloured text line to a scroll grid for each damage or recovery notification. Once
 * the log grows past 30 active lines, it removes the oldest line. Each line is numbered by a
 * running counter that starts at 1.
 */
using UnityEngine;

public class NDeckDamageLogGui : NAddScrollViewItem
{
    public UILabel m_TotalDamage;
    int m_Order = 1;

    protected override void Start()
    {
        base.Start();
    }

    public void OnNotify_Damage(NPlayer attPlayer, NVitalDealType vitalDealType, NPlayer nPlayer, int dealValue, NSkillInstance skillInst)
    {
        // The trim runs before adding: at 31 active lines one is removed and one added, so the log
        // holds at most 31 lines. The first active child in transform order is the one removed.
        if (GetActiveChildCnt() > 30)
        {
            for (int iIdx = 0; iIdx < mGrid.transform.childCount; ++iIdx)
            {
                if (mGrid.transform.GetChild(iIdx).gameObject.active == true)
                {
                    // Deactivating first matters because Destroy only takes effect at the end of
                    // the frame, so the object would otherwise still be laid out by the reposition
                    // below.
                    mGrid.transform.GetChild(iIdx).gameObject.SetActive(false);

                    GameObject.Destroy(mGrid.transform.GetChild(iIdx).gameObject);
                    break;
                }
            }
        }

        GameObject hObj = AddItemSelf();
        if (hObj != null)
        {
            hObj.name = m_Order.ToString() + "DamageLog";
            NDeckDamageGuiObj damageGuiObj = hObj.GetComponent<NDeckDamageGuiObj>();
            if (damageGuiObj != null && damageGuiObj.m_Log != null)
            {
                string sAttribute = string.Empty;
                // The bracketed hex prefix is NGUI colour markup; any deal type not listed, plain
                // damage included, falls to the default entry.
                switch (vitalDealType)
                {
                    default:
                        sAttribute = "[ffffff]" + NUtil.Localize("BattleStatistic_Ad"); break;
                    case NVitalDealType.ApDamage:
                        sAttribute = "[ffcc00]" + NUtil.Localize("BattleStatistic_Ap"); break;
                    case NVitalDealType.FireDamage:
                        sAttribute = "[ff0000]" + NUtil.Localize("Label_Attribute_Fire"); break;
                    case NVitalDealType.WaterDamage:
                        sAttribute = "[00ffff]" + NUtil.Localize("Label_Attribute_Water"); break;
                    case NVitalDealType.WindDamage:
                        sAttribute = "[00ffcc]" + NUtil.Localize("Label_Attribute_Wind"); break;
                    case NVitalDealType.EarthDamage:
                        sAttribute = "[ff7f00]" + NUtil.Localize("Label_Attribute_Earth"); break;
                    case NVitalDealType.DarkDamage:
                        sAttribute = "[cc00ff]" + NUtil.Localize("Label_Attribute_Dark"); break;
                    case NVitalDealType.LightDamage:
                        sAttribute = "[ffcc7f]" + NUtil.Localize("Label_Attribute_Light"); break;
                    case NVitalDealType.CriticalDamage:
                        sAttribute = "[ff7f00]" + NUtil.Localize("Skill_Name_Cri"); break;
                    case NVitalDealType.Recover:
                        sAttribute = "[00ff00]" + NUtil.Localize("BuffType_Name_LifeRegen"); break;
                }

                string sName = string.Empty;
                if (attPlayer != null)
                {
                    sName = attPlayer.CardInst.CardData.GetCardNameNS();
                }

                string sSkill = string.Empty;
                if (skillInst != null)
                {
                    sSkill = skillInst.m_SkillData.GetSkillName();
                }

                // Example: order 3, target A taking 120 from attacker B with fire damage and skill
                // S gives "3:A 120 From:B [ff0000]" plus the fire label and "-S". A missing
                // attacker or skill leaves that field empty.
                damageGuiObj.m_Log.text = string.Format("{0}:{1} {2} From:{3} {4}-{5}", m_Order, nPlayer.CardInst.CardData.GetCardNameNS(), dealValue, sName, sAttribute, sSkill);
                // The counter advances only when a line was written, so object names and line
                // numbers stay in step.
                ++m_Order;
            }

            if(mGrid)
            {
                mGrid.repositionNow = true;
            }

            RepositionGrid();
        }
    }
}
