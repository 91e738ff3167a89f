using UnityEngine;

/// <summary>
/// Base of the hero screen root: the screen is either in deck mode (troop editing with the hero
/// inventory) or in detail mode (one hero's info, items and abilities). The layout version that
/// the scene uses derives from it and builds the panels.
/// </summary>
public abstract class NSceneHeroRootGui : NSceneRootGuiBase
{
	public enum NHeroDetailMode
	{
		None,
		Deck,
		Detail,
	}

	public static NSceneHeroRootGui	sm_Instance = null;

	// Blocks touches on the deck models while the detail view is shown.
	public GameObject	m_DetailModeCollider;
	public UILabel		m_HeroCampLevel;
	public UILabel		m_HeroCampType;

	// None until the hero manager picks the first mode, so that first switch is never skipped as
	// a re-entry.
	protected NHeroDetailMode	m_HeroDetailMode = NHeroDetailMode.None;

	public NHeroDetailMode HeroDetailMode
	{
		get { return m_HeroDetailMode; }
	}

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
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public abstract void SetHeroDetailMode(NHeroDetailMode openDetailMode, bool heroInven = true, bool twoToggle = false);
	public abstract void SetHeroDetailMode_Detail();
	public abstract void BuildDetailGui();
	public abstract void UpdateGui();
	public abstract void UpdateUnLockGui();
	public abstract void UpdateCampType();
	public abstract void OpenDeckEditdlg();
	public abstract void ToggleAbility();
	public abstract void OpenItemInven();
	// True while the item inventory of the detail view is open.
	public abstract bool CheckOpenInven();
	public abstract void HeroLock(bool show = true, NCardInstance cardInst = null);
}
