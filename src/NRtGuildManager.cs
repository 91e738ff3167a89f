/*
 * Runs the guild lobby scene. On start it refreshes a dirty card troop inventory and, for a player
 * with a guild, requests own-guild, lab, skill and training info. Every frame it requests the
 * own-guild update, then attendance, reward and member notifications when a guild exists. It picks
 * the main GUI by guild membership and moves the camera to preset marker pairs per gate. It keeps
 * the gate battle, fire and destroy effects in step with the castle state of a given guild.
 */
using UnityEngine;

public class NRtGuildManager : NGuildManager
{
	public string m_InBattlePath = string.Empty;
	public GameObject m_StageProb = null;

	public string m_NoneGuildMenberGuiPath = string.Empty;

	protected NGuildLobby m_GuildLobby = null;
	protected int m_GuildLobbyIdx = 0;

	public NGuildLobby GuildLobby { get { return m_GuildLobby; } }
	
	private float m_UpdateAcc = 0.0f;

	public NMainCamera m_MainCam;
	public GameObject m_CamDefPos;
	public GameObject m_CamDefTar;
	public GameObject m_CamGate1Pos;
	public GameObject m_CamGate1Tar;
	public GameObject m_CamGate2Pos;
	public GameObject m_CamGate2Tar;
	public GameObject m_CamGate3Pos;
	public GameObject m_CamGate3Tar;
	public GameObject m_CamGate4Pos;
	public GameObject m_CamGate4Tar;

	public GameObject[] m_GateMarkerList;

	/// <summary>
	/// Battle and fire prefabs are indexed by gate value minus one. Destroy prefabs are indexed
	/// from 0 up to the gate value minus one.
	/// </summary>
	public GameObject[] m_GateBattlePrefabs;
	public GameObject[] m_GateFirePrefabs;
	public GameObject[] m_GateDestroyPrefabs;

	protected GameObject[] m_GateDestroyEffList;
	protected GameObject m_GateBattleEffObj;
	protected GameObject m_GateFireEffObj;
	/// <summary>
	/// The guild and gate whose effects are currently built. SetGateEff compares against these so
	/// effects are rebuilt only when either one changes.
	/// </summary>
	protected ulong m_GateEff_GuildSeq;
	protected NGuildGate m_GateEff_GuildGate;
	

	protected override void Awake()
	{
		base.Awake();

		// One slot for each gate value 1 to 4 that SetGateEff scans.
		m_GateDestroyEffList = new GameObject[4];
	}
	
	protected override void Start()
	{
		base.Start();

		m_GuildLobbyIdx = -1;

		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.DirtyFlag)
		{
			// 編成情報更新 
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CardInvenInfo());
		}

		if ( NGuildInven.sm_Instance != null &&
			NGuildInven.sm_Instance.ExistGuild == true )
		{
			NGuildInven.sm_Instance.Request_GuildMyInfoUpdate(false);
			Request_Infos();
		}

		// The lobby always opens on the default camera view.
		SetCameraToGate(NGuildGate.GateNone);
	}

	/// <summary>
	/// 指定されたギルド門にカメラを動かす
	/// </summary>
	/// <param name="gate">NGuildGate</param>
	public override void SetCameraToGate(NGuildGate gate)
	{
		// Each case needs both its position and target markers. A missing marker or an unlisted
		// gate leaves the camera where it is.
		if (m_MainCam == null)
			return;

		switch (gate)
		{
			case NGuildGate.GateNone:
				if (m_CamDefPos != null && m_CamDefTar != null)
				{
					m_MainCam.SetCameraMove(m_CamDefPos.transform.position, m_CamDefTar.transform.position, false, 0);
				}
				break;
			case NGuildGate.GateDoor:
				if (m_CamGate1Pos != null && m_CamGate1Tar != null)
				{
					m_MainCam.SetCameraMove(m_CamGate1Pos.transform.position, m_CamGate1Tar.transform.position, false, 0);
				}
				break;
			case NGuildGate.GateWall:
				if (m_CamGate2Pos != null && m_CamGate2Tar != null)
				{
					m_MainCam.SetCameraMove(m_CamGate2Pos.transform.position, m_CamGate2Tar.transform.position, false, 0);
				}
				break;
			case NGuildGate.GateTower:
				if (m_CamGate3Pos != null && m_CamGate3Tar != null)
				{
					m_MainCam.SetCameraMove(m_CamGate3Pos.transform.position, m_CamGate3Tar.transform.position, false, 0);
				}
				break;
			case NGuildGate.GateRoom:
				if (m_CamGate4Pos != null && m_CamGate4Tar != null)
				{
					m_MainCam.SetCameraMove(m_CamGate4Pos.transform.position, m_CamGate4Tar.transform.position, false, 0);
				}
				break;
		}
	}

	// 定期的な情報配信
	public void Request_Infos()
	{
		if ( NGuildInven.sm_Instance == null || NGuildInven.sm_Instance.ExistGuild == false )
			return;

		NGuildInven.sm_Instance.Request_GuildLabInfo( false, NGuildLaboratory.Max );

		NGuildInven.sm_Instance.Request_GuildSkillInfo( false, 0u );

		NGuildInven.sm_Instance.Request_GuildTrainingInfo( false );
	}

	protected override void Update()
	{
		base.Update();

		if (NGuildInven.sm_Instance == null)
			return;
		// The own-guild update is requested before the ExistGuild check, so it runs every frame
		// even for a player without a guild.
		NGuildInven.sm_Instance.Request_GuildMyInfoUpdate(false);
		if (NGuildInven.sm_Instance.ExistGuild == false)
			return;

		NGuildInven.sm_Instance.Request_Guild_AttendenceAndRewardInfo(false);

		//定期的な情報配信
		NGuildInven.sm_Instance.Request_GuildMemberNotify();
	}

	// ギルドメインUI設定
	public override void SetMainGui()
	{
		bool flag = false;
		if (NGuildInven.sm_Instance != null)
		{
			flag = NGuildInven.sm_Instance.ExistGuild;
		}

		// The old main GUI is destroyed first so repeated calls never stack GUIs. When no suitable
		// prefab or path exists, m_MainGui stays null.
		if (null != m_MainGui)
		{
			GameObject.Destroy(m_MainGui);
			m_MainGui = null;
		}


		if ( flag == true )
		{
			// A guild member gets the assigned prefab in preference to the path.
			if (null != m_MainGuiPrefab)
			{
				m_MainGui = SetMainGui(m_MainGuiPrefab);
			}
			else if (!string.IsNullOrEmpty(m_MainGuiPath))
			{
				m_MainGui = SetMainGui(m_MainGuiPath);
			}
		}
		else
		{
			if ( string.IsNullOrEmpty( m_NoneGuildMenberGuiPath ) == false )
				m_MainGui = SetMainGui(m_NoneGuildMenberGuiPath);
		}
	}

	public override void OnNotify_SimpleTap( GameObject pickedObject )
	{
		// Any simple tap, whatever object was picked, sends the camera back to the default view.
		SetCameraToGate(NGuildGate.GateNone);
	}

	#region ------門の燃える炎エフェクトの做成や削除-------

	/// <summary>
	/// 門の戦闘エフェクトを追加する
	/// </summary>
	/// <param name="gate">NGuildGate</param>
	public void CreateGateBattleEff(NGuildGate gate)
	{
		// Only one battle effect exists at a time. The old one is destroyed even when the new gate
		// has no prefab.
		if (m_GateBattleEffObj != null)
		{
			GameObject.Destroy(m_GateBattleEffObj);
			m_GateBattleEffObj = null;
		}

		// Gate value 1 maps to element 0. A value of 0 or below, or past the array end, creates
		// nothing.
		int iGate = (int)gate - 1;
		if (m_GateBattlePrefabs != null && iGate >= 0 && iGate < m_GateBattlePrefabs.Length)
		{
			if (m_GateBattlePrefabs[iGate] != null)
			{
				m_GateBattleEffObj = GameObject.Instantiate(m_GateBattlePrefabs[iGate]) as GameObject;
			}
		}
	}

	/// <summary>
	/// 門の炎上エフェクトを追加する
	/// </summary>
	/// <param name="gate">NGuildGate</param>
	public void CreateGateFireEff(NGuildGate gate)
	{
		if (m_GateFireEffObj != null)
		{
			GameObject.Destroy(m_GateFireEffObj);
			m_GateFireEffObj = null;
		}

		int iGate = (int)gate - 1;
		if (m_GateFirePrefabs != null && iGate >= 0 && iGate < m_GateFirePrefabs.Length)
		{
			if (m_GateFirePrefabs[iGate] != null)
			{
				m_GateFireEffObj = GameObject.Instantiate(m_GateFirePrefabs[iGate]) as GameObject;
			}
		}
	}

	/// <summary>
	/// 門の破壊エフェクトを追加する
	/// </summary>
	/// <param name="gate">NGuildGate</param>
	public void CreateGateDestroyEff(NGuildGate gate)
	{
		ClearGateDestroyEff();

		if (m_GateDestroyPrefabs != null && m_GateDestroyEffList != null)
		{
			int iMaxGate = (int)gate;
			// Creates destroy effects for every gate up to the given one. For example, gate value
			// 3 fills slots 0, 1 and 2, capped by both array lengths.
			for (int Gate = 0; Gate < iMaxGate; Gate++)
			{
				if (Gate < m_GateDestroyEffList.Length && Gate < m_GateDestroyPrefabs.Length)
				{
					if (m_GateDestroyPrefabs[Gate] != null)
					{
						m_GateDestroyEffList[Gate] = GameObject.Instantiate(m_GateDestroyPrefabs[Gate]) as GameObject;
					}
				}
			}
		}
	}

	/// <summary>
	/// 全ての破壊エフェクトを削除する
	/// </summary>
	public void ClearGateDestroyEff()
	{
		if (m_GateDestroyEffList != null)
		{
			for (int iGate = 0; iGate < m_GateDestroyEffList.Length; iGate++)
			{
				if (m_GateDestroyEffList[iGate] != null)
				{
					GameObject.Destroy(m_GateDestroyEffList[iGate]);
					m_GateDestroyEffList[iGate] = null;
				}
			}
		}
	}

	/// <summary>
	/// 戦闘の時のエフェクトを削除す
	/// </summary>
	public void ClearGateBattleEff()
	{
		if (m_GateBattleEffObj != null)
		{
			GameObject.Destroy(m_GateBattleEffObj);
			m_GateBattleEffObj = null;
		}

		if (m_GateFireEffObj != null)
		{
			GameObject.Destroy(m_GateFireEffObj);
			m_GateFireEffObj = null;
		}
	}

	/// <summary>
	/// 指定されたギルドの門の状態から、門の炎と破壊エフェクトをつける
	/// </summary>
	public override void SetGateEff(ulong guildSeq)
	{
		if(NGuildInven.sm_Instance == null)
		{
			return;
		}

		NGuildInstance instance = NGuildInven.sm_Instance.Find_GuildInst(guildSeq);

		//ギルド攻防戦が進行する場合
		if(instance != null && instance.War_State == NGuildWarState.War)
		{
			NGuildCastleInstance castle = instance.GuildCastleInst;
			if(castle != null)
			{
				NGuildGate enableGate = (NGuildGate)castle.GetAttackEnableGateIdx();
				// A non-positive gate index leaves whatever effects are already built.
				if(enableGate > 0)
				{
					// Effects are rebuilt only when the gate or guild changes. Fire and destroy
					// effects therefore reflect HP at the moment of that change.
					if(enableGate != m_GateEff_GuildGate || m_GateEff_GuildSeq != guildSeq)
					{
						ClearGateDestroyEff();
						ClearGateBattleEff();

						m_GateEff_GuildGate = enableGate;
						m_GateEff_GuildSeq = guildSeq;

						CreateGateBattleEff(enableGate);

						// The max-HP check prevents division by zero. For example, 400 HP of 1000
						// gives 0.4, which is below half, so the fire effect is added.
						if( (float)castle.GetGateHPMax(enableGate) > 0f && castle.GetGateHP(enableGate) / (float)castle.GetGateHPMax(enableGate) < 0.5f)
						{
							CreateGateFireEff(enableGate);
						}

						// Scans from gate 4 down and stops at the highest gate with 0 HP, which
						// also marks all lower gates. If gates 1 and 2 are at 0, the scan hits i =
						// 2 and fills destroy slots 0 and 1.
						for(int i = 4; i > 0; i--)
						{
							if(castle.GetGateHP((NGuildGate)i) == 0)
							{
								CreateGateDestroyEff((NGuildGate)i);
								break;
							}
						}
					}
				}
			}
		}
		else
		{
			// With no war or no known guild, all effects are cleared and the cache is reset, so
			// the next war rebuilds from scratch.
			ClearGateDestroyEff();
			ClearGateBattleEff();
			m_GateEff_GuildGate = NGuildGate.GateNone;
			m_GateEff_GuildSeq = 0;
		}
	}
	
	#endregion
}
