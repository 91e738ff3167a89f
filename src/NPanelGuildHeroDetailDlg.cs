/*
 * Shows one guild hero card in a detail dialog. It renders the card's 3D model and fills in the
 * owner name, battle power and guild-gate deck status. Start either asks the session to fetch the
 * card's detail from the server or refreshes at once. UpdateGuildHeroDetailDlg rebuilds the model,
 * the two child panels and the troop buttons. The troop button handlers check the guild war state
 * and the SendTroop authority, then act through the session or the gate management dialog, and
 * always close the dialog.
 */
using UnityEngine;

public class NPanelGuildHeroDetailDlg : NGuiBase
{
	/// <summary>
	/// Static handle to the live dialog, set in Awake and cleared in OnDestroy, so other code can
	/// reach it while it is open.
	/// </summary>
	public static NPanelGuildHeroDetailDlg sm_Instance = null;

	protected NCardInstance m_CardInst;
	/// <summary>
	/// The card being shown. Set it before Start runs, because Start reads it once to decide
	/// whether to fetch detail or refresh.
	/// </summary>
	public NCardInstance CardInst
	{
		get { return m_CardInst; }
		set { m_CardInst = value; }
	}

	public UILabel m_TxOwnerName;
	public UILabel m_TxBattlePower;
	/// <summary>
	/// Shows the gate name and slot while the card is in a gate deck, and is cleared otherwise.
	/// </summary>
	[Header("Troop Management")]
	public UILabel m_TxTroopGate;

	[Header("Gui Prefab")]
	public GameObject m_HeroDetailInfoGuiPrefab;
	public GameObject m_HeroDetailMenuGuiPrefab;
	public GameObject m_HeroDetailAbilityGuiPrefab;
    public GameObject m_HeroDetailItemFrameGuiPrefab;

	[Header("Gui Parent")]
	public GameObject m_HeroDetailInfoParent;
	public GameObject m_HeroDetailMenuParent;
	public GameObject m_HeroDetailAbilityParent;

    public NPlayer m_Player;
    public UIViewport m_ViewPortCam;

    /// <summary>
    /// Troop In, Out and Swap buttons. Start hides all three, and UpdateGuildHeroDetailDlg shows
    /// the ones that fit the card's gate deck state.
    /// </summary>
    public GameObject m_btnTroopInObj;
    public GameObject m_btnTroopOutObj;
    public GameObject m_btnTroopSwapObj;

    public NHeroDetailItemFrameGui CurHeroDetailItemFrameGui { get { return m_CurHeroDetailItemFrameGui; } }
    public NHeroDetailInfoGui CurHeroDetailInfoGui { get { return m_CurHeroDetailInfoGui; } }
	public NHeroDetailMenuGui CurHeroDetailMenuGui { get { return m_CurHeroDetailMenuGui; } }

    /// <summary>
    /// Child panels already placed in the dialog. BuildDetailGui initializes them, and a null entry
    /// is simply skipped.
    /// </summary>
    public NHeroDetailItemFrameGui m_CurHeroDetailItemFrameGui;
    public NHeroDetailInfoGui m_CurHeroDetailInfoGui;
    public NHeroDetailMenuGui m_CurHeroDetailMenuGui;

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	/// <summary>
	/// Points the viewport at the UI camera and hides every troop button until the card state is
	/// known. When the card's DirtyFlag is set it starts the server detail request; otherwise it
	/// refreshes the dialog from the card as it stands.
	/// </summary>
	protected override void Start()
	{
		base.Start();

        if (m_ViewPortCam != null)
            m_ViewPortCam.sourceCamera = NUtil.GetUICamera();

        if (m_btnTroopOutObj)
            m_btnTroopOutObj.SetActive(false);
        if (m_btnTroopSwapObj)
            m_btnTroopSwapObj.SetActive(false);
        if (m_btnTroopInObj)
            m_btnTroopInObj.SetActive(false);

		if (m_CardInst != null)
		{
			// 길드카드는 상세정보를 별도로 조회한다.
			if (m_CardInst.DirtyFlag)
			{
				m_CardInst.DirtyFlag = true;
				// With no session the request is skipped and the dialog stays unfilled.
				if (NSession.sm_Session != null)
					NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardDetailInfo(m_CardInst.Owner_Seq, m_CardInst.Card_Seq));
			}
			else
			{
				UpdateGuildHeroDetailDlg();
			}
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Hides the hero viewport while an item info panel instance exists and shows it again once
	/// that panel is gone. It only calls SetActive when the state actually changes.
	/// </summary>
	protected void Update()
	{
		bool check = NPanelItemInfoBaseGui.sm_Instance == null;
		if (m_ViewPortCam != null && m_ViewPortCam.gameObject.activeInHierarchy != check)
			m_ViewPortCam.gameObject.SetActive(check);
	}

	/// <summary>
	/// Fades the hero model out over 0.3 seconds before the base close runs.
	/// </summary>
	public override void OnClick_Close()
	{
		if (m_Player != null)
			m_Player.SetFadeModel(true, 0.3f);

		base.OnClick_Close();
	}

	/// <summary>
	/// Does nothing without a card. It rebuilds the player model from the card and sets HP and mana
	/// to their totals so the model shows full. It then applies the base rim colour, puts the model
	/// in the standing idle animation and fades it in over 0.3 seconds, before refreshing the
	/// panels and labels.
	/// </summary>
	public void UpdateGuildHeroDetailDlg()
	{
		if (m_CardInst == null) return;

		if(m_Player != null)
		{
			m_Player.BuildPlayer(m_CardInst);
            m_Player.m_Ability.Hp = m_Player.m_Ability.GetTotalLifeMax();
            m_Player.m_Ability.Mana = m_Player.m_Ability.GetTotalManaMax();
            m_Player.SetRimColor(NManagerBase.sm_BaseInstance.m_PlayerRimColor, false);

            m_Player.m_Ai.AniState_Stand(1);
            m_Player.m_Ai.PlayAniState("idlestand");

            m_Player.SetFadeModel(false, 0.3f);
		}



		// Hero Detail Gui 를 갱신한다.
		BuildDetailGui();

		if(m_TxOwnerName != null)
		{
			// An empty nickname leaves the label's previous text in place. The colour tags draw
			// the name in yellow and reset to white after it.
			if(!string.IsNullOrEmpty(m_CardInst.Owner_NickName))
				m_TxOwnerName.text = string.Format("[ffff00]{0}[ffffff]", m_CardInst.Owner_NickName);
		}

		if(m_TxBattlePower != null)
		{
			// Battle power is computed as a one-card deck, so it is the total for this card alone.
			NCardInstance[] cardList = { m_CardInst };
            m_TxBattlePower.text = string.Format("[00ffff]{0}[ffffff]", NCardManager.GetTotalDeckBattleAbility(cardList));
		}

        // 관문 소환 덱여부를 갱신한다.
        if (m_CardInst.GetDeckSlotPos(TroopType.Troop_GuildGate) > 0)
        {
            // A slot position above zero means the card sits in a guild gate deck. Troop Out is
            // offered and Troop In is hidden.
            if (m_btnTroopOutObj)
                m_btnTroopOutObj.SetActive(true);
            if (m_btnTroopInObj)
                m_btnTroopInObj.SetActive(false);
            if (m_btnTroopSwapObj)
            {
                // Swap is shown only when the card's gate number equals the configured last guild
                // gate. For example, if LastGuildGate is 3, a card on gate 3 gets the button and a
                // card on gate 2 does not.
                if ((int)m_CardInst.GetTroopNo(TroopType.Troop_GuildGate) == NConfigManager.LastGuildGate)
                    m_btnTroopSwapObj.SetActive(true);
                else
                    m_btnTroopSwapObj.SetActive(false);
            }

            if (m_TxTroopGate)
            {
                // The troop number is cast to the gate enum so its name can serve as a
                // localization key. The label reads as the localized gate name, then a dash, then
                // the slot position.
                NGuildGate gateType = (NGuildGate)m_CardInst.GetTroopNo(TroopType.Troop_GuildGate);
                m_TxTroopGate.text = string.Format("{0} - {1}", NUtil.Localize(gateType.ToString()), m_CardInst.GetDeckSlotPos(TroopType.Troop_GuildGate).ToString());
            }
        }
        else
        {
            // Not in a gate deck, so only Troop In is offered and the gate label is blanked.
            if (m_btnTroopOutObj)
                m_btnTroopOutObj.SetActive(false);
            if (m_btnTroopInObj)
                m_btnTroopInObj.SetActive(true);
            if (m_btnTroopSwapObj)
                m_btnTroopSwapObj.SetActive(false);

            if (m_TxTroopGate)
                m_TxTroopGate.text = string.Empty;
        }
	}

	/// <summary>
	/// Initializes the info and menu panels with the card and player model. Null panels are
	/// skipped, and nothing happens without a card.
	/// </summary>
	public void BuildDetailGui()
	{
        if (m_CardInst == null) return;

		if (m_CurHeroDetailInfoGui != null)
		{
			m_CurHeroDetailInfoGui.Init(m_CardInst, m_Player);

			// 좌우 버튼은 필요없으므로 비활성화시킨다.
            if (m_CurHeroDetailInfoGui.m_BtnFrameObj != null)
                m_CurHeroDetailInfoGui.m_BtnFrameObj.SetActive(false);

		}
		
		if (m_CurHeroDetailMenuGui != null)
		{
			m_CurHeroDetailMenuGui.Init(m_CardInst, m_Player);
		}
	}

    /// <summary>
    /// Each gate action is refused once the war state reaches Ready, and every path
    /// closes the dialog.
    /// </summary>
    public void OnClick_TroopIn()
    {
        if (NGuildInven.sm_Instance != null &&
            NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Cant_Gate_Deck_In_War"));
            OnClick_Close();
            return;
        }

        // 길드장 또는 기계공만 관문에 배치한다.
        bool haveAuthority = false;
        // Without a guild inventory instance the authority stays false and the permission error is
        // shown.
        if (NGuildInven.sm_Instance)
            haveAuthority = NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.SendTroop);

        if (haveAuthority)
        {
            // The card sequence goes into the session's selected-card field as a string. The gate
            // management dialog then refreshes its troop-in flow, and it reads that field.
            NSession.sm_Session.SelectCardGuid = m_CardInst.Card_Seq.ToString();
            if (NPanelGuildGateManagementDlg.sm_Instance)
                NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildTroopIn();
        }
        else
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));

        OnClick_Close();
    }
    public void OnClick_TroopOut()
    {
        if (NGuildInven.sm_Instance != null &&
             NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Cant_Gate_Deck_In_War"));
            OnClick_Close();
            return;
        }

        // 길드장 또는 기계공만 관문에 배치한다.
        bool haveAuthority = false;
        if (NGuildInven.sm_Instance)
            haveAuthority = NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.SendTroop);

        if (haveAuthority)
        {
            // Sends the troop-out request for this card through a session coroutine. With no
            // session, nothing is sent but the dialog still closes.
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopOut(m_CardInst.Card_Seq));
        }
        else
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));

        OnClick_Close();
    }
    public void OnClick_TroopSwap()
    {
        if (NGuildInven.sm_Instance != null &&
            NGuildInven.sm_Instance.WarState >= NGuildWarState.Ready)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Cant_Gate_Deck_In_War"));
            OnClick_Close();
            return;
        }

        // 길드장 또는 기계공만 관문에 배치한다.
        bool haveAuthority = false;
        if (NGuildInven.sm_Instance)
            haveAuthority = NGuildInven.sm_Instance.HaveAuthority(NGuildAuthority.SendTroop);

        if (haveAuthority)
        {
            // Same path as Troop In: it stores the selected card and asks the gate management
            // dialog to refresh its troop-in flow.
            NSession.sm_Session.SelectCardGuid = m_CardInst.Card_Seq.ToString();
            if (NPanelGuildGateManagementDlg.sm_Instance)
                NPanelGuildGateManagementDlg.sm_Instance.UpdateGuildTroopIn();
        }
        else
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));

        OnClick_Close();
    }
}
