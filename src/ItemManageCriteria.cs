/*
 * Holds the filter and ordering settings of an equipment list and turns them into an ordered list
 * of equipment uids. GetEquipItemList reads EquipInven.Instance.InfoLists and skips items that
 * fail the enabled filters. It keeps those matching ItemSortType as [uid, star, enchant,
 * equip_item_tid] rows, sorts them with ItemOrderGrade or ItemOrderEnchant, and returns the uid
 * column. Unlike the hero list, it keeps no selection or counts, so each call is independent of
 * the last.
 */
using System.Collections.Generic;
using UnityEngine;


public class ItemManageCriteria
{
    private ItemSortTypeEnum _itemSortType;
    private ItemOrderTypeEnum _itemOrderType;

    /// <summary>
    /// When true, the chosen comparator is applied with (x, y), giving highest first; when false,
    /// the arguments are swapped.
    /// </summary>
    private bool _isItemDescend;
    private bool _isRemoveLock;
    /// <summary>
    /// Starts true, so unless it is turned off, non-attribute items equipped on a hero are hidden.
    /// </summary>
    private bool _isRemoveHeroEquip = true;
    private bool _isRemoveNoneOption;

    /// <summary>
    /// A value of 0 or below disables the star filter; a positive value keeps only items of exactly
    /// that Star. _restrictEnchant does the same on enchant.
    /// </summary>
    private int _restrictGrade;
    private int _restrictEnchant;

    public ItemManageCriteria()
    {
    }

    public ItemSortTypeEnum ItemSortType
    {
        get { return _itemSortType; }
        set { _itemSortType = value; }
    }

    public ItemOrderTypeEnum ItemOrderType
    {
        get { return _itemOrderType; }
        set { _itemOrderType = value; }
    }

    public bool IsItemDescend
    {
        get { return _isItemDescend; }
        set
        {
            _isItemDescend = value;
        }
    }

    public bool IsRemoveLock
    {
        get { return _isRemoveLock; }
        set { _isRemoveLock = value; }
    }

    public bool IsRemoveHeroEquip
    {
        get { return _isRemoveHeroEquip; }
        set { _isRemoveHeroEquip = value; }
    }

    public bool IsRemoveNoneOption
    {
        get { return _isRemoveNoneOption; }
        set { _isRemoveNoneOption = value; }
    }

    public int RestrictGrade
    {
        get { return _restrictGrade; }
        set { _restrictGrade = value; }
    }

    public int RestrictEnchant
    {
        get { return _restrictEnchant; }
        set { _restrictEnchant = value; }
    }

    /// <summary>
    /// An empty or missing inventory returns an empty list.
    /// </summary>
    public List<int> GetEquipItemList()
    {
        List<int> uid_list = new List<int>();

        if(EquipInven.Instance != null && EquipInven.Instance.InfoLists != null && EquipInven.Instance.InfoLists.Count > 0)
        {
            List<int[]> sort_item_list = new List<int[]>();

            int[] item_data;

            //장비 재료 데이터만 처리 
            foreach (EquipInfo info in EquipInven.Instance.InfoLists.Values)
            {
                // Items without table data are skipped entirely.
                if(info.tableData != null)
                {
                    //영웅장착
                    if (_isRemoveHeroEquip == true && info.equip_hero_uid > 0)
                    {
                        // Only items on a hero that are not one of the five attribute types are
                        // dropped; equipped attribute items stay.
                        if (info.tableData.ItemType != ItemTypeEnum.kAttribute_Fire
                            && info.tableData.ItemType != ItemTypeEnum.kAttribute_Water
                            && info.tableData.ItemType != ItemTypeEnum.kAttribute_Tree
                            && info.tableData.ItemType != ItemTypeEnum.kAttribute_Light
                            && info.tableData.ItemType != ItemTypeEnum.kAttribute_Dark)
                            continue;
                    }

                    //등급
                    if (_restrictGrade > 0 && info.tableData.Star != _restrictGrade)
                    {
                        // The grade filter compares against the table Star value.
                        continue;
                    }

                    //강화
                    if (_restrictEnchant > 0 && info.enchant != _restrictEnchant)
                    {
                        continue;
                    }

                    //잠금
                    if (_isRemoveLock == true && info.is_lock == true)
                    {
                        continue;
                    }

                    //옵션 없음 
                    if (_isRemoveNoneOption == true && (int)info.sub_option_1 == 0)
                    {
                        // A sub_option_1 that casts to 0 counts as having no sub option.
                        continue;
                    }

                    //장비 강화 화면에서는 속성 재료 제외
                    if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kEquipEnchantUI
                        && (info.tableData.ItemType == ItemTypeEnum.kAttribute_Fire
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Water
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Tree
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Light
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Dark))
                    {
                        // On the equipment enchant screen, attribute items are dropped before the
                        // tab check, so the kETC tab is empty there.
                        continue;
                    }

                    //타입별 분류
                    #region
                    if (_itemSortType == ItemSortTypeEnum.kAll)
                    {
                        //전체
                        item_data = new int[4];
                        // Row layout read by the comparators: [0] uid, [1] Star, [2] enchant, [3]
                        // equip_item_tid.
                        item_data[0] = info.uid;
                        item_data[1] = info.tableData.Star;
                        item_data[2] = info.enchant;
                        item_data[3] = info.equip_item_tid;
                        sort_item_list.Add(item_data);
                    }
                    else if (_itemSortType == ItemSortTypeEnum.kWeapon)
                    {
                        if (info.tableData.ItemType == ItemTypeEnum.kWeapon)
                        {
                            item_data = new int[4];
                            item_data[0] = info.uid;
                            item_data[1] = info.tableData.Star;
                            item_data[2] = info.enchant;
                            item_data[3] = info.equip_item_tid;
                            sort_item_list.Add(item_data);
                        }
                    }
                    else if (_itemSortType == ItemSortTypeEnum.kArmor)
                    {
                        // The armor tab groups armor, helms and shoes.
                        if (info.tableData.ItemType == ItemTypeEnum.kArmor || info.tableData.ItemType == ItemTypeEnum.kHelm || info.tableData.ItemType == ItemTypeEnum.kShoes)
                        {
                            item_data = new int[4];
                            item_data[0] = info.uid;
                            item_data[1] = info.tableData.Star;
                            item_data[2] = info.enchant;
                            item_data[3] = info.equip_item_tid;
                            sort_item_list.Add(item_data);
                        }
                    }
                    else if (_itemSortType == ItemSortTypeEnum.kAccessory)
                    {
                        // The accessory tab groups rings and necklaces.
                        if (info.tableData.ItemType == ItemTypeEnum.kRing || info.tableData.ItemType == ItemTypeEnum.kNecklace)
                        {
                            item_data = new int[4];
                            item_data[0] = info.uid;
                            item_data[1] = info.tableData.Star;
                            item_data[2] = info.enchant;
                            item_data[3] = info.equip_item_tid;
                            sort_item_list.Add(item_data);
                        }
                    }
                    else if (_itemSortType == ItemSortTypeEnum.kETC)
                    {
                        // The ETC tab holds only the five attribute item types.
                        if (info.tableData.ItemType == ItemTypeEnum.kAttribute_Fire
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Water
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Tree
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Light
                            || info.tableData.ItemType == ItemTypeEnum.kAttribute_Dark)
                        {
                            item_data = new int[4];
                            item_data[0] = info.uid;
                            item_data[1] = info.tableData.Star;
                            item_data[2] = info.enchant;
                            item_data[3] = info.equip_item_tid;
                            sort_item_list.Add(item_data);
                        }
                    }
                    #endregion
                }
            }
            //정렬 
            if (sort_item_list.Count > 0)
            {
                // As with heroes, (x, y) gives highest first and (y, x) gives lowest first; any
                // other ItemOrderType leaves the rows in inventory enumeration order.
                if (_itemOrderType == ItemOrderTypeEnum.kGrade)
                {
                    if (IsItemDescend == true)
                        sort_item_list.Sort((x, y) => ItemOrderGrade(x, y));
                    else
                        sort_item_list.Sort((x, y) => ItemOrderGrade(y, x));
                }
                else if (_itemOrderType == ItemOrderTypeEnum.kEnchant)
                {
                    if (IsItemDescend == true)
                        sort_item_list.Sort((x, y) => ItemOrderEnchant(x, y));
                    else
                        sort_item_list.Sort((x, y) => ItemOrderEnchant(y, x));
                }

                // Only the uid column leaves this method.
                for (int i = 0; i < sort_item_list.Count; ++i)
                {
                    uid_list.Add(sort_item_list[i][0]);
                }
            }
        }

        return uid_list;
    }

    /// <summary>
    /// Compares star, then enchant, then equip_item_tid, larger first in each; e.g. star 4 enchant
    /// 9 ranks after star 5 enchant 0, and only rows equal in all three return 0.
    /// </summary>
    private int ItemOrderGrade(int[] src, int[] dest)
    {
        int iGrade = 1;
        int iEnchant = 2;
        int iTid = 3;

        if (src[iGrade] > dest[iGrade])
            return -1;
        else if (src[iGrade] == dest[iGrade])
        {
            if (src[iEnchant] > dest[iEnchant])
                return -1;
            else if (src[iEnchant] == dest[iEnchant])
            {
                if (src[iTid] > dest[iTid])
                    return -1;
                else if (src[iTid] == dest[iTid])
                    return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Enchant is compared first, then star, then equip_item_tid; e.g. enchant 10 star 3 ranks
    /// before enchant 7 star 6.
    /// </summary>
    private int ItemOrderEnchant(int[] src, int[] dest)
    {
        int iGrade = 1;
        int iEnchant = 2;
        int iTid = 3;

        if (src[iEnchant] > dest[iEnchant])
            return -1;
        else if (src[iEnchant] == dest[iEnchant])
        {
            if (src[iGrade] > dest[iGrade])
                return -1;
            else if (src[iGrade] == dest[iGrade])
            {
                if (src[iTid] > dest[iTid])
                    return -1;
                else if (src[iTid] == dest[iTid])
                    return 0;
            }
        }
        return 1;
    }
}
