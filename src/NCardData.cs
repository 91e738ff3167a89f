/*
 * A serializable row of card table data whose id fields are turned into skill, factor, ability,
 * string and successor data through NDataManager.sm_Instance on every property read, with nothing
 * cached, so each access repeats the lookup. Instance helpers build localized text, colors, atlas
 * and model paths from those ids. Static helpers parse enum names, create or destroy player
 * objects from the NConstants prefab, and compare cards by grade for sorting. The enhancement
 * methods form a chain: EnhancePoint gives the cost of one level for a grade, and the level,
 * total-point and progress calculations multiply or divide by it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

[System.Serializable]
public class NCardData
{    
	public int m_CardIndex;
	/// <summary>
	/// Grade read by the grade comparers, the grade text methods and GetCardGradeColor.
	/// </summary>
	public int m_InitGrade;
	public int m_CardGroup;
	/// <summary>
	/// Localization keys; the Get...NS methods return an empty string instead of localizing when a
	/// key is empty.
	/// </summary>
	public string m_CardDesignationNsId;
	public string m_CardNameNsId;
	public string m_CardDescNsId;
	public NAttribute m_Attribute;
	public NJobType m_JobType;
	public int m_CardKinds;
	public bool m_bShow;
	public NCountry m_Country;
	public NCardClass m_CardClass;
	public string m_AcquireNsId;

    public int m_DemoteIdx;///<Favorite에서 랜덤으로 획득할 경우, 해당 카드를 다른 카드로 대체하는데 사용하는 변수
    public int m_PromoteIdx;///<Favorite에서 랜덤으로 획득할 경우, 해당 카드를 다른 카드로 대체하는데 사용하는 변수

    // Icon
    public string m_IconSpriteName;
    /// <summary>
    /// String-map id, not a path; m_IconAtlasPath resolves it and GetCardAtlas loads the result.
    /// </summary>
    public int m_IconAtlasPathId;
		
    // BASE_Skill
    public int m_BaseSkillDataId0;
    public int m_BaseSkillDataId1;
	public int m_BaseSkillDataId2;
   
    // Active_Skill
    public int m_ActiveSkillDataId0;
    public int m_ActiveSkillDataId1;
    public int m_ActiveSkillDataId2;
    public int m_ActiveSkillDataId3;
    public int m_ActiveSkillDataId4;
    
    // Ultimate_Skill
    public int m_UltimateSkillDataId;
    public int m_LeaderSkillDataId;
    public int m_CriticalSkillDataId;
    
    //Model
    public int m_ModelPath;
	public int[] m_ItemRecommandIndex;
	public bool m_LockMount;
	public float m_Radius; // 충돌범위
	public float m_Height;
	public float m_HitHeight;
	public float m_ViewHeight;
	public float m_Scale;
		
    //Factor Variable
    public int m_CardFactorId;
    
    // Level Increase
    public int m_AbilityDataId;
	public float m_AbilityAmp;
	public float m_AbilityAmpMon;
    /// <summary>
    /// Defaults to 1.0, the lower bound that EnhancePoint clamps its amplifier to.
    /// </summary>
    public float m_EnhanceAmp = 1.0f;

    // For Shwocase
    public int m_ShowcaseId;

    // Successor
    public int m_SuccessorIdx;

	/// <summary>
	/// Each read looks the skill up again; the result is whatever FindSkillData returns for the id.
	/// </summary>
	public NSkillData m_UltimateSkillData {
		get {
			return NDataManager.sm_Instance.FindSkillData(m_UltimateSkillDataId);
		}
	}
	public NSkillData m_LeaderSkillData {
		get {
			return NDataManager.sm_Instance.FindSkillData(m_LeaderSkillDataId);
		}
	}
	public NSkillData m_CriticalSkillData {
		get {
			return NDataManager.sm_Instance.FindSkillData(m_CriticalSkillDataId);
		}
	}
	/// <summary>
	/// Builds a new three-slot array on each read, in id order, without filtering, so callers such
	/// as ExistMecanim and GetBaseTargetingType must skip null slots themselves.
	/// </summary>
	public NSkillData[] m_BaseSkillDatas {
		get {
			NSkillData[] skills = new NSkillData[3];
			
			skills[0] = NDataManager.sm_Instance.FindSkillData(m_BaseSkillDataId0);
			skills[1] = NDataManager.sm_Instance.FindSkillData(m_BaseSkillDataId1);
			skills[2] = NDataManager.sm_Instance.FindSkillData(m_BaseSkillDataId2);
			
			return skills;
		}
	}
    public NSkillData[] m_ActiveSkillDatas {
		get {
			NSkillData[] skills = new NSkillData[5];
			
			skills[0] = NDataManager.sm_Instance.FindSkillData(m_ActiveSkillDataId0);
			skills[1] = NDataManager.sm_Instance.FindSkillData(m_ActiveSkillDataId1);
			skills[2] = NDataManager.sm_Instance.FindSkillData(m_ActiveSkillDataId2);
			skills[3] = NDataManager.sm_Instance.FindSkillData(m_ActiveSkillDataId3);
			skills[4] = NDataManager.sm_Instance.FindSkillData(m_ActiveSkillDataId4);
			
			return skills;
		}
	}
	/// <summary>
	/// 해당 카드가 특정 메카님을 보유했는지 체크한다.
	/// </summary>
	/// <returns><c>true</c>, if mecanim was existed, <c>false</c> otherwise.</returns>
	/// <param name="mecanim">Mecanim.</param>
	public bool ExistMecanim(int mecanim)
	{
		// Ultimate, leader and critical skills are added only when found, but the base and active
		// arrays are appended whole, so the null check in the loop is what skips their empty
		// slots. The search stops at the first skill whose m_MecanimList contains the value; for
		// example, a match in active slot 2 returns true before slots 3 and 4 are looked at.
		List<NSkillData> list = new List<NSkillData>();
		
		NSkillData skillData = null;
		skillData = m_UltimateSkillData;
		if(skillData != null) list.Add (skillData);
		
		skillData = m_LeaderSkillData;
		if(skillData != null) list.Add (skillData);

		skillData = m_CriticalSkillData;
		if(skillData != null) list.Add (skillData);
		
		list.AddRange(m_BaseSkillDatas);
		list.AddRange(m_ActiveSkillDatas);
		
		for(int i = 0; i < list.Count; i ++)
		{
			skillData = list[i];
			
			if(skillData == null) continue;
			
			int[] mecanimList = skillData.m_MecanimList;
			
			if(mecanimList != null)
			{	
				for(int j = 0; j < mecanimList.Length; j ++)
				{
					if(mecanimList[j] == mecanim)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

    // for Client (Factor)
    public NCardFactorData m_CardFactor {
        get {
            return NDataManager.sm_Instance.FindCardFactorData(m_CardFactorId);
        }
    }
	
	// for Client (Ability)
	public NAbilityData m_AbilityData {
		get {
			return NDataManager.sm_Instance.FindAbilityData(m_AbilityDataId);
		}
	}
	
	// IconAtlasPath
	public string m_IconAtlasPath {
		get {
			return NDataManager.sm_Instance.FindStringDataMap(m_IconAtlasPathId);
		}
	}

	
	/// <summary>
	/// The instance is tagged as a user-team player, has its collider turned off and is
	/// deactivated, so it exists without taking part in play. Hand it back to ReturnDummyPlayer,
	/// which destroys its GameObject.
	/// </summary>
	public static NPlayer GetDummyPlayer()
	{
		NPlayer dummyPlayer = null;
		GameObject obj = UnityEngine.Object.Instantiate(NConstants.sm_Instance.NPlayerPrefab);
		if(obj != null)
		{
			dummyPlayer = obj.GetComponent<NPlayer>();
            dummyPlayer.SetTeamFlag(NTeamFlag.User);
			dummyPlayer.SetCollider(false);
			obj.SetActive(false);
		}

		return dummyPlayer;
	}
	
	public static void ReturnDummyPlayer(NPlayer dummyPlayer)
	{
		if(dummyPlayer != null){
			UnityEngine.Object.Destroy(dummyPlayer.gameObject);
		}
	}

	/// <summary>
	/// Returns null and logs when the prefab is unset; otherwise the caller owns the new, still
	/// active object.
	/// </summary>
	public static GameObject CreatePlayer()
	{
		if(NConstants.sm_Instance.NPlayerPrefab == null){		
			Debug.Log("NConstants.sm_Instance.NPlayerPrefab is null.");
			return null;
		}
		
		GameObject obj = UnityEngine.Object.Instantiate(NConstants.sm_Instance.NPlayerPrefab);
		return obj;
	}
	
	// CardAtlas을 반환한다.
	public UIAtlas GetCardAtlas()
	{
		UIAtlas atlas = null;
		
		// The path comes from m_IconAtlasPathId through the string map; the result is null when
		// the load fails or when the loaded object has no UIAtlas component.
		GameObject atlasObject = AssetLoader.LoadAsset<GameObject>(m_IconAtlasPath, true, GameLoad.CachingType.Mortality_LoadStep);
		if(atlasObject != null)
		{
			atlas = atlasObject.GetComponent<UIAtlas>();
		}
		
		return atlas;
	}
	
	// CardSpriteName을 반환한다.
	public string GetCardSpriteName()
	{
        return m_IconSpriteName;
	}
	
	// 정장 모델 경로를 반환한다.
	public string GetModelPath(bool isSuccessor)
	{
		bool isGame = false;

		// Game states ordered before GameOverWait count as in-game, and Challenge and PvPFriend modes
		// count as in-game in any state.
		if(NGameManager.sm_GameManager != null && (int) NGameManager.sm_GameManager.m_GameState < (int) NGameState.NGameState_GameOverWait)
		{
			isGame = true;
		}

        if (NGameManager.sm_GameManager != null)
        {
            if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge ||
                NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
            {
                isGame = true;
            }
        }

		// The two-argument overload uses the plain path when isGame is true and the "_l" variant
		// otherwise.
		return GetModelPath(isGame, isSuccessor);
	}

	// 경장/정장 모델 경로를 반환한다.
	public string GetModelPath(bool isGame, bool isSuccessor)
	{
		int modelId = m_ModelPath;
		string path = string.Empty;
		// A successor model uses the successor row's own string id instead of m_ModelPath; with no
		// data manager or no successor row the path stays empty, and the "_l" rewrite below is
		// then skipped.
		if(isSuccessor)
		{
			if (NDataManager.sm_Instance) {
				NSuccessorData successorData = NDataManager.sm_Instance.FindSuccessorData(m_SuccessorIdx);
				if (successorData != null)
				{
                    path = NDataManager.sm_Instance.FindStringDataMap(successorData.m_ModelPath);
				}			
				
			}

		}
		else
		{
			if(NDataManager.sm_Instance)
			{
				path = NDataManager.sm_Instance.FindStringDataMap(modelId);
			}
		}

		// Outside a game, a non-empty path gets "_l" before its extension and is rejoined with
		// '/', so hero.prefab in its directory becomes hero_l.prefab.
		if(!isGame && !string.IsNullOrEmpty(path))
		{
            string dir = Path.GetDirectoryName(path);
            string filename = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);

            path = string.Format("{0}/{1}_l{2}", dir, filename, extension);
		}
        
		return path;
	}
	
	// 카드 획득 내용을 반환한다 
	public string GetAcquireNS()
	{
		// This method and the similar getters below return an empty string when their key is
		// empty, so a missing column never reaches NUtil.Localize.
		if(!string.IsNullOrEmpty(m_AcquireNsId))
		{
			return NUtil.Localize(m_AcquireNsId);
		}
		
		return string.Empty;
	}
	// 카드 설명을 반환한다 
	public string GetCardDescNS()
	{
		if(!string.IsNullOrEmpty(m_CardDescNsId))
		{
			return NUtil.Localize(m_CardDescNsId);
		}
		
		return string.Empty;
	}
	// 카드 등급을 반환한다.
	public string GetCardGradeNS()
	{
		// Localizes with no empty check; m_InitGrade fills {0} of the localized format.
		return string.Format(NUtil.Localize("Format_Hero_Grade"), m_InitGrade);
	}
	
	/// <summary>
	/// 카드 등급, 영웅명을 반환한다.
	/// </summary>
	/// <returns>The card grade name N.</returns>
	public string GetCardGradeNameNS()
	{
		// Grade fills {0} and the localized name fills {1}; without a name key the result is empty
		// even though a grade exists.
		if(!string.IsNullOrEmpty(m_CardNameNsId))
		{
			return string.Format(NUtil.Localize("Format_Hero_GradeName"), m_InitGrade, NUtil.Localize(m_CardNameNsId));
		}
		
		return string.Empty;
	}
	
	public string GetCardNameNS()
	{
		if(!string.IsNullOrEmpty(m_CardNameNsId))
		{
			return NUtil.Localize(m_CardNameNsId);
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// 영웅명을 반환한다.
	/// </summary>
	/// <returns>The card designation N.</returns>
	public string GetCardDesignationNS()
	{
		if(!string.IsNullOrEmpty(m_CardDesignationNsId))
		{
			return NUtil.Localize(m_CardDesignationNsId);
		}
		
		return string.Empty;
	}
	
	#region convert String & Enum
	/// <summary>
	/// Each StrTo... converter follows this pattern. Enum.Parse is case-sensitive here and also
	/// accepts numeric strings, so "2" yields the member with value 2 even if none is defined;
	/// null, empty or unknown names throw, which is logged and turned into the None member.
	/// </summary>
	public static NJobType StrToJobType(string str)
	{
		// 공백을 제거한다
		NUtil.StrTrim(str, ' ');        
		
		// 주어진 문자열이 열거형의 멤버 중 하나인지를 확인한다.
		NJobType eType = NJobType.None;		
		
		try
		{
			eType = (NJobType)Enum.Parse(typeof(NJobType), str);
		}
		catch(Exception)
		{
			Debug.LogErrorFormat("StrToJobType Error, Can not find {0}", str);
			return NJobType.None;
		}
		
		return eType;
	}

	public static NCountry StrToCardCountry(string str)
	{
		// 공백을 제거한다
		NUtil.StrTrim(str, ' ');        
		
		// 주어진 문자열이 열거형의 멤버 중 하나인지를 확인한다.
		NCountry eType = NCountry.None;        
		
		try
		{
			eType = (NCountry)Enum.Parse(typeof(NCountry), str);
		}
		catch(Exception)
		{
			Debug.LogErrorFormat("StrToCardCountry Error, Can not find {0}", str);
			return NCountry.None;
		}
		
		return eType;
	}	

	public static NCardClass StrToCardClass(string str)
	{
		// 공백을 제거한다
		NUtil.StrTrim(str, ' ');        
		
		// 주어진 문자열이 열거형의 멤버 중 하나인지를 확인한다.
		NCardClass eClass = NCardClass.None;        
		
		try
		{
			eClass = (NCardClass)Enum.Parse(typeof(NCardClass), str);
		}
		catch(Exception)
		{
			Debug.LogErrorFormat("StrToCardClass Error, Can not find {0}", str);
			return NCardClass.None;
		}
		
		return eClass;
	}

	public static NAttribute StrToAttribute(string str)
	{
		// 공백을 제거한다
		NUtil.StrTrim(str, ' ');        
		
		// 주어진 문자열이 열거형의 멤버 중 하나인지를 확인한다.
		NAttribute eClass = NAttribute.None;        
		
		try
		{
			eClass = (NAttribute)Enum.Parse(typeof(NAttribute), str);
		}
		catch(Exception)
		{
			Debug.LogErrorFormat("StrToAttribute Error, Can not find {0}", str);
			return NAttribute.None;
		}
		
		return eClass;
	}

	public static string JobTypeToStr(NJobType eType)
	{
		// Job types without a case, None included, give an empty string.
		string strName = string.Empty;
		switch(eType) 
		{
    		case NJobType.Warrior:	strName = NUtil.Localize("Label_Job_Warrior");		break;
			case NJobType.Mage:		strName = NUtil.Localize("Label_Job_Mage");		break;
			case NJobType.Hunter:		strName = NUtil.Localize("Label_Job_Hunter");		break;
		}
		return strName;
	}
	
	/// <summary>
	/// 직업에 따른 색상.
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="eType">E type.</param>
	public static Color JobColor(NJobType eType)
	{
		// Components are 0–255 values divided by 255; unlisted job types stay white.
		Color clr = Color.white;
		
		switch(eType) 
		{
			case NJobType.Warrior:		clr = new Color(126.0f / 255.0f, 37.0f / 255.0f, 32.0f / 255.0f);		break; //126, 37, 32
			case NJobType.Mage:		clr = new Color(108.0f / 255.0f, 27.0f / 255.0f, 126.0f / 255.0f);		break; //108, 27, 126
			case NJobType.Hunter:		clr = new Color(25.0f / 255.0f, 109.0f / 255.0f, 15.0f / 255.0f);		break; //25, 109, 15
		}
		
		return clr;
	}
				
	public static string AttributeToStr(NAttribute eType)
	{
		string strName = string.Empty;
		switch(eType) 
		{
			case NAttribute.Fire:	strName = NUtil.Localize("Label_Attribute_Fire");		break;
            case NAttribute.Water:  strName = NUtil.Localize("Label_Attribute_Water");     break;
			case NAttribute.Wind:	strName = NUtil.Localize("Label_Attribute_Wind");		break;
			case NAttribute.Earth:	strName = NUtil.Localize("Label_Attribute_Earth");		break;
			case NAttribute.Dark:	strName = NUtil.Localize("Label_Attribute_Dark");		break;
			case NAttribute.Light:	strName = NUtil.Localize("Label_Attribute_Light");		break;
			case NAttribute.Super:	strName = NUtil.Localize("Label_Attribute_Super");		break;
		}
		return strName;
	}
	#endregion

	/// <summary>
	/// Sorts by grade from highest to lowest: a higher grade on a returns -1 so it goes first. If
	/// either card has no ability data the pair counts as equal, so such cards are not ordered by
	/// grade.
	/// </summary>
	public static int ComparerGradeBig(NCardData a, NCardData b)
	{
        if (a.m_AbilityData != null && b.m_AbilityData != null)//0510 어빌리티 비어있을 때 Crash 문제로 수정.
        {
            if (a.m_InitGrade > b.m_InitGrade)
                return -1;
            if (a.m_InitGrade < b.m_InitGrade)
                return 1;
        }
		return 0;
	}

	/// <summary>
	/// Sorts by grade from lowest to highest; a null on either side counts as equal.
	/// </summary>
	public static int ComparerGradeSmall(NCardData a, NCardData b)
	{
        if (a != null && b != null)
        {
		if (a.m_InitGrade < b.m_InitGrade)
			return -1;
		if (a.m_InitGrade > b.m_InitGrade)
			return 1;
	}
		return 0;
	}
	#region card enhance method
	/// <summary>
	/// An enhancement Point is calculator
	/// </summary>
	/// <returns> an enhancement point </returns>
    public static uint EnhancePoint(ushort grade, float enhanceAmp = 1.0f)
	{
        // Inputs are clamped first, so grade 0 is treated as 1, grade 9 as 6, and an amplifier of
        // 0.5 as 1.0. Below grade 5 the cost is grade² × CARD_ENHANCE_POINT_FACTOR × amp,
        // truncated to uint; grade 3 with amp 1 gives 9 × the factor.
        enhanceAmp = Mathf.Clamp(enhanceAmp, 1.0f, 5.0f);
		grade = (ushort)Mathf.Clamp((int)grade, 1, 6);

        if (grade == 6)
        {
            // Grades 5 and 6 multiply in their own extra factor and round up to an integer before
            // the amplifier is applied; the product is then truncated again by the uint cast.
            return (uint)((Mathf.CeilToInt(grade * grade * NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_POINT_FACTOR * (float)NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_POINT_FACTOR_6_GRADE)) * enhanceAmp);
        }
        if(grade == 5) {
            return (uint)((Mathf.CeilToInt(grade * grade * NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_POINT_FACTOR * (float)NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_POINT_FACTOR_5_GRADE)) * enhanceAmp);
        }
        return (uint)(grade * grade * NConstantsCS.CardEnhanceDefine.CARD_ENHANCE_POINT_FACTOR * enhanceAmp);
	}
	/// <summary>
	/// An enhancement Value is calculator
	/// </summary>
	/// <returns> an enhancement value </returns>
	public static ushort EnhancePoint2Enhance (ushort grade, uint point)
	{
		// The per-level cost uses the default amplifier of 1, so m_EnhanceAmp does not enter here.
		// Zero points or a zero cost return 0 before the division. Integer division floors the
		// level: with a cost of 90, 200 points give level 2, and the result is capped at
		// MAX_CARD_ENHANCE_LEVEL.
		if(point == 0) return 0;
        uint numerator = EnhancePoint(grade);
		if(numerator == 0) return 0;
		return (ushort)Mathf.Clamp(point/numerator, 0, (float)NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
	}
	/// <summary>
	/// An enhancement Point is calculator
	/// </summary>
	/// <returns> an enhancement point </returns>
	public static uint Enhance2EnhancePoint (ushort grade, ushort enhance)
	{					
		// Total points to reach a level, with the default amplifier; a cost of 90 and level 3 give
		// 270.
		return EnhancePoint(grade) * enhance;
	}
	
	/// <summary>
	/// Is an Enhance have room?
	/// </summary>
	/// <returns> possible or impossible </returns>	
	public static bool IsEnhancePossible (ushort grade, uint enhancePoint)
	{
		// True only while points are strictly below the total for the maximum level; at exactly
		// that total enhancement is no longer possible.
		uint endPoint = Enhance2EnhancePoint(grade, NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL);
		return endPoint > enhancePoint ? true : false;
	}

	/// <summary>
	/// Calculate Enhance inforamiton
	/// </summary>
	/// <returns>enhance</returns>
	/// <param name="grade">Grade.</param>
	/// <param name="point">Point.</param>
	/// <param name="enhance">Enhance.</param>
	/// <param name="percent">Percent.</param>
	public static void EnhanceCalculator(ushort grade, uint point, ref int enhance, ref float percent)
	{	
		// Returns the reached level and the fraction of the way to the next one. With a cost of 90
		// and 200 points: level 2, cur 180, next 270, denominator 90, numerator 20, percent ≈
		// 0.22. At the maximum level percent stays 0.
		ushort enhancedLevel = EnhancePoint2Enhance(grade, point);
		enhance = enhancedLevel;
		percent = 0;
		if(enhancedLevel >= NConstantsCS.CardEnhanceDefine.MAX_CARD_ENHANCE_LEVEL) return;
		int cur = (int)Enhance2EnhancePoint(grade, enhancedLevel);
		int next = (int)Enhance2EnhancePoint(grade, (ushort)(enhancedLevel+1));
		// The clamps keep the fraction within 0–1 and the zero check avoids dividing by zero.
		int denominator = Mathf.Clamp(next - cur, 0, next);
		int numerator = Mathf.Clamp((int)point - cur, 0,denominator);
		if(denominator != 0)
			percent = System.Convert.ToSingle(numerator)/System.Convert.ToSingle(denominator);
	}
	#endregion
	public Color GetCardGradeColor()
	{
		// Grades 1–3 and any grade outside 1–6 give white.
		switch(m_InitGrade)
		{
		case 1:		return Color.white;
		case 2:		return Color.white;
		case 3:		return Color.white;
        case 4:     return Color.magenta;
		case 5:		return Color.red;
		case 6:		return Color.yellow;
		}
		return Color.white;
	}

	public static Color GetCardClassColor(NCardClass cardClass)
	{
        Color cardColor = Color.white;

        // R and SR share the same color here; every other class is white. The instance overload
        // GetCardClassColor() uses a different table.
        switch (cardClass)
        {
            case NCardClass.SR:
                cardColor = new Color(1f, 0.83f, 0.52f);
                break;
            case NCardClass.R:
                cardColor = new Color(1f, 0.83f, 0.52f);
                break;
        }

        return cardColor;
    }

	/// <summary>
	/// 해당 카드의 속성에 맞는 색을 반환한다.
	/// </summary>
	/// <returns>The card attribute color.</returns>
    public Color GetCardAttributeColor(float alpha = 1.0f)
    {
        return GetAttributeColor(this.m_Attribute, alpha);
    }
    
	/// <summary>
	/// 해당 속성의 글자 색을 반환한다. 
    /// DataTable은 사용하지 않는다.
	/// </summary>
	/// <returns>The attribute string color.</returns>
    /// <param name="attr">Attr.</param>
    public static Color GetAttributeColor(NAttribute attr, float alpha = 1.0f)
	{
		// Alpha applies only to listed attributes; any other attribute falls back to Color.white,
		// which stays fully opaque whatever alpha is passed.
		switch(attr)
		{
            case NAttribute.Fire: return new Color(1.0f, 0, 0, alpha);
            case NAttribute.Water: return new Color(0.15f, 0.506f, 1.0f, alpha);
            case NAttribute.Wind: return new Color(0, 1.0f, 0.929f, alpha);
            case NAttribute.Earth: return new Color(1.0f, 0.584f, 0, alpha);
            case NAttribute.Dark: return new Color(0.69f, 0.478f, 1.0f, alpha);
            case NAttribute.Light: return new Color(0.863f, 1.0f, 0, alpha);
            case NAttribute.Super: return new Color(0.463f, 0.306f, 0.51f, alpha);
		}
        return Color.white;
	}

    /// <summary>
    /// 해당 카드의 배경 속성색을 반환한다. 
    /// </summary>
    /// <returns>The card attribute color.</returns>
    public Color GetCardAttributeBackColor(float alpha = 1.0f)
    {
        // Matches GetAttributeColor except for the Water, Dark and Light values; unlisted
        // attributes again give opaque white.
        switch (this.m_Attribute)
        {
            case NAttribute.Fire: return new Color(1.0f, 0, 0, alpha);
            case NAttribute.Water: return new Color(0.14f, 0.47f, 1.0f, alpha);
            case NAttribute.Wind: return new Color(0, 1.0f, 0.929f, alpha);
            case NAttribute.Earth: return new Color(1.0f, 0.584f, 0, alpha);
            case NAttribute.Dark: return new Color(0.596f, 0.431f, 0.839f, alpha);
            case NAttribute.Light: return new Color(1.0f, 0.96f, 0.035f, alpha);
            case NAttribute.Super: return new Color(0.463f, 0.306f, 0.51f, alpha);
        }
        return Color.white;
    }

	/// <summary>
	/// 해당 카드의 클래스 색을 반환한다.
	/// </summary>
	/// <returns>The card class color.</returns>
	public Color GetCardClassColor()
	{
        // Unlisted classes, including None, are white, the same as class D.
        switch (this.m_CardClass)
        {
            case NCardClass.D: return new Color(1f, 1f, 1f);//기본
            case NCardClass.C: return new Color(0.5f, 1f, 0.5f);//초록
            case NCardClass.B: return new Color(0.5f, 0.5f, 1f);//파랑
            case NCardClass.A: return new Color(1f, 0.5f, 1f);//보라
            case NCardClass.R: return new Color(1f, 0.5f, 0.5f);//빨개 
            case NCardClass.SR: return new Color(1f, 0.7f, 0.7f);//금색
        }
        return Color.white;
	}

	/// <summary>
	/// 기본 타겟팅 타입을 반환하기
	/// </summary>
	/// <returns>The base targeting type.</returns>
	public NTargetingType GetBaseTargetingType()
	{
		// m_BaseSkillDatas is never null and always has three slots, so only the slot-0 check can
		// fail. Every read rebuilds the array with three lookups, so this condition repeats the
		// lookups on each access.
		if(m_BaseSkillDatas != null && m_BaseSkillDatas.Length > 0 && m_BaseSkillDatas[0] != null)
        {
			return m_BaseSkillDatas[0].m_TargetingType;
        }
        
        return NTargetingType.None;
	}
	
	/// <summary>
	/// 타입에 따라서 프레임 이펙트 경로를 반환한다
	/// </summary>
	/// <returns>The element flash path.</returns>
	public 	string GetElementFlashPath()
	{
        string path = string.Empty;
		
		// Super has no case, so it and any other unlisted attribute yield an empty path.
		switch(this.m_Attribute)
		{
			case NAttribute.Fire:
				path = "bundle/shape/effect/flash01/fs_element_fire.prefab";	
				break;
			case NAttribute.Water:
				path = "bundle/shape/effect/flash01/fs_element_water.prefab";	
				break;
			case NAttribute.Earth:
				path = "bundle/shape/effect/flash01/fs_element_earth.prefab";	
				break;
			case NAttribute.Wind:
				path = "bundle/shape/effect/flash01/fs_element_wind.prefab";	
				break;
			case NAttribute.Dark:
				path = "bundle/shape/effect/flash01/fs_element_dark.prefab";	
				break;
			case NAttribute.Light:
				path = "bundle/shape/effect/flash01/fs_element_light.prefab";	
				break;
		}
        return path;
	}
}
