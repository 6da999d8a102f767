/*
 * Fills one score reward row from a table entry: the score range, the reward count and the reward
 * item's icon.
 */
using UnityEngine;

public class BossRaidScoreRewardSlot : MonoBehaviour
{
    public UILabel label_score;
    public UILabel label_reward_count;

    public UISprite sprite_reward_icon;

    public void Set(DungeonDamageScoreRewardTableData _data)
    {        
        if (_data != null)
        {
            // A max of 0 or less means no upper bound, so min 5000 with max 0 shows "5000 ~".
            if (_data.DamageScoreMax > 0)
                label_score.text = string.Format("{0} ~ {1}", _data.DamageScoreMin, _data.DamageScoreMax);
            else
                label_score.text = string.Format("{0} ~", _data.DamageScoreMin);

            label_reward_count.text = _data.RewardItemCount.ToString();

            var itemTable = Table<ItemTableData>.GetProperty(_data.RewardItemID);
            // A missing item entry leaves the icon unchanged.
            if(itemTable != null)
            {
                sprite_reward_icon.spriteName = itemTable.IconID;
            }
        }
    }
}
