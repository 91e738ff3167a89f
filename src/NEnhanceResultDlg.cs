using UnityEngine;

/// <summary>
/// Result of a hero enhance: the enhanced hero, its enhance level before and after, and the
/// material cards that were used up.
/// </summary>
public class NEnhanceResultDlg : NGuiBase
{
	public NUpdateCardInstInfo m_CardInfo;
	public NUpdateCardInstInfo[] m_MatInfos;

	public UILabel m_TxFromEnhance;
	public UILabel m_TxToEnhance;
	public UILabel m_TxPlusEnhance;
	public UISlider m_SliderEnhance;

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// The enhance presentation stays on until its result has been seen.
		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.IsScenePresentation = false;
	}

	/// <summary>
	/// The enhanced hero is the session's selected card; the points before and after are the ones
	/// NSession.Process_CardEnhance kept in NEnhanceManager.
	/// </summary>
	public void UpdateGui(NCardInstance[] materials)
	{
		NCardInstance cardInst = null;
		if (NCardTroopInven.sm_Instance != null && NSession.sm_Session != null)
			cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);

		if (m_CardInfo != null)
			m_CardInfo.Card_Inst = cardInst;

		if (cardInst != null)
		{
			int fromEnhance = 0;
			int toEnhance = 0;
			float fromPos = 0.0f;
			float toPos = 0.0f;
			NCardData.EnhanceCalculator((ushort)cardInst.GetCardGrade(), (uint)Mathf.Max(0, NEnhanceManager.sm_LastSelectEnhancePoint), ref fromEnhance, ref fromPos);
			NCardData.EnhanceCalculator((ushort)cardInst.GetCardGrade(), (uint)Mathf.Max(0, NEnhanceManager.sm_NextSelectEnhancePoint), ref toEnhance, ref toPos);

			if (m_TxFromEnhance != null)
				m_TxFromEnhance.text = string.Format("+{0}", fromEnhance);

			if (m_TxToEnhance != null)
				m_TxToEnhance.text = string.Format("+{0}", toEnhance);

			if (m_TxPlusEnhance != null)
			{
				// Shown only when the enhance level went up.
				m_TxPlusEnhance.gameObject.SetActive(toEnhance > fromEnhance);
				m_TxPlusEnhance.text = string.Format("(+{0})", toEnhance - fromEnhance);
			}

			if (m_SliderEnhance != null)
				m_SliderEnhance.value = toPos;
		}

		if (m_MatInfos != null)
		{
			for (int i = 0; i < m_MatInfos.Length; ++i)
			{
				if (m_MatInfos[i] == null)
					continue;

				NCardInstance mat = (materials != null && i < materials.Length) ? materials[i] : null;
				m_MatInfos[i].gameObject.SetActive(mat != null);
				if (mat != null)
					m_MatInfos[i].Card_Inst = mat;
			}
		}
	}
}
