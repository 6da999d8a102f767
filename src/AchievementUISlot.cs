/*
 * Shows one achievement row in a scrolling list. Setup fills the type, title, description and
 * reward labels from an AchieveInfo. It then picks one of three looks: a progress bar while count
 * is below ConditionCount, a claimable reward, or a claimed state. UpdateProgress refreshes only
 * the bar, the count label and the reward overlay for a newer count. OnClickGetReward sends a
 * reward request to AchieveStorage for the id stored by Setup. Type icons are copied from sprites
 * held by the AchievementUI singleton, so that instance must exist when Setup runs with _lblType
 * assigned.
 */
using UnityEngine;

public class AchievementUISlot : MonoBehaviour
{
    /// <summary>
    /// Values index _stages: kReward (1) and kClear (2) are the overlays toggled below, kProcess
    /// (0) is not toggled in this class, and kUnknown (-1) is not a valid index.
    /// </summary>
    public enum StageType
    {
        kUnknown = -1,

        kProcess = 0,
        kReward,
        kClear
    }
    /// <summary>
    /// Indexed by StageType, so Setup needs at least three entries to reach kClear.
    /// </summary>
    public GameObject[] _stages;

    public UISprite _imgType;
    public UILabel _lblType;
    public UILabel _lblTitle;

    public UILabel _lblExplain;
    public UILabel _lblBarCount;

    public UILabel _lblRewardExp;
    public UILabel _lblRewardItem;
    public UISprite _imgRewardExp;
    public UISprite _imgRewardItem;

    public UISprite _imgAchiveBar;

    public UISprite _imgBG;
    public UIDragCamera _dragCamera;

    public UILabel _txtAchiveCount;
    public UIButton _btnReward;

    public UILabel _lblBtnReward;

    public GameObject _objBar;

    /// <summary>
    /// Holds the AchieveInfo last passed to Setup; UpdateProgress does not replace it, so
    /// OnClickGetReward keeps using the id from Setup.
    /// </summary>
    public AchieveInfo _info;

    void Start()
    {
        Localization();
        if(AchievementUI.Instance != null && AchievementUI.Instance._scrollCamera != null )
        {
            // Passes drags on this slot to the list's scroll camera, so the list scrolls when a
            // row is dragged.
            _dragCamera.draggableCamera = AchievementUI.Instance._scrollCamera;
        }
    }
    void Localization()
    {
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Setup(AchieveInfo info)
    {
        // A null info or null data leaves the slot and _info as they were.
        if (info != null && info._data != null)
        {
            _info = info;

            if (_lblType != null)
            {
                // The event and normal variants of each mission type share one label and icon; any
                // other type value gets the continue label with the daily icon.
                switch ((AchievementUI.MissionTypeEnum)info._data.MissionType)
                {
                    case AchievementUI.MissionTypeEnum.kDaily:
                    case AchievementUI.MissionTypeEnum.kDailyEvent:
                        _lblType.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotDaily");
                        _imgType.spriteName = AchievementUI.Instance._spriteDaily.spriteName;
                        break;
                    case AchievementUI.MissionTypeEnum.kWeekly:
                    case AchievementUI.MissionTypeEnum.kWeeklyEvent:
                        _lblType.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotWeekly");
                        _imgType.spriteName = AchievementUI.Instance._spriteWeekly.spriteName;
                        break;
                    case AchievementUI.MissionTypeEnum.kContinue:
                    case AchievementUI.MissionTypeEnum.kContinueEvent:
                        _lblType.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotContinue");
                        _imgType.spriteName = AchievementUI.Instance._spriteContinue.spriteName;
                        break;
                    default:
                        _lblType.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotContinue");
                        _imgType.spriteName = AchievementUI.Instance._spriteDaily.spriteName;
                        break;
                }
            }

            _lblTitle.text = info._data.Title;
            // Text is a format string whose {0} receives ConditionCount with group separators; for
            // example, 1500 becomes "1,500" under a culture that groups with commas.
            _lblExplain.text = string.Format(info._data.Text, info._data.ConditionCount.ToString("N0"));

            //보상
            _imgRewardExp.spriteName = info._data.RewardIcon_1;
            // The exp label is hidden when the reward grants no account exp, but the exp icon is
            // still set.
            if (0 < info._data.AccountEXP)
            {
                _lblRewardExp.gameObject.SetActive(true);
                _lblRewardExp.text = info._data.AccountEXP.ToString("N0");
            }
            else
            {
                _lblRewardExp.gameObject.SetActive(false);
            }

            _imgRewardItem.spriteName = info._data.RewardIcon_2;
            _lblRewardItem.text = info._data.ItemCount.ToString("N0");

            // The achievement counts as complete once count reaches ConditionCount, and a count
            // above the target is treated the same way.
            if (info._data.ConditionCount <= info.count)
            {
                if(_objBar != null && _objBar.activeSelf)
                {
                    _objBar.gameObject.SetActive(false);
                }

                // When reward is true, the reward overlay shows alone and the button is enabled;
                // otherwise both overlays show, the button is disabled and it carries the done
                // caption.
                if (info.reward)
                {
                    _stages[(int)StageType.kReward].gameObject.SetActive(true);
                    _stages[(int)StageType.kClear].gameObject.SetActive(false);

                    _btnReward.isEnabled = true;
                    _txtAchiveCount.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotCountComplete");
                    _lblBtnReward.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotReward");
                }
                else
                {
                    _stages[(int)StageType.kReward].gameObject.SetActive(true);
                    _stages[(int)StageType.kClear].gameObject.SetActive(true);

                    _btnReward.isEnabled = false;
                    _txtAchiveCount.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotCountComplete");
                    _lblBtnReward.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotRewardDone");
                }
            }
            else
            {
                _stages[(int)StageType.kReward].gameObject.SetActive(false);
                _stages[(int)StageType.kClear].gameObject.SetActive(false);

                if (_objBar != null && _objBar.activeSelf == false)
                {
                    _objBar.gameObject.SetActive(true);
                } 

                // The float cast avoids integer division; for example, a count of 3 out of 10
                // fills 0.3 of the bar.
                float barAmount = (info.count/(float)info._data.ConditionCount);
                _imgAchiveBar.fillAmount = barAmount;
                _lblBarCount.text = string.Format("{0} / {1}", info.count.ToString("N0"), info._data.ConditionCount.ToString("N0"));
                _txtAchiveCount.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotCount");
            }
        }
    }

    public void OnClickGetReward()
    {
        // Does nothing until Setup has stored an AchieveInfo.
        if (AchieveStorage.Instance != null && _info != null)
        {
            AchieveStorage.Instance.Send_C2S_Achieve_Reward(_info.id);
        }
    }

    public void UpdateProgress(AchieveInfo info)
    {
        // The reward overlay is cleared first and restored only in the else branch, so it ends
        // visible exactly when count has reached ConditionCount; the clear overlay and the button
        // keep the state Setup gave them.
        if(_stages[(int)StageType.kReward].gameObject.activeSelf)
        {
            _stages[(int)StageType.kReward].gameObject.SetActive(false);
        }

        if ( info.count < info._data.ConditionCount)
        {
            if (_imgAchiveBar != null)
            {
                // For example, 7 out of 20 gives a fill of 0.35.
                float barAmount = (info.count/(float)info._data.ConditionCount);
                _imgAchiveBar.fillAmount = barAmount;
            }

            if (_lblBarCount != null)
            {
                _lblBarCount.text = string.Format("{0} / {1}", info.count.ToString("N0"), info._data.ConditionCount.ToString("N0"));
            }
        }
        else
        {
            _stages[(int)StageType.kReward].gameObject.SetActive(true);

            if (_lblBarCount != null)
            {
                _lblBarCount.text = string.Format("{0} / {1}", info.count.ToString("N0"), info._data.ConditionCount.ToString("N0"));
            }
        }
    }
}
