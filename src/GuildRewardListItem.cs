/*
 * Fills one reward row from a GuildRankRewardTableData: the rank name and up to two item rewards,
 * each with its icon and a count formatted with a localized pattern. An Item_ID of 0 hides that
 * reward's icon and count. A null row leaves the item unchanged.
 */
using UnityEngine;

public class GuildRewardListItem : MonoBehaviour {
	public UILabel label_rank;
	public UILabel label_reward_count_01;
	public UILabel label_reward_count_02;
	public UISprite sp_reward_image_01;
	public UISprite sp_reward_image_02;

	// Use this for initialization
	void Start() {

	}

	public void Set(GuildRankRewardTableData data) {

		if (data != null) {

			if (label_rank != null) {
				label_rank.text = data.Name;
			}

			// 0 means no first reward, so its icon and count are hidden rather than left showing a
			// previous row's values.
			if (data.Item_ID1 != 0) {
				sp_reward_image_01.gameObject.SetActive(true);
				sp_reward_image_01.spriteName = Table<ItemTableData>.GetProperty(data.Item_ID1).IconID;

				label_reward_count_01.gameObject.SetActive(true);
				label_reward_count_01.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpTeamResultGetHonor"),data.Item_Amount1);
			}
			else {
				sp_reward_image_01.gameObject.SetActive(false);
				label_reward_count_01.gameObject.SetActive(false);
			}

			// The second reward follows the same rule, independently of the first.
			if (data.Item_ID2 != 0) {
				sp_reward_image_02.gameObject.SetActive(true);
				sp_reward_image_02.spriteName = Table<ItemTableData>.GetProperty(data.Item_ID2).IconID;

				label_reward_count_02.gameObject.SetActive(true);
				label_reward_count_02.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpTeamResultGetHonor"),data.Item_Amount2);
			}
			else {
				sp_reward_image_02.gameObject.SetActive(false);
				label_reward_count_02.gameObject.SetActive(false);
			}
		}
		else {

		}
	}
}
