using UnityEngine;

/// <summary>
/// Item mix panel of the equipment screen: keeps the material items picked from the item list.
/// </summary>
public class HeroUIEquipMix : HeroUIEquipBase
{
	/// <summary>
	/// A mix takes up to four materials, the length of C2S_Item_Mix.mix_uids.
	/// </summary>
	private const int MaxMaterial = 4;

	public static HeroUIEquipMix Instance;

	/// <summary>
	/// Cards of the material slots, in slot order.
	/// </summary>
	public HeroItemCardSmall[] _materialCards;

	/// <summary>
	/// Selected material uids by slot; 0 is an empty slot.
	/// </summary>
	private int[] _selectItemUids = new int[MaxMaterial];

	void Awake()
	{
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	public int[] GetSelectItemUids()
	{
		return _selectItemUids;
	}

	/// <summary>
	/// Puts the item into the first empty slot; an item already selected, or a full set of slots,
	/// changes nothing.
	/// </summary>
	public void OnSelectMaterial(int uid)
	{
		if (0 < uid && System.Array.IndexOf(_selectItemUids, uid) < 0)
		{
			int slot = System.Array.IndexOf(_selectItemUids, 0);
			if (0 <= slot)
			{
				_selectItemUids[slot] = uid;
				UpdateMaterialCards();
			}
		}
	}

	public void OnUnSelectMaterial(int uid)
	{
		int slot = System.Array.IndexOf(_selectItemUids, uid);
		if (0 < uid && 0 <= slot)
		{
			_selectItemUids[slot] = 0;
			UpdateMaterialCards();
		}
	}

	void UpdateMaterialCards()
	{
		if (_materialCards != null)
		{
			for (int i = 0; i < _materialCards.Length && i < _selectItemUids.Length; i++)
			{
				if (_materialCards[i] != null)
				{
					_materialCards[i].UpdateCard(_selectItemUids[i], false);
				}
			}
		}

		if (HeroUIEquipList.Instance != null)
		{
			HeroUIEquipList.Instance.RefreshCard();
		}
	}
}
