using System;
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------
// class NItemInstance
//---------------------------------------
/// <summary>
/// One item stack the user holds (or one shown as a reward): its stored info and the item data
/// it refers to, with the values screens and battle read from them.
/// </summary>
public class NItemInstance
{
    private NItemInfo _baseInfo;
    private NItemData _itemData;
    private bool _newItem = false;

    /// <summary>
    /// An instance for table data alone (rewards, previews): a single item with no seq.
    /// </summary>
    public NItemInstance(NItemData itemData)
    {
        _baseInfo = new NItemInfo();
        _baseInfo.item_index = (uint)itemData.m_ItemIndex;
        _itemData = itemData;
    }

    public NItemInstance(NItemInfo baseInfo)
    {
        BaseInfo = baseInfo;
    }

    /// <summary>
    /// The info is copied, so count, enhance or period changes on the copy leave the source as it
    /// is.
    /// </summary>
    public NItemInstance(NItemInstance rObject)
    {
        _baseInfo = new NItemInfo(rObject.BaseInfo);
        _itemData = rObject.ItemData;
        _newItem = rObject._newItem;
        SetPeriodTime(_baseInfo);
    }

    public NItemInfo BaseInfo
    {
        get { return _baseInfo; }
        // Assigning the info looks the item data up again and restarts the period.
        set
        {
            _baseInfo = value;
            _itemData = NDataManager.sm_Instance.FindItemData(_baseInfo.item_index);
            if (_itemData == null)
            {
                Debug.LogError("not exist item : item index : " + _baseInfo.item_index);
            }
            SetPeriodTime(_baseInfo);
        }
    }

    public NItemData ItemData
    {
        get { return _itemData; }
    }

    public bool newItem
    {
        get { return _newItem; }
        set { _newItem = value; }
    }

    public ulong ItemSeq
    {
        get { return _baseInfo.item_seq; }
    }

    public string m_ItemGuid
    {
        get { return _baseInfo.item_seq.ToString(); }
    }

    public int ItemIndex
    {
        get { return (int)_baseInfo.item_index; }
    }

    public int m_ItemIndex
    {
        get { return (int)_baseInfo.item_index; }
    }

    public int m_ItemCount
    {
        get { return _baseInfo.item_count; }
        set { _baseInfo.item_count = (ushort)Mathf.Clamp(value, 0, ushort.MaxValue); }
    }

    /// <summary>
    /// The seq of the card wearing the item; empty when it is not equipped.
    /// </summary>
    public string m_EquipCardGuid
    {
        get { return _baseInfo.card_seq != 0 ? _baseInfo.card_seq.ToString() : string.Empty; }
    }

    public bool IsLock
    {
        get { return _baseInfo.is_lock != 0; }
        set { _baseInfo.is_lock = (byte)(value ? 1 : 0); }
    }

    public uint EnhancePoint
    {
        get { return (uint)_baseInfo.item_enhance_point; }
    }

    public uint AmpPoint
    {
        get { return (uint)_baseInfo.item_amp_point; }
    }

    /// <summary>
    /// Options added by awakening.
    /// </summary>
    public int AwakenCount
    {
        get { return _baseInfo.buffs != null ? _baseInfo.buffs.Count : 0; }
    }

    public int GetItemIndex()
    {
        return (int)_baseInfo.item_index;
    }

    public NItemType GetItemType()
    {
        return _itemData != null ? _itemData.m_ItemType : NItemType.None;
    }

    public ushort GetItemGrade()
    {
        return _itemData != null ? (ushort)_itemData.m_ItemGrade : (ushort)0;
    }

    public int GetMaterial()
    {
        return _itemData != null ? _itemData.m_MaterialKey : 0;
    }

    public string GetItemName()
    {
        return _itemData != null ? _itemData.GetItemNameNS() : string.Empty;
    }

    public UIAtlas GetItemAtlas()
    {
        return _itemData != null ? _itemData.GetItemAtlas() : null;
    }

    public string GetItemSpriteName()
    {
        return _itemData != null ? _itemData.GetItemSpriteName() : string.Empty;
    }

    #region Enhance / Amplify
    /// <summary>
    /// 강화치 ( Enhance Point 에 의해 결정된다 )
    /// </summary>
    public int GetItemEnhance()
    {
        return NItemData.EnhancePoint2Enhance(GetItemGrade(), (uint)_baseInfo.item_enhance_point);
    }

    public void SetEnchancePoint(int enhancePoint)
    {
        _baseInfo.item_enhance_point = (uint)Mathf.Max(enhancePoint, 0);
    }

    /// <summary>
    /// The grade names the table the point belongs to; the level is read back through this item's
    /// own grade in GetItemEnhance.
    /// </summary>
    public void SetEnchancePoint(ushort grade, int enhancePoint)
    {
        SetEnchancePoint(enhancePoint);
    }

    /// <summary>
    /// 증폭(진화) 단계
    /// </summary>
    public int GetItemAmplify()
    {
        return (int)(uint)_baseInfo.item_amp_point;
    }

    public void SetAmplifyPoint(uint ampPoint)
    {
        _baseInfo.item_amp_point = ampPoint;
    }

    /// <summary>
    /// How much enhance point this item gives as a material, per the item table.
    /// </summary>
    public float GetEnhanceAmp()
    {
        return _itemData != null ? _itemData.m_EnhanceAmp : 0f;
    }

    /// <summary>
    /// The random factor of the item's options. The item info carries none, so every item uses
    /// the neutral factor 1, the same value screens use when no item is given.
    /// </summary>
    public float GetRandAmp()
    {
        return m_RandAmp;
    }

    private float m_RandAmp = 1.0f;
    #endregion

    #region Sell
    /// <summary>
    /// Unit price from the item table times the count.
    /// </summary>
    public int GetSellPrice(int count)
    {
        if (_itemData == null)
            return 0;

        return _itemData.GetSellPrice() * count;
    }

    public int GetTotalSellPrice()
    {
        return GetSellPrice(m_ItemCount);
    }
    #endregion

    #region Item kind
    public bool IsEquipmentItem()
    {
        return _itemData != null && _itemData.IsEquipmentItem();
    }

    public bool IsRuneItem()
    {
        return _itemData != null && _itemData.IsRuneItem();
    }

    public bool IsCountItem()
    {
        return _itemData != null && _itemData.IsCountItem();
    }

    public bool IsWealthItem()
    {
        return _itemData != null && _itemData.IsWealthItem();
    }

    public bool IsDevilCrystal()
    {
        return _itemData != null && _itemData.IsDevilCrystal;
    }

    public bool IsEnhanceMaterial()
    {
        return _itemData != null && _itemData.IsEnhanceMaterial;
    }

    public bool IsMaterial()
    {
        return _itemData != null && _itemData.IsMaterial();
    }

    // 인벤토리 상자
    public bool IsInvenExtend()
    {
        return GetItemType() == NItemType.InvenBox;
    }

    // 진형 개방권
    public bool IsInformationBox()
    {
        return GetItemType() == NItemType.FormationBox;
    }

    // 환생 티켓
    public bool IsRebornTicket
    {
        get { return GetItemType() == NItemType.RebornTicket; }
    }

    // 계정 경험치 포인트
    public bool IsAccountExpItem()
    {
        return GetItemType() == NItemType.AccountExpItem;
    }
    #endregion

    #region Period
    enum PeriodType { P_NONE, P_Progress, P_END };

    PeriodType m_PeriodType = PeriodType.P_NONE;

    private void SetPeriodTime(NItemInfo baseInfo)
    {
        if (baseInfo == null)
            return;

        m_PeriodType = PeriodType.P_NONE;
        switch (baseInfo.expire_type)
        {
            case NItemExpireType.PeriodEnable:
            case NItemExpireType.AttendenceEnable:
                m_PeriodType = PeriodType.P_Progress;
                break;

            case NItemExpireType.PeriodDisable:
            case NItemExpireType.AttendenceDisable:
                m_PeriodType = PeriodType.P_END;
                break;
        }
    }

    /// <summary>
    /// The start is reset to server time now.
    /// </summary>
    public void SetPeriodTime(NItemExpireType type, DateTime expireDate)
    {
        _baseInfo.reg_date = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        _baseInfo.expire_date = expireDate;
        _baseInfo.expire_type = type;
        SetPeriodTime(_baseInfo);
    }

    /// <summary>
    /// Reaching zero ends the period: the item's expire type switches to its Disable form.
    /// </summary>
    public double GetPeriodSpareTimeSeconds()
    {
        return GetPeriodSpareTimeSpan().TotalSeconds;
    }

    public TimeSpan GetPeriodSpareTimeSpan()
    {
        TimeSpan spareTime = TimeSpan.Zero;
        if (m_PeriodType == PeriodType.P_Progress && NSession.sm_Session != null)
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
    /// True for a time-limited item, running or ended.
    /// </summary>
    public bool GetPeriodCheck()
    {
        switch (_baseInfo.expire_type)
        {
            case NItemExpireType.PeriodEnable:
            case NItemExpireType.PeriodDisable:
            case NItemExpireType.AttendenceEnable:
            case NItemExpireType.AttendenceDisable:
                return true;
        }

        return false;
    }

    public bool GetPeriodEndCheck()
    {
        switch (_baseInfo.expire_type)
        {
            case NItemExpireType.PeriodDisable:
            case NItemExpireType.AttendenceDisable:
                return true;
        }

        return false;
    }

    private void EndPeriodType(NItemExpireType type)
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
    #endregion
}
