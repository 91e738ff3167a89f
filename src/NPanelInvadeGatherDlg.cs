/*
 * Lets the player spend gold ore on four outputs (gold, gold bars, mithril and guild seals) in
 * fixed steps, limited by today's mining tries, then sends the request to the session. The four
 * m_To* fields hold the chosen amounts. The plus and minus handlers move an amount by one step and
 * adjust TryCount, and the text-field handlers set amounts directly. Every change reruns
 * UpdateInvadeGatherDlg to redraw amounts, ore cost, ore left and the gather button.
 * OnClick_Generate checks the amounts again, counting tries from the amounts through CountTries,
 * before starting the server coroutine.
 */
using UnityEngine;

public class NPanelInvadeGatherDlg : NGuiBase
{
	public UILabel 					m_TxMiningCount;
	public UILabel 					m_TxGoldOreCount;
	public UILabel 					m_TxNeedGoldOreCount;
	public UILabel					m_TxGather;
	public UIButton					m_BtnGather;
	public UILabel 					m_TxToGold;
	public UILabel					m_TxToGoldBar;
	public UILabel					m_TxToMithril;
	public UILabel					m_TxToGuildSeal;
	public UIInput					m_IpGold;
	public UIInput					m_IpGoldBar;
	public UIInput					m_IpMithril;
	public UIInput					m_IpGuildSeal;
	public UILabel					m_TxGoldNeedGoldOre;
	public UILabel					m_TxGoldBarNeedGoldOre;
	public UILabel					m_TxMithrilNeedGoldOre;
	public UILabel					m_TxGuildSealNeedGoldOre;
	public UILabel					m_TxGoldExchange;
	public UILabel					m_TxGoldBarExchange;
	public UILabel					m_TxMithrilExchange;
	public UILabel					m_TxGuildSealExchange;

	/// <summary>
	/// Chosen output amounts in units. The buttons keep them at multiples of the matching UPDATE_*
	/// step, but typed values can be anything.
	/// </summary>
	protected long					m_ToGold					= 0;
	protected long					m_ToGoldBar					= 0;
	protected long					m_ToMithril					= 0;
	protected long					m_ToGuildSeal				= 0;

	/// <summary>
	/// Tries used by the button steps. The setter clamps to 0 through NInvadeInven's m_MiningCount
	/// and ignores the assignment when no inventory exists, so ++ and -- cannot pass either end.
	/// </summary>
	protected int					m_Count						= 0;
	protected int					TryCount
	{
		get 
		{
			return m_Count;
		}
		set
		{
			if (NInvadeInven.sm_Instance != null)
			{
				m_Count = Mathf.Clamp(value, (int)0, (int)NInvadeInven.sm_Instance.m_MiningCount);
			}
		}
	}

	/// <summary>
	/// True while at least one of today's tries is still unused by the button steps; false when no
	/// inventory exists.
	/// </summary>
	protected bool					RemaindCount
	{
		get
		{
			if (NInvadeInven.sm_Instance != null)
			{
				return (NInvadeInven.sm_Instance.m_MiningCount - m_Count) > 0 ? true : false;
			}
			return false;
		}
	}

	protected override void Start()
	{
		base.Start();

		UpdateInvadeGatherDlg();
	}

	protected override void OnDestroy()
	{		
		base.OnDestroy();
	}

	private void UpdateInvadeGatherDlg()
	{
		int eachGold		= (int)NConstantsCS.InvadeDefine.UPDATE_GOLD;
		int eachGoldBar		= (int)NConstantsCS.InvadeDefine.UPDATE_GOLD_BAR;
		int eachMithril		= (int)NConstantsCS.InvadeDefine.UPDATE_MITHRIL;
		int eachSeal		= (int)NConstantsCS.InvadeDefine.UPDATE_SEAL;

		if (m_TxToGold != null)	
		{
			// The gold label shows steps, not units; for example, UPDATE_GOLD 1000 and m_ToGold
			// 3000 give 3. The other three labels show raw amounts.
			int toGold = (int)m_ToGold;
			if (toGold > 0)
				toGold /= (int)NConstantsCS.InvadeDefine.UPDATE_GOLD;

			m_TxToGold.text = toGold.ToString();
		}

		if (m_TxToGoldBar != null)			m_TxToGoldBar.text		= m_ToGoldBar.ToString();
		if (m_TxToMithril != null)			m_TxToMithril.text		= m_ToMithril.ToString();
		if (m_TxToGuildSeal != null)		m_TxToGuildSeal.text	= m_ToGuildSeal.ToString();

		// Input fields are rewritten from the stored amounts, so a typed value is echoed back as
		// it was parsed.
		if (m_IpGold != null)				m_IpGold.value			= m_ToGold.ToString();
		if (m_IpGoldBar != null)			m_IpGoldBar.value		= m_ToGoldBar.ToString();
		if (m_IpMithril != null)			m_IpMithril.value		= m_ToMithril.ToString();
		if (m_IpGuildSeal != null)			m_IpGuildSeal.value		= m_ToGuildSeal.ToString();

		// Ore needed for one step of each output: the step size times its exchange rate, truncated
		// to int.
		int needGoldOre_A = (int)(eachGold * NConstantsCS.InvadeDefine.GOLD_EXCHANGE);
		int needGoldOre_B = (int)(eachGoldBar * NConstantsCS.InvadeDefine.GOLD_BAR_EXCHANGE);
		int needGoldOre_C = (int)(eachMithril * NConstantsCS.InvadeDefine.MITHRIL_EXCHANGE);
		int needGoldOre_D = (int)(eachSeal * NConstantsCS.InvadeDefine.SEAL_EXCHANGE);

		if (m_TxGoldNeedGoldOre != null)		m_TxGoldNeedGoldOre.text		= string.Format("{0}", needGoldOre_A);
		if (m_TxGoldBarNeedGoldOre != null)		m_TxGoldBarNeedGoldOre.text		= string.Format("{0}", needGoldOre_B);
		if (m_TxMithrilNeedGoldOre != null)		m_TxMithrilNeedGoldOre.text		= string.Format("{0}", needGoldOre_C);
		if (m_TxGuildSealNeedGoldOre != null)	m_TxGuildSealNeedGoldOre.text	= string.Format("{0}", needGoldOre_D);

		// Gold shows its step formatted as money, followed by the item name; the others show the
		// name, followed by the plain step.
		if (m_TxGoldExchange != null)			m_TxGoldExchange.text			= string.Format("{0} {1}", NUtil.GetMoneyString(eachGold.ToString()), NUtil.Localize("Item_NS_Gold"));
		if (m_TxGoldBarExchange != null)		m_TxGoldBarExchange.text		= string.Format("{0} {1}", NUtil.Localize("Item_NS_GoldBar"), eachGoldBar);
		if (m_TxMithrilExchange != null)		m_TxMithrilExchange.text		= string.Format("{0} {1}", NUtil.Localize("Item_NS_Mithril"), eachMithril);
		if (m_TxGuildSealExchange != null)		m_TxGuildSealExchange.text		= string.Format("{0} {1}", NUtil.Localize("Item_NS_Guild_Seal"), eachSeal);

		if (NInvadeInven.sm_Instance != null)
		{
			if (m_TxMiningCount != null)
			{
				// Tries left after the button steps, kept within 0 to MAX_MINING_PER_DAY for the
				// "left/max" label.
				int remainGatherCount = (int)Mathf.Clamp(NInvadeInven.sm_Instance.m_MiningCount - TryCount, (int)0, (int)NConstantsCS.InvadeDefine.MAX_MINING_PER_DAY);
				m_TxMiningCount.text = string.Format("{0}/{1}", remainGatherCount, NConstantsCS.InvadeDefine.MAX_MINING_PER_DAY);
			}
			if (m_TxGather != null)				m_TxGather.text					= System.String.Format(NUtil.Localize("Label_Invade_Mine_Gather"), NInvadeInven.sm_Instance.m_MiningCount, NConstantsCS.InvadeDefine.MAX_MINING_PER_DAY);

			// Ore cost of the whole selection: each amount times its exchange rate, summed, then
			// truncated to long.
			long totalGather	= (long)(m_ToGold * NConstantsCS.InvadeDefine.GOLD_EXCHANGE +
									m_ToGoldBar * NConstantsCS.InvadeDefine.GOLD_BAR_EXCHANGE +
									m_ToMithril * NConstantsCS.InvadeDefine.MITHRIL_EXCHANGE +
									m_ToGuildSeal * NConstantsCS.InvadeDefine.SEAL_EXCHANGE); 

			if (m_TxNeedGoldOreCount != null)		
			{
				m_TxNeedGoldOreCount.text = totalGather.ToString();
				// The cost label turns white only when held ore exceeds the cost, so an exact
				// match shows red.
				if (NInvadeInven.sm_Instance.m_Gold_Ore > totalGather)
					m_TxNeedGoldOreCount.color = Color.white;
				else
					m_TxNeedGoldOreCount.color = Color.red;
			}

			// Ore left after the selection; negative when the selection costs more than is held.
			int temp = (int)NInvadeInven.sm_Instance.m_Gold_Ore - (int)totalGather;
			if (m_TxGoldOreCount != null)			m_TxGoldOreCount.text			= string.Format("{0}", temp);

			// The gather button is enabled when held ore covers the cost, an exact match included.
			if (NInvadeInven.sm_Instance.m_Gold_Ore >= totalGather)
			{
				if (m_TxGoldOreCount != null)		m_TxGoldOreCount.color = Color.white;
				if (m_BtnGather != null)
				{
					m_BtnGather.enabled = true;
					m_BtnGather.SetState(UIButtonColor.State.Normal, true);
				}
			}
			else
			{
				if (m_TxGoldOreCount != null)		m_TxGoldOreCount.color = Color.red;
				if (m_BtnGather != null)
				{
					m_BtnGather.enabled = false;
					m_BtnGather.SetState(UIButtonColor.State.Disabled, true);
				}
			}
		}
	}

	/// <summary>
	/// Spends one try and adds one seal step, or does nothing once no try is left. The gold, gold
	/// bar and mithril handlers below follow the same pattern.
	/// </summary>
	public void OnClick_Seal_Up()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		if (RemaindCount == false)
			return;

		TryCount++;

		long sealCount = m_ToGuildSeal + NConstantsCS.InvadeDefine.UPDATE_SEAL;
		m_ToGuildSeal = sealCount;

		UpdateInvadeGatherDlg();
	}
	
	public void OnClick_Seal_Dn()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		// Going below 0 clamps to 0 without giving a try back, so a typed amount smaller than one
		// step drops to 0 and TryCount stays the same.
		long sealCount = m_ToGuildSeal - NConstantsCS.InvadeDefine.UPDATE_SEAL;
		if (sealCount < 0)
			sealCount = 0;
		else
			TryCount--;

		m_ToGuildSeal = sealCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_Gold_Up()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		if (RemaindCount == false)
			return;

		TryCount++;

		long goldCount = m_ToGold + NConstantsCS.InvadeDefine.UPDATE_GOLD;
		m_ToGold = goldCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_Gold_Dn()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		long goldCount = m_ToGold - NConstantsCS.InvadeDefine.UPDATE_GOLD;
		if (goldCount < 0)
			goldCount = 0;
		else
			TryCount--;

		m_ToGold = goldCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_GoldBar_Up()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		if (RemaindCount == false)
			return;

		TryCount++;

		long goldBarCount = m_ToGoldBar + NConstantsCS.InvadeDefine.UPDATE_GOLD_BAR;
		m_ToGoldBar = goldBarCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_GoldBar_Dn()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		long goldBarCount = m_ToGoldBar - NConstantsCS.InvadeDefine.UPDATE_GOLD_BAR;
		if (goldBarCount < 0)
			goldBarCount = 0;
		else
			TryCount--;

		m_ToGoldBar = goldBarCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_Mithril_Up()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		if (RemaindCount == false)
			return;

		TryCount++;

		long mithrilCount = m_ToMithril + NConstantsCS.InvadeDefine.UPDATE_MITHRIL;
		m_ToMithril = mithrilCount;

		UpdateInvadeGatherDlg();
	}

	public void OnClick_Mithril_Dn()
	{
		if (NInvadeInven.sm_Instance == null)
			return;

		long mithrilCount = m_ToMithril - NConstantsCS.InvadeDefine.UPDATE_MITHRIL;
		if (mithrilCount < 0)
			mithrilCount = 0;
		else
			TryCount--;

		m_ToMithril = mithrilCount;

		UpdateInvadeGatherDlg();
	}

	/// <summary>
	/// Typed amounts replace the field without touching TryCount. Empty text is ignored, and
	/// long.Parse throws on text that is not a whole number.
	/// </summary>
	public void OnChange_Gold(UILabel txLabel)
	{
		if (string.IsNullOrEmpty(txLabel.text))
			return;
		
		m_ToGold = long.Parse(txLabel.text);

		UpdateInvadeGatherDlg();
	}

	public void OnChange_GoldBar(UILabel txLabel)
	{
		if (string.IsNullOrEmpty(txLabel.text))
			return;
		
		m_ToGoldBar = long.Parse( txLabel.text);

		UpdateInvadeGatherDlg();
	}

	public void OnChange_Mithril(UILabel txLabel)
	{
		if (string.IsNullOrEmpty(txLabel.text))
			return;
		
		m_ToMithril = long.Parse(txLabel.text);

		UpdateInvadeGatherDlg();
	}

	public void OnChange_Seal(UILabel txLabel)
	{
		if (string.IsNullOrEmpty(txLabel.text))
			return;
		
		m_ToGuildSeal = long.Parse(txLabel.text);

		UpdateInvadeGatherDlg();
	}

	public void OnClick_Generate()
	{
		// Recomputed from the current amounts, so the checks below do not depend on the last
		// redraw.
		long totalGather	= (long)(m_ToGold * NConstantsCS.InvadeDefine.GOLD_EXCHANGE +
									m_ToGoldBar * NConstantsCS.InvadeDefine.GOLD_BAR_EXCHANGE +
									m_ToMithril * NConstantsCS.InvadeDefine.MITHRIL_EXCHANGE +
									m_ToGuildSeal * NConstantsCS.InvadeDefine.SEAL_EXCHANGE); 

		// Server requests are sent only after these checks: no amount is negative, something is
		// chosen, enough ore is held, and the tries the amounts need remain for today.
		if (m_ToGold < 0 || m_ToGoldBar < 0 || m_ToMithril < 0 || m_ToGuildSeal < 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_Mine_NotGather"));
			return;
		}

		if (totalGather <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_Mine_NotGather"));
			return;
		}

		if (NInvadeInven.sm_Instance.m_Gold_Ore < totalGather)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_Mine_NotEnoughGoldOre"));
			return;
		}

		if (NInvadeInven.sm_Instance.m_MiningCount <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_Mine_TodayGatherAllUse"));
			return;
		}

		// Tries are counted from the amounts, not from TryCount, so typed values are included.
		long tries = CountTries();
		if (tries > NInvadeInven.sm_Instance.m_MiningCount)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_Mine_TodayGatherAllUse"));
			return;
		}

		// The long amounts are cast to uint, so very large values wrap around.
		if (NSession.sm_Session != null)	NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeResourceExtraction((uint)tries, (uint)m_ToGold, (uint)m_ToGoldBar, (uint)m_ToMithril, (uint)m_ToGuildSeal));
	}

	/// <summary>
	/// Example: with UPDATE_GOLD 1000, 2500 gold needs (2500 + 999) / 1000 = 3 tries, and an amount
	/// of 0 needs 0.
	/// </summary>
	private long CountTries()
	{
		// Each output needs one try per step of its amount, a part step counting as a whole one.
		return (m_ToGold + NConstantsCS.InvadeDefine.UPDATE_GOLD - 1) / NConstantsCS.InvadeDefine.UPDATE_GOLD +
			(m_ToGoldBar + NConstantsCS.InvadeDefine.UPDATE_GOLD_BAR - 1) / NConstantsCS.InvadeDefine.UPDATE_GOLD_BAR +
			(m_ToMithril + NConstantsCS.InvadeDefine.UPDATE_MITHRIL - 1) / NConstantsCS.InvadeDefine.UPDATE_MITHRIL +
			(m_ToGuildSeal + NConstantsCS.InvadeDefine.UPDATE_SEAL - 1) / NConstantsCS.InvadeDefine.UPDATE_SEAL;
	}
}
