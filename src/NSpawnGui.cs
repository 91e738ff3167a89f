/*
 * On Start, loads the prefab at m_GuiPath, pushes it as a dialog through the game manager, and
 * links the dialog's NGuiAttachment back to this object. It then fills the first label in the
 * dialog with the localized m_String. An empty path or a missing game manager produces nothing.
 */
using UnityEngine;
//! GUI생성
public class NSpawnGui : NGuiBase
{
	public string m_GuiPath;
	public string m_String;
	protected override void Start()
	{
		base.Start();
		if (!string.IsNullOrEmpty(m_GuiPath))
		{
			GameObject gui = AssetLoader.LoadAsset<GameObject>(m_GuiPath, true, GameLoad.CachingType.Mortality_LoadStep);
			if (gui != null)
			{
				GameObject objRankingBox = null;
				if (NGameManager.sm_GameManager != null)
				{
					objRankingBox = NGameManager.sm_GameManager.PushDialog(gui);
				}
				if (objRankingBox == null)
				{
					return;
				}
				NGuiAttachment att = objRankingBox.GetComponent<NGuiAttachment>();
				if (att != null)
				{
					att.m_AttachObj = gameObject;
				}

				UILabel label = objRankingBox.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					// If localization yields an empty text, the raw m_String is shown instead.
					label.text = NUtil.Localize(m_String);
					if (string.IsNullOrEmpty(label.text))
					{
						label.text = m_String;
					}
				}
			}
		}
	}

	void Update()
	{
	}
}
