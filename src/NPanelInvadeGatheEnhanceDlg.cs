/*
 * Lets the player choose a target mine enhance level above the current one and shows current and
 * target production and ore storage side by side. It also prices the jump in gold and asks the
 * session to carry it out. m_AfterEnchantLevel holds the target: Start seeds it one above
 * NInvadeInven's current level, the plus, minus and max handlers move it, and each change reruns
 * UpdateInvadeGatheEnhanceDlg to refresh labels, cost and buttons. The enhance button confirms
 * through a yes/no box that calls SendPacketMiningEnhance by its string name, so renaming that
 * method breaks the call.
 */
using UnityEngine;

public class NPanelInvadeGatheEnhanceDlg : NGuiBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy so other code can reach the open dialog; only the most
	/// recently created instance is held.
	/// </summary>
	public static NPanelInvadeGatheEnhanceDlg sm_Instance = null;

	public UILabel					m_TxCurMiningLevel;
	public UILabel					m_TxCurMiningTime;
	public UILabel					m_TxCurMiningCount;
	public UILabel					m_TxCurGoldOreLevel;
	public UILabel					m_TxCurGoldOreTag;
	public UILabel					m_TxCurGoldOreCount;

	public UILabel					m_TxNextMiningLevel;
	public UILabel					m_TxNextMiningTime;
	public UILabel					m_TxNextMiningCount;
	public UILabel					m_TxNextGoldOreLevel;
	public UILabel					m_TxNextGoldOreTag;
	public UILabel					m_TxNextGoldOreCount;
	public UILabel					m_TxMiningEnhanceGold;

	// 업그레이드 버튼.
	public GameObject				m_BtnEnchant;				//업그레이드 버튼.
	public UILabel					m_TxEnchantLevel;			//업그레이드 텍스트.
	/// <summary>
	/// Target level, kept between the current level and MAX_MINING_ENHANCE by the handlers below;
	/// its difference from the current level is the number of levels bought.
	/// </summary>
	int								m_AfterEnchantLevel;

	// 최대 강화 버튼.
	public GameObject				m_BtnEnchantMax;			//최대 강화 버튼.
	public UILabel					m_TxEnchantMax;				//최대 강화 텍스트.


   	protected void Awake()
   	{		
		sm_Instance = this;
   	}

   	protected override void Start()
   	{		
		base.Start();

		// NInvadeInven.sm_Instance is read directly here, so the inventory must exist before this
		// dialog starts.
		m_AfterEnchantLevel = NInvadeInven.sm_Instance.m_MineEnhance;
		// At max the target equals the current level, so the cost loop runs zero times and the
		// cost is 0.
		if (m_AfterEnchantLevel < (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
			m_AfterEnchantLevel += (int)1;

		if (m_TxEnchantMax != null)
		{
			m_TxEnchantMax.text = NUtil.Localize("Label_Invade_Mine_Enchant_Max");
		}
		
		UpdateInvadeGatheEnhanceDlg();
   	}

	protected override void OnDestroy()
	{	
		base.OnDestroy();
		sm_Instance = null;
	}

	public void UpdateInvadeGatheEnhanceDlg()
	{	
		if (NInvadeInven.sm_Instance == null)
			return;
		
		// Localized pattern with one placeholder, filled with MINING_MINUTE for both the current
		// and the target time rows.
		string tempMsg = NUtil.Localize("Invade_Mine_PoducePerMin");

		if (m_TxCurMiningLevel				!= null)	m_TxCurMiningLevel.text				= string.Format("Lv.{0}", NInvadeInven.sm_Instance.m_MineEnhance);
		if (m_TxCurMiningTime				!= null)	m_TxCurMiningTime.text				= string.Format(tempMsg, NConstantsCS.InvadeDefine.MINING_MINUTE);
		if (m_TxCurMiningCount				!= null)	m_TxCurMiningCount.text				= NInvadeInven.GetMiningCount(NInvadeInven.sm_Instance.m_MineEnhance).ToString();
		if (m_TxCurGoldOreLevel				!= null)	m_TxCurGoldOreLevel.text			= string.Format("Lv.{0}", NInvadeInven.sm_Instance.m_MineEnhance);
		if (m_TxCurGoldOreCount				!= null)	m_TxCurGoldOreCount.text			= string.Format("{0}", NInvadeInven.sm_Instance.GetGoldOreStorageMax());

		if (m_TxEnchantLevel				!= null)	m_TxEnchantLevel.text				= string.Format("{0}", m_AfterEnchantLevel);

		// While below max, a target equal to the current level is pushed to current + 1, so the
		// target never rests at the current level. This happens after a successful enhance raises
		// the current level to the target, or after minus lowers the target to it. Example:
		// current 4 and target 5; minus gives 4, and this refresh makes it 5 again.
		if (m_AfterEnchantLevel < (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
		{
			if (m_AfterEnchantLevel == NInvadeInven.sm_Instance.m_MineEnhance)
			{
				m_AfterEnchantLevel = NInvadeInven.sm_Instance.m_MineEnhance;
				m_AfterEnchantLevel += (int)1;
			}
		}

		// SetEnchantLevel writes the step count into m_TxEnchantLevel and picks which button is
		// shown.
		SetEnchantLevel(m_AfterEnchantLevel);

		if (m_TxNextMiningLevel				!= null)	m_TxNextMiningLevel.text			= string.Format("Lv.{0}", m_AfterEnchantLevel);
		if (m_TxNextMiningTime				!= null)	m_TxNextMiningTime.text				= string.Format(tempMsg, NConstantsCS.InvadeDefine.MINING_MINUTE);
		if (m_TxNextMiningCount				!= null)	m_TxNextMiningCount.text			= NInvadeInven.GetMiningCount(m_AfterEnchantLevel).ToString();
		if (m_TxNextGoldOreLevel			!= null)	m_TxNextGoldOreLevel.text			= string.Format("Lv.{0}", m_AfterEnchantLevel);
		if (m_TxNextGoldOreCount			!= null)	m_TxNextGoldOreCount.text			= string.Format("{0}", NInvadeInven.sm_Instance.GetGoldOreStorageMax(m_AfterEnchantLevel));

		// At max the cost reads 0. Otherwise the summed cost is shown, prefixed with the NGUI
		// colour tag for red when it exceeds the player's gold.
		if (NInvadeInven.sm_Instance.m_MineEnhance >= (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
		{
			if (m_TxMiningEnhanceGold		!= null)	m_TxMiningEnhanceGold.text			= "0";
		}
		else
		{
			if (m_TxMiningEnhanceGold		!= null)
			{
				int enchantGold = GetMiningEnhanceGold();
				if (enchantGold > NUserInstance.sm_Instance.Gold)
					m_TxMiningEnhanceGold.text = string.Format("[ff0000]{0}", NUtil.GetMoneyString(enchantGold.ToString()));
				else
					m_TxMiningEnhanceGold.text = NUtil.GetMoneyString(enchantGold.ToString());
			}
		}
	}
	/// <summary>
	/// Number of levels bought; 0 when the target equals the current level, as it does at max.
	/// </summary>
	int GetEnchantNum()
	{
		return m_AfterEnchantLevel - NInvadeInven.sm_Instance.m_MineEnhance;		
	}

	/// <summary>
	/// Adds one price for each level from current + 1 up to the target. Levels up to
	/// CHANGE_MINING_ENHANCE cost BASE_MINING_ENHANCE_GOLD times the level. Above that threshold,
	/// each level costs BASE times CHANGE plus CHANGE_MINING_ENHANCE_GOLD for each level past it.
	/// Example with BASE 100 and CHANGE 10: going from 9 to 11 adds 1000 for level 10, then 1000 +
	/// 1 × CHANGE_MINING_ENHANCE_GOLD for level 11.
	/// </summary>
	int GetMiningEnhanceGold()
	{
		int enchantNum = GetEnchantNum();

		int enchantGold = 0;
		for (int i = 0; i < enchantNum; ++i)
		{
			int nowLevel = NInvadeInven.sm_Instance.m_MineEnhance + (i + 1);
			if (nowLevel > (int)NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE)
			{
				enchantGold += (int)((int)NConstantsCS.InvadeDefine.BASE_MINING_ENHANCE_GOLD * (int)NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE);
				enchantGold += (int)(((nowLevel - (int)NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE) * (int)NConstantsCS.InvadeDefine.CHANGE_MINING_ENHANCE_GOLD));
			}
			else
				enchantGold += (int)((int)NConstantsCS.InvadeDefine.BASE_MINING_ENHANCE_GOLD * nowLevel);
		}

		return enchantGold;
	}

	/// <summary>
	/// At max a notice is shown instead; otherwise a yes answer calls SendPacketMiningEnhance on
	/// this object by name.
	/// </summary>
	public void OnClick_MiningEnhance()
	{
		if (NInvadeInven.sm_Instance.m_MineEnhance >= (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Invade_Mine_Study"), NUtil.Localize("Message_Invade_Mine_Max"));
			return;
		}

		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Invade_Mine_Study"), NUtil.Localize("Message_Invade_Mine_Study"), this, "SendPacketMiningEnhance");
	}

	/// <summary>
	/// The cost is recomputed at send time. When gold is short, the exchange dialog opens for that
	/// amount, Ruby to Gold, with this same method as its callback, so the balance check runs again
	/// after an exchange. The session receives the number of levels, not the target level.
	/// </summary>
	public void SendPacketMiningEnhance()
	{
		int enchantGold = GetMiningEnhanceGold();
		if (NUserInstance.CheckWealthBalance(WealthType.Gold, enchantGold) == false)
		{
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)enchantGold, this, "SendPacketMiningEnhance");
			return;
		}

		int enchantLevel = GetEnchantNum();
		if (NSession.sm_Session != null)		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeMineEnhance(enchantLevel));
	}

	/// <summary>
	/// The button's enabled flag and visual state change only when the requested state differs from
	/// the current one, so repeated refreshes leave it alone. Both buttons are then hidden and
	/// exactly one is shown: the max button once the current level reaches MAX_MINING_ENHANCE,
	/// otherwise the enhance button.
	/// </summary>
	private void SetStateButton(bool stateNormal)
	{
		// enchant
		if (m_BtnEnchant != null)
		{
			UIButton btnEnchant = m_BtnEnchant.GetComponent<UIButton>();
			if (btnEnchant != null)
			{
				if (stateNormal == true)
				{
					if (btnEnchant.enabled == false)
					{
						btnEnchant.enabled = true;
						btnEnchant.SetState(UIButtonColor.State.Normal, true);
					}
				}
				else
				{
					if (btnEnchant.enabled == true)
					{
						btnEnchant.enabled = false;
						btnEnchant.SetState(UIButtonColor.State.Disabled, true);
					}
				}
			}
		}

		if (m_BtnEnchant != null)				m_BtnEnchant.SetActive(false);
		if (m_BtnEnchantMax != null)			m_BtnEnchantMax.SetActive(false);

		if (NInvadeInven.sm_Instance.m_MineEnhance >= (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
		{
			if (m_BtnEnchantMax != null)		m_BtnEnchantMax.SetActive(true);
		}
		else
		{
			if (m_BtnEnchant != null)			m_BtnEnchant.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the target minus the current level, floored at 0, and enables the enhance button only
	/// when the target is above the current level.
	/// </summary>
	private void SetEnchantLevel(int level)
	{
		int enchantLevel = level - NInvadeInven.sm_Instance.m_MineEnhance;
		if (enchantLevel < 0)
			enchantLevel = 0;

		if (m_TxEnchantLevel != null)		m_TxEnchantLevel.text = string.Format("{0}", enchantLevel);

		if (NInvadeInven.sm_Instance.m_MineEnhance < level)
			SetStateButton(true);
		else
			SetStateButton(false);
	}

	/// <summary>
	/// Stops at the current level; the refresh then moves the target back to current + 1 while
	/// below max.
	/// </summary>
	public void OnClick_EnchantMinus()
	{
		if (m_AfterEnchantLevel <= NInvadeInven.sm_Instance.m_MineEnhance)		return;

		m_AfterEnchantLevel--;

		UpdateInvadeGatheEnhanceDlg();
	}
	public void OnClick_EnchantPlus()
	{
		if (m_AfterEnchantLevel >= (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)	return;

		m_AfterEnchantLevel++;

		UpdateInvadeGatheEnhanceDlg();
	}

	/// <summary>
	/// Sets the target straight to MAX_MINING_ENHANCE, so the cost covers every remaining level.
	/// </summary>
	public void OnClick_EnchantMax()
	{
		if (NInvadeInven.sm_Instance.m_MineEnhance >= (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Invade_Mine_Study"), NUtil.Localize("Message_Invade_Mine_Max"));
			return;
		}

		m_AfterEnchantLevel = (int)NConstantsCS.InvadeDefine.MAX_MINING_ENHANCE;

		UpdateInvadeGatheEnhanceDlg();
	}
}
