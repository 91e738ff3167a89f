using UnityEngine;

/// <summary>
/// Scene manager of the item trade (exchange) screen.
/// </summary>
public class NItemTradeManager : NManagerBase
{
	public static NItemTradeManager sm_Instance = null;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_ItemTrade;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		if (NItemInven.sm_Instance != null && NItemInven.sm_Instance.Dirty && NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemListAll());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void ChangePreStage()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();

		LoadToSceneStage();
	}

	/// <summary>
	/// Shows what a sold listing paid: the sale total, the tax taken from it, the profit and the
	/// gold before and after.
	/// </summary>
	public void OpenItemTradeProfitDlg(uint before, uint after, uint total, uint tax, uint profit)
	{
		string goldName = NDataManager.GetWealthNs(WealthType.Gold);
		string content = string.Format("{0} - {1} = {2}\n{3} {4} → {5}",
			NUtil.GetMoneyString(total.ToString()),
			NUtil.GetMoneyString(tax.ToString()),
			NUtil.GetMoneyString(profit.ToString()),
			goldName,
			NUtil.GetMoneyString(before.ToString()),
			NUtil.GetMoneyString(after.ToString()));

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), content, null, string.Empty);
	}
}
