using UnityEngine;

/// <summary>
/// Shows one active skill as a button: its icon, level pips, tier text and a cooldown overlay.
/// SetSkillButton binds the skill data and a SkillCoolTime and registers the button with that
/// SkillCoolTime. Update then copies its fill and remaining seconds each frame.
/// SetSkillButtonDisable turns the slot into a locked, empty state that Update ignores until
/// SetSkillButton is called again.
/// </summary>
public class SkillButton : MonoBehaviour
{
	public UISprite			_skillIcon;
	public UISprite			_coolTimeSprite;
	public UILabel			_coolTimeLabel;
	public UISprite 		_disableSprite;
	public GameObject		_obj_skillLevel;
	public GameObject[]		_skill_levels;
	public UILabel			_label_skillTier;

	/// <summary>
	/// Shared cooldown source; Update only reads it, and ResetCoolTime writes its wait time.
	/// </summary>
	SkillCoolTime			_skillCoolTime;
	float					_coolTime = 0f;

	float _globalCoolTime = 0f;

	public UIButton		_button;
	bool		_isDisable = false;

	Color _levelColor_1 = new Color(0.53333336f, 1f, 0f, 1f);
	Color _levelColor_2 = new Color(1f, 0.8666667f, 0f, 1f);
	Color _levelColor_3 = new Color(1f, 0.63529414f, 0f, 1f);

	public ActiveSkillLevelData _skillData = null;

	// Use this for initialization
	void Start()
	{
		_coolTimeLabel.gameObject.SetActive(false);
		_coolTimeSprite.fillAmount = 0f;
	}

	// Update is called once per frame
	void Update()
	{
		// A disabled or unbound button keeps whatever it last showed.
		if (_isDisable)
		{
			return;
		}

		if (_skillCoolTime == null)
		{
			return;
		}
			
		if (_skillCoolTime._waitCoolTime > 0f)
		{
			_coolTimeSprite.fillAmount = _skillCoolTime._fillAmount;
			// Remaining seconds are rounded up: 0.4 s shows "1".
			_coolTimeLabel.text = ((int)_skillCoolTime._waitCoolTime + 1).ToString();
			if (_coolTimeLabel.gameObject.activeSelf == false)
			{
				_coolTimeLabel.gameObject.SetActive(true);
			}
			if (_coolTimeSprite.gameObject.activeSelf == false)
			{
				_coolTimeSprite.gameObject.SetActive(true);
			}
		}	
		else
		{
			// The active-state checks mean the overlay is only switched when it changes, not every
			// frame.
			if (_coolTimeLabel.gameObject.activeSelf == true)
			{
				_coolTimeLabel.gameObject.SetActive(false);
			}
			if (_coolTimeSprite.gameObject.activeSelf == true)
			{
				_coolTimeSprite.gameObject.SetActive(false);
			}
		}
	}

	public void EnableAni()
	{
		_coolTimeLabel.gameObject.SetActive(false);
		Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
		if (animation != null)
		{
			animation.Play("on");
		}
	}

	void OnEnable()
	{
		Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
		if (animation != null)
		{
			animation.Play("on");
		}
	}

	/// <summary>
	/// skillData and skillCoolTime must both be non-null, since both are used without checks.
	/// </summary>
	public void SetSkillButton(ActiveSkillLevelData skillData, SkillCoolTime skillCoolTime)
	{
		_skillData = skillData;
		if (_button != null)
		{
			_button.normalSprite = _skillData.skillInfoData.SkillIcon;
			_button.pressedSprite = _skillData.skillInfoData.SkillIcon;
			_button.disabledSprite = _skillData.skillInfoData.SkillIcon;
			_button.hoverSprite = _skillData.skillInfoData.SkillIcon;
		}

		_skillIcon.spriteName = _skillData.skillInfoData.SkillIcon;
		_skillCoolTime = skillCoolTime;
		_skillCoolTime.SetSkillButton(this);

		_coolTimeLabel.gameObject.SetActive(false);
		if (_disableSprite != null)
		{
			_disableSprite.gameObject.SetActive(false);
		}
		_isDisable = false;

		if (_obj_skillLevel != null)
		{
			_obj_skillLevel.SetActive(true);
		}

		if (_skill_levels != null)
		{
			for(int i = 0; i < _skill_levels.Length; ++i)
			{
				// The first SkillLevel pips are shown: level 2 with three pips shows two.
				if (i < skillData.SkillLevel)
				{
					_skill_levels[i].SetActive(true);
				}
				else
				{
					_skill_levels[i].SetActive(false);
				}
			}
		}

		if (_label_skillTier != null)
		{
			_label_skillTier.text = skillData.TierGrade.ToString();
		}
	}

	public void SetSkillButtonDisable()
	{
		_skillData = null;
		_isDisable = true;
		if (_disableSprite != null)
		{
			_disableSprite.gameObject.SetActive(true);
		}
		if (_coolTimeSprite != null)
		{
			_coolTimeSprite.gameObject.SetActive(false);
		}
		if (_coolTimeLabel != null)
		{
			_coolTimeLabel.gameObject.SetActive(false);
		}
		if (_obj_skillLevel != null)
		{
			_obj_skillLevel.SetActive(false);
		}
	}

	public void PlayClick()
	{
		Animation animation = gameObject.GetComponent<UnityEngine.Animation>();
		if (animation != null)
		{
			animation.Play("play");
		}
	}

	/// <summary>
	/// Zeroing the shared wait time makes the next Update hide the overlay.
	/// </summary>
	public void ResetCoolTime()
	{
		if (_skillCoolTime != null)
		{
			_skillCoolTime._waitCoolTime = 0f;
		}
	}
}
