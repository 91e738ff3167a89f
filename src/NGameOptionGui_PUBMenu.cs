/*
 * Sets which of the option menu's platform groups, coupon entries and leave/logout buttons are
 * visible when the menu starts. Start first hides every assigned object, then shows a subset based
 * on the session stage, the runtime platform, the coupon content lock and the server type. Outside
 * the title stage, the platform group, the leave/logout buttons and, unless coupons are locked,
 * both coupon entries are shown. On the title stage, only the platform group is shown, and only
 * for some publishers. Unassigned (null) fields are skipped everywhere, so a prefab may leave any
 * of them empty.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// NGameOptionGui_PUBMENU.
/// </summary>
public class NGameOptionGui_PUBMenu : MonoBehaviour {
	
	public GameObject m_IOS_Group;
	public GameObject m_AOS_Group;
	public GameObject m_IOS_Cupon;
	public GameObject m_AOS_Cupon;
	
	public GameObject m_IOS_GameLeaveBtn;
	public GameObject m_IOS_LogOutBtn;
	public GameObject m_AOS_GameLeaveBtn;
	public GameObject m_AOS_LogOutBtn;

	/// <summary>
	/// Hiding everything first means an object ends up visible only if one of the branches below
	/// turns it back on.
	/// </summary>
	protected virtual void Start() 
	{
		if(m_IOS_Group != null)
		{
			m_IOS_Group.SetActive(false);
		}
		if(m_AOS_Group != null)
		{
			m_AOS_Group.SetActive(false);
		}

		if(m_IOS_Cupon != null)
		{
			m_IOS_Cupon.SetActive(false);
		}
		if(m_AOS_Cupon != null)
		{
			m_AOS_Cupon.SetActive(false);
		}

		if(m_IOS_GameLeaveBtn != null)
		{
			m_IOS_GameLeaveBtn.SetActive(false);
		}

		if(m_IOS_LogOutBtn != null)
		{
			m_IOS_LogOutBtn.SetActive(false);
		}

		if(m_AOS_GameLeaveBtn != null)
		{
			m_AOS_GameLeaveBtn.SetActive(false);
		}
		
		if(m_AOS_LogOutBtn != null)
		{
			m_AOS_LogOutBtn.SetActive(false);
		}

		if(NSession.sm_Session != null && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Title)
		{
			// Android and the Windows editor or player get the AOS group; every other platform,
			// such as iPhone or the macOS editor, gets the IOS group.
			if(Application.platform == RuntimePlatform.Android ||
			   Application.platform == RuntimePlatform.WindowsEditor ||
			   Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if(m_AOS_Group != null)
				{
					m_AOS_Group.SetActive(true);
				}
			}
			else
			{
				if(m_IOS_Group != null)
				{
					m_IOS_Group.SetActive(true);
				}
			}

			// Both coupon entries are turned on here, whatever the platform; only the platform
			// group's visibility decides which one the player can actually see.
			if(NUserInstance.IsLockContent(NPolicyLockContent.Coupon) == false)
			{
				if(m_IOS_Cupon != null)
				{
					m_IOS_Cupon.SetActive(true);
				}
				if(m_AOS_Cupon != null)
				{
					m_AOS_Cupon.SetActive(true);
				}
			}
			
			if(m_IOS_GameLeaveBtn != null)
			{
				m_IOS_GameLeaveBtn.SetActive(true);
			}
			
			if(m_IOS_LogOutBtn != null)
			{
				m_IOS_LogOutBtn.SetActive(true);
			}
			
			if(m_AOS_GameLeaveBtn != null)
			{
				m_AOS_GameLeaveBtn.SetActive(true);
			}
			
			if(m_AOS_LogOutBtn != null)
			{
				m_AOS_LogOutBtn.SetActive(true);
			}

			// This must run after the coupon block above: when serverType is 2 it hides the iOS
			// coupon again, while the AOS coupon keeps whatever state that block gave it.
			if(NUDWSystemManager.m_UDW != null)
			{
				if(NUDWSystemManager.m_UDW.serverType == 2)
				{
					if(m_IOS_Cupon != null)
					{
						m_IOS_Cupon.SetActive(false);
					}
				}
			}
		}
		else
		{
			// On the title stage only the platform group is shown, and only for Torvotia and CRI;
			// RALLETIX and any other publisher leave everything hidden.
			switch(NSession.sm_Session.m_publisher)
			{
			case NSession.Publisher.Torvotia:
			case NSession.Publisher.CRI:
				{
					if(Application.platform == RuntimePlatform.Android ||
					   Application.platform == RuntimePlatform.WindowsEditor ||
					   Application.platform == RuntimePlatform.WindowsPlayer)
					{
						if(m_AOS_Group != null)
						{
							m_AOS_Group.SetActive(true);
						}
					}
					else
					{
						if(m_IOS_Group != null)
						{
							m_IOS_Group.SetActive(true);
						}
					}
				}
				break;
			case NSession.Publisher.RALLETIX:
				{
					
				}
				break;
			}
		}
	}
}
