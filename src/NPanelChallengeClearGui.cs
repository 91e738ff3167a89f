using UnityEngine;

public class NPanelChallengeClearGui : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// The game moves to the reward state even if no game manager exists, in which case the panel
	/// just closes.
	/// </summary>
	public void DestroySelf()
	{
		Destroy(gameObject);

		if (NGameManager.sm_GameManager != null)
			NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameReward);
	}
}
