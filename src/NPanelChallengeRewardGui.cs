/*
 * Shows a post-match result panel. Start hides the in-game HUD group and starts a coroutine that
 * loads the player's master card model and builds it on m_ResultPlayer. The model gets a
 * transparent rim, unit scale and fixed LOD switching. Two button handlers leave the screen,
 * either for the previous stage or for the lobby.
 */
using UnityEngine;
using Nettention.Proud;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

public class NPanelChallengeRewardGui : MonoBehaviour
{
	public LayerMask m_LayerMask;
	public float m_ModelScale;

	public NPlayer m_ResultPlayer;
	public NUINumberCounter m_TxPvpPoint;

	public GameObject m_WinObj;
	public GameObject m_LoseObj;

	void Start()
	{
		if(NSceneGameRootGui.sm_Instance != null)
		{
			NSceneGameRootGui.sm_Instance.ShowGameGuiGroup(false);
		}

		StartCoroutine(UpdatePanelPvpRewardGui());
	}

	public void OnClick_ToPvp()
	{
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.ChangePreStage();
		}
	}

	public void OnClick_ToLobby()
	{
		if (NGameManager.sm_GameManager != null)
		{
			NGameManager.sm_GameManager.ChangeToLobby();
		}
	}

	/// <summary>
	/// Runs once, from Start; it only builds the result model and does not touch the other fields.
	/// </summary>
	public IEnumerator UpdatePanelPvpRewardGui()
	{
		// When either is null this waits a single frame and then carries on.
		if (NSession.sm_Session == null || NChallengeInven.sm_Instance == null)
		{
			yield return null;
		}

		if (m_ResultPlayer != null)
		{
			NCardData tmpNCardData = null;
            if(NUserInstance.sm_Instance.MasterCardInst != null)
            {
                tmpNCardData = NUserInstance.sm_Instance.MasterCardInst.m_CardData;
            }

            
            if (tmpNCardData != null)
			{
                GameObject model = null;
                // This GetModelPath call passes only the successor flag, unlike the two-argument
                // call in the intro panel.
                string modelPath = NUserInstance.sm_Instance.MasterCardInst.m_CardData.GetModelPath(NUserInstance.sm_Instance.MasterCardInst.IsSuccessor);

                if (AssetLoader.sm_Instance != null)
				{
					// Waits for the load to finish; model stays null if no loader exists.
					yield return AssetLoader.sm_Instance.StartCoroutine(AssetLoader.sm_Instance.Load_Asset<GameObject>(modelPath, (GameObject value) =>
					{
						model = value;
					}, false, true, GameLoad.CachingType.Mortality_LoadStep));
				}

				m_ResultPlayer.BuildModel(model, 0);
				Color rimColor = new Color(0f, 0f, 0f, 0f);
				m_ResultPlayer.SetRimColor(rimColor, false);

				foreach (GameObject obj in m_ResultPlayer.ModelObjList)
				{
					obj.transform.localScale = new Vector3(1, 1, 1);
					LODSwitcher[] lodSwitch = obj.GetComponentsInChildren<LODSwitcher>();
					if (lodSwitch != null)
					{
						foreach (LODSwitcher _switch in lodSwitch)
						{
							if (_switch != null)
							{
								_switch.SetLODLevel(0);
								// Level 0 is set, then the switcher is disabled so it keeps that
								// level.
								_switch.enabled = false;
							}
						}
					}
				}
			}
		}
	}
}
