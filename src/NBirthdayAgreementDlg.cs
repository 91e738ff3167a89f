/*
 * Asks the player, before a shop purchase, whether to enter a birthday. Yes opens NBirthdaySetDlg
 * and passes on the pending product and serial-sale flag. Closing any other way does something
 * only for the Torvotia and RALLETIX publishers: it stores 1900-01-02 as the birthday, both
 * locally and through the session, and then continues the purchase. The opener must set
 * ProdectInst and SerialSale before either button is used.
 */
using UnityEngine;

public class NBirthdayAgreementDlg : NGuiBase
{
	public static NBirthdayAgreementDlg sm_Instance = null;

	protected NProductInstance m_ProdectInst = null;
	public NProductInstance ProdectInst { set { m_ProdectInst = value; } }

	protected bool m_SerialSale = false;
	public bool SerialSale { set { m_SerialSale = value; } }

	private void Awake() 
	{ 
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
	/// Set by OnClick_Yes before it calls OnClick_Close, so the close path below is skipped when
	/// the player goes on to the birthday picker.
	/// </summary>
	protected bool m_CloseProc = false;
	public override void OnClick_Close()
	{
		base.OnClick_Close();

		// 생일 입력 없이 닫을 때의 예외 처리
		if (m_CloseProc == false && NSession.sm_Session != null)
		{
			switch (NSession.sm_Session.m_publisher)
			{
				case NSession.Publisher.Torvotia:
				case NSession.Publisher.RALLETIX:
					// 아무것도 적지 않은 상태로 종료
					// 생일을 19000102로 넣음
					System.DateTime date = new System.DateTime(1900, 1, 2);
						
					// 직접 넣어서 유저정보에 갱신
					// 이렇게 안하면 매번 갱신해야됨
					if (NUserInstance.sm_Instance != null)
					{
						NUserInstance.sm_Instance.BaseInfo.birthday = date;
					}

					if (NSession.sm_Session != null)
					{
						NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_BirthdayRegister(date));
					}
					// The purchase goes on as soon as the registration coroutine has been started;
					// it does not wait for that coroutine to finish.
					NPanelProductPurchaseGui.GlobalShopPurchanse(m_ProdectInst, m_SerialSale, null);
					break;
				case NSession.Publisher.CRI:
					break;
			}
		}
	}

	public void OnClick_Yes()
	{
		m_CloseProc = true;
		OnClick_Close();

		GameObject dlg = null;
		if (NManagerBase.sm_BaseInstance != null)
			dlg = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/shop/NBirthdaySetDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);

		if (dlg != null)
		{
			NBirthdaySetDlg setDlg = dlg.GetComponent<NBirthdaySetDlg>();
			if (setDlg != null)
			{
				setDlg.ProdectInst = m_ProdectInst;
				setDlg.SerialSale = m_SerialSale;
			}
		}
	}
}
