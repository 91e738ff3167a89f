/*
 * Builds one floor entry of a tower-selection screen, with an angel and a dragon variant. It picks
 * gate, portal, floor and reward sprite names, shows the floor label, and passes that floor's
 * stage data and cleared state to a reward block. Setting IsAngelTower does not refresh anything,
 * so set it before Floor, whose setter calls UpdateGui. OpenGate switches between the open and
 * locked look and can spawn a portal effect. Click handlers close the entry with a tween, open
 * tower info, or push a reward dialog.
 */
using UnityEngine;

public class NTowerEnterGui : NGuiAttachment
{
	public TweenAlpha m_TwClose;

    /// <summary>
    /// Only read by UpdateGui, OpenGate and the click handlers, so a change here shows on screen
    /// only after the next UpdateGui.
    /// </summary>
    protected bool m_IsAngelTower = false;
    /// <summary>
    /// Zero-based floor index; the label shows m_Floor + 1, so floor 0 reads as floor 1.
    /// </summary>
    protected int m_Floor = 0;
    public bool IsAngelTower
    {
        set
        {
            m_IsAngelTower = value;
        }
    }
    public int Floor
    {
        set
        {
            m_Floor = value;
            UpdateGui();
        }
    }

    public UISprite m_OpenGate;
    public UISprite m_OpenPotalBack;
    public UISprite m_OpenPotal;
    public UISprite m_CloseGate;
    public UISprite m_FloorFrame;
    public UISprite m_RewardFrame;

    public GameObject m_CurGate;
    public UILabel m_FloorName;

    public NInfiniteRewardBlock m_RewardBlock;

	// Use this for initialization
	protected override void Start()
    {
        base.Start();
	}

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Refreshes on each activation, so an entry that was disabled while its fields changed is
    /// redrawn.
    /// </summary>
    void OnEnable()
    {
        UpdateGui();
    }

    /// <summary>
    /// Stage lookup adds the floor to a start index. TowerData's begin values replace the manager's
    /// pattern index when both exist. Example: floor 4 with m_AngelStageBegin 100 looks up stage
    /// 104. If NDataManager is missing, stageData stays null and still goes to the reward block.
    /// </summary>
    public virtual void UpdateGui()
    {
        if (m_FloorName != null)
        {
            m_FloorName.text = string.Format(NUtil.Localize("Fomat_Infi_Floor"), m_Floor + 1);
        }
        NStageData stageData = null;
        if (NDataManager.sm_Instance != null)
        {
            int patternStartIndex = 0;
            if (NInfiniteSelectManager.sm_Instance != null)
            {
                patternStartIndex = NInfiniteSelectManager.sm_Instance.GetPatternStageIndex(m_IsAngelTower);
            }
            if (NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null)
            {
                if (m_IsAngelTower)
                {
                    patternStartIndex = NInfiniteInven.sm_Instance.TowerData.m_AngelStageBegin;
                }
                else
                {
                    patternStartIndex = NInfiniteInven.sm_Instance.TowerData.m_DragonStageBegin;
                }
            }
            stageData = NDataManager.sm_Instance.FindStageData(m_Floor + patternStartIndex);
        }
        string openGate = string.Empty;
        string openPotal = string.Empty;
        string closeGate = string.Empty;
        string floorFrame = string.Empty;
        string rewardFrame = string.Empty;
        // Water and Dark angel towers use the silver gates with dragon floor and reward frames.
        // The other four attributes use the standard angel set. Any other attribute leaves all
        // five names as initialised above.
        if (m_IsAngelTower)
        {
            switch (NInfiniteInven.sm_Instance.TowerData.m_Attribute)
            {
                case NAttribute.Fire:
                    openGate = "spAngelTowerOpen";
                    openPotal = "spFirePotal";
                    closeGate = "spAngelTowerLock";
                    floorFrame = "spAngelFloor";
                    rewardFrame = "spAngelTowerReward";
                    break;
                case NAttribute.Water:
                    openGate = "spAngelTowerSilverOpen";
                    openPotal = "spWaterPotal";
                    closeGate = "spAngelTowerSilverLock";
                    floorFrame = "spDragonFloor";
                    rewardFrame = "spDragonTowerReward";
                    break;
                case NAttribute.Wind:
                    openGate = "spAngelTowerOpen";
                    openPotal = "spWindPotal";
                    closeGate = "spAngelTowerLock";
                    floorFrame = "spAngelFloor";
                    rewardFrame = "spAngelTowerReward";
                    break;
                case NAttribute.Earth:
                    openGate = "spAngelTowerOpen";
                    openPotal = "spEarthPotal";
                    closeGate = "spAngelTowerLock";
                    floorFrame = "spAngelFloor";
                    rewardFrame = "spAngelTowerReward";
                    break;
                case NAttribute.Light:
                    openGate = "spAngelTowerOpen";
                    openPotal = "spLightPotal";
                    closeGate = "spAngelTowerLock";
                    floorFrame = "spAngelFloor";
                    rewardFrame = "spAngelTowerReward";
                    break;
                case NAttribute.Dark:
                    openGate = "spAngelTowerSilverOpen";
                    openPotal = "spDarkPotal";
                    closeGate = "spAngelTowerSilverLock";
                    floorFrame = "spDragonFloor";
                    rewardFrame = "spDragonTowerReward";
                    break;
                default:
                    break;
            }
        }
        else
        {
            openGate = "spDragonTowerOpen";
            openPotal = "spDragonPotal";
            closeGate = "spDragonTowerLock";
            floorFrame = "spDragonFloor";
            rewardFrame = "spDragonTowerReward";
        }
        if (m_OpenGate != null)
        {
            m_OpenGate.spriteName = openGate;
        }
        if (m_OpenPotal != null)
        {
            m_OpenPotal.spriteName = openPotal;
        }
        if (m_CloseGate != null)
        {
            m_CloseGate.spriteName = closeGate;
        }
        if (m_FloorFrame != null)
        {
            m_FloorFrame.spriteName = floorFrame;
        }
        if (m_RewardFrame != null)
        {
            m_RewardFrame.spriteName = rewardFrame;
        }

        // Angel towers compare against the Infinity depth and dragon towers against the Dragon
        // depth. With depth 3, floors 0 to 2 get true and floor 3 gets false. Without a user
        // instance the state stays false.
        bool rewardState = false;
        if (NUserInstance.sm_Instance != null)
        {
            int curDepth = 0;
            if (m_IsAngelTower)
            {
                curDepth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Infinity);
            }
            else
            {
                curDepth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Dragon);
            }
            rewardState = (m_Floor < curDepth);
        }
        if (m_RewardBlock != null)
        {
            m_RewardBlock.SetStageData(stageData, rewardState);
        }
    }
    /// <summary>
    /// open shows the open sprite, hides the lock, and clears every child of m_CurGate before
    /// deciding what goes there. When curGate is true, the static portal backdrop is hidden and an
    /// attribute-specific effect is parented under m_CurGate. Otherwise the backdrop is shown
    /// instead.
    /// </summary>
    public virtual void OpenGate(bool open, bool curGate)
    {
        if (open)
        {
            if (m_OpenGate != null)
            {
                m_OpenGate.gameObject.SetActive(true);
            }
            if (m_CloseGate != null)
            {
                m_CloseGate.gameObject.SetActive(false);
            }
            if (m_CurGate != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old children remain
                // alongside the new effect until then.
                foreach (Transform t in m_CurGate.transform)
                {
                    GameObject.Destroy(t.gameObject);
                }
                if (curGate)
                {
                    if (m_OpenPotalBack != null)
                    {
                        m_OpenPotalBack.gameObject.SetActive(false);
                    }
                    if (NInfiniteSelectManager.sm_Instance != null)
                    {
                        GameObject obj = NInfiniteSelectManager.sm_Instance.CreateOpenPotalEffect(m_IsAngelTower, NInfiniteInven.sm_Instance.TowerData.m_Attribute);
                        if (obj != null)
                        {
                            NGUITools.AddChild(m_CurGate, obj);
                        }
                    }
                }
                else
                {
                    if (m_OpenPotalBack != null)
                    {
                        m_OpenPotalBack.gameObject.SetActive(true);
                    }
                } 
            }
        }
        else
        {
            if (m_OpenGate != null)
            {
                m_OpenGate.gameObject.SetActive(false);
            }
            if (m_CloseGate != null)
            {
                m_CloseGate.gameObject.SetActive(true);
            }
            // Closing deactivates the m_CurGate object itself rather than clearing its children.
            if (m_CurGate != null)
            {
                m_CurGate.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets the tween factor to 0 before enabling it, so the close tween replays from the start
    /// each time.
    /// </summary>
    public void OnClick_Close()
    {   
        if (m_TwClose != null)
        {
            m_TwClose.tweenFactor = 0.0f;
            m_TwClose.enabled = true;
        }
        
    }
    /// <summary>
    /// Destroys the whole GameObject this component is on, not only the component.
    /// </summary>
    public void OnNotify_Close()
    {
        GameObject.Destroy(gameObject);
    }

    public void OnClick_OpenTowerInfo()
    {
        if (NSceneInfiniteSelectRootGui.sm_Instance != null)
        {
            NSceneInfiniteSelectRootGui.sm_Instance.OpenTowerInfo(m_IsAngelTower, m_Floor);
        }
    }

    /// <summary>
    /// Stage data is only looked up when a dialog component was obtained. It uses the same
    /// start-index rules as UpdateGui. The dialog draws on its next Update, because SetData only
    /// raises its refresh flag.
    /// </summary>
    public void OnClick_OpenTowerReward()
    {
        NTowerRewardInfoDlg dlg = null;
        if (NInfiniteSelectManager.sm_Instance)
        {
            GameObject NewObj = NInfiniteSelectManager.sm_Instance.PushDialog("bundle/gui/Infinite/NTowerRewardInfoDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            if (NewObj != null)
            {
                dlg = NewObj.GetComponent<NTowerRewardInfoDlg>();
            }
        }
        if (dlg != null)
        {
            NStageData stageData = null;
            if (NDataManager.sm_Instance != null)
            {
                int patternStartIndex = 0;
                if (NInfiniteSelectManager.sm_Instance != null)
                {
                    patternStartIndex = NInfiniteSelectManager.sm_Instance.GetPatternStageIndex(m_IsAngelTower);
                }
                if (NInfiniteInven.sm_Instance != null && NInfiniteInven.sm_Instance.TowerData != null)
                {
                    if (m_IsAngelTower)
                    {
                        patternStartIndex = NInfiniteInven.sm_Instance.TowerData.m_AngelStageBegin;
                    }
                    else
                    {
                        patternStartIndex = NInfiniteInven.sm_Instance.TowerData.m_DragonStageBegin;
                    }
                }
                stageData = NDataManager.sm_Instance.FindStageData(m_Floor + patternStartIndex);
            }
            dlg.SetData(m_Floor, stageData);
        }

    }
}
