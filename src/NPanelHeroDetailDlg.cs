/*
 * Shows one hero card with a 3D model and detail sub-panels. Assigning CardInst only raises a
 * flag. The next Update then rebuilds the model at full HP and mana, sets it to the idle stand
 * pose and fades it in. After that it initialises the info and menu panels with the card and
 * model. Closing fades the model out before the base close runs.
 */
using UnityEngine;

public class NPanelHeroDetailDlg : NGuiBase {
	public static NPanelHeroDetailDlg	sm_Instance = null;

	/// <summary>
	/// Set by the CardInst setter and cleared in Update, so several assignments in one frame cause
	/// only one rebuild.
	/// </summary>
	private bool						m_NeedUpdate = false;
	protected NCardInstance m_CardInst;
	public NCardInstance CardInst
	{
		get {return m_CardInst;}
		set {m_NeedUpdate = true; m_CardInst = value;}
	}

	public NPlayer						m_Player;
	public UIViewport					m_ViewPortCam;

	public NHeroDetailItemFrameGui		m_CurHeroDetailItemFrameGui;
	public NHeroDetailItemFrameGui CurHeroDetailItemFrameGui
	{
		get {return m_CurHeroDetailItemFrameGui;}
	}

	public NHeroDetailInfoGui			m_CurHeroDetailInfoGui;
	public NHeroDetailInfoGui CurHeroDetailInfoGui
	{
		get {return m_CurHeroDetailInfoGui;}
	}

	public NHeroDetailMenuGui			m_CurHeroDetailMenuGui;
	public NHeroDetailMenuGui CurHeroDetailMenuGui
	{
		get {return m_CurHeroDetailMenuGui;}
	}

	protected virtual void Awake()
	{
		sm_Instance=this;
	}

	protected override void Start()
	{
		base.Start();

		if(m_ViewPortCam != null)
		{
			// Points the viewport at the UI camera so the model renders inside the dialog.
			m_ViewPortCam.sourceCamera = NUtil.GetUICamera();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	protected void Update()
	{
		if(!m_NeedUpdate)
			return;
		
		m_NeedUpdate = false;
		UpdateGui();
	}

	public override void OnClick_Close ()
	{
		if(m_Player != null)
		{
			m_Player.SetFadeModel(true, 0.3f);
		}

		base.OnClick_Close();
	}

	public void UpdateGui()
	{
		if(CardInst==null) return;

		if(m_Player != null)
		{
			m_Player.BuildPlayer(CardInst);
			// After BuildPlayer, HP and mana are filled to their totals so the model shows at full
			// health and mana.
			m_Player.m_Ability.Hp = m_Player.m_Ability.GetTotalLifeMax();
			m_Player.m_Ability.Mana = m_Player.m_Ability.GetTotalManaMax();
			m_Player.SetRimColor(NManagerBase.sm_BaseInstance.m_PlayerRimColor);

			// 대기모션 변경
			m_Player.m_Ai.AniState_Stand(1);

			m_Player.m_Ai.PlayAniState("idlestand", 0, 0f);

			m_Player.SetFadeModel(false, 0.3f);
		}
		
		BuildDetailGui();
	}

	public void BuildDetailGui()
	{
		if(CardInst==null) return;

		if(m_CurHeroDetailInfoGui != null)
		{
			m_CurHeroDetailInfoGui.Init(CardInst, m_Player);
			// The info panel's button frame is hidden whenever it is shown inside this dialog.
			if(m_CurHeroDetailInfoGui.m_BtnFrameObj != null)
				m_CurHeroDetailInfoGui.m_BtnFrameObj.SetActive(false);
		}

		if(m_CurHeroDetailMenuGui != null)
		{
			m_CurHeroDetailMenuGui.Init(CardInst, m_Player);
		}
	}
}
