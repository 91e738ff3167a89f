using UnityEngine;

/// <summary>
/// Root of the hero detail screen. It switches between the default view (menu shown) and the
/// item view (item inventory slid in), and refreshes the hero and item panels after changes.
/// </summary>
public class NSceneDetailRootGui : NSceneRootGuiBase
{
	public static NSceneDetailRootGui	sm_Instance = null;

	public NUpdateCardInstInfo	m_UpdateCardInstInfo;
	public NItemInvenGui		m_ItemInvenGui;

	public TweenAlpha		m_ItemInvenTwAlpha;
	public TweenPosition	m_ItemInvenTwPos;
	// On-screen position of the item inventory in item mode; it rests at the out position.
	public Vector3			m_ItemInvenInPos;
	public Vector3			m_ItemInvenOutPos;
	public TweenAlpha		m_MenuTwAlpha;
	public UIToggle			m_MenuToggle;
	// [0] plays on entering item mode, [1] on going back to the default mode.
	public AudioClip[]		m_MenuSounds;

	protected NDetailManager.DetailMode	m_DetailMode = NDetailManager.DetailMode.DetailMode_Def;
	protected bool						m_ChangingMode = false;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Switches between the default and the item view. Setting the menu toggle inside the switch
	/// may call back here, which is ignored.
	/// </summary>
	public void OnToggle_DetailMode()
	{
		if (m_ChangingMode)
			return;

		m_ChangingMode = true;
		m_DetailMode = (m_DetailMode == NDetailManager.DetailMode.DetailMode_Def) ?
			NDetailManager.DetailMode.DetailMode_Item : NDetailManager.DetailMode.DetailMode_Def;
		SetDetailMode(m_DetailMode);
		m_ChangingMode = false;
	}

	/// <summary>
	/// Each mode restarts its tweens from factor 0, so a switch mid-tween snaps to the new start.
	/// </summary>
	public virtual void SetDetailMode(NDetailManager.DetailMode detailMode)
	{
		bool itemMode;
		switch (detailMode)
		{
			case NDetailManager.DetailMode.DetailMode_Def:
				itemMode = false;
				break;
			case NDetailManager.DetailMode.DetailMode_Item:
				itemMode = true;
				break;
			default:
				return;
		}

		if (m_ItemInvenTwAlpha != null)
		{
			m_ItemInvenTwAlpha.tweenFactor = 0f;
			m_ItemInvenTwAlpha.from = itemMode ? 0f : 1f;
			m_ItemInvenTwAlpha.to = itemMode ? 1f : 0f;
			m_ItemInvenTwAlpha.enabled = true;
		}

		if (m_ItemInvenTwPos != null)
		{
			m_ItemInvenTwPos.tweenFactor = 0f;
			m_ItemInvenTwPos.from = itemMode ? m_ItemInvenOutPos : m_ItemInvenInPos;
			m_ItemInvenTwPos.to = itemMode ? m_ItemInvenInPos : m_ItemInvenOutPos;
			m_ItemInvenTwPos.enabled = true;
		}

		if (m_MenuTwAlpha != null)
		{
			m_MenuTwAlpha.tweenFactor = 0f;
			m_MenuTwAlpha.from = itemMode ? 1f : 0f;
			m_MenuTwAlpha.to = itemMode ? 0f : 1f;
			m_MenuTwAlpha.enabled = true;
		}

		if (m_MenuToggle)
			m_MenuToggle.value = itemMode;

		int soundIndex = itemMode ? 0 : 1;
		if (NAudioManager.sm_Instance != null && m_MenuSounds != null && m_MenuSounds.Length > soundIndex)
			NAudioManager.sm_Instance.Play(m_MenuSounds[soundIndex], new Vector3(), gameObject.name, NAudioManager.AudioKind.oneshot);
	}

	/// <summary>
	/// Redraws the panels already bound to a hero, e.g. after an item was equipped.
	/// </summary>
	public void UpdateGui()
	{
		if (m_UpdateCardInstInfo != null && m_UpdateCardInstInfo.Card_Inst != null)
			m_UpdateCardInstInfo.Card_Inst = m_UpdateCardInstInfo.Card_Inst;

		if (m_ItemInvenGui != null && m_ItemInvenGui.CardInst != null)
		{
			m_ItemInvenGui.ReflashHeroInfo();
			m_ItemInvenGui.ReflashItemInven();
		}
	}
}
