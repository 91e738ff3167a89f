/*
 * Shows the items granted by a hero seal as a grid of reward slots that are revealed one by one.
 * UpdateRuneItem hides every slot and waits for the end of the frame. It then fills slot i with
 * result i, activating each slot and waiting m_WaitTime seconds between reveals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NHeroSealRewardGui : NPanelGuiBase 
{
	public UIGrid m_GradeGrid;
	public float m_WaitTime = 0.2f;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void InitGridItem()
	{
		if(m_GradeGrid != null)
		{
			for( int i = 0;i < m_GradeGrid.transform.childCount;++i )
			{
				if(m_GradeGrid.transform.GetChild( i ) != null)
				{
					m_GradeGrid.transform.GetChild( i ).gameObject.SetActive( false );
				}
			}
		}
	}
	public void UpdateRuneItem( List<NetItemInfo> item_result_list )
	{
		StartCoroutine( UpdateSealRewardList( item_result_list ) );
	}
	IEnumerator UpdateSealRewardList( List<NetItemInfo> item_result_list )
	{
		InitGridItem();

		yield return new WaitForEndOfFrame();
		if( NItemInven.sm_Instance == null ) 
		{
			yield break;
		}
		if(m_GradeGrid != null && item_result_list != null)
		{
			// Slots and results are paired by index. With 5 slots and 3 results, only slots 0 to 2
			// can show; with 3 slots and 5 results, the last two results are never shown. A slot
			// is also skipped when its result is null, when it lacks an NUpdateItemInfo, or when
			// its item_seq is not in the item inventory.
			for( int i = 0;i < m_GradeGrid.transform.childCount;++i )
			{
				if( i >= item_result_list.Count )
					continue;

				if(item_result_list[i] == null)
					continue;
	
				NUpdateItemInfo item_info = null;
				if(m_GradeGrid.transform.GetChild( i ) != null)
				{
					item_info = m_GradeGrid.transform.GetChild( i ).gameObject.GetComponent<NUpdateItemInfo>();
				}

				if( item_info == null ) 
					continue;

				NItemInstance item_inst =  NItemInven.sm_Instance.FindItemInst(item_result_list[i].item_seq);
				if(item_inst == null)
					continue;
				
				item_info.gameObject.SetActive( true );
				
				item_info.Item_Inst = item_inst;
				
				m_GradeGrid.Reposition();

				// When m_WaitTime is 0 or below, all slots appear in the same frame.
				if(m_WaitTime > 0)
					yield return new WaitForSeconds(m_WaitTime);		
			}		
		}
	}

	void ItemResultSound()
	{
		NAudioManager.sm_Instance.Play("Resources/Sounds/UI/ui_Result_Frame02.WAV", Vector3.zero, name, 1.0f);
	}	

	public void HeroSealRewardOpen()
	{
		InitGridItem();

		gameObject.SetActive (true);

		PlayOpenSound();
	}
	public override void OnClick_Close()
	{
		InitGridItem();

		// Deactivating the object also stops any reveal still in progress, because Unity ends
		// coroutines on inactive objects.
		gameObject.SetActive (false);
	}
}
