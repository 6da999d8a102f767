/*
 * Fills one reward row of GuildRankPopup from either a rank-reward or a contribution-reward table
 * row, showing the row name, the icon of its first reward item and that item's amount.
 */
using UnityEngine;

public class GuildRankRewardSlot : MonoBehaviour {

	public GameObject _bestIconObj; //1~3위용 이미지
	public UILabel _label_BestRank; //1~3위용 텍스트
	public UILabel _label_Rank; //1~3위가 아닌 나머지들은 이걸 사용
	public UISprite _rewardIcon;
	public UILabel _label_Reward;

	public UIDragCamera _dragCamera;

	public void Set(GuildRankRewardTableData _data)
	{
		// A Rank_Percent of 1 marks a top-rank row, which uses the icon image and the best-rank
		// label; all three Rank_Max cases take the sprite from Rank_Icon.
		if (_data.Rank_Percent == 1)
		{
			if (_data.Rank_Max == 1)
			{
				_bestIconObj.GetComponent<UISprite>().spriteName = _data.Rank_Icon;
			}
			else if (_data.Rank_Max == 2)
			{
				_bestIconObj.GetComponent<UISprite>().spriteName = _data.Rank_Icon;
			}
			else
			{
				_bestIconObj.GetComponent<UISprite>().spriteName = _data.Rank_Icon;
			}

			_bestIconObj.SetActive(true);
			_label_Rank.gameObject.SetActive(false);
			_label_BestRank.text = _data.Name;
		}
		else
		{
			_bestIconObj.SetActive(false);
			_label_Rank.gameObject.SetActive(true);
			_label_Rank.text = _data.Name;
		}

		// Only the first reward item is shown; if it is not in the item table, the icon and the
		// amount are blanked.
		ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.Item_ID1);

		if (itemData != null)
		{
			_rewardIcon.spriteName = itemData.IconID;
			_label_Reward.text = _data.Item_Amount1.ToString();
		}
		else
		{
			_rewardIcon.spriteName = " ";
			_label_Reward.text = string.Empty;
		}
	}

	public void Set(GuildContributionRewardTableData _data)
	{
		_bestIconObj.SetActive(false);
		_label_Rank.gameObject.SetActive(true);
		_label_Rank.text = _data.Name;

		ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.Item_ID1);
		
		if (itemData != null)
		{
			_rewardIcon.spriteName = itemData.IconID;
			_label_Reward.text = _data.Item_Amount1.ToString();
		}
		else
		{
			_rewardIcon.spriteName = " ";
			_label_Reward.text = string.Empty;
		}
	}
}
