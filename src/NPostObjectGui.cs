/*
 * Shows one post (mail) entry in the post box as an NGUI row and handles its buttons.
 * Update_SetPostInst binds an NPostInstance and fills the sender, title, unread mark, icon, type
 * text, attached item and message, then restarts a per-row expiry timer. The rest of the row reads
 * that bound instance: taking the post, opening it to read, and ticking the checkbox all call
 * NPostInven and NSession. When the timer sees the post has expired, it removes this row from the
 * shared NPostBoxGui grid and refreshes the new-post marks. Every handler returns early while no
 * post is bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NPostObjectGui : MonoBehaviour
{
	public NPostBoxGui m_PostBoxGui;
	
	public UIButton m_btnTake;
	public UISprite m_spGmIcon;
	public NUpdateItemInfo m_PostItem;
	public GameObject m_UnReadMark;
	/// <summary>
	/// The post this row shows. It is null until Update_SetPostInst runs and after Clear, and every
	/// handler checks for that.
	/// </summary>
	NPostInstance m_PostInstanace;


	public UILabel m_txtHeader;
	public UILabel m_txtSender;
	public UILabel m_txtPostMessage;
	public UILabel m_txtPostType;
	public UILabel m_txtExpireTime;
	public UIToggle m_Check;
	public string m_CardAtlasPath;

	/// <summary>
	/// Handle of the running UpdateExpireTimer, kept so that rebinding the row can stop the old
	/// timer before starting a new one.
	/// </summary>
	Coroutine m_UpdateExpireTimerCo = null;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	//--------------------------------------------


	public void Clear()
	{
		// Drops the bound post and blanks the visible texts and the unread mark. The icon, item
		// and expire label keep whatever they last showed.
		m_PostInstanace = null;
		if (m_txtSender != null)
			m_txtSender.text = string.Empty;

		if (m_txtHeader != null)
			m_txtHeader.text = string.Empty;

		if (m_UnReadMark != null)
			m_UnReadMark.SetActive(false);

		if (m_txtPostType != null)
			m_txtPostType.text = string.Empty;

		if (m_txtPostMessage != null)
			m_txtPostMessage.text = string.Empty;
	}

	public void OnClick_Take()
	{
		// Taking a post only works while the post box GUI exists. The attached item's type decides
		// between opening a choice dialog and sending the take request straight away.
		if (NPostBoxGui.sm_NPostBoxGui != null)
		{
			switch (GetPostItemType())
			{
				// Card choice lotteries push a hero choice dialog. The post is parked on
				// NPostInven as both the pending take and the current post, so the dialog can act
				// on it.
				case NItemType.ChoiceCardLottery:
				case NItemType.PeriodChoiceCardLottery:
				case NItemType.AttendChoiceCardLottery:
					{
						//! 우편받기타입을 셋해준다.
						if (m_PostInstanace == null)
							break;

						// Does nothing if a hero choice dialog is already open, so a second one is
						// never stacked on top.
						if (NPostHeroChoiceGui.sm_Instance != null)
							break;

						GameObject objCardChoice = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostHeroChoiceRootGui.prefab",GameLoad.CachingType.Mortality_LoadStep);
						NPostHeroChoiceGui cardGui = objCardChoice.GetComponent<NPostHeroChoiceGui>();
						if (cardGui != null && NPostInven.sm_Instance != null)
						{
							if (NPostInven.sm_Instance.m_PostInstanace != null)
							{
								cardGui.m_bRecovery = true;
							}
							NPostInven.sm_Instance.m_Send_TakeInstance = m_PostInstanace;
							NPostInven.sm_Instance.m_PostInstanace = m_PostInstanace;
						}
					}
					break;
				case NItemType.ChoiceItemLottery:
				case NItemType.PeriodChoiceItemLottery:
					{
						//! 우편받기타입을 셋해준다.
						if (m_PostInstanace == null)
							break;

						// Item choice lotteries open the item choice dialog and park the post the
						// same way. There is no already-open check or recovery flag here.
						GameObject objCardChoice = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostItemChoiceRootGui.prefab",GameLoad.CachingType.Mortality_LoadStep);
						NPostItemChoiceGui cardGui = objCardChoice.GetComponent<NPostItemChoiceGui>();
						if (cardGui != null && NPostInven.sm_Instance != null)
						{
							NPostInven.sm_Instance.m_Send_TakeInstance = m_PostInstanace;
							NPostInven.sm_Instance.m_PostInstanace = m_PostInstanace;
						}
					}
					break;
				default:
					// Every other item type, including posts with no attachment (NItemType.None),
					// sends the take request for this post at once.
					NPostInven.sm_Instance.SendPacket_TakePost(m_PostInstanace);
					break;
			}
		}
	}

	/// <summary>
	/// This is an iterator with no yield return of its own, so its body only runs when a caller
	/// starts it as a coroutine or iterates it. It returns without changing the row when the post
	/// or the data manager is null.
	/// </summary>
	public IEnumerator Update_SetPostInst(NPostInstance postInst)
	{
		if (postInst == null || NDataManager.sm_Instance == null)
			yield break;
			
		m_PostInstanace = postInst;

		if (m_txtSender != null)
		{
			m_txtSender.gameObject.SetActive(true);
			m_txtSender.text = m_PostInstanace.m_PostSender;
		}

		if (m_txtHeader != null)
		{
			m_txtHeader.gameObject.SetActive(true);
			m_txtHeader.text = m_PostInstanace.m_PostTitle;
		}

		if (m_UnReadMark != null)
		{
			// The unread mark is shown exactly when the post has not been read yet.
			if (m_PostInstanace.m_IsRead)
			{
				m_UnReadMark.SetActive(false);
			}
			else
			{
				m_UnReadMark.SetActive(true);
			}
		}

		if (m_spGmIcon != null)
		{
		
			// A positive master card index takes both the atlas and the sprite from that card's
			// data. Otherwise the sender sprite is drawn from the atlas at m_CardAtlasPath.
			if (m_PostInstanace.m_MasterCardIndex > 0)
			{
				if (NDataManager.sm_Instance != null)
				{
					NCardData cardData = NDataManager.sm_Instance.FindCardData(m_PostInstanace.m_MasterCardIndex);
					if (cardData != null)
					{
						m_spGmIcon.atlas = cardData.GetCardAtlas();
						m_spGmIcon.spriteName = cardData.GetCardSpriteName();
					}
				}
			}
			else
			{
				GameObject atlasObj = AssetLoader.LoadAsset<GameObject>(m_CardAtlasPath, true, GameLoad.CachingType.Mortality_LoadStep);
				if (atlasObj != null)
				{
					UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
					if (atlas != null)
					{
						m_spGmIcon.atlas = atlas;
					}
				}
				// The sprite name is set even if the atlas asset failed to load; the sprite then
				// keeps its previous atlas.
				m_spGmIcon.spriteName = m_PostInstanace.PostSenderSprite;
			}
		}
		if (m_txtPostType != null)
		{
			{
				// The localization key is built from the enum name, e.g. NPostType.Attendance
				// looks up "Post_From_Attendance". The result is used as a format string filled
				// with a type-specific argument.
				string strFormat = NUtil.Localize(string.Format("Post_From_{0}", m_PostInstanace.m_PostType));
				switch (m_PostInstanace.m_PostType)
				{
					case NPostType.None:
						{
							m_txtPostType.text = string.Empty;
						} break;
					case NPostType.Attendance:
						{
							m_txtPostType.text = string.Format(strFormat, m_PostInstanace.m_PostArg1);
						} break;
					case NPostType.Achievement:
						{
							// For achievements, m_PostArg1 is the achievement id. Whether its
							// localized name goes through the format string depends on the data's
							// m_UsePostFormat flag.
							NAchieveData achvData = NDataManager.sm_Instance.FindAchieveDataMap((Int32)m_PostInstanace.m_PostArg1);
							if (achvData != null)
							{
								if (achvData.m_UsePostFormat)
								{
									m_txtPostType.text = string.Format(strFormat, NUtil.Localize(achvData.m_NameNs));
								}
								else
								{
									m_txtPostType.text = NUtil.Localize(achvData.m_NameNs);
								}
							}
						} break;
					case NPostType.Shop:
					case NPostType.CashShop:
						{
							NProductData productData = NDataManager.sm_Instance.FindProductData((Int32)m_PostInstanace.m_PostArg1);
							if (productData != null)
							{
								m_txtPostType.text = string.Format(strFormat, productData.GetProductNameNS());
							}
						} break;
					case NPostType.UserLevelup:
						{
							m_txtPostType.text = string.Format(strFormat, m_PostInstanace.m_PostArg1);
						} break;
					case NPostType.CardMaxLevelFirst:
					case NPostType.CardMaxLevel:
						{
							NCardData cardData = NDataManager.sm_Instance.FindCardData((Int32)m_PostInstanace.m_PostArg1);
							if (cardData != null)
							{
								m_txtPostType.text = string.Format(strFormat, cardData.GetCardNameNS());
							}
						} break;
					case NPostType.Birthday:
						{
							m_txtPostType.text = string.Format(strFormat, NUserInstance.sm_Instance.m_NickName);
						} break;

					default:
						{
							// Unlisted types show the localized text alone, or the text followed
							// by a space and the post message when there is one.
							if (string.IsNullOrEmpty(m_PostInstanace.m_PostMessage))
							{
								m_txtPostType.text = strFormat;
							}
							else
							{
								m_txtPostType.text = string.Format("{0} {1}", strFormat, m_PostInstanace.m_PostMessage);
							}
						} break;
				}
			}
		}

		if (m_PostItem != null)
		{
			// Costume rewards are drawn directly from the costume data's atlas and sprite after
			// resetting the item widget. Every other post hands its attached item to the widget.
			if (m_PostInstanace.m_NetRewardData != null && m_PostInstanace.m_NetRewardData.RewardReposit == NRewardReposit.CostumeInven)
			{
				m_PostItem.InitItemInfo();

				NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((Int32)m_PostInstanace.m_NetRewardData.RewardIndex);
				if (costumeData != null && m_PostItem.SpIcon != null)
				{
					m_PostItem.SpIcon.atlas = costumeData.GetAtlas();
					m_PostItem.SpIcon.spriteName = costumeData.GetSpriteName();
				}
			}
			else
			{
				m_PostItem.Item_Inst = m_PostInstanace.m_PostAttachItem;
			}
		}
		if (m_txtPostMessage != null)
		{
			string message = string.Empty;
			switch (m_PostInstanace.m_PostType)
			{
				// Guild leave and kick notices, and untyped posts, show their raw message text.
				case NPostType.GuildSecede:
				case NPostType.GuildDeportation:
				case NPostType.None:
					{
						message = m_PostInstanace.m_PostMessage;
					} break;
				default:
					{
						// For costume rewards, the message is the product name looked up by
						// m_PostArg1. Otherwise it is the attached item's name plus a count.
						if (m_PostInstanace.m_NetRewardData != null && m_PostInstanace.m_NetRewardData.RewardReposit == NRewardReposit.CostumeInven)
						{
							NProductData productData = NDataManager.sm_Instance.FindProductData((Int32)m_PostInstanace.m_PostArg1);
							if (productData != null)
							{
								message = productData.GetProductNameNS();
							}
						}
						else if (m_PostInstanace.m_PostAttachItem != null)
						{
							//! 재료아이템,현금의 경우 갯수를 함께 표시해준다.
							bool bMoneyString = m_PostInstanace.m_PostAttachItem.IsCountItem() || m_PostInstanace.m_PostAttachItem.IsWealthItem();
							// Count items and wealth items show their real amount formatted as
							// money. Any other item always shows a count of 1.
							if (bMoneyString)
							{
								message = string.Format(NUtil.Localize("Fomat_Post_002"), m_PostInstanace.m_PostAttachItem.GetItemName(), NUtil.GetMoneyString(m_PostInstanace.m_PostAttachItem.m_ItemCount.ToString()));
							}
							else
							{
								message = string.Format(NUtil.Localize("Fomat_Post_002"), m_PostInstanace.m_PostAttachItem.GetItemName(), 1);
							}
						}
					} break;
			}
			m_txtPostMessage.text = message;
		}

		// Stopping the previous timer first keeps at most one expiry timer per row when the row is
		// rebound to a new post.
		if (m_UpdateExpireTimerCo != null)
		{
			StopCoroutine(m_UpdateExpireTimerCo);
			m_UpdateExpireTimerCo = null;
		}
		m_UpdateExpireTimerCo = StartCoroutine(UpdateExpireTimer());
	}

	IEnumerator UpdateExpireTimer()
	{
		if (m_txtExpireTime == null || m_PostInstanace == null)
			yield break;

		string message = string.Empty;
		// DateTime.MinValue marks a post with no expiry. It gets a fixed label and no timer loop.
		if (m_PostInstanace.m_PostExpireTime == DateTime.MinValue)
		{
			message = string.Format(NUtil.Localize("Label_Post_UnlimitTime")); 
			m_txtExpireTime.text = message;
			yield break;
		}
		
		while (true)
		{
			DateTime curTime = DateTime.Now;
			// Server time is preferred, and the local clock is used only when there is no session.
			if (NSession.sm_Session != null)
			{
				curTime = NSession.sm_Session.GetServerTimeNow();
			}
			// Once expired, the inventory is told to expire posts, this row is removed from the
			// post box grid, the grid is flagged for reposition, and the box and lobby new marks
			// are refreshed. The coroutine then ends.
			if (m_PostInstanace.m_PostExpireTime < curTime)
			{
				//! 기간만료
				//!NOTICE : 우편삭제 진행
				if (NPostInven.sm_Instance != null)
				{
					NPostInven.sm_Instance.UpdateExpire();
				}
				if (NPostBoxGui.sm_NPostBoxGui != null)
				{
					NPostBoxGui.sm_NPostBoxGui.RemoveChildGui(this.transform);
					if (NPostBoxGui.sm_NPostBoxGui.m_Grid != null)
						NPostBoxGui.sm_NPostBoxGui.m_Grid.repositionNow = true;

					NPostBoxGui.sm_NPostBoxGui.UpdateNewMark();
				}

				if (NSceneLobbyRootGui.sm_Instance != null)
				{
					NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
				}
				yield break;
			}
			else
			{
				// Remaining time, e.g. an expiry at 12:00:30 with server time 12:00:00 gives a
				// 30-second span. It is formatted by NEncoder.TimeToString.
				TimeSpan span = m_PostInstanace.m_PostExpireTime - curTime;
				m_txtExpireTime.text = NEncoder.TimeToString(span);
			}
			// The label refreshes once per second.
			yield return new WaitForSeconds(1.0f);
		}
	}

	public IEnumerator Resize_PostInfoText()
	{
		//! 마지막 Resize
		yield return new WaitForEndOfFrame();

		// Example: a parent 300 wide and a sender 100 wide give iFromLeft 200, so the sender moves
		// to x = -100. With a header 80 wide, iOver = -150 + 100 + 40 = -10, which places the
		// header right after the sender. The halving is integer division.
		if (m_txtSender.isActiveAndEnabled && m_txtHeader.isActiveAndEnabled)
		{
			GameObject parent = m_txtSender.transform.parent.gameObject;
			UIWidget parentWidget = parent.GetComponent<UIWidget>();

			//! 머리글자, 바디텍스트 타입 구분
			//! 2개가 붙어있는 형태는 중앙정렬 형태
			int iFromLeft = parentWidget.width - m_txtSender.width;
			if (iFromLeft > 0)
			{
				float fx = -(iFromLeft / 2);
				m_txtSender.transform.localPosition = new Vector3(fx, 0, 0);
			}
			int iOver = -(parentWidget.width / 2) + m_txtSender.width + (m_txtHeader.width / 2);
			m_txtHeader.transform.localPosition = new Vector3(iOver, 0, 0);
		}
		else if (m_txtHeader.isActiveAndEnabled)
		{
			GameObject parent = m_txtHeader.transform.parent.gameObject;
			UIWidget parentWidget = parent.GetComponent<UIWidget>();
			int iFromLeft = parentWidget.width - m_txtHeader.width;
			if (iFromLeft > 0)
			{
				float fx = -(iFromLeft / 2);
				m_txtHeader.transform.localPosition = new Vector3(fx, 0, 0);
			}
		}

		if (m_txtPostMessage.isActiveAndEnabled)
		{
			GameObject parent = m_txtPostMessage.transform.parent.gameObject;
			UIWidget parentWidget = parent.GetComponent<UIWidget>();
			int iFromLeft = parentWidget.width - m_txtPostMessage.width;
			if (iFromLeft > 0)
			{
				float fx = -(iFromLeft / 2);
				m_txtPostMessage.transform.localPosition = new Vector3(fx, 0, 0);
			}
		}
	}

	public UInt64 GetPostGuid()
	{
		if (m_PostInstanace != null)
		{
			return m_PostInstanace.m_PostGuid;
		}
		// A guid of 0 means no post is bound.
		return 0;
	}

	public NItemType GetPostItemType()
	{
		if (m_PostInstanace != null && m_PostInstanace.m_PostAttachItem != null)
		{
			return m_PostInstanace.m_PostAttachItem.GetItemType();
		}
		return NItemType.None;
	}

	public void OnClick_ReadPost()
	{
		if (m_PostInstanace == null)
			return;

		// The read request takes an array of guids, here with a single entry. It runs as a
		// coroutine on the session object, so it does not depend on this row staying alive.
		List<UInt64> list = new List<UInt64>();
		list.Add(m_PostInstanace.m_PostGuid);

		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PostRead(list.ToArray()));
		}

		GameObject objReadBox = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/post/NPostReadBoxPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		NPostReadMessage readGui = objReadBox.GetComponent<NPostReadMessage>();
		if (readGui != null)
		{
			readGui.IsReadPost = m_PostInstanace.m_IsRead;
			readGui.UpdateSetPost(m_PostInstanace);
		}
		m_PostInstanace.m_IsRead = true;

		if (NPostInven.sm_Instance != null)
		{
			// The inventory then recomputes its new-post state from the updated read flags.
			NPostInven.sm_Instance.UpdateNewPostFromServer();
		}
	}

	public void OnClick_PostSelect()
	{
		if (m_PostInstanace == null)
			return;

		if (m_Check != null)
		{
			// The toggle's current value decides whether this post's guid joins or leaves the
			// inventory's list of selected posts.
			if (m_Check.value)
			{
				NPostInven.sm_Instance.AddTryPostGuidList(m_PostInstanace.m_PostGuid);
			}
			else
			{
				NPostInven.sm_Instance.RemoveTryPostGuidList(m_PostInstanace.m_PostGuid);
			}
		}
	}

	public void AddPostGuidList(bool b)
	{
		// The toggle is written only when it differs from the requested state.
		if (m_Check != null && m_Check.value != b)
		{
			m_Check.value = b;
		}
	}
}
