/*
 * At Start, hides the level-up object and calls UpdateBattleReward. That method reads the stage
 * instance's result data and returns early when it is null.
 */
using UnityEngine;

/*
 * 
 * 전투 보상
 * 
 * */
public class NBattleReward : MonoBehaviour
{
	public UISprite m_spRewardCardPic = null;
	public UISprite m_spRewardItemPic = null;
	
	public NUINumberCounter m_txExtraGold = null;
	public NUINumberCounter m_txBasicExp = null;
	public NUINumberCounter m_txBasicGold = null;
	public NUINumberCounter m_txBasicLevel = null;
	public GameObject m_LevelUpObj = null;

	public NUINumberCounter m_txGuildTex = null;

	void Start()
	{
		if(m_LevelUpObj != null) {
			m_LevelUpObj.SetActive(false);
		}
		
		UpdateBattleReward();
	}

	void Update()
	{
		
	}

	#region update gui

	public void UpdateBattleReward()
	{
		NResultGameData gameData = NStageInstance.sm_Instance.ResultGameData;
		if(gameData == null) return;
	}

	#endregion
}
