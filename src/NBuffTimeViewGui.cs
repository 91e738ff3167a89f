using UnityEngine;

/// <summary>
/// Buff timer view that resolves its buff by the type name in m_BuffTypeString and caches the
/// instance once found.
/// </summary>
public class NBuffTimeViewGui : NTimeViewGui
{
	public string m_BuffTypeString;		// 버프 번호 저장.
	private NNetBuffInven.NNetBuffInstance m_BuffInstance;


	/// <summary>
	///  버프 타입 변환
	/// </summary>
	public NBuffType StrToBuffType
	{
		get
		{
			// Empty names, unknown names and numeric strings that fail to parse all map to None,
			// so a bad inspector value disables the view instead of throwing.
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
	/// 버프 남은 시간
	/// </summary>
	protected override System.TimeSpan Remaind
	{
		get
		{
			// MinValue marks "no time left" here, matching what RemaindTime returns once a buff
			// ends.
			if(NBuffType.None == StrToBuffType || null == m_BuffInstance)
				return System.TimeSpan.MinValue;

			return m_BuffInstance.RemaindTime;
		}
	}

	/// <summary>
	/// 버프 생존 체크
	/// </summary>
	protected override bool IsAlive
	{
		get
		{
			if(null == m_BuffInstance || false == m_BuffInstance.IsAlive)
				return false;

			return true;
		}
	}

	/// <summary>
	/// 버프 타입 텍스트 얻기.
	/// </summary>
	public override string DetailMessage
	{
		get
		{
			if(null == m_BuffInstance || null == m_BuffInstance.data)
				return string.Empty;

			return m_BuffInstance.data.GetBuffTypeDesc(1.0f, 0, 0, 1, true); 
		}
	}

	/// <summary>
	/// 시간 정보 셋
	/// </summary>
	public override void SetTimeData ()
	{
		// Looks up the buff only while nothing is cached; a null result is retried on the next
		// call, since the buff may arrive later.
		if(null == m_BuffInstance && null != NNetBuffInven.sm_Instance)
		{
			m_BuffInstance = NNetBuffInven.sm_Instance.FindBuff(StrToBuffType);
		}
	}
}
