/*
 * Fills this scroll view with one row per card in the selected base-troop deck. Existing children
 * are deactivated first, then one frame end is waited out. Each non-null deck card gets a row from
 * AddItemSelf, and the view is repositioned at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NSelectDeckViewGui : NAddScrollViewItem
{
	public void StartUpdateGui()
	{
		StopCoroutine("UpdateGui");
		StartCoroutine(UpdateGui());
	}
	
    IEnumerator UpdateGui()
    {
        //컨텐츠 리스트
        UnActiveChild();

        // 부끄러운 딜레이
        yield return new WaitForEndOfFrame();
		
		NCardInstance[] deckList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		for(int i = 0; i < deckList.Length; i++)
		{
			if(deckList[i] == null)
				continue;	
			
			GameObject obj = AddItemSelf();
            if(obj == null)
                continue;
            
			var updateInst = obj.GetComponent<NUpdateCardInstInfo>();
			if(updateInst != null)
				updateInst.Card_Inst = deckList[i];
		}
		ResetPosition();
    }
}
