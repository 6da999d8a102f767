/*
 * Drives one boss-raid active-skill button. Set fills it and reads a per-slot AP cap from the
 * global table, AddApPoint charges it, and Update mirrors the charge on a bar and shows a ready
 * effect when full. OnClickUseSkill spends a full charge, so Set must run first to supply the cap
 * and slot index.
 */
using UnityEngine;

public class BossRaidApSkillSlot : MonoBehaviour
{
    public ActiveSkillLevelData _skillData;
    private int _skillNumber;
    public UISprite _spr_Icon;
    public UIProgressBar _bar_Ap_Point;
    public int _apPoint;
    public int _max_apPont;

    public GameObject _use_Obj;
    public UISprite _spr_UseIcon;
    public UILabel _label_SkillName;
    public UILabel _label_SkillInfo;
    public TweenPosition _useTween;
    public TweenAlpha _activeTween;

    public void Set( ActiveSkillLevelData skillData, int Idx )
    {
        _skillData = skillData;
        _skillNumber = Idx;

        _spr_Icon.spriteName = skillData.skillInfoData.SkillIcon;
        _label_SkillName.text = skillData.Name;
        _bar_Ap_Point.value = 0f;
        _apPoint = 0;
        // The key puts a literal 0 before Idx + 1, so slot 0 reads BossRaidApSkillMaxAP_01 and
        // slot 1 reads BossRaidApSkillMaxAP_02.
        _max_apPont = Table<GlobalTableData>.GetProperty(string.Format("BossRaidApSkillMaxAP_0{0}", Idx + 1)).Note;

        _spr_UseIcon.spriteName = skillData.skillInfoData.SkillIcon;
        _label_SkillInfo.text = skillData.optionDesc;

        _useTween.gameObject.SetActive(false);
        _activeTween.gameObject.SetActive(false);
    }

    void Update()
    {
        // While paused or before the raid starts the bar and ready effect keep their last state.
        if (BossRaidManager.Instance.IsPause)
            return;

        if (BossRaidManager.Instance._isBossRaidStart)
        {
            // The bar is the charge fraction, e.g. 30 of 60 gives 0.5; the ready effect shows only
            // at 1.
            _bar_Ap_Point.value = (float)_apPoint / (float)_max_apPont;
            if (_bar_Ap_Point.value >= 1f)
            {
                if (!_activeTween.gameObject.activeSelf)
                {
                    _activeTween.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_activeTween.gameObject.activeSelf)
                {
                    _activeTween.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Adds the ap point.
    /// </summary>
    /// <param name="_point">Point.</param>
    public void AddApPoint( int _point )
    {
        // Points are added only below the cap and the sum is clamped, e.g. 50 plus 20 with a cap
        // of 60 stores 60.
        if( _apPoint < _max_apPont )
        {
            _apPoint += _point;
            if( _max_apPont < _apPoint )
            {
                _apPoint = _max_apPont;
            }
        }
    }

    /// <summary>
    /// Ons the use skill click.
    /// </summary>
    public void OnClickUseSkill()
    {
        // Works only on a full charge: it reports this slot's index, empties the charge and
        // replays the use effect from its start.
        if( _apPoint >= _max_apPont )
        {
            BossRaidbattleUI.Instance.ApSkillUse(_skillNumber);
            _apPoint = 0;
            _useTween.ResetToBeginning();
            _useTween.gameObject.SetActive(true);
            _useTween.PlayForward();
        }
    }

    public void UseObjDisable()
    {
        _useTween.ResetToBeginning();
        _useTween.gameObject.SetActive(false);
    }
}
