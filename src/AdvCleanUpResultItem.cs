/*
 * Fills one numbered result row of the clean-up popup by mapping the reward array onto a fixed set
 * of item slots by index.
 */
using UnityEngine;

public class AdvCleanUpResultItem : MonoBehaviour
{
    public UILabel _label_Title;
    public AdvCleanUpResultItemSlot[] advCleanUpItemSlot;

    public void Set(RewardItem[] _rewardItem,int idx)
    {
        // The title is the row number followed by the localized suffix; for example, idx 2 gives
        // "2" followed by that text.
        _label_Title.text = string.Format("{0}{1}", idx.ToString(), InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_result_count"));

        if (_rewardItem == null)
        {
            for (int i = 0; i < advCleanUpItemSlot.Length; ++i)
            {
                advCleanUpItemSlot[i].Empty();
            }

            return;
        }

        // Slot i shows reward i. Missing or null entries empty their slot, and rewards past the
        // last slot are not shown.
        for(int i = 0;i < advCleanUpItemSlot.Length; ++i)
        {
            if(_rewardItem.Length > i)
            {
                if (_rewardItem[i] != null)
                {
                    advCleanUpItemSlot[i].Set(_rewardItem[i]);
                }
                else
                {
                    advCleanUpItemSlot[i].Empty();
                }
            }
            else
            {
                advCleanUpItemSlot[i].Empty();
            }
        }
    }
}
