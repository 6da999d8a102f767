/*
 * Shows the potion buff icons of the current battle mode and a text tooltip for a pressed icon.
 * SetPotionBuff pulls icon names, counts and tooltip strings from that mode's state singleton. It
 * lights one icon per held potion, sets the sub table's column count and repositions. OnPressBuff
 * later reads the stored tooltip strings by the pressed icon's name. BuffReposition lays out the
 * sub table at once and flags the main table, and it also runs on enable.
 */
using UnityEngine;

public class BattleBuffToolTip : MonoBehaviour
{
    /// <summary>
    /// Selects which battle state singleton SetPotionBuff reads; kUnknown, or a mode whose
    /// singleton is absent, hides the panel.
    /// </summary>
    public enum BattleType
    {
        kUnknown    = 0,

        kAdv,       // 어드벤처
        kTown,      // 타운
        kTeam,      // 팀
        kArena,     // 아레나
    };


    public UITable _tblMain;
    public UITable _tblSub;

    /// <summary>
    /// Read in parallel with the icon and count arrays from the state singleton, so slot ii shows
    /// potion ii.
    /// </summary>
    public UISprite[] _imgBuffIcons;

    public UISprite _spriteBuffToolTip;
    public UILabel  _lblBuffToolTip;

    /// <summary>
    /// Set by each SetPotionBuff call for a known mode; OnPressBuff indexes it by the pressed
    /// icon's number minus one.
    /// </summary>
    private string[] _potionToolTips;

    /// <summary>
    /// A value of zero or below falls back to the default noted beside each field.
    /// </summary>
    public int _advBattleColumns;//디폴트 3
    public int _townBattleColumns;//디폴트 2
    public int _teamBattleColumns;//디폴트 6
    public int _arenaBattleColumns;//디폴트 2


    /// <summary>
    /// Format for icon object names; OnPressBuff fills {0} with 1 to 6, giving names such as
    /// Sprite_Buff_1.
    /// </summary>
    private string BUFF_OBJ_NAME = "Sprite_Buff_{0}";


    void OnEnable()
    {
        BuffReposition();
    }

    void Start()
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

    public void SetPotionBuff(BattleType battleType)
    {
        // Any open tooltip is closed first, since the icons it described may change.
        OnReleaseBuff();

        string[] arrPotionIcons = null; // 포션 아이콘
        int[]    arrValues = null;      // 포션 갯수
        int columns = 0;

        if (battleType == BattleType.kAdv && HeroUIStateAdv.Instance != null)
        {
            arrPotionIcons = HeroUIStateAdv.Instance.GetPortionIcons();
            arrValues      = HeroUIStateAdv.Instance.GetSelectPortion();
            _potionToolTips = HeroUIStateAdv.Instance.GetPotionToolTip();
            if (0 < _advBattleColumns)
            {
                columns = _advBattleColumns;
            }
            else
            {
                columns = 3;
            }
        }
        else if (battleType == BattleType.kTown && HeroUIStateTownBattle.Instance != null)
        {
            arrPotionIcons = HeroUIStateTownBattle.Instance.GetPortionIcons();
            arrValues      = HeroUIStateTownBattle.Instance.GetSelectPortion();
            _potionToolTips = HeroUIStateTownBattle.Instance.GetPotionToolTip();
            if (0 < _townBattleColumns)
            {
                columns = _townBattleColumns;
            }
            else
            {
                columns = 2;
            }
        }
        else if (battleType == BattleType.kTeam && HeroUIStatePvpTeam.Instance != null)
        {
            arrPotionIcons = HeroUIStatePvpTeam.Instance.GetPortionIcons();
            arrValues      = HeroUIStatePvpTeam.Instance.GetSelectPortion();
            _potionToolTips = HeroUIStatePvpTeam.Instance.GetPotionToolTip();
            if (0 < _teamBattleColumns)
            {
                columns = _teamBattleColumns;
            }
            else
            {
                columns = 6;
            }
        }
        else if (battleType == BattleType.kArena && HeroUIStatePvpArena.Instance != null)
        {
            arrPotionIcons = HeroUIStatePvpArena.Instance.GetPortionIcons();
            arrValues      = HeroUIStatePvpArena.Instance.GetSelectPortion();
            _potionToolTips = HeroUIStatePvpArena.Instance.GetPotionToolTip();
            if (0 < _arenaBattleColumns)
            {
                columns = _arenaBattleColumns;
            }
            else
            {
                columns = 2;
            }
        }
        else
        {
            Hide();
            return;
        }

        Show();

        if (arrPotionIcons != null && 0 < arrPotionIcons.Length
            && arrValues != null && 0 < arrValues.Length
            && _imgBuffIcons != null)
        {
            // Every slot is hidden first, so slots beyond the data or with a zero count stay off;
            // e.g. counts {2,0,1} show slots 0 and 2.
            for (int ii = 0; ii < _imgBuffIcons.Length; ++ii)
            {
                if (_imgBuffIcons[ii] != null)
                {
                    _imgBuffIcons[ii].gameObject.SetActive(false);
                    if (ii < arrValues.Length && ii < arrPotionIcons.Length
                        && arrPotionIcons[ii] != null && 0 < arrValues[ii])
                    {
                        _imgBuffIcons[ii].spriteName = arrPotionIcons[ii];
                        _imgBuffIcons[ii].gameObject.SetActive(true);
                    }
                }
            }

            // Every branch above leaves columns positive, either from the field or from the
            // default, so the sub table's column count is replaced here.
            if (0 < columns)
            {
                _tblSub.columns = columns;
            }

            BuffReposition();
        }
        else
        {
            // Missing or empty icon or count data hides the panel even though Show ran above.
            Hide();
        }
    }

    public void BuffReposition()
    {
        if (_tblSub != null && _tblMain != null)
        {
            // The sub table is laid out at once so that its size is current when the main table
            // repositions on its next update.
            _tblSub.Reposition();
            _tblMain.repositionNow = true;
        }
    }

    public void OnPressBuff(GameObject buffObj)
    {
        if (buffObj != null
            && _tblSub != null
            && _tblMain != null
            && _spriteBuffToolTip != null
            && _lblBuffToolTip != null)
        {
            int nSeq = 0;
            string strResult = string.Empty;
            // Each branch pre-increments nSeq before formatting, so the n-th comparison tests
            // Sprite_Buff_n and reads tooltip n-1; a press on Sprite_Buff_3 matches when nSeq is 3
            // and shows _potionToolTips[2].
            if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }
            else if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }
            else if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }
            else if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }
            else if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }
            else if (buffObj.name == string.Format(BUFF_OBJ_NAME, ++nSeq))
            {
                strResult = _potionToolTips[nSeq-1];
            }

            // An unmatched name or an empty tooltip leaves strResult empty, and nothing is shown.
            if (!string.IsNullOrEmpty(strResult))
            {
                _spriteBuffToolTip.gameObject.SetActive(true);
                _lblBuffToolTip.text = strResult;

                // The background sprite is sized to the label width plus 20 units of padding.
                _spriteBuffToolTip.width = _lblBuffToolTip.width + 20;

                BuffReposition();
            }
        }
    }

    public void OnReleaseBuff()
    {
        if (_spriteBuffToolTip != null)
        {
            _spriteBuffToolTip.gameObject.SetActive(false);
        }
    }
}
