/*
 * Shows the outcome of a run of repeated PvP challenge matches. Each match gets one slot with the
 * opponent's card picture, nickname and a win or lose marker, and the dialog also shows the win
 * rate and totals. UpdateGui reads the results held by NRepeatGameInven and fills the slots by
 * index, so every UI array lines up with the result order.
 */
using UnityEngine;

public class NChallengeContinueResultDlg : NGuiBase
{
	public GameObject[]		m_Objects;

	public UISprite[]		m_Pictures;
	public UILabel[]		m_Names;

	public GameObject[]		m_Wins;
	public GameObject[]		m_Loses;

	public UILabel			m_WinningRate;
	public UILabel			m_TotalCount;
	public UILabel			m_WinCount;
	public UILabel			m_LoseCount;
	
	public NChallengeContinueResultDlg()
	{

	}

	protected override void Start()
	{
		base.Start();
	}
		
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
		
	public void UpdateGui()
	{
		// Copied to an array so the loop indexes a snapshot. It stays null when the inventory
		// singleton is absent, and then every slot is hidden.
		NRepeatGameInven.RepeatPvpResult[] pListResult = null;
		if( NRepeatGameInven.sm_Instance != null ) {
			pListResult = NRepeatGameInven.sm_Instance.m_RepeatPvpResults.ToArray();
		}
		
		int numWin = 0;
		int numLose = 0;
		// Counts every stored result, including null entries and any past
		// CHALLENGE_REPEAT_COUNT_MAX, so the total and the rate can differ from wins plus losses.
		int numMax = (pListResult != null ) ? pListResult.Length : 0;
		
		for( int i = 0; i < NConstants.CHALLENGE_REPEAT_COUNT_MAX; ++i ) {
			// A slot without a result keeps false and is hidden at the end of this iteration.
			bool bActive = false;
			if( pListResult != null && i < pListResult.Length && pListResult[i] != null ) {
				bActive = true;
				NCardData pCardData = null;
				if( null != NDataManager.sm_Instance ) {
					pCardData = NDataManager.sm_Instance.FindCardData( pListResult[i].master_card );
				}
				
				if( pCardData != null && m_Pictures != null && i < m_Pictures.Length && m_Pictures[i] != null ) {
					m_Pictures[i].atlas = pCardData.GetCardAtlas();
					m_Pictures[i].spriteName = pCardData.GetCardSpriteName();
				}
				
				if( m_Names != null && i < m_Names.Length && m_Names[i] != null ) {
					m_Names[i].text = pListResult[i].nick_name;
				}
				
				string strRanking = string.Empty;
				
				bool bWin = pListResult[i].result == NGameResult.WIN;
				if( bWin == true ){
					numWin++;
				} else{
					numLose++;
				}
				
				if( m_Wins != null && i < m_Wins.Length && m_Wins[i] != null ) {
					m_Wins[i].SetActive( bWin );
				}
				if( m_Loses != null && i < m_Loses.Length && m_Loses[i] != null ) {
					m_Loses[i].SetActive( !bWin );
				}
			}
			
			if( m_Objects != null && i < m_Objects.Length && m_Objects[i] != null ) {
				m_Objects[i].SetActive( bActive );
			}
		}
		
		if( null != m_WinningRate ) {
			// The 0% format multiplies by 100 and rounds, e.g. 3 wins of 5 gives 0.6, shown as
			// 60%.
			m_WinningRate.text = string.Format( "{0:0%}", Mathf.Clamp( (float)numWin / (float)numMax, 0.0f, 1.0f ) );
		}
		
		if( null != m_TotalCount ) {
			m_TotalCount.text = string.Format( "{0}", numMax );
		}
		
		if( null != m_WinCount ) {
			m_WinCount.text = string.Format( "{0}", numWin );
		}
		
		if( null != m_LoseCount ) {
			m_LoseCount.text = string.Format( "{0}", numLose );
		}
	}
}
