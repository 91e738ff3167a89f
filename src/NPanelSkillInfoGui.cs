/*
 * Shows details for one skill instance in a panel reachable through a static instance that lives
 * from Awake to OnDestroy. A caller sets SkillInst and then runs UpdateGuiCo, which fills the
 * current-info widget a frame later. OnClick_SkillUpgrade sends the same skill to the skill
 * enhance scene through the session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPanelSkillInfoGui
/// </summary>
public class NPanelSkillInfoGui : NGuiBase
{
	public static NPanelSkillInfoGui sm_Instance;

	// icon
	// 스킬 아이템 실체화시 NStatusPopup에서 처리
	public NUpdateSkillInfo m_CurrentInfo;

	// Enhance next icon info
	public NUpdateSkillInfo m_NextInfo;

	public UIButton m_EnhanceBtn;

	// 데빌스킬 작은 프레임
	public GameObject m_objSkillFrame;

	NSkillInstance m_SkillInst;

	public NSkillInstance SkillInst { get { return m_SkillInst; } set { m_SkillInst = value; } }

	protected void Awake()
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
	/// Waits until the end of the frame before reading SkillInst, so a value set in the same frame
	/// is the one shown; a null instance or null skill data leaves the panel untouched.
	/// </summary>
	public IEnumerator UpdateGuiCo()
	{
		yield return new WaitForEndOfFrame();

		if(SkillInst==null)
			yield break;

		if(SkillInst.m_SkillData==null)
			yield break;

		if(m_CurrentInfo!=null) {
			// 장착중이 아닌 경우 player정보는 item detail창에서 들어옴.
			if(NRtHeroManager.sm_RtInstance!=null && NRtHeroManager.sm_RtInstance.PlayerDetail!=null) {
				m_CurrentInfo.Player = NRtHeroManager.sm_RtInstance.PlayerDetail;
			}
			else if(NBookCharDetailManager.sm_Instance != null && NBookCharDetailManager.sm_Instance.m_DetailPlayer != null) {
				m_CurrentInfo.Player = NBookCharDetailManager.sm_Instance.m_DetailPlayer;
			}

			m_CurrentInfo.Skill_Inst = SkillInst;

			if(SkillInst.m_SkillType == NSKillInstType.Skill_Devil) {
				if(m_objSkillFrame)
					m_objSkillFrame.SetActive(true);
			}
		}
	}

	public void OnClick_SkillUpgrade()
	{
		if(SkillInst == null)
			return;
			
		// At maximum level the panel shows a notice and closes instead of changing scene.
		if(SkillInst.SkillLevel >= NConstantsCS.SkillDefine.MAX_SKILL_LEVEL) {
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_SkillEnhance_MaxLevel"), null, string.Empty);
			this.OnNotify_Close();
			return;
		}

		if(NSession.sm_Session) {
			// Without a session the index is not stored, but the scene change below is still
			// requested.
			NSession.sm_Session.m_SelectSkillIndex = SkillInst.m_SkillData.m_SkillIndex;
		}

		if (NManagerBase.sm_BaseInstance != null)
			NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_SkillEnhance);
	}
}
