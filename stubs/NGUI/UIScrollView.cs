// Stand-in for NGUI: UIScrollView and its helpers (UIDragScrollView, SpringPanel, UIWrapContent, UICenterOnChild).
using System.Collections.Generic;
using UnityEngine;

// Scrolls by moving its panel and shifting the panel's clip offset back.
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;

	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	// Speed the content still moves with after a drag.
	public Vector3 currentMomentum = Vector3.zero;

	// Called when a drag ends.
	public OnDragNotification onDragFinished;

	UIPanel mPanel;
	bool mStartKept;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	// Bounds of the content (every widget under the view) in the panel's space.
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	protected virtual void Awake()
	{
		KeepStart();
	}

	protected virtual void Start()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (mStartKept || panel == null) return;
		mStartKept = true;
		mStartPosition = panel.cachedTransform.localPosition;
		mStartClipOffset = panel.clipOffset;
	}

	// Moves the content by the offset: the panel moves and its clip offset moves back.
	public virtual void MoveRelative(Vector3 relative)
	{
		UIPanel p = panel;
		if (p == null) return;
		Transform t = p.cachedTransform;
		t.localPosition = t.localPosition + relative;
		Vector2 co = p.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		p.clipOffset = co;
	}

	// Returns the view to where it started, stops it, and puts the scroll bars at their start.
	public void ResetPosition()
	{
		KeepStart();
		DisableSpring();
		currentMomentum = Vector3.zero;
		UIPanel p = panel;
		if (p != null)
		{
			p.cachedTransform.localPosition = mStartPosition;
			p.clipOffset = mStartClipOffset;
		}
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	// Moves the content back inside the visible region: content smaller than the region keeps to
	// its top-left, larger content covers it. True when the content had to move.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null) return false;

		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return false;

		Vector2 view = p.GetViewSize();
		Vector2 centre = p.clipping != UIDrawCall.Clipping.None
			? new Vector2(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y)
			: p.clipOffset;
		float left = centre.x - view.x * 0.5f, right = centre.x + view.x * 0.5f;
		float bottom = centre.y - view.y * 0.5f, top = centre.y + view.y * 0.5f;

		Vector3 offset = Vector3.zero;
		if (horizontal && canMoveHorizontally)
		{
			if (b.size.x <= view.x) offset.x = left - b.min.x;
			else if (b.min.x > left) offset.x = left - b.min.x;
			else if (b.max.x < right) offset.x = right - b.max.x;
		}
		if (vertical && canMoveVertically)
		{
			if (b.size.y <= view.y) offset.y = top - b.max.y;
			else if (b.max.y < top) offset.y = top - b.max.y;
			else if (b.min.y > bottom) offset.y = bottom - b.min.y;
		}

		if (offset.sqrMagnitude < 0.01f) return false;

		if (instant)
		{
			MoveRelative(offset);
			currentMomentum = Vector3.zero;
		}
		else
		{
			SpringPanel.Begin(p.cachedGameObject, p.cachedTransform.localPosition + offset, 13f);
		}
		return true;
	}

	// Stops a spring that is moving the panel.
	public void DisableSpring()
	{
		UIPanel p = panel;
		if (p == null) return;
		SpringPanel sp = p.GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}

// Ties this object to the scroll view that drags on it move (the parent one unless set).
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

// Moves a panel towards a target position over the frames; the clip offset follows the other way.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	// Called once the panel has arrived.
	public OnFinished onFinished;

	UIPanel mPanel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();

		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;

		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			Vector2 co = mPanel.clipOffset;
			co.x -= moved.x;
			co.y -= moved.y;
			mPanel.clipOffset = co;
		}

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

// Keeps a column of items spaced by itemSize.
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	// Orders the active children from the top down by their height and spaces them itemSize apart, the first at 0.
	public void SortBasedOnScrollMovement()
	{
		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < children.Count; ++i)
		{
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = new Vector3(pos.x, -i * itemSize, pos.z);
		}
	}
}

// Holds the child that the scroll view is centred on.
public class UICenterOnChild : MonoBehaviour
{
	// The child the view is centred on, or null.
	public GameObject centeredObject;
}
