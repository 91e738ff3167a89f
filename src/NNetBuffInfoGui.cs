using UnityEngine;

/// <summary>
/// Shows one buff's description and remaining time and, once it expires, sends a single message to
/// a target object.
/// </summary>
public class NNetBuffInfoGui : MonoBehaviour
{
	public string m_BuffTypeString;		// 버프 번호 저장.
	[HideInInspector] public NNetBuffInven.NNetBuffInstance m_Inst;

	private GameObject	m_Target;
	public UILabel			m_lbRemaindTimer;
	public Transform	m_DetailPos;

	private string	m_Method;
	private bool	m_Call = false;

	/// <summary>
	///  버프 타입 변환
	/// </summary>
	public NBuffType StrToBuffType
	{
		get
		{
			if (string.IsNullOrEmpty(m_BuffTypeString))
				return NBuffType.None;

			NBuffType type = NBuffType.None;
			try
			{
				type = (NBuffType)System.Enum.Parse(typeof(NBuffType), m_BuffTypeString);
			}
			catch(System.Exception)
			{
				return NBuffType.None;
			}

			return type;
		}
	}


	/// <summary>
	/// 스타트
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	void Update()
	{
		UpdateGui();
	}

	public void UpdateGui()
	{
		if(false == gameObject.activeInHierarchy)
			return;

		bool bCall = false;
		string strMessage = string.Empty;

		if(null != m_Inst)
		{
			// Assumes m_Inst.data is set; an instance whose buff index had no table entry would
			// throw here.
			strMessage = string.Format("{0}\n{1}", m_Inst.data.GetBuffTypeDesc(1.0f, 0, 0, 1, true), NUtil.GetRemainTimeString(m_Inst.RemaindTime));

			// Expiry is checked after building the text, so the label still updates on the frame
			// the buff ends.
			bCall = !m_Inst.IsAlive;
		}

		if (null != m_lbRemaindTimer)
		{
			m_lbRemaindTimer.text = strMessage;
		}

		// 버프 시간 끝냈으면 콜백한번 호출해주고.
		if(true == bCall)
			CallBack();
	}

	// 버프 돋보기 클릭 이벤트
	public void OnClick_Buff()
	{
	}

	/// <summary>
	/// 시간 종료 후 호출 함수
	/// </summary>
	private void CallBack()
	{
		// Guard makes the expiry message fire at most once per Set call, even though Update keeps
		// seeing the dead buff every frame.
		if(true == m_Call)
			return;

		m_Call = true;

		if(null != m_Target && false == string.IsNullOrEmpty(m_Method))
		{
			m_Target.SendMessage(m_Method, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 버프 인스턴스 셋
	/// </summary>
	public void Set(NNetBuffInven.NNetBuffInstance inst, GameObject target = null, string update_callback = "")
	{
		m_Inst = inst;
		m_Target = target;
		m_Method = update_callback;
		// Resetting the flag lets a reused widget notify again for the new buff.
		m_Call = false;
	}
}
