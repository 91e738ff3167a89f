/*
 * Lets the player pick a birthday on four NGUI wheel lists: century, two-digit year, month and
 * day. Start fills each wheel around today's date. Update reads the centered labels every frame,
 * refreshes the preview label and rebuilds the day wheel whenever the month changes.
 * OnClick_SetBirthday sends the picked date through the session. Closing without setting, for the
 * Torvotia and RALLETIX publishers, records 1900-01-02 and continues the purchase held in
 * ProdectInst and SerialSale.
 */
using UnityEngine;

public class NBirthdaySetDlg : NGuiBase
{
	public static NBirthdaySetDlg sm_Instance = null;

	protected NProductInstance m_ProdectInst = null;
	public NProductInstance ProdectInst { get { return m_ProdectInst; } set { m_ProdectInst = value; } }

	protected bool m_SerialSale = false;
	public bool SerialSale { get { return m_SerialSale; } set { m_SerialSale = value; } }

	public GameObject m_InfiNumnerPrefab;

	// 연도
	public UIScrollView m_SV_FYear;
	public UIScrollView m_SV_BYear;
	public UIScrollView m_SV_Month;
	public UIScrollView m_SV_Day;

	public GameObject m_Parent_FYear;
	public GameObject m_Parent_BYear;
	public GameObject m_Parent_Month;
	public GameObject m_Parent_Day;

	public UIWrapContent m_WC_FYear;
	public UIWrapContent m_WC_BYear;
	public UIWrapContent m_WC_Month;
	public UIWrapContent m_WC_Day;

	public UICenterOnChild m_C_FYear;
	public UICenterOnChild m_C_BYear;
	public UICenterOnChild m_C_Month;
	public UICenterOnChild m_C_Day;
	
	/// <summary>
	/// The month last used to build the day wheel. Update compares against it to know when the
	/// number of days must change.
	/// </summary>
	protected int m_PreMonth = 0;

	public UILabel m_TxBirthday;

	/// <summary>
	/// Panel positions captured in Start before any scrolling. UpdateNumber resets a panel to these
	/// before shifting it again.
	/// </summary>
	protected Vector3 m_initFYearPanelPos;
	protected Vector3 m_initFBYearPanelPos;
	protected Vector3 m_initMonthPanelPos;
	protected Vector3 m_initDayPanelPos;

	protected bool m_CloseProc = false;

	private void Awake() 
	{ 
		sm_Instance = this; 
	}

	protected override void Start()
	{
		base.Start();

		System.DateTime now = System.DateTime.Now;

		UIPanel panel = null;
		panel = NGUITools.FindInParents<UIPanel>(m_WC_FYear.gameObject);
		if (panel != null)
		{
			m_initFYearPanelPos = panel.transform.localPosition;
		}

		panel = NGUITools.FindInParents<UIPanel>(m_WC_BYear.gameObject);
		if (panel != null)
		{
			m_initFBYearPanelPos = panel.transform.localPosition;
		}

		panel = NGUITools.FindInParents<UIPanel>(m_WC_Month.gameObject);
		if (panel != null)
		{
			m_initMonthPanelPos = panel.transform.localPosition;
		}

		panel = NGUITools.FindInParents<UIPanel>(m_WC_Day.gameObject);
		if (panel != null)
		{
			m_initDayPanelPos = panel.transform.localPosition;
		}

		// The century wheel runs from 19 to the current century, e.g. 19 to 20 in the 2000s, and
		// the second wheel adds 00 to 99. A full year is therefore century*100 plus the second
		// wheel's value.
		UpdateNumber(m_SV_FYear, m_WC_FYear, m_Parent_FYear, new Vector2Int(19, (int)now.Year / 100), (int)now.Year / 100, m_initFYearPanelPos);
		UpdateNumber(m_SV_BYear, m_WC_BYear, m_Parent_BYear, new Vector2Int(0, 99), (int)now.Year % 100, m_initFBYearPanelPos);
		UpdateNumber(m_SV_Month, m_WC_Month, m_Parent_Month, new Vector2Int(1, 12), (int)now.Month, m_initMonthPanelPos);
		// The first day wheel uses the length of the current month and is centered on today.
		UpdateNumber(m_SV_Day, m_WC_Day, m_Parent_Day, new Vector2Int(1, NUtil.GetLastDay((int)now.Year, (int)now.Month)), (int)now.Day, m_initDayPanelPos);

		m_PreMonth = (int)now.Month;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	// 숫자들을 만들어주고, 초기 숫자에 맞게 Panel의 Position을 조정하는 함수
	// initNum에 해당하는 숫자가 시작 위치에 뜨도록 조정
	void UpdateNumber(UIScrollView sv, UIWrapContent wrapContent, GameObject parentObj, Vector2Int range, int initNum, Vector3 initPanelPos)
	{
		// All existing number items are destroyed first, so calling this again with a new range
		// rebuilds the wheel from scratch.
		NGUITools.DestroyChildren(parentObj.transform);

		// 보이는 패널을 초기화
		UIPanel panel = NGUITools.FindInParents<UIPanel>(wrapContent.gameObject);
		if (panel != null)
		{
			panel.transform.localPosition = initPanelPos;
			panel.clipOffset = Vector2.zero;
		}

		// Keeps the start value inside the range, e.g. day 31 with a range of 1 to 30 starts on
		// 30.
		initNum = Mathf.Clamp(initNum, range.x, range.y);

		for (int i = range.x; i <= range.y; i++)
		{
			GameObject obj = NGUITools.AddChild(parentObj, m_InfiNumnerPrefab);

			UIDragScrollView dsv = obj.GetComponent<UIDragScrollView>();
			if (dsv != null)
			{
				dsv.scrollView = sv;
			}

			if (wrapContent != null)
			{
				// Each new item sits one itemSize above the previous one, using the child count as
				// its index.
				obj.transform.localPosition = new Vector3(0, (parentObj.transform.childCount - 1) * wrapContent.itemSize, 0);
			}

			UILabel lb = obj.GetComponentInChildren<UILabel>();
			if (lb != null)
			{
				// Labels are two-digit, e.g. 5 becomes "05"; GetNumber parses them back into
				// numbers.
				lb.text = i.ToString("D2");
			}
		}

		wrapContent.SortBasedOnScrollMovement();

		// 중심 맞추기 initNum 값에 맞게 조정
		if (panel != null)
		{
			// range의 최솟값에서(range.x) 몇(initNum) 칸 떨어져 있는지에 넣는다
			Vector3 originPos = panel.transform.localPosition;
			// Shifts the panel by itemSize*(range.x - initNum - 1) and moves the clip offset by
			// the opposite amount. For example, months 1 to 12 with start 5 and itemSize 40 give
			// 40*(1-5-1) = -200.
			originPos.y += wrapContent.itemSize * (range.x - initNum - 1);
			panel.transform.localPosition = originPos;

			Vector2 clipOffset = new Vector2(0, wrapContent.itemSize * (range.x - initNum - 1) * -1);
			panel.clipOffset = clipOffset;
		}
	}

	int GetNumber(UICenterOnChild centerObj)
	{
		// Returns 1 if no child is centered. A label that fails to parse yields 0, since
		// int.TryParse sets its out value to 0 on failure.
		int num = 1;

		if (centerObj.centeredObject != null)
		{
			UILabel lb = centerObj.centeredObject.GetComponentInChildren<UILabel>();

			if (lb != null)
			{
				int.TryParse(lb.text, out num);
			}
		}

		return num;
	}

	void Update()
	{
		int year = GetNumber(m_C_FYear);
		int byear = GetNumber(m_C_BYear);
		int month = GetNumber(m_C_Month);
		int day = GetNumber(m_C_Day);

		// The day wheel is rebuilt only when the month changes. It uses the year showing at that
		// moment and keeps the current day where it still fits.
		if (m_PreMonth != month)
		{
			int fullYear = GetNumber(m_C_FYear) * 100 + GetNumber(m_C_BYear);
			m_PreMonth = month;

			UpdateNumber(m_SV_Day, m_WC_Day, m_Parent_Day, new Vector2Int(1, NUtil.GetLastDay(fullYear, month)), GetNumber(m_C_Day), m_initDayPanelPos);
		}

		if (m_TxBirthday != null)
		{
			// The localized format receives the four-digit year, the month and the day as
			// arguments 0, 1 and 2.
			m_TxBirthday.text = string.Format(NUtil.Localize("Label_Birthday"), year * 100 + byear, month, day);
		}
	}

	public void OnClick_SetBirthday()
	{
		// Marks the set path so that a later OnClick_Close does not replace the chosen date.
		m_CloseProc = true;
		int year = GetNumber(m_C_FYear) * 100 + GetNumber(m_C_BYear);
		int month = GetNumber(m_C_Month);
		int day = GetNumber(m_C_Day);
		// The day is clamped to the real month length, e.g. 31 picked with February of a non-leap
		// year becomes 28.
		day = Mathf.Clamp(day, 1, System.DateTime.DaysInMonth(year, month));

		System.DateTime date = new System.DateTime(year, month, day);

		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_BirthdayRegister(date));
		}
	}

	// 생일 셋팅 후 다시 X 버튼을 누를 시 정상출력이 되도록 예외 처리
	public override void OnClick_Close()
	{
		base.OnClick_Close();

		// Only a close with no prior set reaches the publisher switch. Publishers other than the
		// two listed do nothing here.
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
					NPanelProductPurchaseGui.GlobalShopPurchanse(m_ProdectInst, m_SerialSale, null);
					break;
				case NSession.Publisher.CRI:
					break;
			}
		}
	}
}
