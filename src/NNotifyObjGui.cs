/*
 * A single slide-in notification entry. InitNotify stores the type, an optional text argument and
 * a slot index, fills the label and icon for that type, then starts a position tween into the
 * slot. OnNotify_ShowUp works in two phases: the first call sets m_CloseStep and starts a delayed
 * exit slide plus fade-out, and the next call closes the entry and removes it from NNotifyInven.
 * Clicking an entry of certain types sets the session's target scene stage and loads it.
 */
using UnityEngine;

public class NNotifyObjGui : NGuiBase
{
	public UIWidget m_WgFrame;
	public UISprite m_Icon;
	public UILabel m_Str;

	public TweenAlpha m_TwAlpha;
	public TweenPosition m_TwPos;

	/// <summary>
	/// Chooses both the label text in InitNotify and the scene that OnClick_Notify navigates to.
	/// </summary>
	protected NNotifyInven.NNotifyType m_NotifyType;
	/// <summary>
	/// Caller-supplied text inserted into the localized format for ItemCombine, the ClearAdv types
	/// and Achievement; other types ignore it.
	/// </summary>
	protected string m_String;
	/// <summary>
	/// False while the entry slides in, true after the first OnNotify_ShowUp; SetTwPos reads it to
	/// choose between the slide-in motion and the exit motion.
	/// </summary>
	protected bool m_CloseStep = false;
	/// <summary>
	/// Slot index; SetTwPos turns it into a row (ordering % 5) and a column (ordering / 5), so five
	/// entries stack per column.
	/// </summary>
	protected int m_Ordering;

	protected override void Start()
	{
		base.Start();

		this.m_CloseStep = false;
	}

	public override void OnNotify_Close()
	{
		// Removes this entry from the inventory's list before the base close runs; if there is no
		// inventory instance, only the base close runs.
		if (NNotifyInven.sm_Instance != null) {
			NNotifyInven.sm_Instance.ClearNotifyObj (this);
		}

		base.OnNotify_Close ();
	}

	public void OnNotify_ShowUp()
	{
		// The second call ends the entry; the first only arms the exit.
		if (this.m_CloseStep) {
			this.OnNotify_Close ();
		} else {
			this.m_CloseStep = true;
			// With m_CloseStep now true, SetTwPos builds the exit slide with a 2s delay, the same
			// delay as the fade below, so the slide and the fade start together.
			this.SetTwPos ();

			if (m_TwAlpha != null) {
				m_TwAlpha.from = 1f;
				m_TwAlpha.to = 0f;
				m_TwAlpha.delay = 2f;
				// Resetting the factor to 0 replays the fade from full opacity even if this tween
				// has run before.
				m_TwAlpha.tweenFactor = 0f;
				m_TwAlpha.enabled = true;
			}
		}
	}

	public void OnClick_Notify()
	{
		// Only the unlock types and Achievement navigate, and Achievement goes to the lobby;
		// UserLevelUp, CardLevelMax, ItemCombine and the ClearAdv types do nothing on click. In
		// each case the target stage is set first, because LoadToSceneStage reads it.
		switch (m_NotifyType)
		{
		case NNotifyInven.NNotifyType.OpenInfiTower:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_InfiniteSelect;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenPvp:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Challenge;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenDaily:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Daily;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenRaid:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Raid;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenRoadTrial:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_RoadTrial;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenInvade:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Invade;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		case NNotifyInven.NNotifyType.Achievement:
			{
				if (NSession.sm_Session != null) {
					NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Lobby;
				}
			
				if (NManagerBase.sm_BaseInstance != null) {
					NManagerBase.sm_BaseInstance.LoadToSceneStage ();
				}
			}
			break;
		}
	}

	public void InitNotify(NNotifyInven.NNotifyType notifyType, string str, int ordering)
	{
		this.m_NotifyType = notifyType;
		this.m_String = str;
		this.m_Ordering = ordering;

		if (m_Str != null) {
			// Label and icon are blanked first, so a type without a case below shows empty content
			// instead of whatever was shown before.
			this.m_Str.text = string.Empty;
		}

		if (m_Icon != null) {
			this.m_Icon.spriteName = string.Empty;
		}

		switch (m_NotifyType) 
		{
		case NNotifyInven.NNotifyType.UserLevelUp:
			{
				if (m_Str != null) {
					// The current user level is read when the entry is built, not the value at the
					// moment the level rose.
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_UserLevelUp"), NUserInstance.sm_Instance.UserLevel);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenInfiTower:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_SkyTower");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenPvp:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_Pvp");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenDaily:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_Daily");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenRaid:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_Raid");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenRoadTrial:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_RoadTrial");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.OpenInvade:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Notify_UnLock_Invade");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.CardLevelMax:
			{
				if (m_Str != null) {
					this.m_Str.text = NUtil.Localize ("Lobby_Notify_CardLevelMax");
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.ItemCombine:
			{
				if (m_Str != null) {
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_Item_Combine"), m_String);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.ClearAdv_Easy:
			{
				if (m_Str != null) {
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_Clear_Adv_Easy"), m_String);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.ClearAdv_Normal:
			{
				if (m_Str != null) {
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_Clear_Adv_Normal"), m_String);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.ClearAdv_Epic:
			{
				if (m_Str != null) {
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_Clear_Adv_Epic"), m_String);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		case NNotifyInven.NNotifyType.Achievement:
			{
				if (m_Str != null) {
					this.m_Str.text = string.Format (NUtil.Localize ("Notify_Achievement"), m_String);
				}
				if (m_Icon != null) {
					this.m_Icon.spriteName = "spCheck01";
				}
			}
			break;
		}

		// Runs with m_CloseStep as it stands, normally false here, so this is the slide into the
		// slot.
		SetTwPos ();
	}

	void SetTwPos()
	{
		// Without a position tween nothing moves; when one is set, m_WgFrame must be set too,
		// because it is read without a check.
		if (m_TwPos == null) {
			return;
		}

		// Both ends start at the frame's current local position; only offsets are added below.
		Vector3 fromPos = m_WgFrame.transform.localPosition;
		Vector3 toPos = m_WgFrame.transform.localPosition;

		// The 5 units of padding keep neighbouring slots from touching.
		float fWidth = this.m_WgFrame.width + 5f;
		float fHeight = this.m_WgFrame.height + 5f;

		float y = (float)(m_Ordering % 5);
		// The integer division already truncates, so Floor has no effect. Example: frame 200x40
		// and ordering 7 give fWidth 205, fHeight 45, y = 2, x = 1.
		float x = Mathf.Floor(m_Ordering / 5);

		if (this.m_CloseStep) {
			// The exit moves a further quarter width left from where the frame is now. With the
			// example that is 51.25 left, and the vertical position stays the same.
			toPos.x -= fWidth / 4f;
		} else {
			// Slide-in for the example: from.x shifts by -205 and to.x by -256.25, so the entry
			// ends a quarter width beyond its column. Both y values rise by 90, so there is no
			// vertical motion.
			fromPos.x -= fWidth * x;
			toPos.x -= fWidth * x + fWidth / 4f;

			toPos.y += fHeight * y;
			fromPos.y += fHeight * y;
		}

		m_TwPos.from = fromPos;
		m_TwPos.to = toPos;
		if (m_CloseStep) {
			m_TwPos.delay = 2f;
		} else {
			m_TwPos.delay = 0f;
		}
		// Restarts the position tween from its start with the new endpoints.
		m_TwPos.tweenFactor = 0f;
		m_TwPos.enabled = true;
	}
}
