/*
 * Row widget for one account skill of a given type, used in the paged list and the detail panel.
 * ReState derives a state from the user's learned index for that type and the skill's own index.
 * UpdateGui turns that state into label colour, line, border, cover and learn-object visibility.
 * Clicks either open the detail dialog or start learning, directly or after a yes/no prompt
 * showing the price.
 */
using UnityEngine;

public class NUpdateAccountSkillInfoGui : MonoBehaviour
{
	public UISprite m_Icon;

	public UILabel m_SkillReqLevel;

	public UILabel m_SkillName;

	public UILabel m_SkillLvName;

	public UILabel m_SkillDesc;

	public GameObject[] m_LeftLines;

	public GameObject m_Border;

	public GameObject m_Cover;

	public GameObject[] m_Learns;

	public UILabel m_LearnPrice;

	/// <summary>
	/// Skill shown; when it is null the row renders blank and stays Impossible.
	/// </summary>
	[HideInInspector]
	public NAccountSkillData m_ASData;

	/// <summary>
	/// Recomputed by ReState on every UpdateGui. The list reads it to choose the row to scroll to.
	/// </summary>
	[HideInInspector]
	public NUpdateAccountSkillInfoGui.AccountSkillState m_ASState;

	public NUpdateAccountSkillInfoGui()
	{
		return;
	}

	/// <summary>
	/// 0 selects the line tracked by SkillIndex; any other value selects the line tracked by
	/// SpecialSkillIndex.
	/// </summary>
	public byte SkillType
	{
		get;
		set;
	}

	private void Start()
	{
		return;
	}

	public void OnClick_OpenAccountSkillDetail()
	{
		NPanelAccountSkillInfoGui component;
		GameObject gameObject;
		if (this.m_ASData == null)
		{
			return;
		}
		if (this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Impossible)
		{
			return;
		}
		// Opens a detail dialog only when none is open, and hands it this row's data and type.
		if (NPanelAccountSkillInfoGui.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
		{
			gameObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/skill/NAccountSkillDetailDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
			component  = null;
			if (gameObject != null)
			{
				component = gameObject.GetComponent<NPanelAccountSkillInfoGui>();
			}
			if (component != null)
			{
				component.Set(this.m_ASData, this.SkillType);
			}
		}
		return;
	}

	public void OnClick_SkillActive()
	{
		bool flag;
		if (this.m_ASData == null)
		{
			return;
		}
		if (this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Impossible)
		{
			return;
		}
		flag = false;
		// A ShortageLevel row can still learn if the Trophy balance covers the price, but only
		// after confirmation. Possible and Active rows start the learn coroutine with false and no
		// prompt.
		if (this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel)
		{
			if (!NUserInstance.CheckWealthBalance(WealthType.Trophy, this.m_ASData.ActivePrice(this.SkillType), 1))
			{
				return;
			}
			flag = true;
		}
		if (!flag)
		{
			if (NSession.sm_Session != null)
			{
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserSkillLearn(false, this.SkillType));
			}
		}
		else
		{
			string str5 = string.Format(NUtil.Localize("Message_AcountSkill_LearnChkr"), this.m_ASData.ActivePrice(this.SkillType));
			// The Yes button is bound to UserSkillLearnByRuby by method name, so the name must
			// stay in step with that method.
			NMessageBoxYesNo.OpenMessageBoxYesNo(str5, new NEventDelegate(this, "UserSkillLearnByRuby"), null);
			return;
		}
		return;
	}

	/// <summary>
	/// Stores the data and type and re-renders at once, so the state always matches them.
	/// </summary>
	public void Set(NAccountSkillData data, byte skill_type)
	{
		this.m_ASData = data;
		this.SkillType = skill_type;
		this.UpdateGui();
		return;
	}

	/// <summary>
	/// Skills at or below the learned index are Active. The next index is Possible, or
	/// ShortageLevel when type 0 and the user level is below the required level; for other types it
	/// is always ShortageLevel. Anything further stays Impossible. For example, with learned index
	/// 5, skill 5 is Active, 6 is the next one, and 7 is Impossible.
	/// </summary>
	public void ReState()
	{
		int num;
		int num1;
		this.m_ASState = NUpdateAccountSkillInfoGui.AccountSkillState.Impossible;
		if (this.m_ASData == null || NUserInstance.sm_Instance == null)
		{
			return;
		}
		num = (this.SkillType == 0 ? (int)NUserInstance.sm_Instance.SkillIndex : (int)NUserInstance.sm_Instance.SpecialSkillIndex);
		if (this.m_ASData.m_Index <= num)
		{
			this.m_ASState = NUpdateAccountSkillInfoGui.AccountSkillState.Active;
			return;
		}
		num1 = this.m_ASData.m_Index - 1;
		if (num1 <= num)
		{
			if (this.SkillType == 0)
			{
				this.m_ASState = (NUserInstance.sm_Instance.UserLevel < this.m_ASData.RequestLevel(this.SkillType) ? NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel : NUpdateAccountSkillInfoGui.AccountSkillState.Possible);
			}
			else
			{
				this.m_ASState = NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel;
			}
		}
		return;
	}

	public void UpdateGui()
	{
		int num;
		string str;
		GameObject[] gameObjectArray;
		int num2;
		int i;
		this.ReState();
		if (this.m_Icon != null)
		{
			this.m_Icon.atlas = (this.m_ASData != null ? this.m_ASData.GetItemAtlas(this.SkillType) : null);
			this.m_Icon.spriteName = (this.m_ASData != null ? this.m_ASData.IconName(this.SkillType) : string.Empty);
		}
		// The required level also feeds the Lv. label, for every type.
		num = (this.m_ASData != null ? (int)this.m_ASData.RequestLevel(this.SkillType) : 0);
		if (this.m_SkillReqLevel != null)
		{
			str = string.Empty;
			if (this.SkillType == 0)
			{
				str = string.Format(NUtil.Localize("Label_AccountSkill_ReqLevel"), num);
			}
			else
			{
				str = (this.m_ASData != null ? string.Format(NUtil.Localize("Label_AccountSkill_Step"), (int)this.m_ASData.m_Index) : string.Empty);
			}
			this.m_SkillReqLevel.text = str;
			// Colour coding: red for Impossible, magenta for ShortageLevel, white for Active,
			// green for Possible.
			switch (this.m_ASState)
			{
				case NUpdateAccountSkillInfoGui.AccountSkillState.Impossible:
				{
					this.m_SkillReqLevel.color = Color.red;
					break;
				}
				case NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel:
				{
					this.m_SkillReqLevel.color = Color.magenta;
					break;
				}
				case NUpdateAccountSkillInfoGui.AccountSkillState.Active:
				{
					this.m_SkillReqLevel.color = Color.white;
					break;
				}
				default:
				{
					this.m_SkillReqLevel.color = Color.green;
					break;
				}
			}
		}
		str = (this.m_ASData != null ? this.m_ASData.NameNS(this.SkillType) : string.Empty);
		if (this.m_SkillName != null)
		{
			this.m_SkillName.text = str;
		}
		if (this.m_SkillLvName != null)
		{
			UILabel mSkillLvName = this.m_SkillLvName;
			object[] objArray = new object[2];
			objArray[0] = num;
			objArray[1] = str;
			mSkillLvName.text = string.Format("Lv.{0} {1}", objArray);
		}
		if (this.m_SkillDesc != null)
		{
			this.m_SkillDesc.text = (this.m_ASData != null ? this.m_ASData.GetSkillDesc(this.SkillType) : string.Empty);
		}
		if (this.m_LeftLines != null)
		{
			num2 = (this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Active ? 1 : 0);
			if (this.m_ASData != null && this.m_ASData.m_Index % NPanelAccountSkillListGui.AccountSkillMaxInPage == 1)
			{
				num2 = -1;
			}
			for (i = 0; i < (int)this.m_LeftLines.Length; i++)
			{
				if (this.m_LeftLines[i] == null)
				{
					continue;
				}
				this.m_LeftLines[i].SetActive(num2 == i);
			}
		}
		if (this.m_Border != null)
		{
			this.m_Border.SetActive(this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Possible || this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel);
		}
		if (this.m_Cover != null)
		{
			this.m_Cover.SetActive(this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.Impossible || this.m_ASState == NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel);
		}
		if (this.m_Learns != null)
		{
			num2 = 0;
			// Learn object index: 0 for Impossible, 1 for Active, 2 for Possible, 3 for
			// ShortageLevel. Only that one object is shown.
			switch (this.m_ASState)
			{
				case NUpdateAccountSkillInfoGui.AccountSkillState.Active:
				{
					num2 = 1;
					break;
				}
				case NUpdateAccountSkillInfoGui.AccountSkillState.Possible:
				{
					num2 = 2;
					break;
				}
				case NUpdateAccountSkillInfoGui.AccountSkillState.ShortageLevel:
				{
					num2 = 3;
					break;
				}
			}
			gameObjectArray = this.m_Learns;
			for (i = 0; i < (int)gameObjectArray.Length; i++)
			{
				if (this.m_Learns[i] == null)
				{
					continue;
				}
				this.m_Learns[i].SetActive(num2 == i);
			}
		}
		if (this.m_LearnPrice != null)
		{
			this.m_LearnPrice.text = (this.m_ASData != null ? string.Format("x{0}", this.m_ASData.ActivePrice(this.SkillType)) : string.Empty);
		}
		return;
	}

	/// <summary>
	/// Confirmed learn path; it passes true to the session's learn coroutine.
	/// </summary>
	public void UserSkillLearnByRuby()
	{
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_UserSkillLearn(true, this.SkillType));
		}
		return;
	}

	/// <summary>
	/// Ordered from least to most available.
	/// </summary>
	public enum AccountSkillState
	{
		Impossible,
		ShortageLevel,
		Possible,
		Active
	}
}
