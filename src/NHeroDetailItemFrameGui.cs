/*
 * Sets up an item inventory for equipment: on Start it leaves out enhancement materials and limits
 * the filters to the all and equipment-slot types, and UpdateGui asks it to refresh.
 */
using UnityEngine;

public class NHeroDetailItemFrameGui : NGuiBase {
    //{{---------------------------------------------------------트롭 카드 장비 정보
    public NPanelItemInvenGui               m_ItemInvenGui;

    [HideInInspector]
    public GameSort.FilterType[] EquipFilter = new GameSort.FilterType[] { GameSort.FilterType.All, GameSort.FilterType.Weapon, GameSort.FilterType.Armor, GameSort.FilterType.Gloves, GameSort.FilterType.Shose, GameSort.FilterType.Ring, GameSort.FilterType.Necklace};
    
    protected override void Start(){
        base.Start();

        if ( m_ItemInvenGui != null ) {
            // 아이템 인벤 설정
            m_ItemInvenGui.SetExceptItemType(NItemType.MaterialEnhance);
            m_ItemInvenGui.SetFilter(EquipFilter);
        }
    }

    void Update() {

    }

    public void Init() {
		
    }

    public void UpdateGui() {
        // Does nothing when no inventory is assigned.
        if ( m_ItemInvenGui != null ) {
            m_ItemInvenGui.UpdateItemInven();
        }
    }
    //}}---------------------------------------------------------트롭 카드 장비 정보
}
