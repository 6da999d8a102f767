/*
 * Fills one row of the collection ranking with the rank, the nickname, the collected item's icon
 * and the total count.
 */
using UnityEngine;

public class EventCollectRankSlotUI : MonoBehaviour {

	public								UILabel										_label_Rank										= null;
	public								UISprite									_sprite_Rank									= null;

	public								UILabel										_label_NickName									= null;
	public								UISprite									_sprite_ItemIcon								= null;
	public								UILabel										_label_itemCount								= null;

	/// <summary>
	/// Ranks of 3 or less hide the label and show a medal sprite; for values other than 1 to 3 the
	/// switch sets no name, so the sprite keeps its last one. Higher ranks use the formatted
	/// "StaticLabel_RankAt" text instead.
	/// </summary>
	public 								void										SetInfo(EventGatherRankUserInfo info, string iconID)
	{
		if(info.rank <= 3)
		{
			_label_Rank.gameObject.SetActive(false);
			switch(info.rank)
			{
			case 1:
				_sprite_Rank.spriteName = "Window_icon_the first";
				break;
			case 2:
				_sprite_Rank.spriteName = "Window_icon_second";
				break;
			case 3:
				_sprite_Rank.spriteName = "Window_icon_third";
				break;
			}
			_sprite_Rank.gameObject.SetActive(true);
		}
		else
		{
			_label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"), info.rank.ToString());
			_label_Rank.gameObject.SetActive(true);
			_sprite_Rank.gameObject.SetActive(false);
		}

		_label_NickName.text = info.nickname;
		_sprite_ItemIcon.spriteName = iconID;
		// "#,##0" groups thousands, so 25000 shows as "25,000" in an English culture.
		_label_itemCount.text = info.total_get_count.ToString("#,##0");
	}
}
