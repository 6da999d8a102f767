/*
 * Displays one day of the login-reward grid or showcase. Setup fills the labels and icon from a
 * reward table row, records its day number and resets the slot to kNormal. SwitchState then marks
 * the slot as stamped or as today. SetDayImage shows the background image matching the day type
 * and hides the others.
 */
using UnityEngine;


public class DailyRewardUISlot : MonoBehaviour
{
    /// <summary>
    /// Visual modes. Setup applies kNormal, and the popup applies kStamp and kToday.
    /// </summary>
    public enum State {
        Unknown = 0,
        kNormal = 1,
        kStamp = 2,
        kToday = 3,
    }

    /// <summary>
    /// Indexes into _dayImgaes; DAY_MAX is the image count SetDayImage accepts.
    /// </summary>
    private const int DAY_WEEKDAY = 0;
    private const int DAY_SUNDAY = 1;
    private const int DAY_TODAY = 2;
    private const int DAY_MAX = 3;

    public GameObject _rewardDoneObj;
    public GameObject _rewardDoneSprite;
    public UILabel _dayLabel;
    public UISprite[] _dayImgaes;
    public UISprite _rewardImage;
    public UILabel _rewardNameLabel;
    public UILabel _rewardCountLabel;

    private DailyRewardTableData _slotInfo;

    private DailyRewardUISlot.State _state;

    public UIAtlas IconAtlas;
    public UIAtlas ImageAtlas;


    private bool _isMotion;

    public bool IsMotion
    {
        get { return _isMotion; }
    }

    public DailyRewardTableData SlotInfo { get { return _slotInfo; } }

    public UILabel _Txt_rewardDone;
    /// <summary>
    /// Day number taken from the row's LoginCount, used by kNormal to choose the background.
    /// </summary>
    private int _dayCount;

    /// <summary>
    /// Null input is ignored and leaves the previous row and visuals in place. The icon comes from
    /// Main_IconID on IconAtlas when that is set, else from BG_ImgID on ImageAtlas; with neither,
    /// the sprite keeps its previous settings.
    /// </summary>
    public void Setup(DailyRewardTableData slotData)
    {
        if (slotData != null)
        {
            _slotInfo = slotData;

            if (_Txt_rewardDone != null)
            {
                _Txt_rewardDone.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Daily_RewardDone");
            }

            if (_dayLabel != null)
            {
                _dayLabel.text = _slotInfo.LoginCount.ToString();
            }

            if (_rewardNameLabel != null)
            {
                // The count label is written only for a positive ItemCount; otherwise it keeps its
                // current text. N0 groups digits by the current culture, so 1500 becomes x1,500
                // under English settings.
                if (0 < _slotInfo.ItemCount)
                {
                    _rewardNameLabel.text = _slotInfo.Name;
                    _rewardCountLabel.text = string.Format("x{0}", _slotInfo.ItemCount.ToString("N0"));
                }
                else
                {
                    _rewardNameLabel.text = _slotInfo.Name;
                }
            }

            if (string.IsNullOrEmpty(_slotInfo.Main_IconID) == false)
            {
                _rewardImage.atlas = IconAtlas;
                _rewardImage.spriteName = _slotInfo.Main_IconID;
            }
            else if (string.IsNullOrEmpty(_slotInfo.BG_ImgID) == false)
            {
                _rewardImage.atlas = ImageAtlas;
                _rewardImage.spriteName = _slotInfo.BG_ImgID;
            }

            _dayCount = slotData.LoginCount;

            SwitchState(DailyRewardUISlot.State.kNormal);
        }
    }

    public void SwitchState(DailyRewardUISlot.State state)
    {
        if (state == State.Unknown)
        {
            return;
        }

        switch (state)
        {
            case DailyRewardUISlot.State.kNormal:
                {
                    if (_rewardDoneSprite != null)
                    {
                        _rewardDoneSprite.SetActive(false);
                    }

                    // Every seventh day uses the second background. Days 7, 14, 21 and 28 give
                    // remainder 0; day 8 gives 1 and uses the weekday image.
                    if (_dayCount % 7 != 0)
                    {
                        SetDayImage(DAY_WEEKDAY);
                    }
                    else
                    {
                        SetDayImage(DAY_SUNDAY);
                    }

                    _state = DailyRewardUISlot.State.kNormal;
                }
                break;
            // Shows the done marker and hides _rewardDoneObj; the day background is left as it
            // was.
            case DailyRewardUISlot.State.kStamp:
                {
                    if (_rewardDoneSprite != null)
                    {
                        if (_rewardDoneSprite.activeSelf == false)
                        {
                            _rewardDoneSprite.SetActive(true);
                        }
                    }

                    if (_rewardDoneObj != null)
                    {
                        if (_rewardDoneObj.gameObject.activeSelf == true)
                        {
                            _rewardDoneObj.gameObject.SetActive(false);
                        }
                    }

                    _state = DailyRewardUISlot.State.kStamp;
                }
                break;
            // Changes only the background; the done marker keeps its current state.
            case DailyRewardUISlot.State.kToday:
                {
                    SetDayImage(DAY_TODAY);

                    _state = DailyRewardUISlot.State.kToday;
                }
                break;
            default:
                break;
        }
    }

    public void PlayDailyStampMotion()
    {
        if (_rewardDoneObj != null)
        {
        }
    }

    /// <summary>
    /// Skips the update when the array is missing, empty or longer than three, or when dayType is
    /// out of range. Each image is toggled only when its activeSelf differs from the wanted value,
    /// so the chosen image ends active and the other two inactive.
    /// </summary>
    private void SetDayImage(int dayType)
    {
        if (_dayImgaes != null &&
            0 < _dayImgaes.Length && _dayImgaes.Length <= DAY_MAX &&
            dayType < DAY_MAX)
        {
            if (_dayImgaes[dayType] != null)
            {
                if (dayType == DAY_WEEKDAY &&
                    _dayImgaes[DAY_WEEKDAY].gameObject.activeSelf == false)
                {
                    _dayImgaes[DAY_WEEKDAY].gameObject.SetActive(true);
                }
                else if (dayType != DAY_WEEKDAY && _dayImgaes[DAY_WEEKDAY].gameObject.activeSelf == true)
                {
                    _dayImgaes[DAY_WEEKDAY].gameObject.SetActive(false);
                }
                if (dayType == DAY_SUNDAY &&
                    _dayImgaes[DAY_SUNDAY].gameObject.activeSelf == false)
                {
                    _dayImgaes[DAY_SUNDAY].gameObject.SetActive(true);
                }
                else if (dayType != DAY_SUNDAY && _dayImgaes[DAY_SUNDAY].gameObject.activeSelf == true)
                {
                    _dayImgaes[DAY_SUNDAY].gameObject.SetActive(false);
                }
                if (dayType == DAY_TODAY &&
                    _dayImgaes[DAY_TODAY].gameObject.activeSelf == false)
                {
                    _dayImgaes[DAY_TODAY].gameObject.SetActive(true);
                }
                else if (dayType != DAY_TODAY && _dayImgaes[DAY_TODAY].gameObject.activeSelf == true)
                {
                    _dayImgaes[DAY_TODAY].gameObject.SetActive(false);
                }
            }
        }
    }
}
