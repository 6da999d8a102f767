/*
 * Fills one reward row of the prefab that PvpTeamRewardList creates for each table entry. Each Set
 * overload chooses which rank widgets to show: either a trophy icon with a rank label, or a single
 * text label for the rank or join range. It then looks up the first reward item in the item table
 * and shows its icon and a name-and-count label. When the item ID is not found, both reward
 * widgets are hidden.
 */
using UnityEngine;

public class PvpTeamRewardListItem : MonoBehaviour
{
	public UISprite _rankIcon;
	public UILabel _labelRank;
	public UILabel _label_PerRank;

	public UISprite _rewardIcon;
	public UILabel _label_Reward;

	public GameObject _obj_rank_label;

	void Start () 
	{
	}

	public void Set(PvPRankRewardtableData data)
	{
		if(data != null)
		{
			// RankCheckType 0 shows explicit ranks and 1 shows the entry's Name. Any other value
			// leaves the rank widgets as the prefab or an earlier call set them.
			if(data.RankCheckType == 0)
			{
				_rankIcon.gameObject.SetActive(true);
				_labelRank.gameObject.SetActive(true);
				_obj_rank_label.SetActive(true);
				_label_PerRank.gameObject.SetActive(false);

				// For a single rank, for example Min = Max = 2, the icon becomes "trophy_2st" and
				// the label is "2" followed by the RankAt text. A rank above 3 keeps the icon
				// visible with the prefab's sprite.
				if(data.MinRanking == data.MaxRanking)
				{
					if(data.MinRanking == 1)
					{
						_rankIcon.spriteName = "trophy_1st";
					}
					else if(data.MinRanking == 2)
					{
						_rankIcon.spriteName = "trophy_2st";
					}
					else if(data.MinRanking == 3)
					{
						_rankIcon.spriteName = "trophy_3st";
					}
					_labelRank.text = string.Format("{0}{1}", data.MinRanking.ToString(), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
				}
				else
				{
					// For a range, for example 4 and 10, the label reads "4~10" plus the suffix
					// and the trophy icon is hidden.
					_labelRank.text = string.Format("{0}~{1}{2}", data.MinRanking, data.MaxRanking, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
					_rankIcon.gameObject.SetActive(false);
				}
			}
			else if(data.RankCheckType == 1)		
			{
				_rankIcon.gameObject.SetActive(false);
				_labelRank.gameObject.SetActive(false);
				_obj_rank_label.SetActive(false);
				_label_PerRank.gameObject.SetActive(true);

				PvPRankRewardtableData nextData = null;
				// The row with the next lower ID is only checked for existence. If it is missing,
				// for example for ID 1 when ID 0 does not exist, the label keeps its prefab text.
				nextData = Table<PvPRankRewardtableData>.GetProperty(data.ID - 1);

				if(nextData != null)
				{
					_label_PerRank.text = data.Name;
				}
			}



			// Only the first reward slot is displayed. The format string receives the item name as
			// {0} and the count as {1}.
			ItemTableData item01 = Table<ItemTableData>.GetProperty(data.RewardItemID_1);
			if(item01 != null)
			{
				_rewardIcon.gameObject.SetActive(true);
				_label_Reward.gameObject.SetActive(true);

				_rewardIcon.spriteName = item01.IconID;
				_label_Reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_reward"), item01.Name, data.RewardItemCount_1);
			}
			else
			{
				_rewardIcon.gameObject.SetActive(false);
				_label_Reward.gameObject.SetActive(false);
			}

		}
	}

	public void Set(PvPJoinRewardTableData data)	
	{
		if(data != null)
		{
			_rankIcon.gameObject.SetActive(false);
			_labelRank.gameObject.SetActive(false);
			_obj_rank_label.SetActive(false);
			_label_PerRank.gameObject.SetActive(true);

			// A MaxJoinCount of 0 means there is no upper bound. For example, Min 10 with Max 0
			// uses the "_Over" format with 10 only, while Min 1 with Max 5 fills both values.
			if(data.MaxJoinCount != 0)
			{
				_label_PerRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_JoinCount_Rank"),
					data.MinJoinCount, data.MaxJoinCount);
			}
			else
			{
				_label_PerRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_JoinCount_Rank_Over"),
					data.MinJoinCount);
			}



			ItemTableData item01 = Table<ItemTableData>.GetProperty(data.RewardItemID_1);
			if(item01 != null)
			{
				_rewardIcon.gameObject.SetActive(true);
				_label_Reward.gameObject.SetActive(true);

				_rewardIcon.spriteName = item01.IconID;

				_label_Reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_reward"), item01.Name, data.RewardItemCount_1);

			}
			else
			{
				_rewardIcon.gameObject.SetActive(false);
				_label_Reward.gameObject.SetActive(false);
			}
		}
	}



	//유저 정보의 보상 정보 리스트
	public void Set(DungeonRankRewardTableData data)		
	{
		if(data != null)
		{
			// Uses the same layout as the PvP rank overload, but with Rank_Min and Rank_Max, so a
			// change to one overload's widget handling needs the same change here.
			if(data.RankCheckType == 0)
			{
				_rankIcon.gameObject.SetActive(true);
				_labelRank.gameObject.SetActive(true);
				_obj_rank_label.SetActive(true);
				_label_PerRank.gameObject.SetActive(false);

				if(data.Rank_Min == data.Rank_Max)
				{
					if(data.Rank_Min == 1)
					{
						_rankIcon.spriteName = "trophy_1st";
					}
					else if(data.Rank_Min == 2)
					{
						_rankIcon.spriteName = "trophy_2st";
					}
					else if(data.Rank_Min == 3)
					{
						_rankIcon.spriteName = "trophy_3st";
					}
					_labelRank.text = string.Format("{0}{1}", data.Rank_Min.ToString(), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
				}
				else
				{
					_labelRank.text = string.Format("{0}~{1}{2}", data.Rank_Min, data.Rank_Max, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
					
					_rankIcon.gameObject.SetActive(false);
				}
			}
			else if(data.RankCheckType == 1)		
			{
				_rankIcon.gameObject.SetActive(false);
				_labelRank.gameObject.SetActive(false);
				_obj_rank_label.SetActive(false);
				_label_PerRank.gameObject.SetActive(true);

				DungeonRankRewardTableData nextData = null;
				// Same existence check as the PvP overload: without a row at ID - 1, the Name text
				// is not applied.
				nextData = Table<DungeonRankRewardTableData>.GetProperty(data.ID - 1);

				if(nextData != null)
				{
					_label_PerRank.text = data.Name;
				}
			}



			ItemTableData item01 = Table<ItemTableData>.GetProperty(data.RewardItemID_1);
			if(item01 != null)
			{
				_rewardIcon.gameObject.SetActive(true);
				_label_Reward.gameObject.SetActive(true);

				_rewardIcon.spriteName = item01.IconID;
				_label_Reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_reward"), item01.Name, data.RewardItemCount_1);
			}
			else
			{
				_rewardIcon.gameObject.SetActive(false);
				_label_Reward.gameObject.SetActive(false);
			}
		}
	}
}
