/*
 * Manages a single shared tooltip. OpenToolTip closes any open tooltip, pushes a tooltip prefab as
 * a dialog, brings it forward, and hands the text, anchor object, offset and touch-close flag to
 * its component before Start runs. Start then sizes the background to the text and places it at
 * the anchor's center, or at the last event position, kept inside the usable width. While enabled,
 * a touch that is not over the anchor closes it. CloseToolTip destroys the object and clears both
 * static references.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class NToolTipGui : MonoBehaviour
{
    public static NToolTipGui  sm_Instance				= null;
    /// <summary>
    /// Root object of the open tooltip; CloseToolTip destroys it and clears this reference.
    /// </summary>
    static GameObject           sm_ToolTip              = null;

    [HideInInspector]
    public Camera uiCamera       = null;
    [HideInInspector]
    public string strTooltip;
    public UILabel text;
    public UISprite background;
    public float appearSpeed        = 10f;
    public bool scalingTransitions  = true;
    /// <summary>
    /// Smallest background size in UI units; smaller measured text is padded up to this size.
    /// </summary>
    public Vector2 m_MinSize        = new Vector2(360, 100);

    protected GameObject  mTooltip     = null;
    protected Transform   mTrans             = null;
    [HideInInspector]
    public GameObject  mEventRoot            = null;
    protected float       mTarget                 = 0f;
    protected float       mCurrent                = 0f;
    protected Vector3     mPos                    = Vector3.zero;
    protected Vector3     mSize                   = Vector3.zero;

    protected UIWidget[]  mWidgets;
    [HideInInspector]
    public bool  mTouchDownEvent = true;
    protected Vector3		toolTipOffset = Vector3.zero;

    void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    void On_TouchDown(Gesture gesture)
    {
        // Touches on the anchor itself are ignored, so tapping it does not immediately close its
        // own tooltip.
        if (UICamera.hoveredObject == mEventRoot)
        {
            return;
        }
        // Window 나 Mobile 에서의 Touch
        if (mTouchDownEvent)
        {
            NToolTipGui.CloseToolTip();
        }
    }

    public static void OpenToolTip(string txToolTip, GameObject eventRoot, Vector3 toolTipOffset, bool touchDown = true)
    {
        OpenToolTip("bundle/gui/etc/NPanelToolTipV2.prefab", txToolTip, eventRoot, toolTipOffset, touchDown);
    }

    public static void OpenToolTip(string prefab_path, string txToolTip, GameObject eventRoot, Vector3 toolTipOffset, bool touchDown = true)
	{
		NToolTipGui.CloseToolTip();

		// 框架에 부착하기 위한 Prefab을 Load한다.
		sm_ToolTip = NManagerBase.sm_BaseInstance.PushDialog(prefab_path, GameLoad.CachingType.Mortality_LoadStep) as GameObject;
		if (sm_ToolTip != null)
		{	// UIPanel의 BringForward를 사용해 Z-Order를 조정한다.
			NGUITools.BringForward(sm_ToolTip);

			// These fields are set right after PushDialog. Unity runs Start later, so SetText
			// there sees these values.
			sm_Instance = sm_ToolTip.GetComponent<NToolTipGui>();
			if (sm_Instance != null)
			{
				sm_Instance.mEventRoot		= eventRoot;
				sm_Instance.toolTipOffset	= toolTipOffset;
                sm_Instance.strTooltip = txToolTip;
                sm_Instance.mTouchDownEvent = touchDown;
            }
        }
	}

    public static void CloseToolTip()
    {
        if (sm_ToolTip != null)
        {
            GameObject.Destroy((sm_ToolTip));
        }
        sm_ToolTip = null;
        sm_Instance = null;
    }

    protected virtual void Start ()
    {
        // The background is positioned if it is assigned, otherwise this object; mPos starts at
        // its current local position.
        mTrans = (background != null) ? background.transform : transform;
        mWidgets = GetComponentsInChildren<UIWidget>();
        mPos = mTrans.localPosition;

        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        SetText(strTooltip);
    }

    protected virtual void SetAlpha (float val)
    {
        for (int i = 0, imax = mWidgets.Length; i < imax; ++i)
        {
            UIWidget w = mWidgets[i];
            Color c = w.color;
            c.a = val;
            w.color = c;
        }
    }

    protected virtual void SetText (string tooltipText)
    {
        // With no label or an empty text, only the fade target and the tooltip reference are reset
        // (else branch).
        if (text != null && !string.IsNullOrEmpty(tooltipText))
        {
            int nMaxWidth = Screen.width;
            if (NConfigManager.sm_bIPhoneX)
            {
                // Notched iPhone X screens lose 7% of their width, floored: a 1920-pixel width
                // gives 1920 - 134 = 1786.
                nMaxWidth -= Mathf.FloorToInt(Screen.width * 0.07f);
            }

            mTarget = 1f;
            mTooltip = UICamera.tooltipObject;
            text.text = tooltipText;

            //1. UICamera를 기준으로 이벤트가 발생한 위치
            mPos = UICamera.lastEventPosition;

            //2. 이벤트 대상이 있으면 대상의 중심 위치를 사용
            if (mEventRoot != null)
            {
                var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(mEventRoot.transform);
                Camera _uiCamera = NGUITools.FindCameraForLayer(mEventRoot.layer);

                // Center of the anchor's widget bounds in screen pixels, using the camera for the
                // anchor's own layer.
                mPos = _uiCamera.WorldToScreenPoint(bounds.center);
            }

            Transform textTrans = text.transform;
            Vector3 textTransLocalPos = textTrans.localPosition;
            Vector3 textTransLocalScale = textTrans.localScale;
            // Printed text size scaled by the label's local scale.
            mSize = text.printedSize;
            mSize.x *= textTransLocalScale.x;
            mSize.y *= textTransLocalScale.y;

            if (background != null)
            {
                Vector4 b = background.border;
                // Width is the text plus both side borders plus twice the text's offset beyond the
                // left border, so the margins match on both sides; height is built the same way.
                // The + 16 and + 8 then add fixed padding.
                mSize.x += b.x + b.z + (textTransLocalPos.x - b.x) * 2f;
                mSize.y += b.y + b.w + (-textTransLocalPos.y - b.y) * 2f;

                if (mSize.x < m_MinSize.x) mSize.x = m_MinSize.x;
                if (mSize.y < m_MinSize.y) mSize.y = m_MinSize.y;

                background.width = Mathf.RoundToInt(mSize.x) + 16;
                background.height = Mathf.RoundToInt(mSize.y) + 8;
            }

            UIRoot _root = background.root;
            // Converts screen pixels to UI units. An activeHeight of 720 on a 1080-pixel screen
            // gives 0.667, so 1786 pixels become ceil(1190.7) = 1191 units of usable width.
            float invScaleFactor = (float)_root.activeHeight / Screen.height;

            //UI Width 계산. 게임 SCREEN.width는 UI ToolTip을 사용하는 풀스크린에 한해 사용
            float width = Mathf.Ceil(nMaxWidth * invScaleFactor);

            if (uiCamera != null)
            {
                // Converts screen pixels to viewport coordinates using the full screen size,
                // clamped to 0..1.
                mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
                mPos.y = Mathf.Clamp01(mPos.y / Screen.height);

                // The viewport point is turned into a world position and read back as a local
                // position, so the clamping below works in local UI units around 0.
                mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
                mPos = mTrans.localPosition;

                float minX = -width / 2f;
                float maxX = width / 2f;
                float offsetX = mSize.x / 2f;
                float uiPosX = mPos.x;

                // Keeps the tooltip inside ±width/2 with a 16-unit margin. With a width of 1191, a
                // 400-wide tooltip at x = 550 reaches 750 > 595.5, so x moves by 595.5 - 750 - 16
                // = -170.5, to 379.5.
                if (uiPosX + offsetX > maxX)
                {
                    mPos.x += (maxX - (uiPosX + offsetX)) - 16;
                }
                else if (uiPosX - offsetX < minX)
                {
                    mPos.x += (minX - (uiPosX - offsetX)) + 16;
                }

                // Rounding to whole units comes before the caller's offset is added.
                mPos.x = (Mathf.Round(mPos.x)) + toolTipOffset.x;

                // Uses integer division: a background height of 109 (101 + 8) gives 54, and the
                // tooltip is lowered by that amount.
                float offsetY = ((Mathf.RoundToInt(mSize.y) + 8) / 2);
                mPos.y = (Mathf.Round(mPos.y)) + toolTipOffset.y - offsetY;
            }
            else
            {
                // Without a camera, the tooltip is clamped in screen pixels, then shifted so that
                // the screen center becomes the origin.
                if (mPos.x + mSize.x > nMaxWidth) mPos.x = nMaxWidth - mSize.x;
                if (mPos.y - mSize.y < 0) mPos.y = mSize.y;

                mPos.x -= nMaxWidth * 0.5f;
                mPos.y -= Screen.height * 0.5f;
            }

            if ((mTrans != null))
            {
                mTrans.localPosition = mPos;
            }

            // Lets anchored child widgets follow the new text size.
            text.BroadcastMessage("UpdateAnchors");
        }
        else
        {
            mTooltip = null;
            mTarget = 0f;
        }
    }
}
