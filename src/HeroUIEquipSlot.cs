using UnityEngine;

/// <summary>
/// One item of the upgrade scene's 3D slots: the item icon, its enchant label and one object per
/// slot state.
/// </summary>
public class HeroUIEquipSlot : MonoBehaviour
{
	public UISprite _itemIcon;
	public UILabel _itemEnchant;

	/// <summary>
	/// Indexed by HeroUIConst.EquipSlotStateEnum; only the current state's object is active.
	/// </summary>
	public GameObject[] _states;

	/// <summary>
	/// Shows the inventory item uid on the slot.
	/// </summary>
	public void Setup(int uid)
	{
		ItemInfo info = ItemInven.Instance.GetItemInfo(uid);
		if (info != null && info.tableData != null)
		{
			_itemIcon.spriteName = info.tableData.IconID;
			_itemEnchant.text = string.Format("+{0}", info.enchant);
		}
	}

	public void SwitchState(HeroUIConst.EquipSlotStateEnum state)
	{
		if (_states != null)
		{
			for (int i = 0; i < _states.Length; i++)
			{
				if (_states[i] != null)
				{
					_states[i].SetActive(i == (int)state);
				}
			}
		}
	}
}
