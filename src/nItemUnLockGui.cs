/*
 * One-shot unlock effect placed on a ring or necklace slot. InitItemUnLockGui stores the card and
 * slot type and builds a localized notice that names the card. On enable a coroutine shows the
 * lock icon, clears the card's effect flag for that type and waits m_fEffectTime seconds. It then
 * hides the icon, opens the notice if one was built, and destroys its own object. Disabling the
 * object also destroys it.
 */
using UnityEngine;
using System.Collections;
using System;

public class nItemUnLockGui : MonoBehaviour {

    public GameObject m_objLock;
    private NCardInstance m_selectCardInst;
    private NItemType m_itemType;
    /// <summary>
    /// Stays empty unless InitItemUnLockGui got a card and a Ring or Necklace type, so other types
    /// produce no notice.
    /// </summary>
    private string m_strMessage = string.Empty;
    public float m_fEffectTime = 1.0f;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void OnEnable()
    {
        StartCoroutine(FadeLockIconCo());
    }

    public void OnDisable()
    {
        if (this != null)
        {
            StopCoroutine("FadeLockIconCo");
            // Disabling destroys the effect's object instead of leaving it to resume when enabled
            // again.
            UnityEngine.Object.DestroyObject(this.gameObject);
        }
    }

    public void InitItemUnLockGui(NCardInstance inst,NItemType type)
    {
        m_selectCardInst = inst;
        m_itemType = type;
        if(inst != null)
        {
            string strMesage = string.Empty;
            switch(type)
            {
                case NItemType.Ring:
                {
                    strMesage = NUtil.Localize("Label_Hero_Equ_RingOpen");
                }
                break;
                case NItemType.Necklace:
                {
                    strMesage = NUtil.Localize("Label_Hero_Equ_NecOpen");
                }
                break;
            }
            if(strMesage.Length > 0)
            {
                // The localized text receives the card name as its {0} argument.
                m_strMessage = String.Format(strMesage,inst.GetCardName());
            }
        }
    }

    private IEnumerator FadeLockIconCo()
    {
        if (m_objLock)
        {
            m_objLock.SetActive(true);
        }

        if (m_selectCardInst != null)
        {
            switch (m_itemType)
            {
                case NItemType.Ring:
                    {
                        // Clearing the card's effect flag for this slot type keeps later slot
                        // refreshes from spawning the effect again.
                        m_selectCardInst.IsRingUnLockEffect = false;
                    }
                    break;
                case NItemType.Necklace:
                    {
                        m_selectCardInst.IsNecklaceUnLockEffect = false;
                    }
                    break;
            }
        }
        yield return new WaitForSeconds(m_fEffectTime);

        if (m_objLock)
        {
            m_objLock.SetActive(false);
        }
        if(m_strMessage.Length > 0)
        {
            NNotice.OpenNotice(m_strMessage);
        }
        UnityEngine.Object.DestroyObject(this.gameObject);
    }
}
