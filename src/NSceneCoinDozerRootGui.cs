/*
 * Drives the coin dozer scene's on-screen controls: counters for added ruby, gold, boxes, normal
 * coins and star coins against fixed maxima, a tap-to-spawn coin action, and the switch between
 * dozer and roll modes. The instance registers itself in the static sm_Instance during Awake and
 * clears it in OnDestroy, so other code can reach it without a reference. Every handler forwards
 * to NCoinDozerManager.sm_CoinDozerManager and does nothing when that manager is absent. UpdateGui
 * only reads the manager's state, so it has to be called again whenever that state changes; Start
 * calls it once for the first draw.
 */
using UnityEngine;

/// <summary>
/// 이벤트 코인 게임 씬 조작 인터페이스 구현 스크립트.
/// </summary>
// Defines the <see cref="NSceneCoinDozerRootGui" />
public class NSceneCoinDozerRootGui : NSceneRootGuiBase
{
    /// <summary>
    /// Defines the sm_Instance
    /// </summary>
    public static NSceneCoinDozerRootGui sm_Instance;

    /// <summary>
    /// Defines the m_TxAddRuby
    /// </summary>
    public UILabel m_TxAddRuby;

    /// <summary>
    /// Defines the m_TxAddGold
    /// </summary>
    public UILabel m_TxAddGold;

    /// <summary>
    /// Defines the m_TxAddBox
    /// </summary>
    public UILabel m_TxAddBox;

    /// <summary>
    /// Defines the m_TxNorCoin
    /// </summary>
    public UILabel m_TxNorCoin;

    /// <summary>
    /// Defines the m_TxStarCoin
    /// </summary>
    public UILabel m_TxStarCoin;

    /// <summary>
    /// Defines the m_SpRolling
    /// </summary>
    public UISprite m_SpRolling;

    /// <summary>
    /// Defines the m_SpawnMask
    /// </summary>
    public LayerMask m_SpawnMask;

    /// <summary>
    /// Defines the m_Ray
    /// </summary>
    protected Ray m_Ray;

    /// <summary>
    /// Defines the m_RaycastHit
    /// </summary>
    protected RaycastHit m_RaycastHit;

    /// <summary>
    /// Defines the m_SpDozerMode
    /// </summary>
    public UISprite m_SpDozerMode;

    /// <summary>
    /// Defines the m_SpRollMode
    /// </summary>
    public UISprite m_SpRollMode;

    /// <summary>
    /// Defines the m_TouchFrame
    /// </summary>
    public GameObject m_TouchFrame;

    /// <summary>
    /// Defines the m_RollFrame
    /// </summary>
    public GameObject m_RollFrame;

    /// <summary>
    /// Defines the m_RollingRewardScrollGui
    /// </summary>
    public NRollingRewardScrollGui m_RollingRewardScrollGui;

    /// <summary>
    /// The Awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // A later Awake on another instance would replace this reference.
        sm_Instance = this;
    }

    /// <summary>
    /// The Start
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Draws the counters once after the base setup has run.
        UpdateGui();
    }

    /// <summary>
    /// The OnDestroy
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the static stops callers from reaching this destroyed object through
        // sm_Instance.
        sm_Instance = null;
    }

    /// <summary>
    /// The ChangeToPreSceneStage
    /// </summary>
    public void ChangeToPreSceneStage()
    {
        // Unity's implicit bool on the manager is false both for null and for a destroyed object.
        if (NCoinDozerManager.sm_CoinDozerManager)
        {
            NCoinDozerManager.sm_CoinDozerManager.ChangeToPreSceneStage();
        }
    }

    /// <summary>
    /// The OnClick_SpawnCoin
    /// </summary>
    public void OnClick_SpawnCoin()
    {
        bool isRayCast = false;

        if (NCoinDozerManager.sm_CoinDozerManager != null && NCoinDozerManager.sm_CoinDozerManager.m_MainCamera != null && NCoinDozerManager.sm_CoinDozerManager.m_MainCamera.m_Camera != null)
        {
            // The ray runs from the last touch position through the manager's main camera.
            m_Ray = NCoinDozerManager.sm_CoinDozerManager.m_MainCamera.m_Camera.ScreenPointToRay(UICamera.lastTouchPosition);
            // Only colliders on layers in m_SpawnMask within 100 units count; a tap anywhere else
            // spawns nothing and costs nothing.
            isRayCast = Physics.Raycast(m_Ray, out m_RaycastHit, 100.0f, m_SpawnMask.value);
        }

        if (!isRayCast)
            return;

        // A false result from UseCoinLight stops here, before AddCoin is called.
        if (NCoinDozerManager.sm_CoinDozerManager != null && !NCoinDozerManager.sm_CoinDozerManager.UseCoinLight())
            return;

        // The coin is spawned only when AddCoin with a count of -1 for normal coins returns true.
        if (NCoinDozerManager.sm_CoinDozerManager != null && NCoinDozerManager.sm_CoinDozerManager.AddCoin(NCoinDozerManager.NCoinType.NormalCoin, -1))
        {
            // The spawn point is raised 0.2 above the hit point and moved 0.06 along z.
            NCoinDozerManager.sm_CoinDozerManager.SpawnCoin(NCoinDozerManager.NCoinType.NormalCoin, m_RaycastHit.point + new Vector3(0f, 0.2f, 0.06f));
        }
    }

    /// <summary>
    /// GUI를 갱신.
    /// </summary>
    public void UpdateGui()
    {
        if (m_TxAddRuby != null)
        {
            int addRuby = 0;

            if (NCoinDozerManager.sm_CoinDozerManager != null && NCoinDozerManager.sm_CoinDozerManager.AddRuby > 0)
            {
                // The shown ruby total is reward count times the per-reward amount; for example 3
                // rewards of 5 gives "x15/" followed by the maximum.
                addRuby = NCoinDozerManager.sm_CoinDozerManager.GetRubyRewardCount * NCoinDozerManager.sm_CoinDozerManager.AddRuby;
            }

            // Ruby and gold use "x{0}" with no space, unlike the box and coin labels below.
            m_TxAddRuby.text = string.Format("x{0}/{1}", addRuby, NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_RUBY_MAX);
        }

        if (m_TxAddGold != null)
        {
            int addGold = 0;

            if (NCoinDozerManager.sm_CoinDozerManager != null && NCoinDozerManager.sm_CoinDozerManager.AddGold > 0)
            {
                addGold = NCoinDozerManager.sm_CoinDozerManager.GetGoldRewardCount * NCoinDozerManager.sm_CoinDozerManager.AddGold;
            }

            m_TxAddGold.text = string.Format("x{0}/{1}", addGold, NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_GOLD_BAR_MAX);
        }

        if (m_TxAddBox != null)
        {
            // Box and coin labels show "x 0" when there is no manager.
            m_TxAddBox.text = "x " + (NCoinDozerManager.sm_CoinDozerManager != null ? NCoinDozerManager.sm_CoinDozerManager.AddBox.ToString() : "0");
            m_TxAddBox.text += "/" + NConstantsCS.EventGame.EVENT_GAME_DOZER_ADD_BOX_MAX.ToString();
        }

        if (m_TxNorCoin != null)
        {
            m_TxNorCoin.text = "x " + (NCoinDozerManager.sm_CoinDozerManager != null ? NCoinDozerManager.sm_CoinDozerManager.NorCoin.ToString() : "0");
            m_TxNorCoin.text += "/" + NConstantsCS.EventGame.EVENT_GAME_DOZER_COIN_MAX.ToString();
        }

        if (m_TxStarCoin != null)
        {
            m_TxStarCoin.text = "x " + (NCoinDozerManager.sm_CoinDozerManager != null ? NCoinDozerManager.sm_CoinDozerManager.StarCoin.ToString() : "0");
            m_TxStarCoin.text += "/" + NConstantsCS.EventGame.EVENT_GAME_DOZER_STAR_MAX.ToString();
        }

        if (NCoinDozerManager.sm_CoinDozerManager != null)
        {
            if (m_SpRolling != null)
            {
                // The rolling button is full white only while no roll is in progress, and half
                // grey and half transparent otherwise.
                m_SpRolling.color = (NCoinDozerManager.sm_CoinDozerManager.RollingStep == NCoinDozerManager.NRollingStep.None) ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }

            // Roll mode shows the roll sprite and roll frame and hides the dozer sprite and touch
            // frame; any other mode does the reverse.
            if (NCoinDozerManager.sm_CoinDozerManager.CoinMode == NCoinDozerManager.NCoinMode.Roll)
            {
                if (m_SpDozerMode != null)
                {
                    m_SpDozerMode.gameObject.SetActive(false);
                }

                if (m_SpRollMode != null)
                {
                    m_SpRollMode.gameObject.SetActive(true);
                }

                if (m_TouchFrame != null)
                {
                    m_TouchFrame.SetActive(false);
                }
                
                if (m_RollFrame != null)
                {
                    m_RollFrame.SetActive(true);
                }
            }
            else
            {
                if (m_SpDozerMode != null)
                {
                    m_SpDozerMode.gameObject.SetActive(true);
                }

                if (m_SpRollMode != null)
                {
                    m_SpRollMode.gameObject.SetActive(false);
                }

                if (m_TouchFrame != null)
                {
                    m_TouchFrame.SetActive(true);
                }

                if (m_RollFrame != null)
                {
                    m_RollFrame.SetActive(false);
                }
            }

            // With zero star coins both mode sprites are greyed, matching OnClick_Switch, which
            // refuses to enter Roll mode then.
            if (NCoinDozerManager.sm_CoinDozerManager.StarCoin == 0)
            {
                if (m_SpDozerMode != null)
                {
                    m_SpDozerMode.color = Color.gray;
                }
                if (m_SpRollMode != null)
                {
                    m_SpRollMode.color = Color.gray;
                }
            }
            else
            {
                if (m_SpDozerMode != null)
                {
                    m_SpDozerMode.color = Color.white;
                }
                if (m_SpRollMode != null)
                {
                    m_SpRollMode.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// The OnClick_Switch
    /// </summary>
    public void OnClick_Switch()
    {
        if (NCoinDozerManager.sm_CoinDozerManager != null)
        {
            // Mode changes are ignored while the cut scene is playing.
            if (NCoinDozerManager.sm_CoinDozerManager.m_CutScene != null && NCoinDozerManager.sm_CoinDozerManager.m_CutScene.IsPlaying)
                return;

            if (NCoinDozerManager.sm_CoinDozerManager.CoinMode == NCoinDozerManager.NCoinMode.Dozer)
            {
                // Dozer mode switches to Roll only with at least one star coin.
                if (NCoinDozerManager.sm_CoinDozerManager.StarCoin > 0)
                {
                    NCoinDozerManager.sm_CoinDozerManager.SetCoinMode(NCoinDozerManager.NCoinMode.Roll);
                }
            }
            else if(NCoinDozerManager.sm_CoinDozerManager.RollingStep == NCoinDozerManager.NRollingStep.None)
            {
                // Leaving roll mode is allowed only when RollingStep is None, so a roll under way
                // has to finish first.
                NCoinDozerManager.sm_CoinDozerManager.SetCoinMode(NCoinDozerManager.NCoinMode.Dozer);
            }
        }
    }

    /// <summary>
    /// The OnClick_Rolling
    /// </summary>
    public void OnClick_Rolling()
    {
        if (NCoinDozerManager.sm_CoinDozerManager != null)
        {
            // Taps while a roll is under way are ignored; the current coin mode is not checked
            // here.
            if (NCoinDozerManager.sm_CoinDozerManager.RollingStep == NCoinDozerManager.NRollingStep.None)
            {
                NCoinDozerManager.sm_CoinDozerManager.BeginRolling();
            }
        }
    }
}
