using UnityEngine;

/// <summary>
/// NGuiClickEventGui.
/// 동적으로 OnClick과 OnPess 함수를 실행 하고자 할때 직접적으로 실행하면 ugui라인타고 실행 불가능한 경우 사용
/// </summary>
public class NGuiClickEventGui : MonoBehaviour {

	/// <summary>
	/// 마우스 다운이나 터치하는 함수
	/// </summary>
	public NEventDelegate m_DownEvent = null;
	/// <summary>
	/// 마우스 업이나 터치를 때는 함수
	/// </summary>
	public NEventDelegate m_UpEvent = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Raises the press event.
	/// </summary>
	public void OnPress()
	{
		// 보낼게 있으면 다 보낸다.
		if (m_DownEvent != null)
		{
			// The down delegate runs on every press message; a null delegate does nothing.
			m_DownEvent.Execute();
		}
	}
	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick()
	{
		// 보낼게 있으면 다 보낸다.
		if (m_UpEvent != null)
		{
			// The up delegate runs from the click message, not from the press release.
			m_UpEvent.Execute();
		}
	}
}
