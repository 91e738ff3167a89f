// Stand-in for NGUI: UIButtonColor and UIButton. A click (OnClick, sent by UICamera) runs the onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual void SetState(State state, bool immediate)
	{
		mState = state;
	}
}

public class UIButton : UIButtonColor
{
	// The button being clicked while its onClick list runs.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool mIsEnabled = true;
	[SerializeField] string mNormalSprite;
	UISprite mSprite;

	// Whether clicks reach the button; turning it off shows the disabled state.
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	// Sprite shown in the normal state, on the sprite of the same object.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) ApplySprite();
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (state == State.Normal) ApplySprite();
	}

	// Runs the onClick list when the button is enabled.
	public virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}

	void ApplySprite()
	{
		if (string.IsNullOrEmpty(mNormalSprite)) return;
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite != null) mSprite.spriteName = mNormalSprite;
	}
}
