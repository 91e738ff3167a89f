using UnityEngine;


/// <summary>
/// Story chapter data with its unlock requirements and the heroes it locks.
/// </summary>
[System.Serializable]
public class NStoryData
{
	// 스토리 인덱스
	public int m_StoryIndex;
	// 스토리 제목
	public string m_Subject;
	// 스토리 설명
	public string m_Story;
	public string m_StorySprite;
	// 획득을 위해 필요한 업그레이드 수치
	public int m_NeedAdv;
	// 잠금상태로 만들 영웅(스토리 진행 중 등장하거나 죽게 되는 영웅)
	public int m_LockHeros0;
	public int m_LockHeros1;
	public int m_LockHeros2;
	public int m_LockHeros3;
	public int m_LockHeros4;
	// 획득을 위해 보유해야하는 영웅(조각개수 조건)
	public int m_NeedHeros0;
	public int m_NeedHeros1;
	public int m_NeedHeros2;
	public int m_NeedHeros3;
	public int m_NeedHeros4;
	// 사용하는 아틀라스
	public int m_Atlas;
		
	// 획득 조건 (영웅)
	public int[] NeedHeros
	{
		get
		{
			int[] array = new int[5];
			
			array[0] = m_NeedHeros0;
			array[1] = m_NeedHeros1;
			array[2] = m_NeedHeros2;
			array[3] = m_NeedHeros3;
			array[4] = m_NeedHeros4;

			return array;
		}
		
	}
	// 잠금처리할 영웅
	public int[] LockHeros
	{
		get
		{
			int[] array = new int[5];
			
			array[0] = m_LockHeros0;
			array[1] = m_LockHeros1;
			array[2] = m_LockHeros2;
			array[3] = m_LockHeros3;
			array[4] = m_LockHeros4;
			
			return array;
		}
	}

	/// <summary>
	/// m_Atlas is a string-table key for the atlas asset path; returns null when the path is empty
	/// or the asset lacks a UIAtlas component.
	/// </summary>
	public UIAtlas GetAtlas()
	{
		string atlasPath = NDataManager.sm_Instance.FindStringDataMap(m_Atlas);
		if(string.IsNullOrEmpty(atlasPath))
			return null;

		UIAtlas atlas = null;
		GameObject atlasObj = AssetLoader.LoadAsset<GameObject>(atlasPath, true, GameLoad.CachingType.Mortality_LoadStep);

		if(atlasObj != null)
			atlas = atlasObj.GetComponent<UIAtlas>();

		return atlas;
	}
}
