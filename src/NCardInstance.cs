/*
 * Combines a server card record (NCardInfo) with its static table entry (NCardData) and derives
 * the card's level from experience and transcendence and its enhancement from enhance points. From
 * that record it builds a list of equipped item instances and a fixed array of skill instances.
 * Assigning BaseInfo, which every chained constructor does, looks up the card data, recomputes
 * level and enhancement, and then rebuilds equipment before skills, because the devil skill slot
 * reads the equipped crystal. Equip and unequip calls keep _equipList and BaseInfo.equip_items in
 * step. Period methods track time-limited cards against server time and switch the expire type to
 * its disabled form once no time remains. Static comparison delegates and the guild training and
 * successor formulas complete the card view.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

//---------------------------------------
// class NCardInstance
//---------------------------------------
public class NCardInstance : System.IComparable<NCardInstance>
{
    ////////////////////////////////////////////////////////
    //. Member Variables
    ////////////////////////////////////////////////////////
    private NCardData _cardData;
    /// <summary>
    /// Starts at -1 until BaseInfo is assigned or the copy constructor runs; the unlock and
    /// level-up checks compare this value directly. ObscuredInt comes from the anti-cheat library
    /// and keeps the value obscured in memory.
    /// </summary>
    ObscuredInt _cardLevel = -1;      // 계산하는 레벨
    private List<NItemInstance> _equipList;
    private NCardInfo _baseInfo;
    /// <summary>
    /// Derived from BaseInfo.card_enhance_point and the card's initial grade by
    /// NCardData.EnhancePoint2Enhance, unless SetEnchance overrides it.
    /// </summary>
    private ObscuredInt _cardEnhance = -1;       // 강화치
    protected bool m_DirtyFlag = true;						// dirty Flag

    /// <summary>
    /// One slot per NSKillInstType value, rebuilt by BuildSkillInstance; a slot stays null when the
    /// card has no skill of that kind.
    /// </summary>
    NSkillInstance[] m_SkillInstList;

    private bool _newCard = false;

    public string Owner_NickName;

    /// <summary>
    /// Chains to the NCardInfo constructor, so the BaseInfo setter runs on an empty info and looks
    /// up card data for its index.
    /// </summary>
    public NCardInstance() : this(new NCardInfo())
    {
    }

    /// <summary>
    /// The chained BaseInfo setter first computes level and enhancement from the card data it looks
    /// up by index. The body then replaces that data with the given object and rebuilds equipment
    /// and skills against it, but level and enhancement keep the values from the lookup.
    /// </summary>
    public NCardInstance(NCardData cardData) : this(new NCardInfo(cardData.m_CardIndex))
    {
        _cardData = cardData;
        BuildEquipItem();
        BuildSkillInstance();

        if (_baseInfo != null)
        {
            SetPeriodTime(_baseInfo);
        }
    }

    /// <summary>
    /// The chained BaseInfo setter already falls back to card data index 1 when the index is
    /// missing. This body looks the index up again and, on failure, uses an empty NCardData
    /// instead, while level and enhancement keep the values computed against the fallback card.
    /// </summary>
    public NCardInstance(int cardIndex) : this(new NCardInfo(cardIndex))
    {
        _cardData = NDataManager.sm_Instance.FindCardData((uint)_baseInfo.card_index);
        if (_cardData == null)
        {
            Debug.LogError("not exist card : card index : " +
                            _baseInfo.card_index);
            _cardData = new NCardData();
        }
        BuildEquipItem();
        BuildSkillInstance();

        if (_baseInfo != null)
        {
            SetPeriodTime(_baseInfo);
        }
    }

    /// <summary>
    /// Every field derived from the record is produced by the BaseInfo setter, so this constructor
    /// does nothing else.
    /// </summary>
    public NCardInstance(NCardInfo baseInfo)
    {
        BaseInfo = baseInfo;
    }

    /// <summary>
    /// Does not go through the BaseInfo setter. Card data is shared with the source, a new
    /// NCardInfo is built from the source's info, and level and enhancement are taken as they are
    /// instead of being recomputed, so a SetEnchance override carries over.
    /// </summary>
    public NCardInstance(NCardInstance rObject)
    {
        _cardData = rObject.CardData;
        _baseInfo = new NCardInfo(rObject.BaseInfo);
        _cardLevel = rObject._cardLevel;
        _cardEnhance = rObject._cardEnhance;
        BuildEquipItem();
        BuildSkillInstance();

        if (_baseInfo != null)
        {
            SetPeriodTime(_baseInfo);
        }
    }

    /// <summary>
    /// Set by the m_CardExp setter when a level gain first crosses the ring unlock level; once
    /// true, it stays true until something outside this class clears it.
    /// </summary>
    bool m_IsRingUnLockEffect = false;                   // 반지 착용 이펙트 플레그
    public bool IsRingUnLockEffect
    {
        get { return m_IsRingUnLockEffect; }
        set { m_IsRingUnLockEffect = value; }
    }

    /// <summary>
    /// Before BaseInfo has been assigned, the level is -1, so this reads as locked.
    /// </summary>
    public bool IsRingUnLock
    {
        get
        {
            return _cardLevel >= (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING;
        }
    }

    bool m_IsNecklaceUnLockEffect = false;                // 목걸이 착용 이펙트 플레그
    public bool IsNecklaceUnLockEffect
    {
        get { return m_IsNecklaceUnLockEffect; }
        set { m_IsNecklaceUnLockEffect = value; }
    }

    public bool IsNecklaceUnLock
    {
        get
        {
            return _cardLevel >= (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE;
        }
    }

    public NCardData CardData
    {
        get { return _cardData; }
        set { _cardData = value; }
    }

    /// <summary>
    /// The server stores this flag as a byte: any nonzero value reads as true, and the setter
    /// writes only 1 or 0. IsSendTraining, IsMercenary and IsLock follow the same rule.
    /// </summary>
    public bool IsSendTroop
    {
        get { return ((byte)BaseInfo.card_guild_troop) == 0 ? false : true; }
        set { BaseInfo.card_guild_troop = (ObscuredByte)(value ? (byte)1 : (byte)0); }
    }

    public bool IsSendTraining
    {
        get { return ((byte)BaseInfo.card_guild_training) == 0 ? false : true; }
        set { BaseInfo.card_guild_training = (ObscuredByte)(value ? (byte)1 : (byte)0); }
    }

    public bool IsMercenary
    {
        get { return ((byte)BaseInfo.is_mercenary) == 0 ? false : true; }
        set { BaseInfo.is_mercenary = (ObscuredByte)(value ? (byte)1 : (byte)0); }
    }

    /// <summary>
    /// Returns 0 and ignores writes while there is no BaseInfo.
    /// </summary>
    public uint CoustumeIndex
    {
        get { return BaseInfo != null ? BaseInfo.costume_index : 0; }
        set { if (BaseInfo != null) BaseInfo.costume_index = value; }
    }

    public bool IsLock
    {
        get { return ((byte)BaseInfo.is_lock) == 0 ? false : true; }
        set { BaseInfo.is_lock = (ObscuredByte)(value ? (byte)1 : (byte)0); }
    }

    public bool DirtyFlag
    {
        get { return m_DirtyFlag; }
        set { m_DirtyFlag = value; }
    }

    public int Level
    {
        get { return _cardLevel; }
        set { _cardLevel = value; }
    }

    /// <summary>
    /// Each transcendence step raises the cap by a fixed amount. For example, with a base cap of 60
    /// and 10 per step, a card with two steps would cap at 80.
    /// </summary>
    public int MaxLevel
    {
        get { return (int)(NConstantsCS.Restriction.MaxCardLevel + m_CardTranscendence * NConstantsCS.CardTranscendenceDefine.CARD_TRANSCENDENCE_ADD_LEVEL); }
    }

    /// <summary>
    /// Compares the cached level, so it is only current after BaseInfo or m_CardExp has recomputed
    /// that level.
    /// </summary>
    public bool IsPossibleLevelUp
    {
        get { return _cardLevel < MaxLevel; }
    }

    public bool newCard
    {
        get { return _newCard; }
        set { _newCard = value; }
    }

    /// <summary>
    /// Assigning this is the main way to load or refresh a card. The order of the steps below
    /// matters: card data must be set before GetCardGrade is used for the level, and equipment must
    /// be rebuilt before skills.
    /// </summary>
    public NCardInfo BaseInfo
    {
        get { return _baseInfo; }
        set
        {
            _baseInfo = value;

            // The index is narrowed to uint for the table lookup.
            _cardData = NDataManager.sm_Instance.FindCardData((uint)_baseInfo.card_index);
            if (_cardData == null)
            {
                Debug.LogError("not exist card : card index : " +
                                _baseInfo.card_index);
                // An unknown index falls back to card data index 1, so later code that reads
                // CardData does not receive null.
                _cardData = NDataManager.sm_Instance.FindCardData(1);
            }

            // Level depends on grade, total experience and transcendence, so changing any of these
            // requires recomputing it; the m_CardExp setter does the same.
            _cardLevel = NDataManager.GetCardLevel(GetCardGrade(),
                                                   BaseInfo.card_exp,
                                                   BaseInfo.card_transcendence);
            _cardEnhance = NCardData.EnhancePoint2Enhance((ushort)_cardData.m_InitGrade, BaseInfo.card_enhance_point);
            // Runs before BuildSkillInstance because the Skill_Devil slot looks up the equipped
            // DevilCrystal in _equipList.
            BuildEquipItem();
            BuildSkillInstance();

            if (_baseInfo != null)
            {
                SetPeriodTime(_baseInfo);
            }
        }
    }

    public ulong Card_Seq
    {
        get { return _baseInfo != null ? _baseInfo.card_seq : 0; }
        set { if (_baseInfo != null) _baseInfo.card_seq = value; }
    }

    /// <summary>
    /// Decimal text of card_seq; m_CardGuid below returns the same string and can also parse one
    /// back.
    /// </summary>
    public string CardGuid
    {
        get { return Convert.ToString(_baseInfo.card_seq); }
    }

    /// <summary>
    /// A null assignment is ignored, so the existing list is kept.
    /// </summary>
    public List<NItemInstance> EquipList
    {
        get { return _equipList; }
        set { if (value != null) _equipList = value; }
    }

    /// <summary>
    /// Merges troop assignments from a server copy of the same card. A record whose card_seq
    /// differs is ignored.
    /// </summary>
    public void UpdateTroopInfo(NCardInfo net_card)
    {
        if (net_card == null || BaseInfo == null)
            return;

        if (net_card.card_seq != BaseInfo.card_seq)
            return;

        // With no local troop info, the incoming list object is adopted as it is and no filtering
        // is applied.
        if (BaseInfo.card_troop_info == null || BaseInfo.card_troop_info.Count == 0)
        {
            BaseInfo.card_troop_info = net_card.card_troop_info;
            return;
        }

        if (net_card.card_troop_info != null)
        {
            foreach (NetCardTroopInfo troop_info in net_card.card_troop_info)
            {
                if (troop_info == null)
                    continue;

                // Entries with a zero troop type or number are skipped, and any (type, number)
                // pair that already exists is not added again. Entries are only added here, never
                // removed.
                if (troop_info.troop_type == 0 || troop_info.troop_no == 0)
                    continue;

                if (BaseInfo.card_troop_info.Find(s => (s.troop_type == troop_info.troop_type && s.troop_no == troop_info.troop_no)) != null)
                    continue;

                BaseInfo.card_troop_info.Add(troop_info);
            }
        }
    }

    /// <summary>
    /// Replaces the skill records wholesale and rebuilds every skill slot, so slot levels are read
    /// from the new list.
    /// </summary>
    public void SetSkillInfo(List<NCardSkillInfo> skillInfoList)
    {
        _baseInfo.card_skill_info = skillInfoList;

        BuildSkillInstance();
    }

    public bool EquipItem(List<NItemInfo> equipList)
    {
        if (equipList == null) return false;

        return EquipItem(equipList.ToArray());
    }

    /// <summary>
    /// Stops at the first item that fails and returns false; items equipped before that point stay
    /// equipped.
    /// </summary>
    public bool EquipItem(NItemInfo[] equipList)
    {
        if (equipList == null) return false;

        foreach (NItemInfo equipInst in equipList)
        {
            if (!EquipItem(equipInst)) return false;
        }
        return true;
    }

    /// <summary>
    /// Rejects an item whose item_seq is already equipped, and rejects one whose table data cannot
    /// be found. Skill slots are not rebuilt here, so an equipped DevilCrystal appears in
    /// Skill_Devil only after BuildSkillInstance runs.
    /// </summary>
    public bool EquipItem(NItemInfo equipItem)
    {
        if (FindEquipItem(equipItem.item_seq) != null) return false;

        NItemInstance equipInst = new NItemInstance(equipItem);
        if (equipInst.ItemData == null) return false;

        // Both lists are created lazily, so a card loaded without equipment can still take items.
        if (_equipList == null)
            _equipList = new List<NItemInstance>();

        _equipList.Add(equipInst);

        if (_baseInfo.equip_items == null)
            _baseInfo.equip_items = new List<NItemInfo>();

        _baseInfo.equip_items.Add(equipItem);

        return true;
    }

    /// <summary>
    /// Unlike the NItemInfo overload, this one does not check ItemData. Passing checkEquip as false
    /// allows the same item_seq to be added twice.
    /// </summary>
    public void EquipItem(NItemInstance equipItem, bool checkEquip = true)
    {
        if (checkEquip && FindEquipItem(equipItem.ItemSeq) != null) return;

        if (_equipList == null)
            _equipList = new List<NItemInstance>();

        _equipList.Add(equipItem);

        if (_baseInfo.equip_items == null)
            _baseInfo.equip_items = new List<NItemInfo>();

        _baseInfo.equip_items.Add(equipItem.BaseInfo);
    }

    /// <summary>
    /// The given list must not be this card's own EquipList, because each UnEquip removes from
    /// _equipList, and removing from a list while iterating it with foreach throws.
    /// </summary>
    public void UnEquip(ref List<NItemInstance> unEquipList)
    {
        foreach (NItemInstance item in unEquipList)
        {
            UnEquip(item);
        }
    }

    /// <summary>
    /// Matches on the item's string guid field, not on ItemSeq.
    /// </summary>
    public void UnEquip(string item_seq)
    {
        if (_equipList == null)
            return;

        NItemInstance unEquipItem = _equipList.Find(item => item.m_ItemGuid == item_seq);
        if (unEquipItem != null)
            UnEquip(unEquipItem);
    }

    /// <summary>
    /// List.Remove drops the first entry equal to the instance's BaseInfo, so that entry must be
    /// the object stored in equip_items, or equal to it.
    /// </summary>
    public void UnEquip(NItemInstance unEquipItem)
    {
        if (_baseInfo.equip_items != null)
            _baseInfo.equip_items.Remove(unEquipItem.BaseInfo);

        if (_equipList != null)
            _equipList.Remove(unEquipItem);
    }

    /// <summary>
    /// Linear scan that skips null entries and returns the first match, or null.
    /// </summary>
    public NItemInstance FindEquipItem(ulong item_seq)
    {
        if (_equipList == null)
            return null;

        NItemInstance itemInfo = null;

        for (int i = 0; i < _equipList.Count; i++)
        {
            if (_equipList[i] == null)
                continue;

            if (_equipList[i].ItemSeq == item_seq)
            {
                itemInfo = _equipList[i];
                break;
            }
        }

        return itemInfo;
    }

    /// <summary>
    /// order is a zero-based position among equipped items of this type, in equip order. For
    /// example, with two rings equipped, order 1 returns the second. Items whose ItemData is null
    /// never match.
    /// </summary>
    public NItemInstance FindEquipItemByItemType(NItemType itemType, int order)
    {
        if (_equipList == null)
            return null;

        List<NItemInstance> itemList = _equipList.FindAll(itemInfo =>
            {
                if (itemInfo.ItemData != null &&
                    itemInfo.ItemData.m_ItemType == itemType)
                    return true;
                return false;
            });

        // A negative order is not guarded and would fail when indexing.
        if (order < itemList.Count)
            return itemList[order];

        return null;
    }

    public NItemInstance GetEquipItemByGuid(string guid)
    {
        if (_equipList != null)
            return _equipList.Find(item =>
            {
                // guid must be decimal text; it is parsed again for every item compared.
                if (item.BaseInfo != null && item.BaseInfo.item_seq == Convert.ToUInt64(guid))
                    return true;
                return false;
            });

        return null;
    }

    public NItemInstance GetEquipItemByGuid(ulong guid)
    {
        if (_equipList != null)
            return _equipList.Find(item =>
            {
                if (item.BaseInfo != null && item.BaseInfo.item_seq == guid)
                    return true;
                return false;
            });

        return null;
    }

    public NItemInstance GetEquipItemByItemIndex(int itemIndex)
    {

        if (_equipList != null)
            return _equipList.Find(item => item.BaseInfo.item_index == itemIndex);

        return null;
    }

    public NItemInstance GetEquipItem(NItemType itemType)
    {
        if (_equipList != null)
            return _equipList.Find(item => item.GetItemType() == itemType);

        return null;
    }

    public NItemInstance GetEquipItemByMaterial(int mat)
    {
        if (_equipList != null)
            return _equipList.Find(item => item.GetMaterial() == mat);

        return null;
    }

    /// <summary>
    /// Returns -1 when the instance or its table data is null.
    /// </summary>
    public static int GetItemEquipPartIndex(NItemInstance itemInst)
    {
        if (itemInst != null && itemInst.ItemData != null)
        {
            return GetItemEquipPartIndex(itemInst.ItemData.m_ItemType);
        }
        return -1;
    }

    /// <summary>
    /// Maps the six gear types to display slots 0 to 5 (weapon, armor, gloves, shoes, ring,
    /// necklace); every other type gives -1.
    /// </summary>
    public static int GetItemEquipPartIndex(NItemType eType)
    {
        int nIndex = -1;
        switch (eType)
        {
            case NItemType.Weapon:
                nIndex = 0;
                break;
            case NItemType.Armor:
                nIndex = 1;
                break;
            case NItemType.Gloves:
                nIndex = 2;
                break;
            case NItemType.Shose:
                nIndex = 3;
                break;
            case NItemType.Ring:
                nIndex = 4;
                break;
            case NItemType.Necklace:
                nIndex = 5;
                break;
        }

        return nIndex;
    }

    public NJobType GetJobType()
    {
        if (CardData != null)
        {
            return CardData.m_JobType;
        }

        return NJobType.None;
    }

    /// <summary>
    /// 피아식별 범위를 표시해준다.
    /// </summary>
    public float GetSerchRange()
    {
        // Fixed at 100 for every card; nothing about the card changes it.
        float fSerchRange = 100f;

        return fSerchRange;
    }

    /// <summary>
    /// 강화치 설정
    /// </summary>
    /// <param name="enhancePoint"></param>
    public void SetEnchancePoint(int enhancePoint)
    {
        // Stores the raw point on BaseInfo and recomputes the enhancement level from it, clearing
        // any value set by SetEnchance.
        BaseInfo.card_enhance_point = (uint)enhancePoint;
        _cardEnhance = NCardData.EnhancePoint2Enhance((ushort)CardData.m_InitGrade, (uint)enhancePoint);
    }

    public uint EnhancePoint
    {
        get { return (uint)BaseInfo.card_enhance_point; }
    }

    /// <summary>
    /// 임시 강화치 설정
    /// </summary>
    /// <param name="enchant"></param>
    public void SetEnchance(int enchant)
    {
        // Overrides only the cached enhancement level; BaseInfo keeps its enhance point. The next
        // SetEnchancePoint call or BaseInfo assignment restores the derived value.
        _cardEnhance = enchant;
    }

    /// <summary>
    /// 강화치 ( Enchance Point 에 의해 결정된다 )
    /// </summary>
    /// <returns></returns>
    public int GetCardEnhance()
    {
        // Returns the cached value, so it reflects a SetEnchance override until that override is
        // recomputed away.
        return _cardEnhance;
    }


    /// <summary>
    /// 계승 포인트
    /// </summary>
    public uint SuccessorPoint
    {
        // Reads 0 and ignores writes while BaseInfo is null; SuccessorLevel behaves the same way.
        get { return BaseInfo != null ? BaseInfo.card_heir_point : 0; }
        set { if (BaseInfo != null) BaseInfo.card_heir_point = value; }
    }

    /// <summary>
    /// 계승 레벨
    /// </summary>
    public uint SuccessorLevel
    {
        get { return BaseInfo != null ? BaseInfo.card_heir_level : 0; }
        set { if (BaseInfo != null) BaseInfo.card_heir_level = value; }
    }

    /// <summary>
    /// 계승 체크
    /// </summary>
    public bool IsSuccessor
    {
        get
        {
            // True once the successor level has reached its maximum.
            if (SuccessorLevel >= NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL)
                return true;

            return false;
        }
    }

    /// <summary>
    /// 계승 가능성 여부 체크
    /// </summary>
    public bool IsTrySuccessor
    {
        get
        {
            // Every one of these conditions must pass: below the maximum successor level, a
            // successor entry in the table, and at least the required grade, level and
            // enhancement.
            if (SuccessorLevel >= NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL)
                return false;
            if (CardData.m_SuccessorIdx <= 0)
                return false;
            if (CardData.m_InitGrade < NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_NEED_GRADE)
                return false;
            if (Level < NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_NEED_LEVEL)
                return false;
            if (GetCardEnhance() < NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_NEED_ENHANCE)
                return false;

            return true;
        }
    }

    /// <summary>
    /// 계승 레벨업 가능성 여부 체크
    /// </summary>
    public bool IsSuccessorLevelUp
    {
        get
        {
            if (SuccessorLevel >= NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL)
                return false;
            // Compares the stored points with the cost of the next level. For example, at
            // successor level 2 the cost is NeedSuccessorPointByLevel(3).
            int need_point = NeedSuccessorPointByLevel((int)SuccessorLevel + 1);
            if (SuccessorPoint >= need_point)
                return true;

            return false;
        }
    }

    /// <summary>
    /// 카드 등급
    /// </summary>
    /// <returns></returns>
    public int GetCardGrade()
    {
        return CardData.m_InitGrade;
    }

    /// <summary>
    /// 카드 등급 컬러
    /// </summary>
    public Color GetCardGradeColor()
    {
        // Normal, magic and rare share white, and legend, monarch and dimension each get their own
        // colour. Any other grade also returns white.
        switch (GetCardGrade())
        {
            case NConstantsCS.Define.CARD_GRADE_NORMAL:       return Color.white;
            case NConstantsCS.Define.CARD_GRADE_MAGIC:        return Color.white;
            case NConstantsCS.Define.CARD_GRADE_RARE:         return Color.white;
            case NConstantsCS.Define.CARD_GRADE_LEGEND:       return Color.magenta;
            case NConstantsCS.Define.CARD_GRADE_MONARCH:      return Color.red;
            case NConstantsCS.Define.CARD_GRADE_DIMENSION:   return Color.yellow;
        }
        return Color.white;
    }

    /// <summary>
    /// 카드 아틀라스
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetCardAtlas()
    {
        return CardData.GetCardAtlas();
    }

    /// <summary>
    /// 카드 스프라이트 이름
    /// </summary>
    /// <returns></returns>
    public string GetCardSpriteName()
    {
        return CardData.m_IconSpriteName;
    }

    /// <summary>
    /// 카드 이름
    /// </summary>
    public string GetCardName()
    {
        // m_CardData is the same field as CardData; a card with no data gets an empty name rather
        // than null.
        if (m_CardData != null)
            return m_CardData.GetCardNameNS();

        return System.String.Empty;
    }

    public string GetCardDesignation()
    {
        if (m_CardData != null)
            return m_CardData.GetCardDesignationNS();

        return System.String.Empty;
    }

    /// <summary>
    /// Looks up the demote target by the index in the table, so the result is whatever FindCardData
    /// returns for that index. GetCardPromoteCardData works the same way for the promote index.
    /// </summary>
    public NCardData GetCardDemoteCardData()
    {
        return NDataManager.sm_Instance.FindCardData(CardData.m_DemoteIdx);
    }

    public NCardData GetCardPromoteCardData()
    {
        return NDataManager.sm_Instance.FindCardData(CardData.m_PromoteIdx);
    }

    /// <summary>
    /// 스킬 레벨 변경
    /// </summary>
    /// <param name="skillInstType"></param>
    /// <param name="skillLevel"></param>
    public void SetSkillLevel(NSKillInstType skillInstType, byte skillLevel)
    {
        // Updates both the slot's instance and the matching NCardSkillInfo record so they agree.
        // An empty slot makes this a no-op, and with no record only the instance changes.
        NSkillInstance skillInst = GetSkillInst(skillInstType);
        if (skillInst != null)
        {
            skillInst.SkillLevel = skillLevel;

            if (skillInst.m_SkillData != null)
            {
                NCardSkillInfo skillInfo = _baseInfo.GetNetSkillInfo(skillInst.m_SkillData.m_SkillIndex);
                if (skillInfo != null)
                {
                    skillInfo.skill_level = skillLevel;
                }
            }
        }
    }

    /// <summary>
    /// Falls back to level 1 when the card has no record for this skill, the same default
    /// UpdateSkillInstance uses.
    /// </summary>
    public int GetSkillLevel(int skillIndex)
    {
        int rValue = 1;

        NCardSkillInfo cardSkillInfo = _baseInfo.GetNetSkillInfo(skillIndex);
        if (cardSkillInfo != null)
        {
            rValue = cardSkillInfo.skill_level;
        }
        return rValue;
    }

    public bool EquipItemPermission(NItemInstance itemInst)
    {
        if (itemInst == null ||
            itemInst.ItemData == null)
            return false;

        // An item job type of 0 matches every card; otherwise it must equal the card's job.
        if (itemInst.ItemData.m_JobType == 0 ||
            CardData.m_JobType == itemInst.ItemData.m_JobType)
            return true;

        return false;
    }

    public bool IsEquipDeck()
    {
        // Walks every troop type strictly between Troop_None and Troop_Max. The guild gate is
        // skipped here and handled by IsEquipGateDeck.
        for (int troops = (int)TroopType.Troop_None + 1; troops < (int)TroopType.Troop_Max; troops++)
        {
            TroopType tType = (TroopType)troops;

            if (tType == TroopType.Troop_GuildGate)
                continue;

            // A card counts as placed only when it has both a troop number and a slot position
            // above zero for that type.
            if (GetTroopNo(tType) > 0 && GetDeckSlotPos(tType) > 0)
                return true;
        }

        return false;
    }

    public bool IsEquipGateDeck()
    {
        if (GetTroopNo(TroopType.Troop_GuildGate) > 0 && GetDeckSlotPos(TroopType.Troop_GuildGate) > 0)
            return true;

        return false;
    }

    public List<NItemInstance> m_EquipItems { get { return _equipList; } }

    public ulong Owner_Seq { get { return BaseInfo.user_seq; } }

    public string Owner_Guid { get { return BaseInfo.user_seq.ToString(); } }

    /// <summary>
    /// Both properties pass straight through to BaseInfo. Changing transcendence does not recompute
    /// the cached level; that happens on the next m_CardExp or BaseInfo assignment.
    /// </summary>
    public byte m_CardPromotePoint { get { return BaseInfo.card_promotion; } set { BaseInfo.card_promotion = value; } }
    public byte m_CardTranscendence { get { return BaseInfo.card_transcendence; } set { BaseInfo.card_transcendence = value; } }

    /// <summary>
    /// The troop and deck-slot accessors below all pass through to BaseInfo.
    /// </summary>
    public NTroopsNo GetTroopNo(TroopType troopType)
    {
        return BaseInfo.GetTroopNo(troopType);
    }
    public NTroopsNo GetTroopNo(TroopType troopType, NTroopsNo troopsNo)
    {
        return BaseInfo.GetTroopNo(troopType, troopsNo);
    }

    public void SetTroopNo(TroopType troopType, NTroopsNo troopsNo)
    {
        BaseInfo.SetTroopNo(troopType, troopsNo);
    }

    public byte GetDeckSlotPos(TroopType troopType)
    {
        return BaseInfo.GetDeckSlotPos(troopType);
    }

    public byte GetDeckSlotPos(TroopType troopType, NTroopsNo troopsNo)
    {
        return BaseInfo.GetDeckSlotPos(troopType, troopsNo);
    }

    public void SetDeckSlotPos(TroopType troopType, NTroopsNo troopsNo, byte slot)
    {
        BaseInfo.SetDeckSlotPos(troopType, troopsNo, slot);
    }

    /// <summary>
    /// Setting experience recomputes the level and records one-time unlock effects. For example, if
    /// the ring unlocked at level 10, going from 9 to 12 would set the ring flag, while going from
    /// 11 to 12 would not.
    /// </summary>
    public int m_CardExp
    {
        get { return Convert.ToInt32(BaseInfo.card_exp); }
        set
        {
            // The old level must be captured before the recomputation so that threshold crossings
            // can be detected.
            int preLevel = _cardLevel;

            BaseInfo.card_exp = (uint)value;
            _cardLevel = NDataManager.GetCardLevel(GetCardGrade(),
                                                   BaseInfo.card_exp,
                                                   BaseInfo.card_transcendence
            );

            // Each flag is only evaluated while false, so once raised it is never lowered here.
            if (!IsRingUnLockEffect)
            {
                IsRingUnLockEffect = (preLevel < (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING && _cardLevel >= (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_RING);
            }

            if (!m_IsNecklaceUnLockEffect)
            {
                m_IsNecklaceUnLockEffect = (preLevel < (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE && _cardLevel >= (uint)NConstantsCS.ItemLockLevel.ITEM_LOCKLEVEL_NECKLACE);
            }

            // When the level first reaches the base cap, the player's card library entry for this
            // card index is marked as having reached max level.
            if (preLevel < NConstantsCS.Restriction.MaxCardLevel &&
                _cardLevel >= (uint)NConstantsCS.Restriction.MaxCardLevel)
            {
                NCardLIbraryInfo existedCardLibrary = null;
                NUserInstance.sm_Instance.ExistedCardData.TryGetValue(System.Convert.ToUInt32(m_CardIndex), out existedCardLibrary);

                if(existedCardLibrary!=null && existedCardLibrary.is_max_level == false)
                {
                    existedCardLibrary.is_max_level = true;
                }
            }
        }
    }

    public uint m_CardIndex
    {
        get { return BaseInfo.card_index; }
    }

    public NCardData m_CardData
    {
        get
        {
            return _cardData;
        }
    }

    /// <summary>
    /// The setter parses decimal text into card_seq.
    /// </summary>
    public string m_CardGuid
    {

        get { return _baseInfo.card_seq.ToString(); }
        set { _baseInfo.card_seq = Convert.ToUInt64(value); }
    }

    /// <summary>
    /// baseCardData is passed through to UpdateSkillInstance so that a transformed card can read
    /// skill levels stored under the base card's active skills.
    /// </summary>
    public void BuildSkillInstance(NCardData baseCardData = null)
    {
        // With no card data there are no skills, and the array itself is cleared.
        if (_cardData == null)
        {
            m_SkillInstList = null;
            return;
        }

        // A new array is created on every call, so previous instances are discarded and
        // UpdateSkillInstance creates fresh ones.
        m_SkillInstList = new NSkillInstance[14];

        for (int ii = 0; ii < m_SkillInstList.Length; ii++)
        {
            NSkillData skill_data = null;
            NItemData item_data = null;

            switch ((NSKillInstType)ii)
            {
                case NSKillInstType.Skill_Leader:   // 리더 스킬
                    if (_cardData.m_LeaderSkillData != null)
                    {
                        skill_data = _cardData.m_LeaderSkillData;
                    }

                    break;

                case NSKillInstType.Skill_Base1:
                case NSKillInstType.Skill_Base2:
                case NSKillInstType.Skill_Base3:
                    {
                        // Base slots read m_BaseSkillDatas[ii - 1], so with Skill_Base1 at value 1
                        // the first base slot reads element 0. A negative result is clamped to 0.
                        int baseSkillIndex = ii - 1;
                        if (baseSkillIndex < 0)
                        {
                            baseSkillIndex = 0;
                        }
                        if (_cardData.m_BaseSkillDatas != null &&
                            (baseSkillIndex < _cardData.m_BaseSkillDatas.Length) &&
                            (_cardData.m_BaseSkillDatas[baseSkillIndex] != null))
                        {
                            skill_data = _cardData.m_BaseSkillDatas[baseSkillIndex];
                        }
                    }
                    break;

                case NSKillInstType.Skill_Cri:     // 크리티컬 스킬
                    {
                        if (_cardData.m_CriticalSkillData != null)
                        {
                            skill_data = _cardData.m_CriticalSkillData;
                        }
                    }
                    break;

                case NSKillInstType.Skill_Active1:
                case NSKillInstType.Skill_Active2:
                case NSKillInstType.Skill_Active3:
                case NSKillInstType.Skill_Active4:
                case NSKillInstType.Skill_Active5:
                    {
                        // Active slots read m_ActiveSkillDatas[ii - 5] under the same rule; an
                        // index past the array leaves the slot empty.
                        int baseSkillIndex = ii - 5;
                        if (baseSkillIndex < 0)
                        {
                            baseSkillIndex = 0;
                        }
                        if (_cardData.m_ActiveSkillDatas != null &&
                            (baseSkillIndex < _cardData.m_ActiveSkillDatas.Length) &&
                            (_cardData.m_ActiveSkillDatas[baseSkillIndex] != null))
                        {
                            skill_data = _cardData.m_ActiveSkillDatas[baseSkillIndex];
                        }
                    }
                    break;

                case NSKillInstType.Skill_Ultimate: // 오의 스킬
                    {
                        // The ultimate skill is only used when the card also has an active skill
                        // array.
                        if (_cardData.m_ActiveSkillDatas != null && _cardData.m_UltimateSkillData != null)
                        {
                            skill_data = _cardData.m_UltimateSkillData;
                        }
                    }
                    break;

                case NSKillInstType.Skill_Devil:
                    {
                        // This slot reads the skill of the equipped DevilCrystal, so it depends on
                        // _equipList being built first. The item data is kept as well.
                        NItemInstance devilItemInst = GetEquipItem(NItemType.DevilCrystal);
                        if (devilItemInst != null && devilItemInst.ItemData != null && devilItemInst.ItemData.m_SkillData != null)
                        {
                            skill_data = devilItemInst.ItemData.m_SkillData;
                            item_data = devilItemInst.ItemData;
                        }
                    }
                    break;

                case NSKillInstType.Skill_Successor:
                    {
                        // The successor passive is found through the successor table entry, not
                        // through the card's own skill arrays.
                        if (_cardData.m_SuccessorIdx > 0)
                        {
                            // 계승 패시브
                            NSuccessorData successor_data = NDataManager.sm_Instance.FindSuccessorData(_cardData.m_SuccessorIdx);
                            if (successor_data != null)
                            {
                                skill_data = NDataManager.sm_Instance.FindSkillData(successor_data.m_PassiveSkill);
                            }
                        }
                    }
                    break;
            }

            // A null skill_data makes UpdateSkillInstance return early, which leaves that slot
            // null.
            UpdateSkillInstance((NSKillInstType)ii, skill_data, item_data, null, baseCardData);
        }
    }

    /// <summary>
    /// Fills one slot and sets its level from the matching NCardSkillInfo on BaseInfo. If no record
    /// exists, it either uses skill_info or creates a level-1 record, and registers it on BaseInfo.
    /// </summary>
    public void UpdateSkillInstance(NSKillInstType eType, NSkillData skill_data, NItemData item_data, NCardSkillInfo skill_info = null, NCardData baseCardData = null)
    {
        int nIndex = (int)eType;
        // Out-of-range types and missing skill data are ignored, so the slot stays as it was.
        if (m_SkillInstList == null || nIndex >= m_SkillInstList.Length || skill_data == null)
        {
            return;
        }

        if (m_SkillInstList[nIndex] == null)
        {
            m_SkillInstList[nIndex] = NSkillInven.CreateSkillInstance();
        }

        m_SkillInstList[nIndex].m_SkillData = skill_data;
        m_SkillInstList[nIndex].m_ItemData = item_data;

        m_SkillInstList[nIndex].m_SkillType = eType;
        m_SkillInstList[nIndex].m_SkillLevel = 1;            // 스킬 레벨은 서버에서 레벨 업 할 때 내려주임

        // Without BaseInfo the slot keeps the level 1 set just above.
        if (BaseInfo == null)
            return;

        int skillInfoIndex = m_SkillInstList[nIndex].m_SkillData.m_SkillIndex;
        // 변신체 스킬 정보에 대해서는 기본 카드의 정보를 통해 확인하도록 해야 한다(변신체의 경우는 스킬 정보가 없으므로)
        if (baseCardData != null && eType >= NSKillInstType.Skill_Active1 && eType <= NSKillInstType.Skill_Active5)
        {
            // For example, the Skill_Active3 slot of a transformed card reads the level stored for
            // baseCardData.m_ActiveSkillDatas[2].
            int baseCardSeqNo = (int)eType - (int)NSKillInstType.Skill_Active1;
            NSkillData[] baseCardAcroSkillList = baseCardData.m_ActiveSkillDatas;
            if (baseCardSeqNo >= 0 &&
                baseCardSeqNo < baseCardAcroSkillList.Length &&
                baseCardAcroSkillList[baseCardSeqNo] != null)
            {
                skillInfoIndex = baseCardAcroSkillList[baseCardSeqNo].m_SkillIndex;
            }
        }
        NCardSkillInfo cardSkillInfo = BaseInfo.GetNetSkillInfo(skillInfoIndex);

        // A record missing from BaseInfo is added, whether it is the one passed in or the default
        // created here, so later lookups by skill index find it.
        if (cardSkillInfo == null)
        {
            if (skill_info != null)
            {
                cardSkillInfo = skill_info;
            }
            else
            {
                cardSkillInfo = new NCardSkillInfo();

                cardSkillInfo.card_seq = BaseInfo.card_seq;
                cardSkillInfo.skill_index = NUtil.IntToUint(m_SkillInstList[nIndex].m_SkillData.m_SkillIndex);
                cardSkillInfo.skill_level = 1;
            }

            BaseInfo.AddNetSkillInfo(cardSkillInfo);
        }
        else if (skill_info != null)
        {
            // When a record already exists, a passed skill_info decides the level but is not
            // stored on BaseInfo.
            cardSkillInfo = skill_info;
        }

        if (cardSkillInfo != null)
        {
            m_SkillInstList[nIndex].SkillLevel = cardSkillInfo.skill_level;
        }
    }

    /// <summary>
    /// Removes the slot's skill record from BaseInfo as well, so a later rebuild creates a default
    /// level-1 record for that skill.
    /// </summary>
    public void RemoveSkillInstance(NSKillInstType eType)
    {
        int nIndex = (int)eType;
        if (m_SkillInstList == null || nIndex >= m_SkillInstList.Length || m_SkillInstList[nIndex] == null)
        {
            return;
        }

        if (m_SkillInstList[nIndex].m_SkillData != null)
        {
            BaseInfo.RemoveNetSkillInfo(m_SkillInstList[nIndex].m_SkillData.m_SkillIndex);
        }

        m_SkillInstList[nIndex] = null;
    }

    public NSkillInstance[] SkillInstList
    {
        get
        {
            return m_SkillInstList;
        }
    }

    /// <summary>
    /// Matches by reference to the skill data object, not by skill index.
    /// </summary>
    public NSkillInstance GetSkillInst(NSkillData skillData)
    {
        if (m_SkillInstList == null)
        {
            return null;
        }

        for (int ii = 0; ii < m_SkillInstList.Length; ii++)
        {
            if (m_SkillInstList[ii] != null &&
                m_SkillInstList[ii].m_SkillData == skillData)
            {
                return m_SkillInstList[ii];
            }
        }

        return null;
    }

    /// <summary>
    /// Indexes the array directly by slot, and returns null past its end.
    /// </summary>
    public NSkillInstance GetSkillInst(NSKillInstType skillInstType)
    {
        if (m_SkillInstList == null)
        {
            return null;
        }

        int nIndex = (int)skillInstType;
        if (nIndex < m_SkillInstList.Length)
        {
            return m_SkillInstList[nIndex];
        }

        return null;
    }

    /// <summary>
    /// Searches every slot for the first skill with this table index.
    /// </summary>
    public NSkillInstance GetSkillInst(int index)
    {
        if (m_SkillInstList != null)
        {
            foreach (NSkillInstance skillInst in m_SkillInstList)
            {
                if (skillInst == null)
                    continue;
                if (skillInst.m_SkillData == null)
                    continue;
                if (skillInst.m_SkillData.m_SkillIndex == index)
                    return skillInst;
            }
        }

        return null;
    }

    // period
    enum PeriodType { P_NONE, P_Progress, P_END };

    /// <summary>
    /// P_Progress means a running timer, and P_END means expired. It is set from expire_type by
    /// SetPeriodTime and moved to P_END by the spare-time getters.
    /// </summary>
    PeriodType m_PeriodType = PeriodType.P_NONE;
    /// <summary>
    /// Length of the whole period in seconds, as expire_date minus reg_date. It is only updated for
    /// the enabled expire types.
    /// </summary>
    double m_PeriodTotalTime = 0;
    TimeSpan m_PeriodTotalTimeSpan = TimeSpan.Zero;

    /// <summary>
    /// Enabled types start a running period, and disabled types mark it ended. Any other type
    /// resets the state to P_NONE but leaves the stored total unchanged.
    /// </summary>
    private void SetPeriodTime(NCardInfo baseInfo)
    {
        if (baseInfo != null)
        {
            m_PeriodType = PeriodType.P_NONE;
            switch (baseInfo.expire_type)
            {
                case NItemExpireType.PeriodEnable:
                case NItemExpireType.AttendenceEnable:
                    {
                        m_PeriodType = PeriodType.P_Progress;
                        m_PeriodTotalTimeSpan = baseInfo.expire_date - baseInfo.reg_date;
                        m_PeriodTotalTime = m_PeriodTotalTimeSpan.TotalSeconds;
                    }
                    break;

                case NItemExpireType.PeriodDisable:
                case NItemExpireType.AttendenceDisable:
                    {
                        m_PeriodType = PeriodType.P_END;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// reg_date is set to the current server time, so the total becomes the time from now until
    /// expireDate. For example, an expiry three days away gives 259200 seconds.
    /// </summary>
    public void SetPeriodTime(NItemExpireType type, DateTime expireDate)
    {
        if (_baseInfo != null)
        {
            _baseInfo.reg_date = NSession.sm_Session.GetServerTimeNow();
            _baseInfo.expire_date = expireDate;
            _baseInfo.expire_type = type;
            SetPeriodTime(_baseInfo);
        }
    }

    public double GetPeriodTotalTimeSeconds()
    {
        return m_PeriodTotalTime;
    }

    public TimeSpan GetPeriodTotalTimeSpan()
    {
        return m_PeriodTotalTimeSpan;
    }

    /// <summary>
    /// Reading the remaining time also ends the period: once it reaches zero, the state becomes
    /// P_END and expire_type switches to its disabled form. A period that is not running reports 0.
    /// </summary>
    public double GetPeriodSpareTimeSeconds()
    {
        double spareTime = 0;
        if (_baseInfo != null && NSession.sm_Session != null)
        {
            if (m_PeriodType == PeriodType.P_Progress)
            {
                spareTime = (_baseInfo.expire_date - NSession.sm_Session.GetServerTimeNow()).TotalSeconds;
                if (spareTime <= 0)
                {
                    spareTime = 0;
                    m_PeriodType = PeriodType.P_END;

                    EndPeriodType(_baseInfo.expire_type);
                }
            }
        }

        return spareTime;
    }

    /// <summary>
    /// Applies the same expiry transition as GetPeriodSpareTimeSeconds, returning a TimeSpan
    /// instead of seconds.
    /// </summary>
    public TimeSpan GetPeriodSpareTimeSpan()
    {
        TimeSpan spareTime = TimeSpan.Zero;
        if (m_PeriodType == PeriodType.P_Progress && _baseInfo != null && NSession.sm_Session != null)
        {
            spareTime = _baseInfo.expire_date - NSession.sm_Session.GetServerTimeNow();
            if (spareTime.TotalSeconds <= 0)
            {
                spareTime = TimeSpan.Zero;
                m_PeriodType = PeriodType.P_END;
                EndPeriodType(_baseInfo.expire_type);
            }
        }

        return spareTime;
    }

    /// <summary>
    /// True for any time-limited type, whether it is running or ended.
    /// </summary>
    public bool GetPeriodCheck()
    {
        bool check = false;
        if (_baseInfo != null)
        {
            switch (_baseInfo.expire_type)
            {
                case NItemExpireType.PeriodEnable:
                case NItemExpireType.PeriodDisable:
                case NItemExpireType.AttendenceEnable:
                case NItemExpireType.AttendenceDisable:
                    {
                        check = true;
                    }
                    break;
            }
        }

        return check;
    }

    /// <summary>
    /// True only for the disabled (ended) expire types; GetPeriodPressChek below is true only for
    /// the enabled ones.
    /// </summary>
    public bool GetPeriodEndCheck()
    {
        bool check = false;
        if (_baseInfo != null)
        {
            switch (_baseInfo.expire_type)
            {
                case NItemExpireType.AttendenceDisable:
                case NItemExpireType.PeriodDisable:
                    {
                        check = true;
                    }
                    break;
            }
        }

        return check;
    }

    public bool GetPeriodPressChek()
    {
        bool check = false;
        if (_baseInfo != null)
        {
            switch (_baseInfo.expire_type)
            {
                case NItemExpireType.AttendenceEnable:
                case NItemExpireType.PeriodEnable:
                    {
                        check = true;
                    }
                    break;
            }
        }

        return check;
    }

    /// <summary>
    /// Returns the fraction of the period that has elapsed. For example, a 100-second period with
    /// 25 seconds left gives 0.75, and an ended period gives 1.
    /// </summary>
    public float GetPeriodPercent()
    {
        float percent = 0;

        if (_baseInfo != null)
        {
            if (m_PeriodType == PeriodType.P_Progress)
            {
                // The spare-time call can end the period during this call, in which case it
                // returns 0 and the result is 1.
                percent = ((float)GetPeriodTotalTimeSeconds() - (float)GetPeriodSpareTimeSeconds()) / (float)GetPeriodTotalTimeSeconds();
            }
            else if (m_PeriodType == PeriodType.P_END)
            {
                percent = 1;
            }
        }

        return percent;
    }

    /// <summary>
    /// Only the two enabled types have a disabled counterpart; other types are left unchanged.
    /// </summary>
    private void EndPeriodType(NItemExpireType type)
    {
        if (_baseInfo != null)
        {
            switch (type)
            {
                case NItemExpireType.AttendenceEnable:
                    _baseInfo.expire_type = NItemExpireType.AttendenceDisable;
                    break;
                case NItemExpireType.PeriodEnable:
                    _baseInfo.expire_type = NItemExpireType.PeriodDisable;
                    break;
            }
        }
    }

    /// <summary>
    /// teamFlag does not affect the result here, and neither does it in GetCardFactor.
    /// </summary>
    public NAbilityData GetAbilityData(NTeamFlag teamFlag)
    {
        if (m_CardData == null)
            return null;

        return m_CardData.m_AbilityData;
    }

    public NCardFactorData GetCardFactor(NTeamFlag teamFlag)
    {
        if (m_CardData == null)
            return null;

        return m_CardData.m_CardFactor;
    }
    /// <summary>
    /// Natural ordering is by table card index, ascending.
    /// </summary>
    public int CompareTo(NCardInstance other)
    {
        return Convert.ToInt32(BaseInfo.card_index).CompareTo(Convert.ToInt32(other.BaseInfo.card_index));
    }

    #region Equip Item
    /// <summary>
    /// Creates instances for every stored item without checking their table data, so entries may
    /// have a null ItemData; the lookups above check for that. When equip_items is null, the
    /// existing _equipList is kept.
    /// </summary>
    public void BuildEquipItem()
    {
        if (_baseInfo == null || _baseInfo.equip_items == null) return;

        _equipList = new List<NItemInstance>();
        foreach (NItemInfo item in _baseInfo.equip_items)
        {
            NItemInstance itemInst = new NItemInstance(item);
            _equipList.Add(itemInst);
        }
    }

    /// <summary>
    /// Clears both the instance list and the server-side item list so they stay in step.
    /// </summary>
    public void ClearEquipItem()
    {
        if (_equipList != null)
            _equipList.Clear();

        if (_baseInfo == null || _baseInfo.equip_items == null) return;

        _baseInfo.equip_items.Clear();
    }
    #endregion

    /// <summary>
    /// Counts equipped items that belong to the given set; items without table data are skipped.
    /// </summary>
    public int GetEquipSetItemCount(int setId)
    {
        int count = 0;

        if (_equipList != null)
        {
            for (int i = 0; i < _equipList.Count; i++)
            {
                NItemInstance itemInst = _equipList[i];
                if (itemInst == null ||
                    itemInst.ItemData == null)
                    continue;

                if (itemInst.ItemData.m_SetId == setId)
                    count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Ownership checks go through user-wide and troop-wide registries keyed by m_CardGuid.
    /// </summary>
    public bool IsMasterCard()
    {
        return NUserInstance.sm_Instance.IsMasterCard(m_CardGuid);
    }

    public bool IsMyCard()
    {
        if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            return (NCardTroopInven.sm_Instance.TroopDic.FindCardInst(m_CardGuid) != null) ? true : false;

        return false;
    }

    /// <summary>
    /// Requires rare grade or higher and a nonzero m_CardKinds.
    /// </summary>
    public bool IsHighCard()
    {
        if (m_CardData != null && m_CardData.m_InitGrade >= NConstantsCS.Define.CARD_GRADE_RARE &&
            m_CardData.m_CardKinds != 0)
            return true;

        return false;
    }

    /// <summary>
    /// Requires rare grade or higher and one of the two listed card groups.
    /// </summary>
    public bool IsMainCard()
    {
        if (m_CardData != null && m_CardData.m_InitGrade >= NConstantsCS.Define.CARD_GRADE_RARE)
        {
            if (m_CardData.m_CardGroup == NConstantsCS.Define.CARD_GROUP_TWICE_151 ||
                m_CardData.m_CardGroup == NConstantsCS.Define.CARD_GROUP_THRICE_301)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Merges a server update into this card. Equipment already present is skipped by EquipItem,
    /// and skills are not rebuilt.
    /// </summary>
    public void AppendNetCardInfo(NCardInfo cardInfo)
    {
        if (cardInfo.equip_items != null)
        {
            for (int i = 0; i < cardInfo.equip_items.Count; ++i)
            {
                EquipItem(cardInfo.equip_items[i]);
            }
        }

        if (cardInfo.card_troop_info != null)
        {
            UpdateTroopInfo(cardInfo);

            if (NCardTroopInven.sm_Instance != null)
            {
                // The card is withdrawn and then rejoined, so the troop registry reflects the
                // merged troop info.
                NCardTroopInven.sm_Instance.TroopDic.Withdraw(this);
                NCardTroopInven.sm_Instance.TroopDic.TroopJoin(this);
            }
        }
    }

    /// <summary>
    /// Returns how long guild training needs to bring the card to MaxLevel, rounded up to whole
    /// training intervals. The interval is ABILITY_TRAINING_EXP_MIN, measured against elapsed
    /// minutes. It returns 0 without a guild inventory, at max level, or without a training lab.
    /// </summary>
    public double MaxLevelTrainingTime(bool sub_getexp_time = true)
    {
        if (NGuildInven.sm_Instance == null)
            return 0;

        if (Level >= MaxLevel)
            return 0;

        NetGuildLabInfo gLabInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
        if (gLabInfo == null)
            return 0;

        int exp_per_time = NGuildInven.GetLabAbility_Training_ExpPerTime(gLabInfo.labLevel);
        DateTime current_time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        // The remaining experience is the total needed for MaxLevel at this grade minus the
        // current experience.
        int need_exp = NDataManager.GetCardLevelExp(MaxLevel, GetCardGrade()) - m_CardExp;
        if (sub_getexp_time)
        {
            int sub_exp = 0;
            NetGuildTrainingInfo traininfo = NGuildInven.sm_Instance.FindGuildTraininfo(Card_Seq);
            if (traininfo != null)
            {
                // Only whole intervals count because the division is done on integers. For
                // example, 25 minutes with a 10-minute interval and 50 experience per interval
                // gives 2 × 50 = 100.
                sub_exp = Mathf.FloorToInt(System.Convert.ToSingle((current_time - traininfo.trainingEnterDate).TotalMinutes)) / System.Convert.ToInt32(NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN) * exp_per_time;
            }

            need_exp -= sub_exp;
        }
        // Converts the remaining experience into a duration: 120 experience at 50 per 10-minute
        // interval gives 24.
        double need_time = (float)need_exp / (float)exp_per_time * NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN;
        double round_up_time = 0;
        // Rounds up to a multiple of the interval, so 24 becomes 30. A result of zero or less
        // stays 0.
        while (need_time > 0)
        {
            need_time -= NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN;
            round_up_time += NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN;
        }

        return round_up_time;
    }

    /// <summary>
    /// Returns the experience earned so far in the current training session, using the same
    /// whole-interval rule as MaxLevelTrainingTime. It returns 0 when the card is not training.
    /// </summary>
    public int GetTrainingEXP()
    {
        if (NGuildInven.sm_Instance == null)
            return 0;

        NetGuildLabInfo gLabInfo = NGuildInven.sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
        if (gLabInfo == null)
            return 0;

        int exp_per_time = NGuildInven.GetLabAbility_Training_ExpPerTime(gLabInfo.labLevel);
        DateTime current_time = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        int sub_exp = 0;
        NetGuildTrainingInfo traininfo = NGuildInven.sm_Instance.FindGuildTraininfo(Card_Seq);
        if (traininfo != null)
        {
            sub_exp = Mathf.FloorToInt(System.Convert.ToSingle((current_time - traininfo.trainingEnterDate).TotalMinutes)) / System.Convert.ToInt32(NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN) * exp_per_time;
        }
        return sub_exp;
    }

    /// <summary>
    /// 계승포인트 보상
    /// </summary>
    /// <returns></returns>
    public int GiveSuccessorPoint()
    {
        // The base value grows geometrically with the card's initial grade.
        float base_point = NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_MUL_FACTOR_01 * Mathf.Pow(NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_MUL_FACTOR_02, CardData.m_InitGrade);
        // Levels gained through transcendence above the base cap do not add points.
        int card_level = Mathf.Clamp(Level, 0, (int)NConstantsCS.Restriction.MaxCardLevel);

        float result_point = base_point
                             * (1 + m_CardTranscendence)
                             * (1.0f + m_CardTranscendence * NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_MUL_FACTOR_03)
                             * (NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_ADD_FACTOR_01 + card_level * NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_MUL_FACTOR_04);

        // Convert.ToInt32 rounds the float to the nearest integer; halves go to the even
        // neighbour.
        return System.Convert.ToInt32(result_point);
    }

    /// <summary>
    /// 레벨업시 요구되는 계승포인트
    /// </summary>
    /// <returns>int</returns>
    public int NeedSuccessorPoint()
    {
        // The target is the next successor level, capped at the maximum, so a maxed card reports
        // the cost of the last level.
        int curr_level = Mathf.Clamp((int)SuccessorLevel + 1, 0, (int)NConstantsCS.CardSuccessorDefine.MAX_CARD_SUCCESSOR_LEVEL);
        return NeedSuccessorPointByLevel(curr_level);
    }

    /// <summary>
    /// 해당 레벨에서 필요한 계승포인트
    /// </summary>
    /// <param name="level"></param>
    /// <returns>int</returns>
    public static int NeedSuccessorPointByLevel(int level)
    {
        if (level <= 0) return 0;

        // The cost grows with the square of level + 1. For example, level 1 costs 4 × factor and
        // level 3 costs 16 × factor; a level of 0 or less costs nothing.
        float need_point = Mathf.Pow(level + 1, 2) * NConstantsCS.CardSuccessorDefine.CARD_SUCCESSOR_POINT_MUL_FACTOR_05;

        return System.Convert.ToInt32(need_point);
    }

    /// <summary>
    /// 계승 포인트까지 진행도
    /// </summary>
    /// <param name="add_exp"></param>
    /// <returns></returns>
    public float SuccessorProgress(int add_exp)
    {
        int need_point = NeedSuccessorPoint();
        if (need_point <= 0)
            return 0;

        // Clamped to the range 0 to the cost, so the result stays between 0 and 1. For example,
        // 300 points plus 200 added against a cost of 400 gives 1.0.
        int current_point = Mathf.Clamp((int)SuccessorPoint + add_exp, 0, need_point);

        return (float)current_point / (float)need_point;
    }

    #region // sort rule

    /// <summary>
    /// Orders by initial grade, ascending.
    /// </summary>
    public static Comparison<NCardInstance> DefaultComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return p1.CardData.m_InitGrade.CompareTo(p2.CardData.m_InitGrade);
    };

    public static Comparison<NCardInstance> CardIndexComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return System.Convert.ToInt32(p1.BaseInfo.card_index).CompareTo(System.Convert.ToInt32(p2.BaseInfo.card_index));
    };

    /// <summary>
    /// Each stat comparison reads the card's initial table stats, not values adjusted for level or
    /// equipment.
    /// </summary>
    public static Comparison<NCardInstance> AttackComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitAD, (int)p2.CardData.m_AbilityData.m_InitAD);
    };

    public static Comparison<NCardInstance> MagicComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitAD, (int)p2.CardData.m_AbilityData.m_InitAD);
    };

    public static Comparison<NCardInstance> DefenceComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitArmor, (int)p2.CardData.m_AbilityData.m_InitArmor);
    };

    public static Comparison<NCardInstance> RegistComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitResist, (int)p2.CardData.m_AbilityData.m_InitResist);
    };

    public static Comparison<NCardInstance> LifeComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitHP, (int)p2.CardData.m_AbilityData.m_InitHP);
    };

    public static Comparison<NCardInstance> ManaComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((int)p1.CardData.m_AbilityData.m_InitMana, (int)p2.CardData.m_AbilityData.m_InitMana);
    };

    public static Comparison<NCardInstance> CriticalComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        return NUtil.CompareTo((float)p1.CardData.m_AbilityData.m_InitFatalChance, (float)p2.CardData.m_AbilityData.m_InitFatalChance);
    };

    /// <summary>
    /// Cards placed in a deck come first, ordered by base troop number ascending and then by higher
    /// grade. Cards sent to a troop come next, ordered the same way. The remaining cards follow,
    /// ordered by higher grade, then more experience, then higher enhancement, then job type
    /// ascending.
    /// </summary>
    public static Comparison<NCardInstance> EquipItemComparison = delegate (NCardInstance p1, NCardInstance p2)
    {
        bool isCP1 = p1.IsEquipDeck();
        bool isCP2 = p2.IsEquipDeck();

        if (isCP1 == false && isCP2 == true) return 1;
        if (isCP1 == true && isCP2 == true)
        {
            if (p1.GetTroopNo(TroopType.Troop_Base) > p2.GetTroopNo(TroopType.Troop_Base)) return 1;
            if (p1.GetTroopNo(TroopType.Troop_Base) < p2.GetTroopNo(TroopType.Troop_Base)) return -1;

            if (p1.GetCardGrade() > p2.GetCardGrade()) return -1;
            if (p1.GetCardGrade() < p2.GetCardGrade()) return 1;

            return 0;
        }
        if (isCP1 == true && isCP2 == false) return -1;

        // Reached only when neither card is in a deck, so the troop-sent test decides the next
        // tier.
        if (isCP1 == false && isCP2 == false)
        {
            bool isTroop1 = p1.IsSendTroop;
            bool isTroop2 = p2.IsSendTroop;

            if (isTroop1 == false && isTroop2 == true) return 1;
            if (isTroop1 == true && isTroop2 == true)
            {
                if (p1.GetTroopNo(TroopType.Troop_Base) > p2.GetTroopNo(TroopType.Troop_Base)) return 1;
                if (p1.GetTroopNo(TroopType.Troop_Base) < p2.GetTroopNo(TroopType.Troop_Base)) return -1;

                if (p1.GetCardGrade() > p2.GetCardGrade()) return -1;
                if (p1.GetCardGrade() < p2.GetCardGrade()) return 1;

                return 0;
            }
            if (isTroop1 == true && isTroop2 == false) return -1;

            // Cards in neither a deck nor a troop fall through to grade, experience, enhancement
            // and job type, and 0 is returned when all of them tie.
            if (p1.GetCardGrade() > p2.GetCardGrade()) return -1;
            if (p1.GetCardGrade() < p2.GetCardGrade()) return 1;

            if (p1.m_CardExp > p2.m_CardExp) return -1;
            if (p1.m_CardExp < p2.m_CardExp) return 1;

            if (p1.GetCardEnhance() > p2.GetCardEnhance()) return -1;
            if (p1.GetCardEnhance() < p2.GetCardEnhance()) return 1;

            if (p1.GetJobType() > p2.GetJobType()) return 1;
            if (p1.GetJobType() < p2.GetJobType()) return -1;
        }

        return 0;
    };

    #endregion
}
