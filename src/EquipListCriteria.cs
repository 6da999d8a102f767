/*
 * Extends the item-list criteria with two plain settable values: the card type for the equipment
 * list and an array of equipment UIDs.
 */
using UnityEngine;

public class EquipListCriteria : ItemManageCriteria
{
    private ManageItemCard.ItemCardType _equipListType;
    public ManageItemCard.ItemCardType EquipListCardType { get { return _equipListType; } set { _equipListType = value; } }

    private int[] _removeUID;
    public int[] RemoveUID { get { return _removeUID; } set { _removeUID = value; } }
}
