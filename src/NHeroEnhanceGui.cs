/*
 * Shows the owner card's enhance level and points and animates the sliders from the current
 * position (m_FromEnhance plus the fraction m_CurPos) toward a target (m_ToEnhance plus m_ToPos).
 * InitHeroEnhanceGui sets both positions from the card's stored point. UpdateHeroEnhanceGui moves
 * the target to include the selected materials. During the manager's presentation, DirectStart
 * resets to the saved start point, DirectProcess adds one material's points and retunes the slider
 * speed, and DirectEnd reinitializes from the card. Update moves the sliders every frame until
 * IsSlideComplete holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class NHeroEnhanceGui : NGuiBase
{
	public static NHeroEnhanceGui sm_Instance = null;

	#region Variables

	public NCardInstance m_OwnerCard;

	public NUpdateCardInstInfo m_BaseCardInfo	 = null;
	public UILabel			m_EnhancePersent	 = null;
	public UILabel			m_EnhanceAddPersent	 = null;
	public UILabel			m_Enhance			 = null;
	public UILabel			m_EnhanceTo			 = null;
	public UILabel			m_EnhancePresent	 = null;
	public UILabel[]		m_CardEnchantPoint   = null;
	public UISlider[]		m_EnhanceSlider		 = null;
	public UILabel			m_NeedGold			 = null;
	public NUpdateCardInstInfo[]	m_MatInsts = null;

	private int				m_FromEnhance = 0;
	private int				m_ToEnhance = 0;
	private float			m_CurPos = 0.0f;
	private float			m_ToPos = 0.0f;

    private List<NCardInstance> m_SelectedCardInstList = new List<NCardInstance>();
    public List<NCardInstance> SelectedCardInstList { get { return m_SelectedCardInstList; } }

    public int m_EnhanceCardCountMax = 6; 
	public float m_DirectWaitTime = 1.0f;
	public float m_SliderTime = 1.0f;
	public float m_SliderMinSpeed = 0.05f;
	[HideInInspector]
	public bool	m_EnhancePosiible = true;
	public float m_SliderSpeed = 1.2f;
	private bool m_EnhanceSuccess = false;
	public bool EnhanceSuccess { get { return m_EnhanceSuccess; } }

	private int DirectPoint { get; set; }
	private int DirectAddPoint { get; set; }
	private float SliderSpeed { get; set; }

	/// <summary>
	/// The exact float comparison holds because UpdateSlider snaps m_CurPos to m_ToPos on arrival.
	/// </summary>
	private bool IsSlideComplete { get { return (m_FromEnhance == m_ToEnhance && m_CurPos == m_ToPos); } }
	#endregion

	#region Unity Base Functions
	private void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		InitHeroEnhanceGui();
	}


	private void InitHeroEnhanceGui()
	{

		// get card instance
		m_OwnerCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
		if (m_OwnerCard == null)
		{
			return;
		}

		// update card info
		if (m_BaseCardInfo != null)
		{
			m_BaseCardInfo.Card_Inst = m_OwnerCard;
		}

	



		// update processed info
		m_EnhancePosiible = NCardData.IsEnhancePossible((ushort)m_OwnerCard.GetCardGrade(), (uint)m_OwnerCard.BaseInfo.card_enhance_point);

		// returns m_FromEnhance, m_CurPos
		NCardData.EnhanceCalculator((ushort)m_OwnerCard.GetCardGrade(), (uint)m_OwnerCard.BaseInfo.card_enhance_point, ref m_FromEnhance, ref m_CurPos);

		// set to data
		m_ToEnhance = m_FromEnhance;
		m_ToPos = m_CurPos;


		// update from to gui
		UpdateEnhanceText(Convert.ToInt32(m_OwnerCard.BaseInfo.card_enhance_point), 0);
		if (m_EnhanceSlider != null) {
			foreach (UISlider slider in m_EnhanceSlider) {
				if (slider != null) {
					slider.value = m_CurPos;
				}
			}
		}


		SliderSpeed = m_SliderSpeed;


		DirectPoint = 0;
		DirectAddPoint = 0;
	}

	private void Update()
	{
		UpdateSlider();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}
	#endregion

	#region NHeroEnhanceGUI function

	/// <summary>
	/// Moves one frame toward the target: when rising, crossing 1.0 raises the level and restarts
	/// the fraction at 0. For example, from level 2 at 0.8 toward level 3 at 0.3 with speed 1.2 and
	/// a 0.1 s frame, the position goes 0.92, then 1.04, which wraps to level 3 at 0, then climbs
	/// to 0.3.
	/// </summary>
	private void UpdateSlider()
	{
		if (IsSlideComplete)
			return;

		if (NConstants.sm_Instance == null)
			return;


		bool is_complete = false;
		bool is_up = false;
		// The direction is rising when the target level is higher, or when the levels are equal
		// and the target fraction is higher.
		if (m_FromEnhance < m_ToEnhance || (m_FromEnhance == m_ToEnhance && m_CurPos < m_ToPos)) {
			is_up = true;
		}

		float delta = SliderSpeed * Time.deltaTime;

		if (is_up) {

			m_CurPos += delta;
			if (m_FromEnhance == m_ToEnhance && m_CurPos + delta >= m_ToPos) {

				m_CurPos = m_ToPos;
				// At the maximum level the move is marked complete, so every slider shows full
				// instead of the fraction.
				if (m_FromEnhance == (int)NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL) {
					is_complete = true;
				}
			} else if (m_CurPos >= 1.0f) {

				m_FromEnhance = Mathf.Clamp (m_FromEnhance + 1, 0, (int)NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
				m_CurPos = 0.0f;
			
				if (m_FromEnhance == (int)NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL) {
					is_complete = true;
				}
			}

		} else {

			m_CurPos -= delta;
			if (m_FromEnhance == m_ToEnhance && m_CurPos - delta <= m_ToPos) {

				m_CurPos = m_ToPos;

			} else if (m_CurPos <= 0.0f) {

				// When falling, the level is clamped so it never drops below the target level, and
				// the fraction restarts at the top.
				m_FromEnhance = Mathf.Clamp (m_FromEnhance - 1, m_ToEnhance, (int)NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
				m_CurPos = 1.0f;
			}
		}

		if (m_EnhancePresent != null)
		{
			m_EnhancePresent.text = string.Format("+{0}", m_FromEnhance);
		}


		if (m_EnhanceSlider != null)
		{
			foreach (UISlider slider in m_EnhanceSlider) {
				if (slider == null) {
					continue;
				}
				float infoPos = 0.0f;
				if (is_complete) {
					infoPos = 1.0f;
				} else {
					infoPos = m_CurPos;
				}

				slider.value = infoPos;
			}

		}


	}

	/// <summary>
	/// The NGUI color tag tints the added points differently from the current points; the gold
	/// label is recomputed from the session's current selection each call.
	/// </summary>
	private void UpdateEnhanceText(int current_point, int add_enhance_point = 0)
	{
		if (m_Enhance != null && m_OwnerCard != null)
		{
			m_Enhance.text = string.Format("+{0}", m_OwnerCard.GetCardEnhance());
		}
		if (m_EnhanceTo)
		{
			m_EnhanceTo.text = string.Format("+{0}", m_ToEnhance);
		}

		if (m_EnhancePersent != null)
		{
			m_EnhancePersent.text = string.Format("{0}+[00FE00]{1}", current_point, add_enhance_point);
		}

		if (m_CardEnchantPoint != null && m_OwnerCard != null)
		{
			foreach (UILabel lb in m_CardEnchantPoint)
			{
				lb.text = string.Format("{0}+[00FE00]{1}", current_point, NDataManager.GetHeroEnhanceAddPoint(NSession.sm_Session.m_SelectCardInstList));
			}
		}

		if (m_NeedGold != null)
		{
			int needGold = NDataManager.GetPriceHeroEnhanceGold(m_OwnerCard, NSession.sm_Session.m_SelectCardInstList, false, false);

			m_NeedGold.text = NUtil.GetMoneyString(needGold.ToString());
		}
	}

	/// <summary>
	/// Targets the card's stored points plus the points from the selected materials, so the slider
	/// animates toward the level the enhancement would reach.
	/// </summary>
	public void UpdateHeroEnhanceGui()
	{
		if (m_OwnerCard == null)
			return;

		// get all amp
		int CalPoint = Convert.ToInt32(m_OwnerCard.BaseInfo.card_enhance_point) + NDataManager.GetHeroEnhanceAddPoint(NSession.sm_Session.m_SelectCardInstList);

		// update processed info
		m_EnhancePosiible = NCardData.IsEnhancePossible((ushort)m_OwnerCard.GetCardGrade(), (uint)CalPoint);

		// returns m_ToEnhance, m_ToPos
		NCardData.EnhanceCalculator((ushort)m_OwnerCard.GetCardGrade(), (uint)CalPoint, ref m_ToEnhance, ref m_ToPos);


		// update gui
		UpdateEnhanceText(Convert.ToInt32(m_OwnerCard.BaseInfo.card_enhance_point));

		m_EnhanceSuccess = true;
	}


	/// <summary>
	/// Blocks touches and fades the root GUI, then sets both the current and the target position
	/// from sm_LastSelectEnhancePoint, so the sliders start still.
	/// </summary>
	public void DirectStart()
	{
		NPopupNoTouchBox.OpenPopupNoTouchBoxV2(false);

		// gui tween
		if(NSceneEnhanceRootGui.sm_Instance)
		{
			NSceneEnhanceRootGui.sm_Instance.SetTweenFade(true);
		}




		// setup initial
		m_OwnerCard = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
		if (m_OwnerCard != null)
		{
			// setup from data
			NCardData.EnhanceCalculator((ushort)m_OwnerCard.GetCardGrade(), (uint)NEnhanceManager.sm_LastSelectEnhancePoint, ref m_FromEnhance, ref m_CurPos);

			// set to data
			m_ToEnhance = m_FromEnhance;
			m_ToPos = m_CurPos;
		}

		DirectPoint = NEnhanceManager.sm_LastSelectEnhancePoint;

		// update from to gui
		UpdateEnhanceText(DirectPoint);
		if(m_EnhanceSlider != null)
		{
			foreach(UISlider slider in m_EnhanceSlider)
			{
				if(slider != null)
				{	
					slider.value = m_CurPos;
				}
			}
		}
	}

	/// <summary>
	/// The label shows DirectPoint before this material and the material's points as the addition;
	/// only then does DirectPoint grow. The speed is chosen so the slider covers the gap in
	/// m_SliderTime. For example, going from 2.5 to 3.1 with m_SliderTime 1 gives 0.6 per second,
	/// and m_SliderMinSpeed is the lower bound.
	/// </summary>
	public float DirectProcess(NCardInstance mat)
	{
        if (mat == null)
			return 0.0f;

		int amp = (int) NCardData.EnhancePoint((ushort)mat.GetCardGrade(), mat.CardData.m_EnhanceAmp);

		// add up process
		DirectAddPoint += amp;

		// returns m_ToEnhance, m_ToPos
		NCardData.EnhanceCalculator((ushort)m_OwnerCard.GetCardGrade(), (uint)(NEnhanceManager.sm_LastSelectEnhancePoint + DirectAddPoint), ref m_ToEnhance, ref m_ToPos);

		// set persent point
		NEnhanceManager.sm_LastPersentPoint = (int) NCardData.EnhancePoint((ushort)mat.GetCardGrade(), mat.CardData.m_EnhanceAmp);

		// update from to gui	
		UpdateEnhanceText(DirectPoint, NEnhanceManager.sm_LastPersentPoint);

		DirectPoint += amp;

		// update slider speed
		float curValue = Convert.ToSingle(m_FromEnhance) + m_CurPos;
		float targetValue = Convert.ToSingle( m_ToEnhance) +  m_ToPos;
		float delta = (targetValue - curValue);
		SliderSpeed = delta / m_SliderTime;

		if (SliderSpeed <= m_SliderMinSpeed)
		{
			SliderSpeed = m_SliderMinSpeed;
		}

		return m_SliderTime;
	}

	/// <summary>
	/// Closes the touch blocker and the fade, then reloads the state from the card itself, dropping
	/// the presentation's accumulated points.
	/// </summary>
	public void DirectEnd()
	{
		NPopupNoTouchBox.ClosePopupNoTouchBox();

		// gui tween
		if(NSceneEnhanceRootGui.sm_Instance)
		{
			NSceneEnhanceRootGui.sm_Instance.SetTweenFade(false);
		}

		InitHeroEnhanceGui();
	}

	/// <summary>
	/// True only while the displayed level is still below the target level.
	/// </summary>
	public bool IsUpEnhanced()
	{
		if (m_FromEnhance < m_ToEnhance)
			return true;

		return false;
	}
	#endregion
}
