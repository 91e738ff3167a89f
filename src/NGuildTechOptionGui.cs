using UnityEngine;



//==================================================================
// 子赣 Script Name
//==================================================================
public class NGuildTechOptionGui : MonoBehaviour
{
	//------------------------------------------------------------------
	// 诀歹
	//------------------------------------------------------------------
	public UITable		m_UITable;	// 郴何 TableUI

	public UILabel		m_Current;	//	泅犁 技何飘 技何飘 沥焊 罐绰 Label
	public GameObject	m_Arrow;	// 拳目付!( ->!:从等 荤亲匙( Viking狼 穿 何利茫 ) );
	public UILabel		m_Next;		// 促澜 技何飘 技何飘 沥焊 罐绰 Label

	//==================================================================
	// 橇肺柏
	//==================================================================

	//------------------------------------------------------------------
	/** MonoBehaviour Interface.
	@param none
	@return none
	*/	
	void Start() 
    {
		
    }

	//------------------------------------------------------------------
	/** MonoBehaviour Interface.
	@param none
	@return none
	*/	
	void Update() 
    {
		
    }

	//------------------------------------------------------------------
	/** technology gui 诀单捞飘
	@param none
	@return none
	*/
	public void UpdateGui(string current, string next, bool bNextFlag)
	{
		// Current
		if (m_Current != null)
        {
			m_Current.text = current;
		}

		// Next
		bool bFlag = (string.IsNullOrEmpty(next) == false);
		if (m_Arrow != null)
		{
			m_Arrow.SetActive(bFlag && (bNextFlag == true));
		}

		if (m_Next != null)
        {
			m_Next.gameObject.SetActive(bFlag);
			m_Next.text = next;
        }

		// Up Data
		if (m_UITable != null)
        {
			// Rows change size when the next label toggles, so the table is laid out again.
			m_UITable.Reposition();
		}
	}
}
