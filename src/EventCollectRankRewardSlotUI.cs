/*
 * Fills one row of the rank-reward list: a localized rank title chosen by the reward slot index,
 * and up to two reward items, each shown with its icon and count or hidden.
 */
using UnityEngine;

public class EventCollectRankRewardSlotUI : MonoBehaviour 
{
	public								UILabel										_label_Rank										= null;
	public								UISprite[]									_sprite_Item									= null;
	public								UILabel[]									_label_Item										= null;

	/// <summary>
	/// Builds the key from the slot index, so index 2 reads "EventCollectRankRewardSlotRank_2";
	/// reward_items must hold at least two entries. Counts use "#,##0", so 1500 shows as "1,500" in
	/// an English culture.
	/// </summary>
	public 								void										SetInfo(EventGatherRankRewardInfo info)
	{
		_label_Rank.text = InGameMessageTable.GetPropertyFromLanguage(string.Format("EventCollectRankRewardSlotRank_{0}", info.reward_slot_idx));
		if(info.reward_items[0] != null)
		{
			ItemTableData itemData = Table<ItemTableData>.GetProperty(info.reward_items[0].table_id);
			if(itemData != null)
			{
				_sprite_Item[0].spriteName = itemData.IconID;
				if(info.reward_items[0].count > 1)
				{
					_label_Item[0].text = info.reward_items[0].count.ToString("#,##0");
				}
				else
				{
					_label_Item[0].text = info.reward_items[0].count.ToString("#,##0");
				}

				_sprite_Item[0].gameObject.SetActive(true);
				_label_Item[0].gameObject.SetActive(true);
			}
			else
			{
				_sprite_Item[0].gameObject.SetActive(false);
				_label_Item[0].gameObject.SetActive(false);
			}
		}
		else
		{
			_sprite_Item[0].gameObject.SetActive(false);
			_label_Item[0].gameObject.SetActive(false);
		}

		// The second item is also hidden when its table_id is 0; the first is hidden only when it
		// is null or missing from the item table.
		if(info.reward_items[1] != null && info.reward_items[1].table_id != 0)
		{
			ItemTableData itemData = Table<ItemTableData>.GetProperty(info.reward_items[1].table_id);
			if(itemData != null)
			{
				_sprite_Item[1].spriteName = itemData.IconID;
				if(info.reward_items[1].count > 1)
				{
					_label_Item[1].text = info.reward_items[1].count.ToString("#,##0");
				}
				else
				{
					_label_Item[1].text = info.reward_items[1].count.ToString("#,##0");
				}

				_sprite_Item[1].gameObject.SetActive(true);
				_label_Item[1].gameObject.SetActive(true);
			}
			else
			{
				_sprite_Item[1].gameObject.SetActive(false);
				_label_Item[1].gameObject.SetActive(false);
			}
		}
		else
		{
			_sprite_Item[1].gameObject.SetActive(false);
			_label_Item[1].gameObject.SetActive(false);			
		}
	}
}
