using UnityEngine;

// 프리팹에 담고 있다가 이 NGUI의 Press상태가 되면 카운터를 해서 EventDelegate를 호출해 주는 컴포넌트.
public class NPressButtonEvent : MonoBehaviour
{
	public float m_PressStartDelay = 0.5f;
	public float m_PressEventTime = 0.1f;
	public EventDelegate m_Event;

	// 리셋시킬 멤버 변수: SetPressEvent와 ResetPressEvent에서 리셋시키는것을 까먹지 말자!
	private float m_DelayAcc = 0;
	private float m_EventAcc = 0;
	private bool m_Press = false;

	private void Start() {}
	private void Update()
	{
		if( m_Press == false )
			return;

		// While held, the first event fires only after m_PressStartDelay seconds, then once every
		// m_PressEventTime seconds (0.5 and 0.1 give roughly 0.6, 0.7, 0.8...).
		if( m_DelayAcc < m_PressStartDelay)
		{
			m_DelayAcc += Time.deltaTime;
			return;
		}

		m_EventAcc += Time.deltaTime;
		if( m_EventAcc < m_PressEventTime ) // 이벤트 발동 시간이 되지 않았을 경우.
			return;
			
		// 이벤트 발동 시간이 되었으므로 이벤트를 실행시키고 시간을 리셋시켜 준다.
		m_EventAcc = 0;
		// Execute's return value decides whether repeating goes on; a false return stops it until
		// the next SetPressEvent.
		if( m_Event != null )
			m_Press = m_Event.Execute();
	}

	// Press시 호출되는 함수.
	public void SetPressEvent()
	{
		// Without an event there is nothing to repeat, so the press is ignored.
		if( m_Event == null )
			return;

		m_Press = true;
		m_DelayAcc = 0;
	}		

	// Release시 호출되는 함수.
	public void ResetPressEvent()
	{
		m_Press = false;
		m_DelayAcc = 0;
	}
}
